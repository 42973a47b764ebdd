namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Counts matching plants that withered.
	/// </summary>
	public class MissionRequirementWithered : AbstractMissionRequirementForFieldObject
	{
		public const string TYPE_WITHERED_BY_ID = "witheredById";
	}
}
