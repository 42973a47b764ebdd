/*
 * Holds the local player's state: an inventory from which experience is read, six city resource
 * values, two warehouse capacities scaled by one shared multiplier, one Garage per garage type,
 * and bonus, visit, invite and earnings counters. The fields are public and are filled in from
 * outside the class. getGarageByType maps a garage type constant onto the matching Garage field.
 */
using UnityEngine;
using com.evvidor.bigfarm.transport;

namespace com.evvidor.bigfarm.data
{
    /// <summary>
    /// The player of this device: the inventory, the city resources and garages the field objects
    /// add up, and the profile counters read from the load answer.
    /// </summary>
    public class PlayerSelf : Player
    {
        public Inventory inventory = new Inventory();
        public uint reputation;

        public CityResourceVO population = new CityResourceVO();
        public CityResourceVO electricity = new CityResourceVO();
        public CityResourceVO commerce = new CityResourceVO();
        public CityResourceVO government = new CityResourceVO();
        public CityResourceVO ecology = new CityResourceVO();
        public CityResourceVO beauty = new CityResourceVO();

        public int warehouseCapacity;
        public int warehouse2Capacity;
        /// <summary>
        /// Scales both warehouse capacities; 1 when nothing enlarges them.
        /// </summary>
        public double warehouseMultiplier = 1;

        /// <summary>
        /// Each garage is built with its own type constant, and getGarageByType uses the same
        /// constants to find the matching field.
        /// </summary>
        public Garage garage = new Garage(Garage.CITY);
        public Garage terminal = new Garage(Garage.AIRPORT);
        public Garage school = new Garage(Garage.SCHOOL);
        public Garage port = new Garage(Garage.SEAPORT);
        public Garage policeDepartment = new Garage(Garage.POLICE);
        public Garage fireDepartment = new Garage(Garage.FIRE);
        public Garage ambulance = new Garage(Garage.AMBULANCE);
        public Garage taxiStation = new Garage(Garage.TAXI);
        public Garage recycle = new Garage(Garage.RECYCLE);

        public bool firstPaymentBonusEnabled;
        public bool bonusTaked;
        public bool statusIsSet;
        public int bonusTakedDaily;
        public int daysrunning;
        public uint fortuneWheelToday;
        public uint beautyBonusTaked;
        public BonusLinkVO bonusLink;
        /// <summary>
        /// Starts as an empty vector rather than null, so it can be iterated before any bonus is
        /// added.
        /// </summary>
        public Vector<PendingBonusVO> pendingBonuses = new Vector<PendingBonusVO>(new PendingBonusVO[0]);

        public uint numOfFriendsVisitedToday;
        public uint visitsToday;
        public int invited;
        public int invitedFromMissionStart;
        public int inviteBonusTaked;

        public uint earningsPrev;
        public uint earningsMax;

        public PlayerSelf()
        {
        }

        /// <summary>
        /// The experience points held (item_experience in the inventory).
        /// </summary>
        public uint experience
        {
            // Experience is not stored on its own; it is read from the inventory on every access,
            // so it always matches the item count.
            get { return inventory.getItemQty(ObjectId.ITEM_EXPERIENCE); }
        }

        public int warehouseCapacityWithMultiplier
        {
            // The cast truncates toward zero. For example, a capacity of 150 with a multiplier of
            // 1.25 gives 187.5, which returns 187.
            get { return (int)(warehouseCapacity * warehouseMultiplier); }
        }

        public int warehouse2CapacityWithMultiplier
        {
            get { return (int)(warehouse2Capacity * warehouseMultiplier); }
        }

        /// <summary>
        /// Returns the garage field whose constant matches garageType.
        /// </summary>
        public Garage getGarageByType(int garageType)
        {
            switch (garageType)
            {
                case Garage.CITY: return garage;
                case Garage.POLICE: return policeDepartment;
                case Garage.AMBULANCE: return ambulance;
                case Garage.FIRE: return fireDepartment;
                case Garage.TAXI: return taxiStation;
                case Garage.AIRPORT: return terminal;
                case Garage.SCHOOL: return school;
                case Garage.SEAPORT: return port;
            }
            // Any type without a case gets null, Garage.RECYCLE included. The recycle garage is
            // therefore only reachable through its field.
            return null;
        }
    }
}
