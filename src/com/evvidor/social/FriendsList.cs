using UnityEngine;

namespace com.evvidor.social
{
    /// <summary>
    /// The player's own profile and the friends a network loaded. The player is kept in the
    /// friends list too, so one walk over it reaches everyone.
    /// </summary>
    public class FriendsList
    {
        private UserInfo _me;
        private Vector<UserInfo> _friends = new Vector<UserInfo>();

        public UserInfo me
        {
            get { return _me; }
        }

        public Vector<UserInfo> friends
        {
            get { return _friends; }
        }

        public void addMe(UserInfo userInfo)
        {
            if (_me != null)
            {
                _friends.deleteEntry(_me);
            }
            _me = userInfo;
            _friends.push(userInfo);
        }

        public void addFriend(UserInfo userInfo)
        {
            _friends.push(userInfo);
        }
    }
}
