namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Follows the farm's population (what its houses give); cnt is the population needed.
	/// </summary>
	public class MissionRequirementPopulation : MissionRequirement
	{
		public const string TYPE_POPULATION = "population";

		public override void onMissionStarted()
		{
			onMissionContinue();
		}

		public override void onMissionContinue()
		{
			cnt = (uint)System.Math.Max(0L, (long)GameController.instance.playerSelf.population.produce);
		}
	}
}
