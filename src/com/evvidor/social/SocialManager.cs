/*
 * Networks are registered with addSupportedNetwork, and Initialize then picks one and starts it,
 * so registration must come first. The manager listens for the network's three start events and
 * re-sends each one as its own event, so listeners only need to know the manager.
 */
using System.Collections.Generic;
using flash.events;

namespace com.evvidor.social
{
    /// <summary>
    /// Holds the supported networks and starts the one the player logged in with (LoginHelper's
    /// WasLoggedInNetwork, the guest network when none is recorded). The chosen network's start
    /// events are dispatched again on the manager.
    /// </summary>
    public class SocialManager : EventDispatcher
    {
        private static SocialManager _instance;

        private List<SocialNetwork> _networks = new List<SocialNetwork>();
        private SocialNetwork _socialNetwork;

        public static SocialManager instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SocialManager();
                }
                return _instance;
            }
            // Setting null drops the shared manager; the next read makes a fresh, empty one.
            set { _instance = value; }
        }

        public SocialNetwork socialNetwork
        {
            get { return _socialNetwork; }
        }

        public void addSupportedNetwork(SocialNetwork network)
        {
            _networks.Add(network);
        }

        public void Initialize()
        {
            string code = EcoFarm.Game.Facade.LoginHelper.WasLoggedInNetwork;
            // Find returns the first registered network with a matching code. A guest network must
            // be registered for the case where nothing matches.
            _socialNetwork = _networks.Find(network => network.code == code);
            if (_socialNetwork == null)
            {
                _socialNetwork = _networks.Find(network => network.code == SocialNetworkGuest.Code);
            }

            // Listeners go on before the network starts, so events raised during its Initialize
            // call are still passed on.
            _socialNetwork.addEventListener(SocialNetworkEvent.SOCIAL_INITIALIZED, forward);
            _socialNetwork.addEventListener(SocialNetworkEvent.SOCIAL_SELF_INFO_LOADED, forward);
            _socialNetwork.addEventListener(SocialNetworkEvent.SOCIAL_FRIENDS_LOADED, forward);
            _socialNetwork.Initialize();
        }

        private void forward(FEvent e)
        {
            // A fresh event carries only the type, so bubbles and cancelable take their defaults.
            dispatchEvent(new SocialNetworkEvent(e.type));
        }
    }
}
