using System.Collections.Generic;
using com.evvidor.actions;
using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.transport;
using com.evvidor.bigfarm.transport.actions;

namespace com.evvidor.bigfarm.actions
{
	/// <summary>
	/// Started when a vehicle cannot be fuelled or loaded for want of oil or cargo: opens the
	/// oil shop, or the window that buys the missing cargo and, once it is there, tries the loading again.
	/// </summary>
	public class ActionUseWarnings : Action
	{
		public GameController gameController;
		public VehicleVO vehicle;

		override public void onActionStart()
		{
			if (vehicle.state == VehicleState.WAITING_FOR_FUEL)
			{
				EcoFarm.Game.Facade.UserInterface.ShowBuyOilWindow();
			}
			else if (vehicle.state == VehicleState.WAITING_FOR_LOAD && vehicle.MainCargo != null)
			{
				VehicleVO waiting = vehicle;
				List<PriceVO> cargo = new List<PriceVO>();
				cargo.Add(vehicle.MainCargo);
				EcoFarm.Game.Facade.UserInterface.ShowBuyItemsWindow(cargo, delegate()
				{
					if (GameController.instance.getResourceValue(cargo[0].item) >= cargo[0].cnt)
						ActionManager.instance.startAction(new ActionUseVehicle(waiting), BigFarmGlobals.USE_ACTION_QUEUE);
				});
			}
			finishAction();
		}

		override public void onActionKilled()
		{
			gameController = null;
			vehicle = null;
		}
	}
}
