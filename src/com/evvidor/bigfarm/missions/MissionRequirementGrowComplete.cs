/*
 * Defines two type string constants and otherwise inherits all behavior from its field-object
 * requirement base.
 */
namespace com.evvidor.bigfarm.missions 
{
	public class MissionRequirementGrowComplete : AbstractMissionRequirementForFieldObject
	{
		public const string TYPE_GROW_COMPLETE_BY_ID = "growCompleteById";
		public const string TYPE_GROW_COMPLETE_BY_SG = "growCompleteBySG";
	}
}
