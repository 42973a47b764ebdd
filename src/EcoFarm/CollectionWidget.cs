/*
 * Displays one collection: its title, one slot per required element, the reward prices and a bonus
 * item. The sell button is enabled only when the player owns at least one of every element.
 * SetData fills everything from the library and points each slot's purchase completion at Refresh,
 * which reruns SetData with the stored collection. HandlerSell rechecks ownership and asks
 * GameController to exchange the collection. On success it redraws the widget and removes a
 * tutorial arrow aimed at an inventory or collection item.
 */
using System;
using System.Collections.Generic;

using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;

using flash.geom;

using UnityEngine;
using UnityEngine.UI;


namespace EcoFarm
{
    public class CollectionWidget : MonoBehaviour
    {
        private static UserInterface UserInterface { get { return Game.Facade.UserInterface; } }

        [SerializeField]
        private Text _title;

        [SerializeField]
        private CollectionItem[] _items;

        [SerializeField]
        private CollectionItem _bonusItem;

        [SerializeField]
        private ButtonWithText _buttonSell;

        [SerializeField]
        private PriceSprite _rewards;

        /// <summary>
        /// Only SetData assigns this, and CheckCollected and HandlerSell read it without a null
        /// check, so SetData must first run with a non-null collection.
        /// </summary>
        private LibraryItem _collection;

        public ButtonWithText ButtonSell
        {
            get { return _buttonSell; }
        }

        public string CollectionId
        {
            get { return _collection == null ? null : _collection.id; }
        }

        public void SetData(LibraryItem collection)
        {
            if (collection == null)
                return;

            _collection = collection;

            _title.text = _collection.title.ToUpper();

            // Element ids map index by index onto _items, so _items needs at least as many slots
            // as there are elements or the indexing throws.
            Vector<string> elements = collection.collectionData.elements;
            Vector<LibraryItem> list = new Vector<LibraryItem>(elements.length, true);

            for (int i = 0; i < elements.length; i++)
            {
                // Missing ids and unknown items are only logged; the null item is still placed in
                // the list and passed to the slot.
                if (elements.args[i] == null)
                    Debug.LogError("collection element is null");

                LibraryItem item = Library.instance.getItemById(elements.args[i]);

                if (item == null)
                    Debug.LogError("libraryItem " + elements.args[i] + " not found");

                list.insertIn(i, item);

                _items[i].SetData(item);
                // Assignment replaces any earlier handler, so repeated refreshes do not stack
                // callbacks.
                _items[i].BuyComplete = Refresh;
            }

            _rewards.Initialize(collection.collectionData.rewards);
            // With no special reward, the first regular reward is shown as the bonus, which
            // requires the rewards list to be non-empty.
            _bonusItem.SetData(collection.collectionData.rewardSpecial == null ? collection.collectionData.rewards.args[0] : collection.collectionData.rewardSpecial);

            _buttonSell.Title = BigFarmTexts.TXT_COLLECTIONS_SALE;
            // Re-evaluated on every refresh, so the button follows inventory changes after a
            // purchase or sale.
            _buttonSell.Interactable = CheckCollected();
        }

        public bool CheckCollected()
        {
            List<string> elements = _collection.collectionData.elements.args;

            foreach (string element in elements)
            {
                // Any element counted zero or less fails the check; an empty element list counts
                // as collected.
                int prodItemCount = GameController.instance.getResourceValue(element);

                if (prodItemCount <= 0)
                    return false;
            }

            return true;
        }

        public void HandlerSell()
        {
            BigFarmSounds.instance.playClick();

            if (!CheckCollected())
                return;

            // products
            Vector<Point> products = new Vector<Point>();

            // The zero points are sized to match the element list here and the reward list below,
            // and passed with a zero place point to exchangeCollection.
            List<string> elements = _collection.collectionData.elements.args;

            for (int i = 0; i < elements.Count; i++)
                products.push(new Point(0, 0));

            // awards
            Vector<Point> awards = new Vector<Point>();

            List<PriceVO> reward = _collection.collectionData.rewards.args;

            for (int i = 0; i < reward.Count; i++)
                awards.push(new Point(0, 0));

            // place 
            Point place = new Point(0, 0);

            bool exchanged = GameController.instance.exchangeCollection(_collection, products, awards, place);

            // A refused exchange returns before any refresh or bonus sound; the click sound has
            // already played.
            if (!exchanged)
                return;

            Refresh();
            BigFarmSounds.instance.playBonusTake();

            // hide tutorial arrow
            if (UserInterface.TutorialArrow.Visible)
            {
                // Only arrows aimed at inventory or collection items are removed; arrows with
                // other targets stay visible.
                if (UserInterface.TutorialArrow.TargetType == TutorialArrow.TargetTypeEnum.INVENTORY_ITEM || UserInterface.TutorialArrow.TargetType == TutorialArrow.TargetTypeEnum.COLLECTION_ITEM)
                    UserInterface.TutorialArrow.Kill();
            }
        }

        private void Refresh()
        {
            SetData(_collection);
        }
    }
}
