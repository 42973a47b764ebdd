/*
 * Three numeric phase values, 1, 2 and 3, held in static fields that can be reassigned.
 */
using UnityEngine;

namespace flash
{
    namespace events
    {
        public class EventPhase
        {
            public static uint CAPTURING_PHASE = 1u;
            public static uint AT_TARGET = 2u;
            public static uint BUBBLING_PHASE = 3u;
        }
    }
}
