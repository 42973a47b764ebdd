using System.Linq;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.missions;
using EcoFarm;
using EcoFarm.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The windows the HUD opens whose tabs, panes and lists were prefab content (the shop and trips windows): from a guest
    /// login on the stand-in's farm, through the HUD's buttons and the windows' own buttons.
    /// </summary>
    public class WindowJobsTests : PlayerScope
    {
        private void LoginAsGuest()
        {
            StartAsGuest();
            SkipTutorialAndCloseWindows();
        }

        // The shop opens on its houses tab with the cottage for sale; the farm tab shows the level-2 tree as locked, the
        // transport tab the vehicles; on the houses tab the cottage's plate and the Buy button put a cottage in hand.
        [Fact]
        public void ShopListsItemsByTabAndLevelAndBuyPutsTheItemInHand()
        {
            LoginAsGuest();
            Run("click ShopButton");
            var shop = Assert.IsType<ShopWindow>(Facade.WindowsManager.WindowOnTop);
            Assert.Contains("Cottage", Run("show"));

            Run("click farmButton"); // the tabs show icons: their buttons are named after the tabs
            Assert.Contains(BigFarmTexts.TXT_SHOP_MIN_LEVEL.Replace("{1}", "2"), Run("show"));
            Run("click transportButton");
            Assert.Contains("Truck", Run("show"));

            Run("click housesButton");
            Run("click _button");
            Run("click _buyButton");
            Assert.Equal("house_1", GameController.instance.objectInHand.libraryItem.id);
        }

        // The trips window opens on its trips pane with the farm's trips; its tabs switch to the vehicles and
        // collection panes; a trip row's one send button (the third row's, wheat) sends its truck.
        [Fact]
        public void TripsWindowShowsTripsVehiclesAndCollectionPanes()
        {
            LoginAsGuest();
            Run("click TripsButton");
            var trips = Assert.IsType<TripsWindow>(Facade.WindowsManager.WindowOnTop);
            string shown = Run("show");
            Assert.Contains("Wheat", shown);
            Assert.DoesNotContain("SendButton", shown); // the row's one send button is its cargo's

            Run("click garageButton");
            Assert.Equal(TripsWindowTab.TabEnum.Garage, trips.SelectedTabEnum);
            Assert.True(trips.GetComponentInChildren<TripsWindowPaneVehicles>().gameObject.activeInHierarchy);
            Assert.Contains("Truck", Run("show"));
            Assert.False(trips.GetComponentInChildren<TripsWindowPaneTrips>(true).gameObject.activeInHierarchy);

            Run("click collectionButton");
            Assert.True(trips.GetComponentInChildren<TripsWindowPaneCollection>().gameObject.activeInHierarchy);

            Run("click tripsButton");
            Run("click " + BigFarmTexts.TXT_TRIPS_SEND_BTN + " #3"); // the third row's: wheat, by truck
            var truck = com.evvidor.bigfarm.transport.TransportManager.instance.vehicles.args.First(v => v.libraryItem.id == "truck_01");
            Assert.True(WaitUntil(() => truck.state == com.evvidor.bigfarm.transport.VehicleState.WAITING_FOR_LOAD));
        }
    }
}
