using com.evvidor.actions;
using com.evvidor.bigfarm.@field;
using com.evvidor.bigfarm.data;

namespace com.evvidor.bigfarm.transport.actions
{
	/// <summary>
	/// Runs a guest visit as three steps in order: drive from checkpointA to checkpointB with a
	/// fade-in while staying on the field, wait there, then drive on to checkpointC with a fade-out
	/// and leave.
	/// </summary>
	public class ActionGuestVehicleAnimation : ComplexAction
	{
		public ActionGuestVehicleAnimation(VehicleVO vehicle, GameFieldObject checkpointA, GameFieldObject checkpointB, GameFieldObject checkpointC)
		{
			addAction(new ActionNPCVehicleAnimation(vehicle, checkpointA, checkpointB, true, false, false));
			addAction(new ActionGuestVehicleWaiting(vehicle));
			addAction(new ActionNPCVehicleAnimation(vehicle, checkpointB, checkpointC, false, true));
		}

		/// <summary>
		/// A canceled step cancels the whole visit instead of moving on to the next step.
		/// </summary>
		override protected void onCurrentActionCanceled(Action currAction)
		{
			cancelAction();
		}
	}
}
