namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Counts uses of matching field objects.
	/// </summary>
	public class MissionRequirementUseObject : AbstractMissionRequirementForFieldObject
	{
		public const string TYPE_USE_OBJECT_BY_ID = "useObjectById";
		public const string TYPE_USE_OBJECT_BY_SG = "useObjectBySG";
	}
}
