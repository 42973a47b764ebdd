/*
 * Lays out the fixed parts of the game field before play. It registers tagged sectors (a named
 * point, lines and rectangle masks) on the field. Then, if the sea or city park features are on,
 * it places opened-territory tiles and harbor fillers through one shared placement helper. All the
 * work runs synchronously inside onActionStart, which ends the action itself, and the finish hook
 * logs and moves the loading bar to 75 percent.
 */
using com.evvidor.actions;
using com.evvidor.bigfarm.@field;
using com.evvidor.bigfarm.@field.checkers;
using com.evvidor.bigfarm.library;
using com.evvidor.utils;
using EcoFarm;
using EcoFarm.Core;
using EcoFarm.Field;
using Game = EcoFarm.Game;

namespace com.evvidor.bigfarm.actions
{

    public class ActionPrepareField : Action
    {
        /// <summary>
        /// Receives onFieldObjectAdded for every object that addFieldObject actually places.
        /// </summary>
        IGameController _controller;
        GameField _field;
        Library _library;

        public ActionPrepareField(GameField field, IGameController controller)
        {
            _field = field;
            _controller = controller;
            // The library comes from its singleton, and every item id passed to addFieldObject is
            // resolved against it.
            _library = Library.instance;
        }
        #region Overrides

        override public void onActionStart()
        {
            // Tags are registered first. addTags also reads CITY_PARK_ENABLED, so the park
            // rectangle appears in the blocked and city_park masks exactly when addPark runs
            // below.
            addTags();

            if (BigFarmGlobals.SEA_ENABLED)
            {
                addHarbor();
            }

            if (BigFarmGlobals.CITY_PARK_ENABLED)
            {
                addPark();
            }

            // Everything above is synchronous, so the action completes within the same call that
            // starts it.
            finishAction();
        }

        override public void onActionUpdate() { }

        override public void onActionFinish()
        {
            Debug.instance.writeLog("PrepareField OK");
            Game.Facade.UserInterface.LoadingScreen.ProgressBar.goToPercent(75);
        }

        override public void onActionKilled()
        {
            // Releases the field and library references, while _controller is left as it is.
            _field = null;
            _library = null;
        }
        #endregion

        /// <summary>
        /// Places the opened_territory item at (x, y) with the default options, so it is skipped if
        /// that footprint is already occupied.
        /// </summary>
        GameFieldObject addOpenedTeritory(int x, int y)
        {
            return addFieldObject("opened_territory", x, y);
        }

        /// <summary>
        /// Returns null and places nothing in two cases: the item has no fieldData, or, unless
        /// force is set, its sizeX by sizeY footprint at (x, y) is not empty on the Default layer.
        /// noMask is passed straight to _field.addObject.
        /// </summary>
        GameFieldObject addFieldObject(string itemId, int x, int y, bool force = false, int buildingState = -1, bool noMask = false)
        {
            LibraryItem itemData = _library.getItemById(itemId);
            if (itemData.fieldData == null) return null;
            if (!force)
            {
                if (!_field.Mask.IsEmpty(x, y, itemData.fieldData.sizeX, itemData.fieldData.sizeY, GameFieldLayer.Default))
                    return null;
            }

            GameFieldObject fieldObject = new GameFieldObject(itemData);

            fieldObject.isoX = x;
            fieldObject.isoY = y;

            // Objects placed here take no mouse input.
            fieldObject.mouseEnabled = false;

            if (fieldObject.buildingData != null)
            {
                // -1 means no state was given, so buildings fall back to state 10, the same value
                // addHarbor passes explicitly.
                if (buildingState == -1) buildingState = 10;
                fieldObject.buildingData.state = buildingState;
                fieldObject.buildingData.updateVisualState(null);
            }

            _field.addObject(fieldObject, noMask);

            // The controller is notified only after the object is on the field.
            _controller.onFieldObjectAdded(fieldObject);

            if (fieldObject.growData != null)
            {
                // Growing items take the current rounded Unix time as their seed time, so growth
                // counts from the moment of placement.
                fieldObject.growData.seedTime = Singleton<TimeManager>.Instance.UnixTimeRound;
            }

            return fieldObject;
        }

        


        /// <summary>
        /// Registers every tag checker on _field.taggedSectors. Each line checker keeps its first
        /// coordinate fixed; for example, coast_a runs from (52, 24) to (52, 50). Each mask is
        /// built from rectangles given by two corner points.
        /// </summary>
        private void addTags()
        {

            _field.taggedSectors.addChecker(new TagCheckerPoint("big_beach", 40, 6));

            _field.taggedSectors.addChecker(new TagCheckerLine("coast_a", 52, 24, 52, 50));
            _field.taggedSectors.addChecker(new TagCheckerLine("coast_b", 41, -7, 41, 5));
            _field.taggedSectors.addChecker(new TagCheckerLine("coast_c", 52, -50, 52, -17));

            _field.taggedSectors.addChecker(new TagCheckerLine("port_a", 50, 24, 50, 50));
            _field.taggedSectors.addChecker(new TagCheckerLine("port_b", 40, -8, 40, 1));
            _field.taggedSectors.addChecker(new TagCheckerLine("port_c", 50, -50, 50, -22));

            // When the park is disabled, the blocked mask is still registered, but with no areas.
            TagCheckerMask maskBlocked = new TagCheckerMask("blocked");
            if (BigFarmGlobals.CITY_PARK_ENABLED)
            {
                maskBlocked.addRectangleArea(-40, 48, -25, 63);
            }

            _field.taggedSectors.addChecker(maskBlocked);




            // Water is a staircase of two-column strips that widens as x grows: columns 43–44 span
            // y -7..6, while columns 54–55 span y -16..23.
            TagCheckerMask maskSea = new TagCheckerMask("water");
            maskSea.addRectangleArea(43, -7, 44, 6);
            maskSea.addRectangleArea(45, -8, 46, 9);
            maskSea.addRectangleArea(47, -9, 48, 12);
            maskSea.addRectangleArea(49, -11, 50, 15);
            maskSea.addRectangleArea(51, -12, 52, 17);
            maskSea.addRectangleArea(53, -13, 53, 20);
            maskSea.addRectangleArea(54, -16, 55, 23);
            _field.taggedSectors.addChecker(maskSea);

            // This first group covers the near edge at x 41–42 and the negative-y side of the
            // water steps. Single-cell rectangles such as (46, -11) fill the corners between
            // steps.
            TagCheckerMask maskCoast = new TagCheckerMask("coast");
            maskCoast.addRectangleArea(41, 0, 41, 5);
            maskCoast.addRectangleArea(42, -8, 42, 7);
            maskCoast.addRectangleArea(43, -9, 44, -8);
            maskCoast.addRectangleArea(45, -10, 46, -9);
            maskCoast.addRectangleArea(47, -11, 48, -10);
            maskCoast.addRectangleArea(49, -13, 50, -12);
            maskCoast.addRectangleArea(51, -14, 52, -13);
            maskCoast.addRectangleArea(53, -16, 53, -14);
            maskCoast.addRectangleArea(46, -11, 46, -11);
            maskCoast.addRectangleArea(48, -12, 48, -12);
            maskCoast.addRectangleArea(52, -16, 52, -15);

            // This second group traces the positive-y side of the water; for example, columns
            // 45–46 take y 10..12, just past the water's 9.
            maskCoast.addRectangleArea(43, 7, 44, 8);
            maskCoast.addRectangleArea(44, 9, 44, 10);
            maskCoast.addRectangleArea(45, 10, 46, 12);
            maskCoast.addRectangleArea(46, 13, 48, 13);
            maskCoast.addRectangleArea(47, 14, 48, 15);
            maskCoast.addRectangleArea(48, 16, 48, 16);
            maskCoast.addRectangleArea(49, 16, 50, 17);
            maskCoast.addRectangleArea(50, 18, 50, 18);
            maskCoast.addRectangleArea(51, 18, 52, 20);
            maskCoast.addRectangleArea(52, 21, 53, 23);
            _field.taggedSectors.addChecker(maskCoast);

            //-----------------------------------------------------------------
            //------------ UNIVERSITY ---------------------------------------
            TagCheckerMask maskUniversity = new TagCheckerMask("university");
            // The university area runs from (-40, -48) to (-25, -41) and is registered whatever
            // the feature flags are.
            maskUniversity.addRectangleArea(-40, -48, -25, -41);
            _field.taggedSectors.addChecker(maskUniversity);
            //------------ UNIVERSITY ---------------------------------------
            //-----------------------------------------------------------------

            //-----------------------------------------------------------------
            //------------ PARK ---------------------------------------
            TagCheckerMask maskPark = new TagCheckerMask("city_park");
            // This is the same rectangle as in the blocked mask, and with the park disabled,
            // city_park is registered empty.
            if (BigFarmGlobals.CITY_PARK_ENABLED)
            {
                maskPark.addRectangleArea(-40, 48, -25, 63);
            }
            _field.taggedSectors.addChecker(maskPark);
            //------------ PARK ---------------------------------------
            //-----------------------------------------------------------------


            if (BigFarmGlobals.SHOW_TAGGED_AREAS)
                _field.taggedSectors.showTaggedSectors(_field.containerParticles);
        }

        #region CoastalObjects
        /// <summary>
        /// Places ten opened-territory tiles on a grid with steps of 8: x is 40 or 48, and y runs
        /// from -16 to 16. A harbor filler then goes on each of the same ten origins, numbered 10
        /// down to 01. The fillers use state 10 and noMask, but force stays false, so each filler
        /// is still subject to the footprint check in addFieldObject.
        /// </summary>
        private void addHarbor()
        {
            addOpenedTeritory(40, -16);
            addOpenedTeritory(40, -8);
            addOpenedTeritory(40, 0);
            addOpenedTeritory(40, 8);
            addOpenedTeritory(40, 16);

            addOpenedTeritory(48, -16);
            addOpenedTeritory(48, -8);
            addOpenedTeritory(48, 0);
            addOpenedTeritory(48, 8);
            addOpenedTeritory(48, 16);

            addFieldObject("filler_harbor_10", 40, -16, false, 10, true);
            addFieldObject("filler_harbor_09", 40, -8, false, 10, true);
            addFieldObject("filler_harbor_08", 40, 0, false, 10, true);
            addFieldObject("filler_harbor_07", 40, 8, false, 10, true);
            addFieldObject("filler_harbor_06", 40, 16, false, 10, true);
            addFieldObject("filler_harbor_05", 48, -16, false, 10, true);
            addFieldObject("filler_harbor_04", 48, -8, false, 10, true);
            addFieldObject("filler_harbor_03", 48, 0, false, 10, true);
            addFieldObject("filler_harbor_02", 48, 8, false, 10, true);
            addFieldObject("filler_harbor_01", 48, 16, false, 10, true);
        }
        #endregion

        /// <summary>
        /// Four opened-territory tiles at x -40 and -32 and y 48 and 56, with origins inside the
        /// park rectangle used in addTags.
        /// </summary>
        private void addPark()
        {
            addOpenedTeritory(-40, 48);
            addOpenedTeritory(-40, 56);
            addOpenedTeritory(-32, 48);
            addOpenedTeritory(-32, 56);
        }
    }
}
