using com.evvidor.bigfarm.library;

namespace com.evvidor.bigfarm.missions
{
	/// <summary>
	/// Follows how many vehicles of the item the player owns.
	/// </summary>
	public class MissionRequirementHaveVehicle : MissionRequirementBuyVehicle
	{
		public const string TYPE_HAVE_VEHICLE_BY_ID = "haveVehicleById";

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
