using EcoFarm.Analytics;
using EcoFarm.Core;
using EcoFarm.Tutorial;
using UnityEngine;

namespace EcoFarm.Game
{
    /// <summary>
    /// The services the game reaches from anywhere. Scene services are the ones already in the scene, else
    /// created on first use; plain services live for the whole run.
    /// </summary>
    public static class Facade
    {
        private static TargetChecker _targetChecker;
        private static EcoFarmAnalytics _analytics;
        private static LoginHelper _loginHelper;
        private static AudioManager _audioManager;
        private static RoadBuilder _roadBuilder;

        public static UserInterface UserInterface { get { return Singleton<UserInterface>.Instance; } }

        public static WindowsManager WindowsManager { get { return Singleton<WindowsManager>.Instance; } }

        public static Tutorial.TutorialManager TutorialManager { get { return Singleton<Tutorial.TutorialManager>.Instance; } }

        public static Transport.TransportManager TransportManager { get { return Singleton<Transport.TransportManager>.Instance; } }

        public static TimeManager TimeManager { get { return Singleton<TimeManager>.Instance; } }

        public static BonusManager BonusManager { get { return Singleton<BonusManager>.Instance; } }

        public static CameraController CameraController { get { return Singleton<CameraController>.Instance; } }

        public static GameGround GameGround { get { return Singleton<GameGround>.Instance; } }

        public static ObjectConcealer ObjectConcealer { get { return Singleton<ObjectConcealer>.Instance; } }

        public static TargetChecker TargetChecker { get { return _targetChecker ?? (_targetChecker = new TargetChecker()); } }

        public static EcoFarmAnalytics Analytics { get { return _analytics ?? (_analytics = new EcoFarmAnalytics()); } }

        public static LoginHelper LoginHelper { get { return _loginHelper ?? (_loginHelper = new LoginHelper()); } }

        public static AudioManager AudioManager { get { return _audioManager ?? (_audioManager = new AudioManager()); } }

        public static RoadBuilder RoadBuilder { get { return _roadBuilder ?? (_roadBuilder = new RoadBuilder()); } }

        /// <summary>
        /// Starts the session again: the game is torn down and the player logged in as before.
        /// </summary>
        public static void RestartApplication()
        {
            UserInterface.ConnectionLostPanel.HidePanel();
            Singleton<main>.Instance.ResetAfterError();
        }

        public static void CloseApplication()
        {
            Application.Quit();
        }
    }
}
