using System;
using System.Linq;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using EcoFarm;
using EcoFarm.Game;
using Xunit;

namespace Game.Tests
{
    /// <summary>Friends from the program's start: the guest's neighbour, a visit, help, gifts, requests.</summary>
    public class FriendJobsTests : PlayerScope
    {
        private static WindowsManager Windows { get { return Facade.WindowsManager; } }

        private void Login()
        {
            StartAsGuest();
            Player.Wait(1f);
        }

        // The friends window lists the neighbour; visiting loads its farm with the friend HUD; helping a building
        // gives the friend-action reward and counts against the day's limit; home restores the own farm.
        [Fact]
        public void VisitTheNeighbourHelpThereAndReturnHome()
        {
            Login();
            CloseStartWindows();
            Run("click FriendsButton");
            var window = Facade.UserInterface.FriendsWindow;
            var neighbour = window.GetComponentsInChildren<FriendSelectorWindowItem>().Single();
            Assert.Contains(neighbour.player.displayName, Run("show"));
            Run("click _itemPrefabButton"); // the neighbour's row
            Run("click _visitButton");
            Assert.True(WaitUntil(() => GameController.instance.isVisitingFriend()
                                        && GameController.instance.friendFieldController.field.GetObjectByLibraryItem("house_1") != null
                                        && GameController.instance.viewPort.mouseEnabled));
            Player.Wait(1f);
            var hud = (FriendHud)Facade.UserInterface.FriendHud;
            Assert.True(hud.gameObject.activeInHierarchy);
            Assert.Contains("[button] HomeButton", Run("show"));
            var friend = GameController.instance.friendFieldController.player;
            Assert.IsType<PlayerVirtual>(friend);
            uint coins = GameController.instance.playerSelf.inventory.getItemQty("item_coin");
            uint limit = GameController.instance.getNumOfActionsOnFriendField(friend);
            Assert.True(limit > 0);

            var house = GameController.instance.friendFieldController.field.GetObjectByLibraryItem("house_1");
            TapObject(house);
            Player.Wait(3f);
            Assert.Equal(1u, friend.numOfFriendActionsToday);
            Assert.Equal(limit - 1, GameController.instance.getNumOfActionsOnFriendField(friend));
            Assert.Equal(1000, house.buildingData.state);
            Assert.Equal(coins + 15, GameController.instance.playerSelf.inventory.getItemQty("item_coin"));

            Run("click HomeButton");
            Assert.True(WaitUntil(() => !GameController.instance.isVisitingFriend() && GameController.instance.viewPort.mouseEnabled));
            Assert.Same(GameController.instance.field, GameController.instance.viewPort.field);
            Assert.False(hud.gameObject.activeInHierarchy);
            Assert.Contains("[button] FriendsButton", Run("show"));
        }

        // The neighbour's two requests come with the notifications (load_notifications); one is answered from the
        // notifications window, and its row goes; the gift window opens from the friends list with the giftable items.
        [Fact]
        public void AnswerTheNeighboursRequestAndOpenTheGiftWindow()
        {
            string data = OwnServerData("friendjobs");
            System.IO.File.WriteAllText(System.IO.Path.Combine(data, "load_notifications.json"),
                "{\"data\": [{\"type\": \"request\", \"uid\": \"npc001\", \"time\": 1700000000, \"item\": \"item_wheat\"},"
                + " {\"type\": \"request\", \"uid\": \"npc001\", \"time\": 1700000000, \"item\": \"item_flour\"}]}");
            Server.Stop();
            StartServer(data);

            Login();
            var neighbour = PlayerList.getInstance().getPlayerById("npc001");
            for (int i = 0; i < 6 && !(Windows.WindowOnTop is NotificationsWindow); i++)
            {
                Run("click _closeButton");
                Player.Wait(0.3f);
            }
            Assert.IsType<NotificationsWindow>(Windows.WindowOnTop);
            Assert.True(neighbour.canSendResponseForRequest);
            Run("click _sendButton");
            Player.Wait(0.5f);
            Assert.False(neighbour.canSendResponseForRequest);
            Assert.Single(Shown(), line => line == "[button] _sendButton"); // the answered row is gone, the other stays

            CloseStartWindows();
            Run("click FriendsButton");
            var row = Facade.UserInterface.FriendsWindow.GetComponentsInChildren<FriendSelectorWindowItem>().Single();
            Run("click _itemPrefabButton");
            Run("click _giftButton");
            var gifts = Assert.IsType<SendGiftsWindow>(Windows.WindowOnTop);
            Assert.Contains(neighbour.displayName, Run("show"));
            var icons = gifts.GetComponentsInChildren<AssetIcon>().Where(icon => icon.GetComponent<UnityEngine.UI.Button>() != null).ToArray();
            Assert.Equal(com.evvidor.bigfarm.library.Library.instance.items.args.Count(item => item.can_gift != 0), icons.Length);
            Run("click _itemPrefab(Clone)"); // the first gift
            Assert.True(gifts.GetComponentsInChildren<ButtonWithText>().First(b => b.name == "_sendButton").Interactable);
        }

        // On Facebook a free gift to a friend goes to the server (send_gift) and is not offered again that day; the
        // oil window's Ask sends the friends the request (ask_for_item).
        [Fact]
        public void SendAFreeGiftToAFacebookFriendAndAskForOil()
        {
            string data = OwnServerData("friendjobs");
            EditLoad(data, progress => progress["inventory"].AsObject().Remove("item_oil_canister"));
            Server.Stop();
            StartServer(data);
            Start();
            PressLogin("Facebook");
            Player.Wait(1f);
            CloseStartWindows();
            var friend = PlayerList.getInstance().getPlayerById("100002");

            Run("click FriendsButton");
            ClickRow(friend);
            Run("click _giftButton");
            Assert.IsType<SendGiftsWindow>(Windows.WindowOnTop);
            Run("click _itemPrefab(Clone)"); // the first gift
            Run("click _sendButton");
            Assert.True(WaitUntil(() => Server.Methods.Contains("send_gift")));
            Assert.False(Windows.WindowOnTop is SendGiftsWindow);
            ClickRow(friend);
            Assert.False(Facade.UserInterface.FriendsWindow.GetComponentsInChildren<ButtonWithText>().First(b => b.name == "_giftButton").Interactable);
            Run("click _closeButton");

            Run("click FuelButton");
            Run("click _askButton");
            Assert.True(WaitUntil(() => Server.Methods.Contains("ask_for_item")));
            Assert.False(friend.can_ask);
        }

        /// <summary>Presses the friend's row: `show` numbers the rows' buttons ("#2") in the rows' order.</summary>
        private void ClickRow(Player friend)
        {
            var rows = Facade.UserInterface.FriendsWindow.GetComponentsInChildren<FriendSelectorWindowItem>();
            Run("click _itemPrefabButton #" + (System.Array.FindIndex(rows, row => row.player == friend) + 1));
        }
    }
}
