namespace com.evvidor.bigfarm.data
{
    /// <summary>
    /// A neighbour played by the game itself (no social account): fixed id, name and avatar.
    /// </summary>
    public class PlayerVirtual : Player
    {
        private string _uid;
        private string _avatarUrl;
        private string _firstName;
        private string _lastName;

        public PlayerVirtual(string uid, string firstName, string lastName, string avatarUrl)
        {
            _uid = uid;
            _avatarUrl = avatarUrl;
            inGame = true;
            updateName(firstName, lastName);
        }

        public override string userId
        {
            get { return _uid; }
        }

        public override string avatarURL
        {
            get { return _avatarUrl; }
        }

        /// <summary>
        /// A virtual player has no social profile, so its name is kept here.
        /// </summary>
        public override string getDisplayName(string divider = " ")
        {
            return _firstName + divider + _lastName;
        }

        public void updateName(string firstName, string lastName)
        {
            _firstName = firstName;
            _lastName = lastName;
            displayName = getDisplayName();
        }
    }
}
