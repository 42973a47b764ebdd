using com.evvidor.bigfarm.library;
using UnityEngine;

namespace com.evvidor.bigfarm.data
{
    /// <summary>
    /// A trip on offer: a vehicle carrying cnt of a cargo item for a fuel cost and time, paid with reward.
    /// </summary>
    public class TripVO
    {
        public string vehicleId;
        public string cargoId;
        public LibraryItem vehicle;
        public LibraryItem cargo;
        public int subIndex;
        public uint cnt;
        public uint fuel;
        public uint time;
        public Vector<PriceVO> reward = new Vector<PriceVO>(new PriceVO[0]);
        public bool disabled;
        public bool temporary;

        public TripVO()
        {
        }
    }
}
