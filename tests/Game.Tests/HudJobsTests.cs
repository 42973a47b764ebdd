using System.Linq;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.gui;
using EcoFarm;
using EcoFarm.Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The HUD, input modes, camera and window stack, from the program's start.</summary>
    public class HudJobsTests : PlayerScope
    {
        private static WindowsManager Windows { get { return Facade.WindowsManager; } }

        private static HomeHud Hud { get { return (HomeHud)Facade.UserInterface.HomeHud; } }

        private void Login()
        {
            StartAsGuest();
            Player.Wait(1f);
        }

        private void StartFarm()
        {
            Login();
            CloseStartWindows();
        }

        /// <summary>Where the object's picture is on the screen.</summary>
        private static Vector3 ScreenPointOf(string libraryItemId)
        {
            var fieldObject = GameController.instance.field.GetObjectByLibraryItem(libraryItemId);
            return Camera.main.WorldToScreenPoint(fieldObject.target.GetComponentInChildren<Collider2D>().transform.position);
        }

        private static Vector3 CameraIso()
        {
            return IsoMath.ToIso(Camera.main.transform.position);
        }

        // The HUD shows the player's coins, money, level and oil and follows an earning and a spending; its buttons open
        // their windows and panels.
        [Fact]
        public void HudShowsTheCountersAndItsButtonsOpenTheirWindows()
        {
            Login();
            string[] shown = Shown();
            Assert.Contains("1000", shown);
            Assert.Contains("10", shown);
            Assert.Contains("1", shown);
            Assert.Contains("100/100", shown);

            Run("click _takeButton");
            Assert.True(WaitUntil(() => Shown().Contains("1100")));
            CloseStartWindows();

            foreach (var (button, window) in new[] { ("ShopButton", "ShopWindow"), ("SettingsButton", "SettingsWindow"),
                         ("MissionsButton", "MissionsListWindow"), ("FriendsButton", "FriendsWindow"),
                         ("BankButton", "BankWindow2"), ("FuelButton", "BuyOilWindow") })
            {
                Run("click " + button);
                Assert.Equal(window, Windows.WindowOnTop == null ? null : Windows.WindowOnTop.GetType().Name);
                Run("click _closeButton");
                Assert.False(Windows.IsAnyWindowOpened());
            }

            Run("click EditButton");
            Assert.Equal(HomeHud.ModeEnum.BuildSelect, Hud.Mode);
            Run("click ConfirmButton");
            Assert.Equal(HomeHud.ModeEnum.Use, Hud.Mode);
            Run("click RoadsButton");
            Assert.Equal(HomeHud.ModeEnum.BuildRoad, Hud.Mode);
            Vector3 ground = Camera.main.WorldToScreenPoint(IsoMath.ToWorld(new Vector3(8.5f, 8.5f, 0)));
            TapScreen(ground);
            Assert.True(WaitUntil(() => Shown().Contains("1090")));
            Run("click _cancelButton");
            Assert.Equal(HomeHud.ModeEnum.Use, Hud.Mode);
        }

        // In the use mode a tap on a field object picks it (the garage opens its window), but not through an open
        // window; a press held on a building lifts it into the hand, and the move mode takes the next tap to move it
        // there; Roads puts it back.
        [Fact]
        public void TapPicksAFieldObjectAndPressAndHoldLiftsIt()
        {
            StartFarm();
            Vector3 garage = ScreenPointOf("garage");
            Run("click SettingsButton");
            TapScreen(garage); // the open window takes it: the field gets nothing
            Run("click _closeButton");
            Player.Wait(1f);
            Assert.False(Windows.IsAnyWindowOpened());
            TapScreen(garage);
            Assert.IsType<GarageWindow>(Windows.WindowOnTop);
            Run("click _closeButton");

            Vector3 house = ScreenPointOf("house_1");
            Run($"hold {house.x} {house.y} {BigFarmGlobals.SelectionPushDownTime + 0.2f}");

            var inHand = GameController.instance.objectInHand;
            Assert.Equal("house_1", inHand.libraryItem.id);
            Assert.IsType<InputModeMoveObject>(Facade.UserInterface.EventManager.InputMode);

            int isoX = inHand.isoX;
            Vector3 ground = Camera.main.WorldToScreenPoint(IsoMath.ToWorld(new Vector3(isoX + 3.5f, inHand.isoY + 0.5f, 0)));
            TapScreen(ground);
            Assert.True(inHand.isoX > isoX);

            // Roads puts the lifted building back where it stood; the road panel's cancel leaves it there.
            Run("click RoadsButton");
            Run("click _cancelButton");
            Assert.Same(inHand, GameController.instance.field.GetObjectByLibraryItem("house_1"));
            Assert.Equal(isoX, inHand.isoX);
        }

        // A drag pans the camera, a flick slides on, the camera stays within the field's bounds, a look-at glides there.
        [Fact]
        public void DragPansTheCameraWithInertiaWithinTheBounds()
        {
            StartFarm();
            Vector3 start = Camera.main.transform.position;
            Run("drag 700 360 500 360");
            Assert.True(Camera.main.transform.position.x > start.x + 150);

            Run("drag 700 360 580 360");
            float released = Camera.main.transform.position.x;
            Player.Wait(1f);
            Assert.True(Camera.main.transform.position.x > released + 10);

            for (int i = 0; i < 20; i++)
                Run("drag 1200 360 100 360");
            Player.Wait(3f);
            Assert.InRange(CameraIso().x, -31f, 8 + 31f);
            Assert.InRange(CameraIso().y, -31f, 8 + 31f);

            var house = GameController.instance.field.GetObjectByLibraryItem("house_1");
            GameController.instance.viewPort.smoothTransitionCenterViewPortOn(house.isoX, house.isoY);
            Player.Wait(3f);
            Vector3 target = IsoMath.ToWorld(new Vector3(house.isoX, house.isoY, 0));
            Assert.True(((Vector2)(Camera.main.transform.position - target)).magnitude < 5f);
        }

        // A message over an open window stacks on it and closes back to it (by the name of its close button, which
        // the window under it has too); the wait timer covers the window
        // until it is closed; closing the last window gives the pointer back to the field.
        [Fact]
        public void MessagesAndTheWaitTimerStackOverTheOpenWindow()
        {
            StartFarm();
            Run("click SettingsButton");
            var settings = Windows.WindowOnTop;

            BigFarmGUI.instance.openMessageWindow("Note", "A message over the settings", NPC.SECRETARY, true, null);
            Assert.IsType<MessageWindow>(Windows.WindowOnTop);
            Run("click _closeButton"); // the top window's
            Assert.Same(settings, Windows.WindowOnTop);

            bool closed = false;
            BigFarmGUI.instance.openMessageWindow("Note", "A message over the settings", NPC.SECRETARY, true, () => closed = true);
            Assert.Contains("A message over the settings", Shown());
            Run("click _okButton");
            Assert.True(closed);
            Assert.Same(settings, Windows.WindowOnTop);
            Assert.DoesNotContain("A message over the settings", Shown());

            Facade.UserInterface.ShowWaitTimer();
            Assert.IsType<WaitTimer>(Windows.WindowOnTop);
            Assert.False(Windows.IsWindowOnTopAndActive(settings));
            Windows.CloseWindow();
            Assert.True(Windows.IsWindowOnTopAndActive(settings));

            Run("click _closeButton");
            Assert.False(Windows.IsAnyWindowOpened());
            Assert.True(Facade.UserInterface.EventManager.PointerEnabled);
        }
    }
}
