/*
 * Shows one recipe slot: the result product, up to two source icons, the production time, and
 * either a produce button for active slots or an upgrade prompt for locked ones. SetData fills in
 * the fixed parts and then calls Refresh, which shows the player's inventory quantity against each
 * required ingredient count. The buttons pass the stored building and recipe to GameController.
 */
using UnityEngine;
using UnityEngine.UI;

using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.utils;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.missions;

namespace EcoFarm
{
    public class ProductionWindowItem : MonoBehaviour, IRefreshable
    {
        [SerializeField]
        ShopWindowInfoIcon _result;
        [SerializeField]
        ShopWindowInfoIcon _source1;
        [SerializeField]
        ShopWindowInfoIcon _source2;
        [SerializeField]
        Text _timer;

        [SerializeField]
        Image _backgroundImage;
        [SerializeField]
        Sprite _bgActive;
        [SerializeField]
        Sprite _bgInactive;

        [SerializeField]
        ButtonWithText _produceButton;
        [SerializeField]
        ButtonWithText _upgradeButton;
        [SerializeField]
        Transform _upgradeGroup;
        [SerializeField]
        Text _upgradeText;

        /// <summary>
        /// Same feed mill buildingType code as in ProductionWindow; feed mill slots use a different
        /// icon layout.
        /// </summary>
        const int BuildingTypeFeedMill = 10;

        GameFieldObject _gameFieldObject;
        RecipeVO _recipe;

        public void SetData(GameFieldObject gameFieldObject, RecipeVO recipe, bool itemEnabled)
        {
            _gameFieldObject = gameFieldObject;
            _recipe = recipe;

            _result.ResourceId = recipe.product.item;
            _result.Text = recipe.product.cnt.ToString();

            // Feed mill layout: source1 shows a fixed GUI icon with no text and source2 shows
            // ingredient1, so both sources are switched on.
            if (_gameFieldObject.buildingData.buildingType == BuildingTypeFeedMill)
            {
                _source1.gameObject.SetActive(true);
                _source2.gameObject.SetActive(true);
                _source1.LoadSprite(libs.Res.getGuiSprite("icon_menu7"), false);
                _source1.Text = string.Empty;
                _source2.ResourceId = recipe.ingredient1.item;
            }
            else
            {
                _source1.ResourceId = recipe.ingredient1.item;
                // For other buildings, source2 is shown only for recipes that have a second
                // ingredient.
                if (recipe.ingredient2 != null)
                {
                    _source2.gameObject.SetActive(true);
                    _source2.ResourceId = recipe.ingredient2.item;
                }
                else
                {
                    _source2.gameObject.SetActive(false);
                }
            }

            // The recipe duration is scaled by the production boost multiplier before it is
            // formatted for display.
            _timer.text = Utils.secondsLeftToHuman(recipe.duration * BigFarmGlobals.BOOST_MULTIPLIER_PRODUCTION_DURATION);
            // Locked slots (itemEnabled false) get the inactive background, disabled icons, and
            // the upgrade group in place of the produce button.
            _backgroundImage.sprite = !itemEnabled ? _bgInactive : _bgActive;

            _source1.Enabled = itemEnabled;
            _source2.Enabled = itemEnabled;
            _result.Enabled = itemEnabled;
            _produceButton.gameObject.SetActive(itemEnabled);
            _upgradeGroup.gameObject.SetActive(!itemEnabled);

            _produceButton.Title = BigFarmTexts.TXT_PRODUCTION_BTN_PRODUCE;
            _upgradeButton.Title = BigFarmTexts.TXT_UPGRADE_BTN;
            _upgradeText.text = BigFarmTexts.TXT_PRODUCTION_UPGRADE_REQUIRED;

            // Counts depend on the live inventory, so they are written through Refresh, which
            // ProductionWindow also calls later.
            Refresh();
        }

        public void handlerProduceClick()
        {
            GameController.instance.onProduceClicked(_gameFieldObject, _recipe);
        }

        public void handlerUpgradeClick()
        {
            GameController.instance.onUpgradeBuildingClicked(_gameFieldObject);
        }

        #region IWindowRefreshable implementation
        public void Refresh()
        {
            // There is nothing to refresh before SetData has run.
            if (_gameFieldObject == null)
            {
                return;
            }

            var inventory = GameController.instance.playerSelf.inventory;
            // Mirrors the SetData layout: for the feed mill the ingredient count goes on source2,
            // otherwise on source1 and, when present, source2. Quantities are cast to int for
            // display.
            if (_gameFieldObject.buildingData.buildingType == BuildingTypeFeedMill)
            {
                _source2.SetCount((int)inventory.getItemQty(_recipe.ingredient1.item), (int)_recipe.ingredient1.cnt);
            }
            else
            {
                _source1.SetCount((int)inventory.getItemQty(_recipe.ingredient1.item), (int)_recipe.ingredient1.cnt);
                if (_recipe.ingredient2 != null)
                {
                    _source2.SetCount((int)inventory.getItemQty(_recipe.ingredient2.item), (int)_recipe.ingredient2.cnt);
                }
            }
        }
        #endregion

        public bool HasProduct(string itemId)
        {
            // A slot without a recipe never matches; otherwise hasProduct must return more than
            // zero.
            return _recipe != null && _recipe.hasProduct(itemId) > 0;
        }

        public void ShowHelpArrow(MissionRequirement req, bool obligatory, ScrollRect scrollRect)
        {
            var rotation = TutorialArrow.RotationEnum.Right;
            // The arrow position beside the produce button, computed for a right-facing arrow, is
            // converted into the viewport's local space before it is handed on with the recipe.
            var pos = scrollRect.viewport.transform.InverseTransformPoint(TutorialArrow.GetPosition(_produceButton.transform as RectTransform, rotation));

            Game.Facade.UserInterface.TutorialArrow.ShowOnScrollRect(req, scrollRect, pos, EcoFarm.TutorialArrow.TargetTypeEnum.BLDNG_PROD_WIN_SLOT_BTN, obligatory, rotation, _recipe);
        }
    }
}
