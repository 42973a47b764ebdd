/*
 * Runs a tray that pops up when collection bonuses are picked up and shows one collection's
 * elements with their counts. AddElement either aims a flying bonus at a matching element of the
 * tray already shown, or queues it in FlyingCollectionsElements and starts the show animation.
 * OnTrayShowComplete and OnTrayHideComplete mark the end of each animation and flip _trayVisible
 * and _animationActive; a finished hide reopens the tray while queued bonuses remain. When a bonus
 * lands, its element blinks, an effect plays, and the tray hides three seconds after the queue
 * reports it is done. Initialize must run before AddElement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.library;
using EcoFarm.Core;
using UnityEngine;

namespace EcoFarm
{
    public class CollectionTray : MonoBehaviour
    {
        [SerializeField] private CollectionTrayElement[] _elements;

        private Animator _animator;

        private LibraryItem _collection;
        private Inventory _inventory;

        private bool _trayVisible;
        private bool _animationActive;
        private bool _takeBackAnimation;
        private int _watchDog;

        private FlyingCollectionsElements _flyingElements;

        private void Awake()
        {
            // Hidden until the first bonus arrives; AddElement reactivates it.
            gameObject.SetActive(false);
        }

        public void OnClick()
        {
            Game.Facade.UserInterface.ShowCollectionsWindow(_collection.id);
        }

        public void Initialize()
        {
            _inventory = GameController.instance.playerSelf.inventory;
            _animationActive = false;
            _animator = GetComponent<Animator>();

            _flyingElements = new FlyingCollectionsElements();
            _flyingElements.Initialize();
        }

        public LibraryItem Collection
        {
            get { return _collection; }
            private set
            {
                _collection = value;

                // Element i of the collection fills tray slot i using the visual quantity, so
                // _elements needs at least as many slots; a null id throws with the collection id.
                List<string> childs = _collection.collectionData.elements.args;
                for (int i = 0; i < childs.Count; ++i)
                {
                    if (childs[i] == null)
                    {
                        throw new System.Exception(String.Format("Collection element is null (collection id: {0})",
                            _collection.id));
                    }
                    var li = Library.instance.getItemById(childs[i]);
                    var count = _inventory.getItemQtyVisual(childs[i]);
                    _elements[i].Initialize(li, count);
                }
            }
        }

        public void AddElement(BonusObject bonusObject)
        {
            gameObject.SetActive(true);
            // Direct targeting needs the tray fully shown, idle and already on this bonus's
            // collection; otherwise the bonus waits in the queue.
            if (_trayVisible 
                && !_animationActive
                && Collection == bonusObject.LibraryItem.elementOfCollection)
            {
                _flyingElements.SetBonusObjectTarget(bonusObject, GetTargetElement(bonusObject.LibraryItem));
            }
            else
            {
                _flyingElements.AddElement(bonusObject);
                // A tray that is animating or already showing another collection is left alone;
                // the hide-complete handler reopens it for queued bonuses.
                if (!_trayVisible && !_animationActive)
                {
                    ShowTray();
                }
            }
        }

        private void Update()
        {
            _flyingElements.Update();
        }

        private void ShowTray()
        {
            _animationActive = true;
            _animator.SetBool("Visible", true);
            // The collection comes from the queue, so the tray shows whichever collection the
            // queued bonuses need.
            Collection = _flyingElements.GetRequiredCollection();
        }

        private void HideTray()
        {
            _animationActive = true;
            _animator.SetBool("Visible", false);
        }

        private IEnumerator HideTrayDelayed(float delay)
        {
            yield return new WaitForSeconds(delay);
            HideTray();
        }

        public void OnTrayShowComplete()
        {
            _trayVisible = true;
            _animationActive = false;
            // Passes the tray to the queue once it is shown, so queued bonuses can be aimed at it.
            _flyingElements.OnTrayShowed(this);
        }

        public void OnTrayHideComplete()
        {
            _trayVisible = false;
            _animationActive = false;

            // With an empty queue the tray deactivates; otherwise it shows again for the next
            // collection.
            if (_flyingElements.IsEmpty)
            {
                gameObject.SetActive(false);
            }
            else
            {
                ShowTray();
            }
        }

        public void OnBonusFlyComplete(BonusObject bonusObject)
        {
            var item = Library.instance.getItemById(bonusObject.LibraryItemId);
            var trayElement = GetTrayElement(item);
            if (trayElement != null)
            {
                trayElement.StartBlinking();

                var effectFactoryItem = Singleton<EffectFactory>.Instance.BonusAddedCanvasEffect;
                // The effect is parented to the tray, keeping its local values, and then placed on
                // the element.
                effectFactoryItem.transform.SetParent(transform, false);
                effectFactoryItem.transform.position = trayElement.transform.position;
            }

            // A true result from OnFlyFinished starts a 3-second delayed hide; coroutines need an
            // active object, hence the check.
            if (_flyingElements.OnFlyFinished(bonusObject) && gameObject.activeInHierarchy)
            {
                StartCoroutine(HideTrayDelayed(3f));
            }
        }

        /// <summary>
        /// Linear search by id; returns null when the array or item is null or no slot matches.
        /// </summary>
        private CollectionTrayElement GetTrayElement(LibraryItem item)
        {
            if (_elements != null && item != null)
            {
                foreach (var element in _elements)
                {
                    if (element.Id == item.id)
                    {
                        return element;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Null when the item is not shown in the tray.
        /// </summary>
        public Transform GetTargetElement(LibraryItem item)
        {
            var trayElement = GetTrayElement(item);
            if (trayElement != null)
            {
                return trayElement.transform;
            }
            else
            {
                return null;
            }
        }
    }
}
