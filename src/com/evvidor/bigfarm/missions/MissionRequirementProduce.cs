namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Counts the items of the kind that production buildings finish.
	/// </summary>
	public class MissionRequirementProduce : AbstractMissionRequirementForItem
	{
		public const string TYPE_PRODUCE_BY_ID = "produceById";

		public override bool canShowHelp()
		{
			return id != null;
		}

		public override void showHelp()
		{
			TutorialManager.instance.showHelpHowToGetItem(id, this);
		}
	}
}
