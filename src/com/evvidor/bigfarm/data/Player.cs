/*
 * Represents one player as seen by the client: display name, level, in-game flag and daily social
 * permissions. Identity and avatar come from an optional social UserInfo, and the members that
 * depend on it are virtual.
 */
using com.evvidor.social;

namespace com.evvidor.bigfarm.data
{
    public class Player
    {
        private string _displayName;
        private int _level;
        private bool _inGame;
        private UserInfo _socialUserInfo;
        private bool _can_send_response = true;
        public AvatarLoader avatarLoader;
        public string data;
        public bool can_gift;
        public bool can_ask;
        public bool can_take_bonus;
        public bool sleeping;
        public uint numOfFriendActionsToday = 0;
        public bool isOnline;

        public Player()
        {
            _displayName = "";
            isOnline = false;
        }

        /// <summary>
        /// Returns "0" when there is no social info or uid, so the result is never null.
        /// </summary>
        public virtual string userId
        {
            get
            {
                if (_socialUserInfo != null && _socialUserInfo.uid != null)
                    return _socialUserInfo.uid;
                else
                    return "0";
            }
        }

        public string displayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public int level
        {
            get { return _level; }
            set { _level = value; }
        }

        public bool inGame
        {
            get { return _inGame; }
            set { _inGame = value; }
        }

        public virtual UserInfo socialUserInfo
        {
            get { return _socialUserInfo; }
            // Rebuilds displayName from the new info: first name, then a space only when both
            // parts exist, then last name. With neither part, the name stays empty. The value is
            // dereferenced at once, so a null value throws NullReferenceException.
            set
            {
                _socialUserInfo = value;
                displayName = "";
                if (_socialUserInfo.firstName != null)
                {
                    displayName = _socialUserInfo.firstName;
                }
                if (_socialUserInfo.lastName != null)
                {
                    if (_socialUserInfo.firstName != null)
                        displayName += " ";
                    displayName += _socialUserInfo.lastName;
                }
            }
        }

        public virtual bool canSendGift
        {
            get { return can_gift; }
            set { can_gift = value; }
        }

        public virtual bool canSendResponseForRequest
        {
            get { return _can_send_response; }
            set { _can_send_response = value; }
        }

        public virtual string avatarURL
        {
            get { return _socialUserInfo == null ? null : _socialUserInfo.avatarUrl; }
        }

        /// <summary>
        /// Computed from the social info on each call rather than read from displayName. The
        /// divider is inserted only when the name built so far is not empty. When nothing is
        /// available, the method returns "...".
        /// </summary>
        public virtual string getDisplayName(string divider = " ")
        {
            string name = "";
            if (_socialUserInfo != null)
            {
                if (_socialUserInfo.firstName != null)
                {
                    name = _socialUserInfo.firstName;
                }
                if (_socialUserInfo.lastName != null)
                {
                    if (name != "")
                    {
                        name = name + divider;
                    }
                    name = name + _socialUserInfo.lastName;
                }
            }
            if (name == "")
            {
                name = "...";
            }
            return name;
        }
    }
}
