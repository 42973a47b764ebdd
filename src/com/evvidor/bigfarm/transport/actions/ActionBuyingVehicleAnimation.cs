/*
 * Arrival animation for a newly bought vehicle: it runs sped up at speed 3, pans the camera to the
 * garage, and fades the vehicle out at the end of its move instead of queuing. Arrival and
 * interruption both report a finished purchase to the transport manager. A vehicle with no path
 * therefore still gets delivered, with only a log line.
 */
using com.evvidor.bigfarm.@field;
using com.evvidor.bigfarm.gui;
using EcoFarm;
using EcoFarm.Game;
using UnityEngine;
using com.evvidor.bigfarm.effects;

namespace com.evvidor.bigfarm.transport.actions
{
    public class ActionBuyingVehicleAnimation : ActionArrivalVehicleAnimation
    {
        public ActionBuyingVehicleAnimation(VehicleVO vehicle, GameFieldObject garage, ActionVehiclePathfinding pathfinding)
            : base(vehicle, garage, pathfinding, 3)
        {
        }

        public override void onActionStart()
        {
            base.onActionStart();
            _speedupUsed = true;
            if (_path != null)
            {
                Facade.CameraController.SmoothLookAt(IsoMath.ToWorld(new Vector3((float)_garage.isoX, (float)_garage.isoY, 0)));
            }
        }

        protected override void OnPathNotFound()
        {
            Debug.Log("Path not found. Buying vehicle will be teleported in garage");
        }

        protected override void finishMove()
        {
            BigFarmSounds.instance.playCarBuy();
            GameFieldObject garage = TransportManager.instance.getGarageForVehicle(_vehicle);
            // The purchase effect shows only when the vehicle has a garage, no window is open, and
            // the library item counter is not 1.
            if (garage != null && !Facade.WindowsManager.IsAnyWindowOpened() && _vehicle.libraryItem.counter != 1)
            {
                BigFarmEffects.instance.onNewVehicleBuyed(garage);
            }
            _movingFinished = true;
            _fadeAlpha = _vehicle.vehicleSprite.alpha;
            _vehicle.speed = 1;
            fade(-1);
        }

        protected override void onVehicleArrivedOnFinish()
        {
            TransportManager.instance.onBuyingVehicleArrivedFinish(_vehicle);
        }

        protected override void OnVehicleArrivingInterrupted()
        {
            onVehicleArrivedOnFinish();
        }
    }
}
