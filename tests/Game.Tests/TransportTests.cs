/*
 * Builds a small game in the constructor and tests transport directly against it, with no HUD or
 * server. Each test gets fresh static instances of the game controller, library, field and
 * transport manager, and the clock is set to T0. Items come from the inline catalogue and are
 * placed through Add, which also registers roads with the transport manager. The tests then call
 * path finding, the transport manager and the oil refiller directly, and check vehicle states and
 * lists.
 */
using System.Xml;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.transport;
using EcoFarm.Core;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Road paths, a vehicle's trip, garages and the oil generator.</summary>
    public class TransportTests : EngineScope
    {
        /// <summary>
        /// Clock start for every test; the oil generator test measures its periods as offsets from
        /// it.
        /// </summary>
        private const uint T0 = 1000000;

        /// <summary>
        /// The garage test depends on these capacities: 3 for the garage and 2 for the small
        /// garage. The truck's single milk cargo is the trip that the duty test sends.
        /// </summary>
        private const string Catalogue =
            "<items>" +
            "<item id='road_2x2'><fieldData sizeX='2' sizeY='2'/><roadData/></item>" +
            "<item id='garage'><fieldData sizeX='2' sizeY='2'/><buildingData type='1'/><modifierData garageType='1' garageCapacity='3'/></item>" +
            "<item id='small_garage'><fieldData sizeX='2' sizeY='2'/><buildingData type='1'/><modifierData garageType='1' garageCapacity='2'/></item>" +
            "<item id='milk'/>" +
            "<item id='truck'><carData><cargo id='milk' cnt='5' fuel='2' time='600'><price item='item_coin' cnt='40'/></cargo></carData>" +
            "<modifierData garageType='1' garageCapacity='-1'/></item>" +
            "</items>";

        private readonly GameField _field;
        private readonly TransportManager _transport;

        /// <summary>
        /// xUnit builds a new instance per test, so these assignments replace every static instance
        /// and each test starts with an empty field and garage. The library is parsed before
        /// anything calls Item.
        /// </summary>
        public TransportTests()
        {
            GameController.instance = new GameController();
            GameController.instance.playerSelf = new PlayerSelf();
            Singleton<TimeManager>.Instance.Initialize(T0);
            com.evvidor.bigfarm.library.Library.instance = new Library();
            com.evvidor.bigfarm.library.Library.instance.parseXML(Catalogue);
            _field = new GameField();
            GameController.instance.field = _field;
            _transport = new TransportManager();
            _transport.gameField = _field;
            TransportManager.instance = _transport;
        }

        private static LibraryItem Item(string id)
        {
            return com.evvidor.bigfarm.library.Library.instance.getItemById(id);
        }

        /// <summary>
        /// Only items with road data, here road_2x2, are also registered as roads, which is what
        /// path finding and garage roads rely on.
        /// </summary>
        private GameFieldObject Add(string id, int x, int y)
        {
            var obj = new GameFieldObject(Item(id));
            obj.isoX = x;
            obj.isoY = y;
            _field.addObject(obj);
            if (obj.roadData != null)
            {
                _transport.addRoad(obj);
            }
            return obj;
        }

        /// <summary>
        /// findPath only queues the request, and pool.update runs it, so found stays null unless
        /// the callback hands back a path.
        /// </summary>
        private Vector<PathVO> FindPath(GameFieldObject start, GameFieldObject finish)
        {
            var pool = new PathsPool();
            Vector<PathVO> found = null;
            pool.findPath(_field, start, finish, path => found = path, 30, false);
            pool.update();
            return found;
        }

        /// <summary>
        /// The three 2x2 roads at (0,0), (0,2) and (2,2) touch edge to edge, so the path has three
        /// nodes in placement order.
        /// </summary>
        [Fact]
        public void APathRunsOverJoinedRoadsAndNoneWhenTheRoadIsCut()
        {
            var start = Add("road_2x2", 0, 0);
            var middle = Add("road_2x2", 0, 2);
            var finish = Add("road_2x2", 2, 2);

            var path = FindPath(start, finish);
            Assert.NotNull(path);
            Assert.Equal(new[] { start, middle, finish }, path.args.ConvertAll(node => node.road.gameFieldObject));
            Assert.Same(path.args[1], path.args[0].next);
            Assert.Equal(3, FindPath(finish, start).length);

            // The road is removed from both the transport manager and the field, so the path is
            // cut in both.
            _transport.removeRoad(middle);
            _field.removeObject(middle);
            Assert.Null(FindPath(start, finish));
        }

        [Fact]
        public void AVehicleGoesOnDutyReturnsAndIsFreeAgainWhenItsRewardIsCollected()
        {
            int x = BigFarmGlobals.MAIN_ROAD_1_CELL_X;
            var garage = Add("garage", x + 2, 2);
            Add("road_2x2", x, 0);
            var garageRoad = Add("road_2x2", x, 2);
            Add("road_2x2", TransportManager.MAIN_ROAD_1_X, TransportManager.MAIN_ROAD_DIR_1_Y);
            GameController.instance.playerSelf.garage.addBuilding(garage);
            // Called after the garage is registered; the test then expects availableTrips to hold
            // the truck's trip.
            _transport.afterLibraryLoaded();

            var truck = new VehicleVO(Item("truck"));
            _transport.addVehicle(truck);
            Assert.Contains(truck, _transport.freeVehicles.args);

            Assert.True(_transport.sendVehicle(truck, _transport.availableTrips.args[0]));
            Assert.Equal(VehicleState.WAITING_FOR_FUEL, truck.state);
            Assert.Equal("milk", truck.MainCargoLibraryItemId);
            Assert.Same(truck, garageRoad.roadData.vehicle);

            // Leaving the road and setting MOVING by hand stands for the fuel and load steps, so
            // the test can go straight to duty.
            garageRoad.roadData.removeVehicleFromRoad(truck);
            truck.state = VehicleState.MOVING;
            _transport.setVehicleOnDuty(truck);
            Assert.Contains(truck, _transport.getVehiclesOnDuty().args);
            Assert.DoesNotContain(truck, _transport.freeVehicles.args);

            _transport.onVehicleReturned(truck);
            Assert.Equal(VehicleState.READY_FOR_COLLECTING_REVENUE, truck.state);
            Assert.Contains(truck, _transport.getVehiclesWithReward().args);

            _transport.onRewardCollected(truck);
            Assert.Equal(VehicleVO.IN_GARAGE, truck.state);
            Assert.Contains(truck, _transport.freeVehicles.args);
            Assert.Null(garageRoad.roadData.vehicle);
            Assert.Null(truck.Trip);
        }

        [Fact]
        public void AGaragesVehiclesAreSplitOverItsBuildingsByCapacity()
        {
            var big = Add("garage", 0, 0);
            var small = Add("small_garage", 4, 0);
            GameController.instance.playerSelf.garage.addBuilding(big);
            GameController.instance.playerSelf.garage.addBuilding(small);
            // Five trucks over capacities 3 and 2: the first three land in the big garage and the
            // last two in the small one, in the order they were added.
            var trucks = new VehicleVO[5];
            for (int i = 0; i < trucks.Length; i++)
            {
                trucks[i] = new VehicleVO(Item("truck"));
                _transport.addVehicle(trucks[i]);
            }

            Assert.Equal(new[] { trucks[0], trucks[1], trucks[2] }, _transport.getVehiclesInGarage(big));
            Assert.Equal(new[] { trucks[3], trucks[4] }, _transport.getVehiclesInGarage(small));
            Assert.Same(small, _transport.getGarageForVehicle(trucks[3]));
        }

        [Fact]
        public void TheOilGeneratorAddsOneUnitPerPeriodUpToTheMaximum()
        {
            // Cleared so that instantinate creates the controller that owns the OilRefiller.
            GameController.instance = null;
            var game = GameController.instantinate();
            game.modifyResourceValue("item_oil", 5);
            game.OilRefiller.initialize(5, 8, T0);

            // 250 s after T0 the oil goes from 5 to 7. Much later it stops at 8, and the
            // refiller's Value reads 8 as well.
            game.OilRefiller.UpdateTime(T0 + 250);
            Assert.Equal(7, game.getResourceValue("item_oil"));

            game.OilRefiller.UpdateTime(T0 + 5000);
            Assert.Equal(8, game.getResourceValue("item_oil"));
            Assert.Equal(8u, game.OilRefiller.Value);
        }
    }
}
