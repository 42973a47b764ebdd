using System.Linq;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.missions;
using EcoFarm;
using EcoFarm.Game;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The economy jobs from the program's start: a guest login loads the stand-in's farm (wheat 4, an oil
    /// canister, 1000 coins, 10 banknotes; 2 coupons given), the missions are taken as done (but the one a test
    /// starts), then the HUD's buttons, the windows' buttons and a tap on the truck.
    /// </summary>
    public class EconomyJobsTests : PlayerScope
    {
        private GameController _game;

        private void LoginAsGuest(string startingMission = null)
        {
            StartAsGuest();
            _game = GameController.instance;
            CloseDailyBonus();
            _game.modifyResourceValue("item_coupon", 2);
            CompleteMissions(startingMission);
            Run("wait 2");
        }

        private InventoryWindowItem Listed(InventoryWindow window, string itemId)
        {
            return window.GetComponentsInChildren<InventoryWindowItem>().FirstOrDefault(i => i.InventoryItem != null && i.InventoryItem.libraryItemId == itemId);
        }

        /// <summary>Presses the item's row: the rows show icons and counts, so `show` numbers them ("#2") in their order.</summary>
        private void ClickListed(InventoryWindow window, string itemId)
        {
            int row = System.Array.IndexOf(window.GetComponentsInChildren<InventoryWindowItem>(), Listed(window, itemId)) + 1;
            Run("click _inventoryWindowItemPrefab(Clone) #" + row);
            Run("wait 1");
        }

        // The inventory lists the stock by pane (its tabs switch them); its item popup opens for a chosen item: an oil
        // canister is used, wheat recycled for coins, as many as its arrows choose; a full warehouse opens the
        // insufficient-storage window.
        [Fact]
        public void InventoryListsUsesRecyclesAndAFullWarehouseSaysSo()
        {
            LoginAsGuest();
            Run("click InventoryButton");
            var window = Assert.IsType<InventoryWindow>(Facade.WindowsManager.WindowOnTop);
            Assert.DoesNotContain("[button] tab_fieldButton", Run("show")); // the tabs its panes serve
            Run("click tab_boostersButton");
            Assert.Null(Listed(window, "item_wheat"));
            Run("click tab_miscButton");
            Assert.NotNull(Listed(window, "item_wheat"));
            Assert.DoesNotContain("[button] _btnUse", Run("show")); // the item popup waits for a chosen item
            int oil = _game.getResourceValue("item_oil");
            ClickListed(window, "item_oil_canister");
            Run("click _btnUse");
            Assert.Equal(oil + 10, _game.getResourceValue("item_oil"));
            Run("wait 1");
            Run("click InventoryButton"); // the use closed it
            Assert.Null(Listed(window, "item_oil_canister"));

            int coins = _game.getResourceValue("item_coin");
            ClickListed(window, "item_wheat");
            Assert.DoesNotContain("[button] _btnUse", Run("show")); // wheat is sold, not used
            Run("click _btnLeft");
            Run("click _btnLeft");
            Run("click _btnRight");
            Assert.Contains("3/4", Shown()); // the count chosen of the stock
            Run("click _btnSell");
            Run("wait 3");
            Assert.Equal(1, _game.getResourceValue("item_wheat"));
            Assert.Equal(coins + 3, _game.getResourceValue("item_coin"));

            // A warehouse full of wheat: one more does not fit, the insufficient-storage window opens; it sells all.
            for (int time = 0; time < 2; time++)
            {
                _game.modifyResourceValue("item_wheat", _game.playerSelf.warehouseCapacityWithMultiplier - _game.getResourceValue("item_wheat"));
                Assert.False(_game.checkCanAddMoreToInventory(Library.instance.getItemById("item_wheat"), 1, true));
                Assert.IsType<InsufficientStorageWindow>(Facade.WindowsManager.WindowOnTop);
                Run("click _btnSell");
                Run("wait 3");
                Assert.Equal(0, _game.getResourceValue("item_wheat"));
            }
        }

        // The fair (an exchange mission) opens the exchange window: a coupon buys a flowerbed (not with the storage
        // yard full). A truck
        // waiting for wheat the farm lacks opens the buy-items window: the wheat is bought for banknotes, and the truck
        // is loaded once it is all there.
        [Fact]
        public void ExchangeTradesMissionCurrencyAndMissingItemsAreBoughtForMoney()
        {
            LoginAsGuest("e001");
            Assert.True(WaitUntil(() => Facade.WindowsManager.WindowOnTop is ExchangeWindow));
            // With the storage yard full (its 10 slots) the flowerbed does not fit: the insufficient-storage window
            // shows it, and the coupons are kept.
            string[] yard = { "fence", "house_1", "school", "kindergarten", "bus_stop", "bakery", "chicken_coop", "garage", "seaport", "fortune_wheel" };
            foreach (string id in yard)
                _game.modifyResourceValue(id, 1);
            Run("click _btnExchange");
            Assert.IsType<InsufficientStorageWindow>(Facade.WindowsManager.WindowOnTop);
            Assert.Equal(2, _game.getResourceValue("item_coupon"));
            Run("click _closeButton");
            foreach (string id in yard)
                _game.modifyResourceValue(id, -1);
            Run("wait 1");
            Run("click _btnExchange");
            Assert.Equal(1, _game.getResourceValue("item_coupon"));
            Assert.Equal(1, _game.getResourceValue("flowerbed"));
            Facade.WindowsManager.CloseAllWindows();

            var transport = com.evvidor.bigfarm.transport.TransportManager.instance;
            var truck = transport.vehicles.args.First(v => v.libraryItem.id == "truck_01");
            _game.modifyResourceValue("item_wheat", -4);
            Run("click TripsButton");
            Run("click " + BigFarmTexts.TXT_TRIPS_SEND_BTN + " #3"); // the rows: flour, eggs, wheat
            Assert.True(WaitUntil(() => truck.state == com.evvidor.bigfarm.transport.VehicleState.WAITING_FOR_LOAD));
            TapVehicle(truck);
            Assert.True(WaitUntil(() => Facade.WindowsManager.WindowOnTop is BuyItemsWindow));
            int money = _game.getResourceValue("item_money");
            Run("click _buttonBuy"); // the wheat's
            Assert.Equal(1, _game.getResourceValue("item_wheat"));
            Assert.Equal(money - 1, _game.getResourceValue("item_money"));
            // Closed with wheat still missing, it stays closed; closed with all four bought, the truck is loaded.
            Run("click _closeButton");
            Run("wait 1");
            Assert.False(Facade.WindowsManager.IsAnyWindowOpened());
            TapVehicle(truck);
            Assert.True(WaitUntil(() => Facade.WindowsManager.WindowOnTop is BuyItemsWindow));
            for (int i = 0; i < 3; i++)
                Run("click _buttonBuy");
            Run("click _closeButton");
            Assert.True(WaitUntil(() => truck.state == com.evvidor.bigfarm.transport.VehicleState.LOADING));
        }

        // The bank shows its cards with the store's prices and switches its panes; a card's buy is refused by the
        // store stand-in (the wait timer closes, nothing credited); a store paying for the test gets the pack credited
        // from the purchase-complete window.
        [Fact]
        public void BankCardsBuyUnpaidThenPaidThroughPurchaseComplete()
        {
            LoginAsGuest();
            Run("click BankButton");
            var bank = Assert.IsType<BankWindow2>(Facade.WindowsManager.WindowOnTop);
            var pane = bank.GetComponentsInChildren<BankWindow2Pane>().Single();
            Run("click SwitchPanesButton");
            Assert.NotSame(pane, bank.GetComponentsInChildren<BankWindow2Pane>().Single());
            Assert.Contains("USD 0.99", Run("show")); // the money_50 card's buy button
            int money = _game.getResourceValue("item_money");

            Run("click USD 0.99");
            Assert.Same(bank, Facade.WindowsManager.WindowOnTop);
            Assert.Equal(money, _game.getResourceValue("item_money"));

            EcoFarm.Billing.BillingUnity.PaysForTest = true;
            try { Run("click USD 0.99"); }
            finally { EcoFarm.Billing.BillingUnity.PaysForTest = false; }
            Assert.IsType<PurchaseCompleteWindow2>(Facade.WindowsManager.WindowOnTop);
            Run("click _okButton");
            Assert.True(WaitUntil(() => _game.getResourceValue("item_money") == money + 100)); // 50, doubled for the first purchase

            // Too few coins for a cottage: the coins offer (its buy is refused too); a banknote discount's window
            // leads to the bank, whose cards carry the discount.
            _game.modifyResourceValue("item_coin", 50 - _game.getResourceValue("item_coin"));
            BuyInShop("housesButton", "Cottage");
            Run("click _closeButton"); // the coins offer waits in the queue behind the shop
            var offer = Assert.IsType<CoinsOfferWindow>(Facade.WindowsManager.WindowOnTop);
            Run("click BuyButton");
            Assert.Same(offer, Facade.WindowsManager.WindowOnTop);
            Assert.Equal(50, _game.getResourceValue("item_coin"));
            Facade.WindowsManager.CloseAllWindows();
            // The last banknotes spent (the fuel window's barrel): the money offer shows its discount.
            _game.modifyResourceValue("item_money", 8 - _game.getResourceValue("item_money"));
            Run("click FuelButton");
            Run("click _buyButton");
            Assert.True(WaitUntil(() => Facade.WindowsManager.WindowOnTop is MoneyOfferWindow));
            Assert.Contains("-60%", Shown());
            Facade.WindowsManager.CloseAllWindows();
            _game.discounts.addDiscount("d1", "bank", "item_money", 0, 20, 3600);
            Assert.IsType<DiscountWindow>(_game.discounts.showNextDiscountWindow(true));
            Run("click _openButton");
            bank = Assert.IsType<BankWindow2>(Facade.WindowsManager.WindowOnTop);
            Assert.Equal(20, bank.GetComponentsInChildren<BankWindowProductBundle>(true).First(c => c.Product != null).DiscountValue);
        }
    }
}
