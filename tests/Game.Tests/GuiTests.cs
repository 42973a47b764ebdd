/*
 * Tests the window stack, the HUD's friends button and use-mode tap handling against the interface
 * that Facade hands out. Bare windows are opened, stacked and closed through WindowsManager, and
 * the tests check which window is on top and active. The last test builds a controller, viewport
 * and field by hand, gives one field object a collider and sends a pointer click at its screen
 * position.
 */
using System.Xml;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.gui;
using com.evvidor.bigfarm.library;
using EcoFarm;
using EcoFarm.Game;
using flash.events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>The window stack, the HUD's buttons through BigFarmGUI, and the input modes.</summary>
    public class GuiTests : EngineScope
    {
        private readonly UserInterface _ui;
        private readonly WindowsManager _windows;

        public GuiTests()
        {
            // The interface comes first: its window stack is the one every service reaches.
            _ui = Facade.UserInterface;
            _windows = Facade.WindowsManager;
        }

        /// <summary>
        /// Each window is a WindowWithCloseButton on its own new GameObject, so the tests tell them
        /// apart by reference.
        /// </summary>
        private static WindowWithCloseButton Window(string name)
        {
            return new GameObject(name).AddComponent<WindowWithCloseButton>();
        }

        [Fact]
        public void ChildWindowCoversItsParentUntilClosed()
        {
            var parent = Window("parent");
            var child = Window("child");

            _windows.Open(parent);
            // OpenChild covers the parent at once; the parent stays below and is not on top and
            // active until the child closes.
            _windows.OpenChild(child);
            Assert.Same(child, _windows.WindowOnTop);
            Assert.False(_windows.IsWindowOnTopAndActive(parent));

            _windows.CloseWindow();
            Assert.True(_windows.IsWindowOnTopAndActive(parent));
        }

        [Fact]
        public void MainWindowWaitsForTheOpenOneAndCloseAllEmptiesTheStack()
        {
            var first = Window("first");
            var second = Window("second");
            var allClosed = false;
            _windows.AllWindowsClosed += () => allClosed = true;

            _windows.Open(first);
            // Open while a window is already shown does not cover it: first stays on top, and
            // second takes over only after CloseWindow.
            _windows.Open(second);
            Assert.Same(first, _windows.WindowOnTop);

            _windows.CloseWindow();
            Assert.Same(second, _windows.WindowOnTop);

            // With first opened as a child over second, CloseAllWindows empties the whole stack
            // and raises AllWindowsClosed.
            _windows.OpenChild(first);
            _windows.CloseAllWindows();
            Assert.False(_windows.IsAnyWindowOpened());
            Assert.True(allClosed);
        }

        [Fact]
        public void HudFriendsButtonOpensTheFriendsWindowThroughBigFarmGui()
        {
            BigFarmGUI.instance = null;
            var gui = BigFarmGUI.instance;

            ((HomeHud)_ui.HomeHud).OnFriendsClick();

            Assert.IsType<FriendsWindow>(_windows.WindowOnTop);
        }

        [Fact]
        public void UseModeHandsATapToTheFieldObjectUnderIt()
        {
            var camera = new GameObject("Main Camera").AddComponent<Camera>();
            camera.transform.position = new Vector3(0, 0, -10);
            // The controller, player, helper, cleared grow manager, clock and field are set up as
            // in the field tests. The viewport holds the field both as its field and as a display
            // child.
            var game = GameController.instance = new GameController();
            game.playerSelf = new PlayerSelf();
            game.finishBuildingHelper = new com.evvidor.bigfarm.missions.FinishBuildingHelper(game.playerSelf.inventory);
            GrowManager.instance = null;
            EcoFarm.Core.Singleton<EcoFarm.Core.TimeManager>.Instance.Initialize(1000000);
            game.field = new GameField();
            game.viewPort = new GameViewPort();
            game.viewPort.field = game.field;
            game.viewPort.addChild(game.field);

            var doc = new XmlDocument();
            doc.LoadXml("<item id='house'><fieldData sizeX='2' sizeY='2'/></item>");
            // The house's library item is parsed straight from one XML element, with no Library
            // catalogue.
            var house = new GameFieldObject(new LibraryItem(null).parseFromXML(doc.DocumentElement, "test"));
            game.field.addObject(house);
            // A 40x40 2D collider gives the pointer something to hit, and the InputEventBridge
            // maps that hit back to house.
            house.target.AddComponent<BoxCollider2D>().size = new Vector2(40, 40);
            house.target.AddComponent<InputEventBridge>().dispObj = house;
            // A SpriteRenderer is added only when the target has none yet.
            if (house.target.GetComponent<SpriteRenderer>() == null)
            {
                house.target.AddComponent<SpriteRenderer>();
            }

            GameViewPortEvent clicked = null;
            game.viewPort.addEventListener(GameViewPortEvent.VIEWPORT_CLICK, e => clicked = e as GameViewPortEvent, false, 0, false);

            // The house's world position becomes the screen point. The pointer is moved there and
            // the input mode is set to use before the click is sent at the same position.
            Vector2 screen = camera.WorldToScreenPoint(house.target.transform.position);
            InputDriver.Move(screen);
            _ui.EventManager.InputMode = InputModeUse.Instance;
            _ui.EventManager.OnPointerClick(new PointerEventData(null) { position = screen });

            // The viewport's click event has to carry house as its field object.
            Assert.NotNull(clicked);
            Assert.Same(house, clicked.gameFieldObject);
        }
    }
}
