/*
 * Subclasses implement Initialize, loadSelfInfo and loadFriends and report back through the
 * protected fire methods, which dispatch SocialNetworkEvents from this object. Every virtual
 * member has a default here: null ids, true for waking friends, log lines, the TimeManager clock
 * and a plain URL open. A subclass overrides only what its network offers.
 */
using com.evvidor.bigfarm.library;
using com.evvidor.bigfarm.missions;
using EcoFarm.Core;
using flash.events;
using UnityEngine;

namespace com.evvidor.social
{
    /// <summary>
    /// Base of the guest, Facebook and Odnoklassniki networks: the player's id and token, the
    /// friends list, and the start events (initialized, self info, friends) that SocialManager
    /// passes on. A feature a network lacks (shares, invites, requests) only logs here.
    /// </summary>
    public abstract class SocialNetwork : EventDispatcher
    {
        /// <summary>
        /// The network code, set once by the constructor and printed in every log line.
        /// </summary>
        private string _code;
        /// <summary>
        /// Created together with the object, so friendsList never returns null; subclasses fill it.
        /// </summary>
        protected FriendsList _friendsList = new FriendsList();

        public SocialNetwork(string code)
        {
            _code = code;
        }

        public string code
        {
            get { return _code; }
        }

        public FriendsList friendsList
        {
            get { return _friendsList; }
        }

        /// <summary>
        /// Null unless a subclass overrides it, as are Token and groupUrl.
        /// </summary>
        public virtual string viewerId
        {
            get { return null; }
        }

        public virtual string Token
        {
            get { return null; }
        }

        public virtual string groupUrl
        {
            get { return null; }
        }

        public virtual bool canWakeFriend
        {
            get { return true; }
        }

        /// <summary>
        /// The base class enforces no order among these three calls; each subclass decides when to
        /// fire the matching event.
        /// </summary>
        public abstract void Initialize();

        public abstract void loadSelfInfo();

        public abstract void loadFriends();

        /// <summary>
        /// A profile with no social data: the server's uid and empty names and avatar.
        /// </summary>
        protected void LoadSelfInfoImplGuest(string uid)
        {
            UserInfo me = new UserInfo();
            me.uid = uid;
            me.firstName = string.Empty;
            me.lastName = string.Empty;
            me.avatarUrl = string.Empty;
            me.isAppFriend = true;
            // addMe first removes any earlier self entry, so calling this again still leaves one
            // self profile in the friends list.
            _friendsList.addMe(me);
        }

        public virtual void shareNewVehicle(LibraryItem libraryItem, string message = null)
        {
            notSupported("shareNewVehicle");
        }

        public virtual void shareLevelUp(int level, string message = null)
        {
            notSupported("shareLevelUp");
        }

        public virtual void shareMissionComplete(Mission mission, string message = null)
        {
            notSupported("shareMissionComplete");
        }

        public virtual void shareBonusMissionStatus()
        {
            notSupported("shareBonusMissionStatus");
        }

        public virtual void shareFirstStart()
        {
            notSupported("shareFirstStart");
        }

        public virtual void addAnyFriend()
        {
            notSupported("addAnyFriend");
        }

        public virtual void addFewFriends(Vector<string> friendsUIDs)
        {
            notSupported("addFewFriends");
        }

        public virtual void addSpecificFriend(string friendId)
        {
            notSupported("addSpecificFriend");
        }

        public virtual void sendNotificationAboutTakeBonus(string friendId)
        {
            notSupported("sendNotificationAboutTakeBonus");
        }

        public virtual void sendNotificationAboutGift(string uid, LibraryItem item)
        {
            notSupported("sendNotificationAboutGift");
        }

        /// <summary>
        /// False: no request was sent.
        /// </summary>
        public virtual bool askForItem(string itemId)
        {
            notSupported("askForItem");
            // Returns false after logging, so callers can tell that nothing was sent.
            return false;
        }

        public virtual void wakeFriend(string friendId)
        {
            notSupported("wakeFriend");
        }

        /// <summary>
        /// The server time used for promotion and mission expiry.
        /// </summary>
        public virtual uint getSocialFixedUnixTime()
        {
            // By default the TimeManager's UnixTimeRound value; a network can override this to use
            // its own clock.
            return TimeManager.Instance.UnixTimeRound;
        }

        public virtual void trackEvent(string eventName)
        {
            // The tracking defaults only write to the Unity log, tagged with the network code.
            Debug.Log("SocialNetwork(" + _code + ") event: " + eventName);
        }

        public virtual void trackLevel(int level)
        {
            Debug.Log("SocialNetwork(" + _code + ") level: " + level);
        }

        public virtual void trackTutorialComplete()
        {
            Debug.Log("SocialNetwork(" + _code + ") tutorial complete");
        }

        public virtual void navigateToURL(string url)
        {
            // Application.OpenURL hands the url to the platform to open.
            Application.OpenURL(url);
        }

        protected void fireInitializeFinished()
        {
            // The event is dispatched from this network, so a listener added only after the
            // subclass fires it will miss it.
            dispatchEvent(new SocialNetworkEvent(SocialNetworkEvent.SOCIAL_INITIALIZED));
        }

        protected void fireSelfInfoLoaded()
        {
            dispatchEvent(new SocialNetworkEvent(SocialNetworkEvent.SOCIAL_SELF_INFO_LOADED));
        }

        protected void fireFriendsLoaded()
        {
            dispatchEvent(new SocialNetworkEvent(SocialNetworkEvent.SOCIAL_FRIENDS_LOADED));
        }

        private void notSupported(string feature)
        {
            // Every unsupported feature logs in this one format, naming the network code and the
            // feature.
            Debug.Log("SocialNetwork(" + _code + "): " + feature + " is not available");
        }
    }
}
