namespace UnityEngine{
	/// <summary>
	/// Struct for storing info about friends actions - likes, comments etc
	/// </summary>
	public struct FriendsAction{
		/// <summary>
		/// actioned object id
		/// </summary>
		public string objId;
		/// <summary>
		/// ok.ru user Id who made the action
		/// </summary>
		public string userId;
		/// <summary>
		/// time of the action in seconds
		/// </summary>
		public uint time;
	}
}
