/*
 * Drives the farm field through its services with a small inline catalogue. The constructor
 * installs a new GameController with a player and a finish-building helper, and starts the time
 * manager at T0. It also sets GrowManager.instance to null, parses the catalogue into a new
 * Library and attaches a new GameField. Add places objects on the field and Create builds ones
 * that are not placed. The tests check placement results, road links to the main road, which
 * sectors can be bought, and crop and building states as At moves the clock forward.
 */
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.missions;
using com.evvidor.bigfarm.transport;
using EcoFarm.Core;
using Xunit;

namespace Game.Tests
{
    /// <summary>The farm field: placement, roads, land sectors, crops and buildings by time.</summary>
    public class FieldTests : EngineScope
    {
        /// <summary>
        /// Every time in the tests is T0 plus an offset that matches the catalogue's growTime,
        /// witherTime, buildingTime or duration.
        /// </summary>
        private const uint T0 = 1000000;

        /// <summary>
        /// Land is an 8x8 sector; the palm differs from the tree only by its 'water' tag. Wheat
        /// grows in 60 and withers 30 after that. The bakery builds in 60, needs no road and has
        /// one recipe of duration 30 that yields bread.
        /// </summary>
        private const string Catalogue = "<items>" +
            "<item id='land'><fieldData sizeX='8' sizeY='8' layer='3'/></item>" +
            "<item id='tree'><fieldData sizeX='2' sizeY='2'/></item>" +
            "<item id='palm'><fieldData sizeX='2' sizeY='2' tags='water'/></item>" +
            "<item id='road_2x2'><fieldData sizeX='2' sizeY='2'/><roadData/></item>" +
            "<item id='shop'><fieldData sizeX='2' sizeY='2'/><buildingData type='1'/></item>" +
            "<item id='wheat'><fieldData sizeX='2' sizeY='2'/><growData growTime='60' witherTime='30'/></item>" +
            "<item id='bakery'><fieldData sizeX='2' sizeY='2'/><buildingData type='3' buildingTime='60' withoutRoad='1'>" +
            "<production><recipe idx='0' duration='30' product1='bread'/></production></buildingData></item>" +
            "<item id='bread'/>" +
            "</items>";

        private readonly GameField _field;

        public FieldTests()
        {
            GameController.instance = new GameController();
            GameController.instance.playerSelf = new PlayerSelf();
            GameController.instance.finishBuildingHelper = new FinishBuildingHelper(GameController.instance.playerSelf.inventory);
            GameController.instance.TimeManager = Singleton<TimeManager>.Instance;
            GrowManager.instance = null;
            Singleton<TimeManager>.Instance.Initialize(T0);
            Library.instance = new Library();
            Library.instance.parseXML(Catalogue);
            _field = new GameField();
            GameController.instance.field = _field;
        }

        /// <summary>
        /// The object is not added to the field, so canPlaceObject can test it without it occupying
        /// any cells itself.
        /// </summary>
        private static GameFieldObject Create(string id, int x, int y)
        {
            var obj = new GameFieldObject(Library.instance.getItemById(id));
            obj.isoX = x;
            obj.isoY = y;
            return obj;
        }

        private GameFieldObject Add(string id, int x, int y)
        {
            var obj = new GameFieldObject(Library.instance.getItemById(id));
            obj.isoX = x;
            obj.isoY = y;
            _field.addObject(obj);
            return obj;
        }

        /// <summary>
        /// Jumps the clock by initializing the time manager again, then runs one grow manager
        /// update so that states are worked out for that moment.
        /// </summary>
        private static void At(uint time)
        {
            Singleton<TimeManager>.Instance.Initialize(time);
            GrowManager.instance.update();
        }

        [Fact]
        public void CanPlaceObjectGivesEachResult()
        {
            // One 8x8 land sector at 0,0 covers cells 0 to 7 on both axes.
            Add("land", 0, 0);

            var obj = Create("tree", 2, 2);
            Assert.True(_field.canPlaceObject(obj));
            Assert.Equal(GameField.CAN_PLACE_OK, _field.lastCanPlaceResult);

            // The spot the tree accepted is refused for the palm, whose only difference is its
            // 'water' tag.
            Assert.False(_field.canPlaceObject(Create("palm", 2, 2)));
            Assert.Equal(GameField.CAN_PLACE_WRONG_TAG, _field.lastCanPlaceResult);

            // At x 7 the 2x2 tree would span cells 7 and 8, and cell 8 lies outside the bought
            // sector.
            obj.isoX = 7;
            Assert.False(_field.canPlaceObject(obj));
            Assert.Equal(GameField.CAN_PLACE_NO_EXTENSION, _field.lastCanPlaceResult);

            Add("tree", 4, 4);
            // The placed tree covers 4..5 on both axes; at 3,3 the new one covers 3..4, so the two
            // share cell 4,4.
            obj.isoX = 3; obj.isoY = 3;
            Assert.False(_field.canPlaceObject(obj));
            Assert.Equal(GameField.CAN_PLACE_FIELD_OCCUPIED, _field.lastCanPlaceResult);
        }

        [Fact]
        public void RoadsLinkBuildingsToTheMainRoadAndRemovingOneUnlinksThem()
        {
            var transport = new TransportManager();
            transport.gameField = _field;

            // The shop at x+2,2 meets the road at x,0 only at a corner, so it gets no link until
            // the road at x,2 borders its west side.
            int x = (int)BigFarmGlobals.MAIN_ROAD_1_CELL_X;
            var building = Add("shop", x + 2, 2);
            transport.addRoad(Add("road_2x2", x, 0));
            Assert.Null(building.buildingData.nearestRoadConnectedToMain);

            var link = Add("road_2x2", x, 2);
            transport.addRoad(link);
            Assert.Same(link.roadData, building.buildingData.nearestRoadConnectedToMain);

            // Both removeRoad and removeObject run before the shop's link is checked to be
            // cleared.
            transport.removeRoad(link);
            _field.removeObject(link);
            Assert.Null(building.buildingData.nearestRoadConnectedToMain);
        }

        [Fact]
        public void ASectorCanBeBoughtOnlyBesideBoughtLandInsideTheTerritory()
        {
            Add("land", 0, 0);

            // Cell 3,3 lies in the land at 0,0. The sectors at 8,0 and 0,-8 share an edge with it;
            // 8,8 touches it only at a corner, and 16,0 is not beside bought land.
            Assert.True(_field.isSectorBuyed(3, 3));
            Assert.True(_field.canBuySector(8, 0));
            Assert.True(_field.canBuySector(0, -8));
            Assert.False(_field.canBuySector(8, 8));
            Assert.False(_field.canBuySector(16, 0));

            // The territory's east limit depends on SEA_ENABLED. Land bought at east-8 is the last
            // sector inside it, so the sector starting at east is refused.
            int east = BigFarmGlobals.SEA_ENABLED ? 64 : 40;
            Add("land", east - 8, 0);
            Assert.False(_field.canBuySector(east, 0));
        }

        [Fact]
        public void ACropGrowsRipensAndWithersByTime()
        {
            var crop = Add("wheat", 0, 0);
            // State 1 and seedTime T0 are set before registering, so the grow manager times the
            // crop from T0.
            crop.growData.state = 1;
            crop.growData.seedTime = T0;
            GrowManager.instance.registerGrowingObject(crop);

            // At T0+30 only half of the 60 growTime has passed and state stays 1; at T0+60 the
            // crop is ready; at T0+90, 60 plus the 30 witherTime, it has withered.
            At(T0 + 30);
            Assert.Equal(1, crop.growData.state);
            At(T0 + 60);
            Assert.True(crop.growData.isReady());
            At(T0 + 90);
            Assert.True(crop.growData.isWithered());
        }

        [Fact]
        public void ABuildingIsBuiltFinishedThenWorksAndYieldsItsProduct()
        {
            var building = Add("bakery", 0, 0);
            building.buildingData.state = 1;
            building.buildingData.buildingTime = T0;
            GrowManager.instance.registerBuilding(building);

            // One short of the 60 buildingTime keeps state 1; at exactly T0+60 the test expects
            // state 11.
            At(T0 + 59);
            Assert.Equal(1, building.buildingData.state);
            At(T0 + 60);
            Assert.Equal(11, building.buildingData.state);

            building.buildingData.openBuilding();
            Assert.Equal(3, building.buildingData.state);

            var recipe = building.libraryItem.buildingData.recipes.args[0];
            // Production starts at T0+100 with the 30-long recipe, so T0+129 still shows state 4
            // and T0+130 shows 13 with bread as the product.
            GameController.instance.onProductionStarted(building, recipe, T0 + 100);
            Assert.Equal(4, building.buildingData.state);
            At(T0 + 129);
            Assert.Equal(4, building.buildingData.state);
            At(T0 + 130);
            Assert.Equal(13, building.buildingData.state);
            Assert.Equal("bread", building.buildingData.recipe.product.item);
        }
    }
}
