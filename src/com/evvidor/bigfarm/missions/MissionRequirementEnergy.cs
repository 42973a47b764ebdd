namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Follows the electricity the farm produces; cnt is the amount needed.
	/// </summary>
	public class MissionRequirementEnergy : MissionRequirement
	{
		public const string TYPE_ELECTRICITY = "electricity";

		public override void onMissionStarted()
		{
			onMissionContinue();
		}

		public override void onMissionContinue()
		{
			cnt = (uint)System.Math.Max(0L, (long)GameController.instance.playerSelf.electricity.produce);
		}
	}
}
