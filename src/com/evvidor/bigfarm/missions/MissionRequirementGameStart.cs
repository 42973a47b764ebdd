/*
 * Adds nothing to MissionRequirement except one type string constant.
 */
namespace com.evvidor.bigfarm.missions 
{
	public class MissionRequirementGameStart : MissionRequirement
	{
		public const string TYPE_START = "start";
	}
}
