using com.evvidor.bigfarm.library;

namespace com.evvidor.bigfarm
{
	/// <summary>
	/// What a visitor takes from a friend's building: oil at a generator (type 4), experience at a
	/// production or packaging building (3, 10), coins anywhere else.
	/// </summary>
	public static class FriendFieldActionType
	{
		public const string TAKE_OIL = "take_oil";
		public const string TAKE_EXPERIENCE = "take_experience";
		public const string TAKE_COINS = "take_coins";

		public static string GetForLibraryItem(LibraryItem libraryItem)
		{
			switch (libraryItem.buildingData.buildingType)
			{
				case 4:
					return TAKE_OIL;
				case 3:
				case 10:
					return TAKE_EXPERIENCE;
				default:
					return TAKE_COINS;
			}
		}
	}
}
