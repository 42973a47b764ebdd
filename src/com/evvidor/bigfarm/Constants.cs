using com.evvidor.bigfarm.transport;

namespace com.evvidor.bigfarm
{
    /// <summary>
    /// Building types and states, and vehicle states, under the names the tutorial uses.
    /// </summary>
    public class Constants
    {
        public const int BUILDING_PRODUCTION = 3;
        public const int BUILDING_FABRIC = 10;

        public const int FIELD_OBJECT_STATE_READY = 3;
        public const int FIELD_OBJECT_STATE_ACTIVE = 4;
        public const int FIELD_OBJECT_STATE_READY_HAS_PRODUCT = 13;
        /// <summary>
        /// States the building state machine never enters (kept for the tutorial's checks).
        /// </summary>
        public const int FIELD_OBJECT_STATE_READY_NOT_ENOUGH = -3;
        public const int FIELD_OBJECT_STATE_ACTIVE_NOT_ENOUGH = -4;

        public const int VEHICLE_WAITING_ON_PARKING = VehicleState.Idle;
        public const int VEHICLE_WAITING_FOR_ITEMS = VehicleState.WAITING_FOR_LOAD;

        public Constants()
        {
        }
    }
}
