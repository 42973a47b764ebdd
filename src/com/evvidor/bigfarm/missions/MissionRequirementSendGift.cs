namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Counts gifts of the item sent to friends.
	/// </summary>
	public class MissionRequirementSendGift : AbstractMissionRequirementForItem
	{
		public const string TYPE_SEND_GIFT_BY_ID = "sendGiftById";
	}
}
