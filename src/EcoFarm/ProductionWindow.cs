/*
 * Lists the recipes of a production building. Assigning GameFieldObject clears the slots, then
 * fills them with the building's own enabled recipes as active slots. It then follows child_id
 * links to later levels and adds their enabled recipes as locked preview slots. Recipes first
 * appearing at the current level come before those inherited from the parent level. Refresh and
 * the help-arrow methods walk whatever ProductionWindowItem children the container holds, and the
 * upgrade button hands the building to GameController when CanUpgrade holds.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using EcoFarm.Core;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.missions;
using com.evvidor.windows;

using RecipeDictionary = System.Collections.Generic.IDictionary<string, com.evvidor.bigfarm.data.RecipeVO>;

namespace EcoFarm
{
    public class ProductionWindow : WindowWithCloseButton, WindowWithActions, IRefreshable, IWindowFieldObjectUpgrade
    {
        [SerializeField]
        ProductionWindowItem _productionItemPrefab;
        [SerializeField]
        UnityEngine.UI.ScrollRect _scrollRect;
        [SerializeField]
        Transform _container;
        [SerializeField]
        Transform _cacheTransform;
        [SerializeField]
        ButtonWithText _upgradeButton;

        /// <summary>
        /// Cap on slots placed, enforced only while adding locked recipes from higher levels.
        /// </summary>
        const int MaxSlots = 16;
        /// <summary>
        /// buildingType codes the window accepts; any other type leaves the list empty.
        /// </summary>
        const int BuildingTypeProduction = 3;
        const int BuildingTypeFeedMill = 10;
        const int StateReady = 3;

        Cache<ProductionWindowItem> _cache;
        GameFieldObject _gameFieldObject;

        public GameFieldObject GameFieldObject
        {
            get { return _gameFieldObject; }
            set
            {
                // The pool and the button caption are created on the first assignment only; later
                // assignments reuse the same pool.
                if (_cache == null)
                {
                    _cache = new Cache<ProductionWindowItem>(_productionItemPrefab, _cacheTransform, false, false);
                    _upgradeButton.Title = BigFarmTexts.TXT_UPGRADE_BTN;
                }

                // All earlier slots go back to the pool before refilling, so the list is rebuilt
                // from scratch for the new building.
                _cache.ReturnToCacheAll();

                _container.transform.localPosition = Vector3.zero;

                _gameFieldObject = value;

                // Set before the early return, so a null or unsupported object still gets an
                // up-to-date upgrade button state.
                _upgradeButton.Interactable = CanUpgrade;
                int counter = 0;

                // A null object, or a building other than production or feed mill, yields an empty
                // list and leaves the title unchanged.
                if (_gameFieldObject == null ||
                    _gameFieldObject.buildingData == null ||
                    (_gameFieldObject.buildingData.buildingType != BuildingTypeProduction
                      && _gameFieldObject.buildingData.buildingType != BuildingTypeFeedMill)
                )
                {
                    return;
                }

                LibraryItem itemProduction = _gameFieldObject.libraryItem;
                Title = itemProduction.title;

                if (itemProduction.buildingData == null)
                {
                    // The field object's buildingData was checked above, but the library item's
                    // own buildingData is required as well; without it this throws.
                    throw new Error("Some of buildings in chain has no buildingData", 0);
                }

                // Number of enabled recipes the parent level already had. It is used to split this
                // level's list into new and inherited recipes, and stays 0 when there is no parent
                // or the parent has no recipes.
                int parentRecipeCount = 0;
                if (itemProduction.parent_id != null)
                {
                    LibraryItem itemProdParent = Library.instance.getItemById(itemProduction.parent_id);
                    if (itemProdParent != null)
                    {
                        if (itemProdParent.buildingData != null)
                        {
                            if (itemProdParent.buildingData.recipes != null)
                            {
                                parentRecipeCount = FilterRecipes(itemProdParent.buildingData.recipes.args).Count;
                            }
                        }
                    }
                }

                if (itemProduction.buildingData.recipes != null)
                {
                    var processedRecipes = FilterRecipes(itemProduction.buildingData.recipes.args);
                    // New recipes come first. A parent with 2 enabled recipes and this level with
                    // 5 gives indices 2, 3 and 4 here, then 0 and 1 in the next loop, all as
                    // active slots.
                    for (int recipeCounter = parentRecipeCount; recipeCounter < processedRecipes.Count; recipeCounter++)
                    {
                        var item = _cache.GetFromCache();
                        item.SetData(_gameFieldObject, processedRecipes[recipeCounter], true);
                        item.transform.SetParent(_container, false);
                        counter++;
                    }
                    // Indexes up to parentRecipeCount - 1, so this level must have at least as
                    // many enabled recipes as its parent.
                    for (int recipeCounter = 0; recipeCounter < parentRecipeCount; recipeCounter++)
                    {
                        var item = _cache.GetFromCache();
                        item.SetData(_gameFieldObject, processedRecipes[recipeCounter], true);
                        item.transform.SetParent(_container, false);
                        counter++;
                    }
                }

                // Walks the chain of higher levels until child_id is null or the library has no
                // such item.
                LibraryItem itemChildren = itemProduction.child_id == null ? null : Library.instance.getItemById(itemProduction.child_id);
                while (itemChildren != null)
                {
					if (itemChildren.buildingData != null)
					{
						if (itemChildren.buildingData.recipes != null)
						{
							var processedRecipes = FilterRecipes(itemChildren.buildingData.recipes.args);

							// Each level's list is taken to start with the recipes already shown,
							// so the loop resumes at index counter. With 5 slots placed and a
							// child with 7 enabled recipes, indices 5 and 6 are added as locked
							// slots and counter becomes 7.
							int recipeCounter = counter;
							for (; recipeCounter < processedRecipes.Count && counter < MaxSlots; counter++, recipeCounter++)
							{
								var item = _cache.GetFromCache();
								item.SetData(_gameFieldObject, processedRecipes[recipeCounter], false);
								item.transform.SetParent(_container, false);
							}
						}
					}
                    itemChildren = itemChildren.child_id == null ? null : Library.instance.getItemById(itemChildren.child_id);
                }
            }
        }

        /// <summary>
        /// Re-checks CanUpgrade because the button's Interactable is only set when GameFieldObject
        /// is assigned, and the building's state may have changed since then.
        /// </summary>
        public void UpgradeClickHandler()
        {
            if (!CanUpgrade)
            {
                return;
            }

            GameController.instance.onUpgradeBuildingClicked(_gameFieldObject);
        }

        /// <summary>
        /// Keeps the source order, so the indexes used above are positions among enabled recipes
        /// only.
        /// </summary>
        private static List<RecipeVO> FilterRecipes(IEnumerable<RecipeVO> sourceRecipes)
        {
            return sourceRecipes.Where(recipe => { return !recipe.disabled; }).ToList();
        }


        /// <summary>
        /// An upgrade is allowed only while the building is in the ready (idle) state and a next level
        /// exists.
        /// </summary>
        bool CanUpgrade
        {
            get
            {
                return _gameFieldObject != null
                    && _gameFieldObject.buildingData != null
                    && _gameFieldObject.buildingData.state == StateReady
                    && _gameFieldObject.libraryItem.child_id != null;
            }
        }

        #region WindowWithActions implementation
        public void beforeWindowShown()
        {
        }

        /// <summary>
        /// TutorialArrow is updated after the window is shown or hidden, and killed just before the
        /// window hides.
        /// </summary>
        public void afterWindowShown()
        {
            Game.Facade.UserInterface.TutorialArrow.UpdateSuspended();
        }

        public void beforeWindowHidden()
        {
            Game.Facade.UserInterface.TutorialArrow.Kill();
        }

        public void afterWindowHidden()
        {
            Game.Facade.UserInterface.TutorialArrow.UpdateSuspended();
        }

        public void onFaderClick()
        {
        }
        #endregion


        #region IWindowRefreshable implementation
        /// <summary>
        /// Refreshes every container child and expects each to carry a ProductionWindowItem; active
        /// and locked slots alike rewrite their ingredient counts.
        /// </summary>
        public void Refresh()
        {
            var childrenCount = _container.childCount;
            for (int i = 0; i < childrenCount; i++)
            {
                var child = _container.GetChild(i);
                var item = child.GetComponent<ProductionWindowItem>();
                item.Refresh();

            }
        }
        #endregion



        /// <summary>
        /// Only the first slot whose recipe yields itemId gets the arrow; if none does, nothing is
        /// shown.
        /// </summary>
        public void ShowHelpArrowOnSlotWithItemId(string itemId, MissionRequirement req, bool obligatory = false)
        {
            var childrenCount = _container.childCount;
            for (int i = 0; i < childrenCount; i++)
            {
                var child = _container.GetChild(i);
                var item = child.GetComponent<ProductionWindowItem>();

                if (!item.HasProduct(itemId))
                {
                    continue;
                }

                item.ShowHelpArrow(req, obligatory, _scrollRect);
                return;
            }
        }

        public void ShowHelpOnUpgradeButton(MissionRequirement requirement, bool obligatory)
        {

            // Points the arrow at this window's upgrade button, rotated left and tied to the
            // current building.
            Game.Facade.UserInterface.TutorialArrow.ShowOnGui(
                 requirement,
                 _upgradeButton.gameObject,
                 TutorialArrow.TargetTypeEnum.BuildingUpgradeButton,
                 obligatory,
                 TutorialArrow.RotationEnum.Left,
                 GameFieldObject,
                 0f
             );
        }
    }
}
