namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Counts matching field objects destroyed (stones, trees) while the mission runs.
	/// </summary>
	public class MissionRequirementDestroyObject : AbstractMissionRequirementForFieldObject
	{
		public const string TYPE_DESTROY_BY_ID = "destroyById";
		public const string TYPE_DESTROY_BY_SG = "destroyBySG";
	}
}
