namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Counts the items of the kind collected while helping on friends' farms.
	/// </summary>
	public class MissionRequirementNeighborCollectItem : AbstractMissionRequirementForItem
	{
		public const string TYPE_NEIGHBOR_COLLECT_ITEM_BY_ID = "neighborCollectItemById";
	}
}
