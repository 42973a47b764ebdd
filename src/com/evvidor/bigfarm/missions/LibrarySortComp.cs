using System.Collections;
using System.Collections.Generic;

using com.evvidor.bigfarm.data;
using com.evvidor.bigfarm.library;

using UnityEngine;

using Object = System.Object;

namespace com.evvidor.bigfarm.missions
{
    /// <summary>
    /// Puts trade-event missions first; the rest keep no particular order.
    /// </summary>
    public class LibrarySortComp : IComparer<Mission>
    {
        public int Compare(Mission a, Mission b)
        {
            // When both are trade events this returns 0, so the order between them is left
            // to the sort.
            if (a.mission_type == Mission.MISSION_TYPE_ACTION_EXCHNAGE) return b.mission_type == Mission.MISSION_TYPE_ACTION_EXCHNAGE ? 0 : -1;
            if (b.mission_type == Mission.MISSION_TYPE_ACTION_EXCHNAGE) return 1;
            return 0;
        }
    }
}
