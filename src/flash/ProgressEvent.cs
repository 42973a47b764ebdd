/*
 * An event carrying bytes loaded and bytes total as doubles under two type names; both values are
 * settable and are copied by clone.
 */
using UnityEngine;

namespace flash
{
    namespace events
    {

        public class ProgressEvent : FEvent
        {
            /// <summary>
            /// Nothing ties the two values together: bytesLoaded may exceed bytesTotal, and a total
            /// of 0, the default, is stored as is, so dividing loaded by total gives Infinity or
            /// NaN in that case.
            /// </summary>
            public ProgressEvent(string type, bool bubbles = false, bool cancelable = false, double bytesLoaded = 0, double bytesTotal = 0) : base(type, bubbles, cancelable)       
            {
                m_bytesLoaded = bytesLoaded;
                m_bytesTotal = bytesTotal;
            }

            public static string PROGRESS = "progress";

            /// <summary>
            /// SOCKET_DATA uses this same class, so one handler signature can receive both progress
            /// and socket data events.
            /// </summary>
            public static string SOCKET_DATA = "socketData";

            public override FEvent clone()
            {
                return new ProgressEvent(type, bubbles, cancelable, m_bytesLoaded, m_bytesTotal);
            }
            double m_bytesLoaded;

            public double bytesLoaded
            {
                get
                {
                    return m_bytesLoaded;
                }
                set
                {
                    m_bytesLoaded = value;
                }
            }
            double m_bytesTotal;
            public double bytesTotal
            {
                get
                {
                    return m_bytesTotal;
                }
                set
                {
                    m_bytesTotal = value;
                }
            }


            public override string toString()
            {
                return formatToString(new object[]{
                    "ProgressEvent",
                    "type",
                    "bubbles",
                    "cancelable",
                    "eventPhase",      
                    "bytesLoaded",
                    "bytesTotal"});
            }


        }
    }
}
