using flash.events;

namespace com.evvidor.social
{
    /// <summary>
    /// Progress of a social network's start: initialized, own profile loaded, friends loaded. The
    /// network fires them and SocialManager passes them on to its own listeners.
    /// </summary>
    public class SocialNetworkEvent : FEvent
    {
        public const string SOCIAL_INITIALIZED = "socialInitialized";
        public const string SOCIAL_SELF_INFO_LOADED = "socialSelfInfoLoaded";
        public const string SOCIAL_FRIENDS_LOADED = "socialFriendsLoaded";

        public SocialNetworkEvent(string type, bool bubbles = false, bool cancelable = false) : base(type, bubbles, cancelable)
        {
        }

        public override FEvent clone()
        {
            return new SocialNetworkEvent(type, bubbles, cancelable);
        }
    }
}
