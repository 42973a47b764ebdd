using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text.Json.Nodes;
using com.evvidor.bigfarm;
using com.evvidor.bigfarm.missions;
using EcoFarm;
using EcoFarm.Game;
using GameServerStandIn;
using PlayerStandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The program as a person starts it: the server stand-in on a free loopback port and the player in
    /// this process, driven with the commands a person types.
    /// </summary>
    public abstract class PlayerScope : EngineScope, IDisposable
    {
        protected readonly int Port;
        protected Server Server;
        protected readonly StringWriter Output = new StringWriter();
        protected Player Player;
        private readonly List<string> _ownData = new List<string>();

        protected PlayerScope(bool startServer = true)
        {
            Port = Server.FreePort();
            Environment.SetEnvironmentVariable("STANDIN_SERVER", "127.0.0.1:" + Port);
            // The first start's consent (GDPRWarningStartupWindow) counts as given; ScreenJobsTests drops it.
            UnityEngine.PlayerPrefs.SetInt("LicenceAgreementAccepted", 1);
            if (startServer)
                StartServer();
        }

        /// <param name="data">the test's own data folder (see OwnServerData); else the stand-in's data/</param>
        protected void StartServer(string data = null)
        {
            Server = new Server(Port, data);
            Server.Start();
        }

        /// <summary>
        /// A copy of the server stand-in's data folder in a temp folder of the test's own (deleted on Dispose), to
        /// edit and serve with StartServer(data).
        /// </summary>
        protected string OwnServerData(string prefix)
        {
            string data = Path.Combine(Path.GetTempPath(), prefix + "-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data);
            _ownData.Add(data);
            foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data")))
                File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
            return data;
        }

        /// <summary>Edits the saved progress (load.json) of a data folder from OwnServerData.</summary>
        protected static void EditLoad(string data, Action<JsonObject> edit)
        {
            string path = Path.Combine(data, "load.json");
            JsonObject progress = JsonNode.Parse(File.ReadAllText(path)).AsObject();
            edit(progress);
            File.WriteAllText(path, progress.ToJsonString());
        }

        /// <summary>
        /// Opens the scene again, as a new start of the program does: PlayerPrefs stay, the game's own
        /// static state starts over (the game's reset, Obnulyator2000, and the connection flag).
        /// </summary>
        protected void Start()
        {
            Obnulyator2000.KillInstance();
            main.isConnected = false;
            Player = new Player(Output, false);
            Player.Load();
        }

        /// <summary>What the command printed.</summary>
        protected string Run(string command)
        {
            Output.GetStringBuilder().Clear();
            Player.Execute(command);
            return Output.ToString();
        }

        /// <summary>The view is moved over the field object, then a finger taps its picture.</summary>
        protected void TapObject(com.evvidor.bigfarm.field.GameFieldObject obj)
        {
            TapPicture(obj.target.GetComponentInChildren<UnityEngine.Collider2D>().transform.position);
        }

        /// <summary>The view is moved over the vehicle, then a finger taps its picture.</summary>
        protected void TapVehicle(com.evvidor.bigfarm.transport.VehicleVO vehicle)
        {
            TapPicture(vehicle.vehicleSprite.target.transform.position);
        }

        private void TapPicture(UnityEngine.Vector3 picture)
        {
            Facade.CameraController.LookAt(picture);
            Run("wait 0.1");
            TapScreen(UnityEngine.Camera.main.WorldToScreenPoint(picture));
        }

        /// <summary>A finger taps the screen point.</summary>
        protected void TapScreen(UnityEngine.Vector3 screen)
        {
            Player.Tap(screen.x, screen.y);
        }

        /// <summary>Opens the shop on the tab, presses the plate whose title `show` lists (the plate's button comes
        /// before its title) and its Buy.</summary>
        protected void BuyInShop(string tab, string title)
        {
            Run("click ShopButton");
            Run("click " + tab);
            string[] shown = Shown();
            int plate = Array.FindLastIndex(shown, Array.IndexOf(shown, title), line => line.StartsWith("[button] _button"));
            Run("click " + shown[plate].Substring("[button] ".Length));
            Run("click _buyButton");
        }

        /// <summary>What `show` printed, line by line.</summary>
        protected string[] Shown()
        {
            return Run("show").Split('\n', StringSplitOptions.TrimEntries);
        }

        /// <summary>Runs frames until the flying bonuses have landed.</summary>
        protected void Landed()
        {
            Assert.True(WaitUntil(() => !Facade.BonusManager.hasBonuses));
        }

        /// <summary>Runs frames until the condition holds (false after 120 s of real time: a guest car drives a minute of game time, slow on a busy machine).</summary>
        protected bool WaitUntil(Func<bool> condition)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > 120)
                    return false;
                System.Threading.Thread.Sleep(1);
                Player.Frame();
            }
            return true;
        }

        /// <summary>The game has started: its controller is up and the loading screen is gone.</summary>
        protected static bool FarmLoaded()
        {
            return GameController.instance != null && !BigFarmGlobals.LOADING
                   && !Facade.UserInterface.LoadingScreen.gameObject.activeSelf;
        }

        /// <summary>Waits for the login panel's guest button.</summary>
        protected void WaitForLoginPanel()
        {
            Assert.True(WaitUntil(() => Run("show").Contains("[button] _buttonGuest")));
        }

        /// <summary>Waits until the farm has loaded.</summary>
        protected void WaitForLoadedFarm()
        {
            Assert.True(WaitUntil(FarmLoaded));
        }

        /// <summary>On the login panel: presses the guest button and waits for the loaded farm.</summary>
        protected void PressGuestLogin()
        {
            PressLogin("_buttonGuest");
        }

        /// <summary>On the login panel: presses the button ("_buttonGuest", "Facebook", "Odnoklassniki") and waits for the loaded farm.</summary>
        protected void PressLogin(string button)
        {
            WaitForLoginPanel();
            Run("click " + button);
            WaitForLoadedFarm();
        }

        /// <summary>Starts the program, logs in as a guest and waits for the loaded farm.</summary>
        protected void StartAsGuest()
        {
            Start();
            PressGuestLogin();
        }

        /// <summary>Marks the missions done (but the one given), so they open no windows.</summary>
        protected static void CompleteMissions(string except = null)
        {
            foreach (Mission mission in MissionManager.instance.missions.args)
                if (mission.id != except)
                    mission.state = Mission.STATE_COMPLETED;
        }

        /// <summary>The missions marked done and the tutorial dropped; then the windows the start opened are closed.</summary>
        protected void SkipTutorialAndCloseWindows()
        {
            CompleteMissions();
            MissionManager.instance.missionsTutorial = new UnityEngine.Vector<Mission>();
            Player.Wait(0.5f);
            Facade.WindowsManager.CloseAllWindows();
        }

        /// <summary>Waits for the daily bonus window the start opens, then closes all windows.</summary>
        protected void CloseDailyBonus()
        {
            Assert.True(WaitUntil(() => Facade.WindowsManager.WindowOnTop is DailyBonusWindow));
            Facade.WindowsManager.CloseAllWindows();
        }

        /// <summary>Closes the windows the start opens by their close buttons (daily bonus, the first mission's message
        /// and its shop; the tutorial's arrow in the shop is put away, else the shop stays open until its item is bought),
        /// until the last has left the screen.</summary>
        protected void CloseStartWindows()
        {
            for (int i = 0; i < 6 && Facade.WindowsManager.IsAnyWindowOpened(); i++)
            {
                Facade.UserInterface.TutorialArrow.Kill();
                Run("click _closeButton");
                Player.Wait(0.3f);
            }
            Assert.False(Facade.WindowsManager.IsAnyWindowOpened());
            Assert.True(WaitUntil(() => !Run("show").Contains("[button] _background"))); // the last one has gone
        }

        /// <summary>The server stops and the game's static state is dropped, so later tests start clean.</summary>
        public new void Dispose()
        {
            if (Server != null)
                Server.Stop();
            if (Player != null)
                Obnulyator2000.KillInstance();
            main.isConnected = false;
            main.stage = null;
            com.evvidor.iso.IsoMath.transformationObject = null;
            base.Dispose();
            foreach (string data in _ownData)
                Directory.Delete(data, true);
        }
    }
}
