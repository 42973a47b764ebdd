using com.evvidor.bigfarm.library;

namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Follows how many matching objects stand on the field, whenever they were placed.
	/// </summary>
	public class MissionRequirementHavePlacedObject : MissionRequirementPlaceObject
	{
		public const string TYPE_HAVE_PLACED_OBJECT_BY_ID = "havePlacedObjectById";

		public override void onMissionStarted()
		{
			onMissionContinue();
		}

		public override void onMissionContinue()
		{
			LibraryItem li = id != null ? Library.instance.getItemById(id) : null;
			cnt = li == null ? 0 : (uint)System.Math.Max(0L, (long)li.counter);
		}
	}
}
