using System.Linq;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.missions;
using com.evvidor.bigfarm.transport;
using com.evvidor.bigfarm.transport.actions;
using EcoFarm;
using EcoFarm.Game;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The transport jobs from the program's start: a guest login loads the stand-in's farm (a garage, a
    /// truck and a road to the main road), the tutorial dropped and the start's windows closed, then the trips window
    /// and a tap on the truck.
    /// </summary>
    public class TransportJobsTests : PlayerScope
    {
        private TransportManager _transport;
        private GameController _game;
        private VehicleVO _truck;

        private void LoginAsGuest()
        {
            StartAsGuest();
            SkipTutorialAndCloseWindows(); // the tutorial's arrow refuses other taps; the new-vehicle window waits for its end
            _transport = TransportManager.instance;
            _game = GameController.instance;
            _truck = _transport.vehicles.args.First(v => v.libraryItem.id == "truck_01");
        }

        private void SendTruckWithWheat()
        {
            Run("click TripsButton");
            Run("click " + BigFarmTexts.TXT_TRIPS_SEND_BTN + " #3"); // the rows: flour, eggs, wheat
            Assert.True(WaitUntil(() => _truck.state == VehicleState.WAITING_FOR_LOAD));
            TapVehicle(_truck);
            Assert.True(WaitUntil(() => _transport.getVehiclesOnDuty().indexOf(_truck) >= 0));
        }

        // Pick a trip, fuel, load, the truck leaves and comes back when the trip time has passed; its revenue is collected.
        [Fact]
        public void TripFuelsLoadsLeavesReturnsAndPaysItsRevenue()
        {
            LoginAsGuest();
            int coins = _game.getResourceValue("item_coin");

            SendTruckWithWheat();
            Assert.Equal(95, _game.getResourceValue("item_oil"));
            Assert.Equal(0, _game.getResourceValue("item_wheat"));

            Assert.True(WaitUntil(() => _truck.state == VehicleState.READY_FOR_COLLECTING_REVENUE));
            TapVehicle(_truck);
            Assert.True(WaitUntil(() => _truck.state == VehicleVO.IN_GARAGE));
            Assert.Equal(coins + 40, _game.getResourceValue("item_coin"));

            // With the road by the garage gone, the trucker says there is no way out.
            _game.destroyObject(_game.field.Mask.GetObjectAt(6, 8, EcoFarm.Field.GameFieldLayer.Default));
            Run("click TripsButton");
            Run("click " + BigFarmTexts.TXT_TRIPS_SEND_BTN);
            Assert.IsType<MessageWindow>(Facade.WindowsManager.WindowOnTop);
            Assert.Contains(BigFarmTexts.TXT_PATH_NOT_FOUND, Run("show"));
            Assert.Equal(VehicleVO.IN_GARAGE, _truck.state);
        }

        // The garage window lists the truck and a buy button for each free slot; a car bought in the shop drives in,
        // the new-vehicle window opens and the full garage shows no buy button; a trip sped up for money comes back at once.
        [Fact]
        public void GarageBuyingACarAndSpeedingATripUpForMoney()
        {
            LoginAsGuest();

            TapObject(_game.field.GetObjectByLibraryItem("garage"));
            Assert.IsType<GarageWindow>(Facade.WindowsManager.WindowOnTop);
            Assert.Contains("Truck", Run("show"));
            Assert.Single(Shown(), line => line == "[button] _buttonBuyVehicle"); // a buy button for its one free slot

            int coins = _game.getResourceValue("item_coin");
            Run("click _closeButton");
            BuyInShop("transportButton", "Pickup");
            VehicleVO bought = _transport.vehicles.args.First(v => v.libraryItem.id == "pickup_01");
            Assert.True(WaitUntil(() => _transport.freeVehicles.indexOf(bought) >= 0));
            Assert.IsType<NewVehicleWindow>(Facade.WindowsManager.WindowOnTop);
            Assert.Equal(coins - 250, _game.getResourceValue("item_coin"));
            Facade.WindowsManager.CloseAllWindows();
            TapObject(_game.field.GetObjectByLibraryItem("garage"));
            Assert.DoesNotContain("[button] _buttonBuyVehicle", Run("show")); // now full
            Run("click _closeButton");

            SendTruckWithWheat();
            Assert.True(_game.vehicleSpeedUpForMoney(_truck));
            Assert.Equal(9, _game.getResourceValue("item_money"));
            // It sets off home at once: unsped, its way home starts 21 s before the end of the 60 s trip (the drive
            // home itself takes a varying time, by the road and the traffic).
            Assert.True(WaitUntil(() => _truck.isWaitingForPath || _truck.IsArriving));
            Assert.True(_truck.sendTime + 60 - 21 > EcoFarm.Core.Singleton<EcoFarm.Core.TimeManager>.Instance.UnixTime);
            Assert.True(WaitUntil(() => _truck.state == VehicleState.READY_FOR_COLLECTING_REVENUE));
        }

        // A trip sped up for oil pays in oil; the generator adds one unit per 120 s below its maximum; the fuel
        // window's barrel costs the banknotes it shows and puts 50 oil in the tank, a canister from the inventory 10.
        [Fact]
        public void OilSpeedUpGeneratorBoughtOilAndCanister()
        {
            LoginAsGuest();
            SendTruckWithWheat();
            Run("click TripsButton");
            Run("click garageButton");
            // The truck's row prices its speed-up in oil too.
            Assert.Equal(new[] { "[button] _buttonOil", "1" }, Shown().SkipWhile(line => line != "[button] _buttonOil").Take(2));
            Facade.WindowsManager.CloseAllWindows();
            Assert.True(_game.vehicleSpeedUpForOil(_truck));
            Assert.Equal(94, _game.getResourceValue("item_oil"));
            Assert.True(WaitUntil(() => _truck.state == VehicleState.READY_FOR_COLLECTING_REVENUE));

            int oil = _game.getResourceValue("item_oil");
            Run("wait 121");
            Assert.Equal(oil + 1, _game.getResourceValue("item_oil"));

            Run("click FuelButton");
            Assert.Equal(new[] { "[button] _buyButton", "8", "50" }, Shown().SkipWhile(line => line != "[button] _buyButton").Take(3));
            Run("click _buyButton");
            Assert.Equal(2, _game.getResourceValue("item_money"));
            _game.UseInventoryObject(Library.instance.getItemById("item_oil_canister"), UnityEngine.Vector2.zero);
            Assert.Equal(oil + 61, _game.getResourceValue("item_oil"));
            Assert.Equal(0, _game.getResourceValue("item_oil_canister"));
        }

        // An NPC car drives along the main road; the same car later comes as a guest to the garage's road and a
        // tap collects its bonus (a coin and a point of experience). A guest ship sails to the seaport, and a tap
        // collects its bonus too.
        [Fact]
        public void NpcTrafficAndAGuestCarWhoseBonusIsCollected()
        {
            string data = OwnServerData("transportjobs");
            EditLoad(data, progress => progress["objects"]["14"] = "seaport|12|8|3|0");
            Server.Stop();
            StartServer(data);
            LoginAsGuest();
            VehicleVO car = _transport.npcVehicles.args[0];
            Assert.True(WaitUntil(() => car.activeAction is ActionNPCVehicleAnimation && !car.guest));
            Assert.True(WaitUntil(() => car.activeAction is ActionGuestVehicleWaiting));
            int coins = _game.getResourceValue("item_coin");

            _game.OnVehicleClick(car);
            Assert.Equal(coins + 1, _game.getResourceValue("item_coin"));
            Assert.False(car.activeAction is ActionGuestVehicleWaiting);

            // The ship stops at the sea lane's tile past the port's dock.
            var lane = _game.field.Mask.GetObjectAt(16, 10, EcoFarm.Field.GameFieldLayer.Default);
            VehicleVO ship = null;
            Assert.True(WaitUntil(() => (ship = Enumerable.Range(0, lane.numChildren).Select(lane.getChildAt).OfType<VehicleSprite>()
                .Select(sprite => sprite.vehicle).FirstOrDefault()) != null && ship.activeAction is ActionGuestVehicleWaiting));
            _game.OnVehicleClick(ship);
            Assert.Equal(coins + 2, _game.getResourceValue("item_coin"));
        }
    }
}
