/*
 * Recounts, on start and on every continue, how many of the library item's linked field objects
 * report their modifiers finished, and sets cnt to that total.
 */
using com.evvidor.bigfarm.field;
using com.evvidor.bigfarm.library;

namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Follows how many matching buildings on the field are built and open.
	/// </summary>
	public class MissionRequirementHaveFinishedBuilding : AbstractMissionRequirementForFieldObject
	{
		public const string TYPE_HAVE_FINISHED_BUILDING_BY_ID = "haveFinishedBuildingById";

		protected override bool isHelpTarget(GameFieldObject obj)
		{
			return !obj.isModifiersActiveFinished();
		}

		public override void onMissionStarted()
		{
			onMissionContinue();
		}

		public override void onMissionContinue()
		{
			LibraryItem li = id != null ? Library.instance.getItemById(id) : null;
			uint count = 0;
			if (li != null)
			{
				foreach (object obj in li.linkedObjects.args)
				{
					GameFieldObject gfo = obj as GameFieldObject;
					if (gfo != null && gfo.isModifiersActiveFinished())
					{
						count++;
					}
				}
			}
			// Replacing cnt rather than adding to it means buildings removed since the last call
			// lower the progress; a null id or an unknown item gives zero.
			cnt = count;
		}
	}
}
