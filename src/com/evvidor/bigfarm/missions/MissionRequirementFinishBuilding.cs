using com.evvidor.bigfarm.field;

namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Counts matching buildings whose construction is finished while the mission runs.
	/// </summary>
	public class MissionRequirementFinishBuilding : AbstractMissionRequirementForFieldObject
	{
		public const string TYPE_FINISH_BUILDING_BY_ID = "finishBuildingById";

		protected override bool isHelpTarget(GameFieldObject obj)
		{
			return !obj.isModifiersActiveFinished();
		}
	}
}
