/*
 * An event that carries one untyped info object, which stays settable after construction and is
 * handed to the copy in clone.
 */
using UnityEngine;

namespace flash
{
    namespace events
    {
        public class NetStatusEvent : FEvent
        {
            public NetStatusEvent(string type, bool bubbles = false, bool cancelable = false, object info = null) : base(type, bubbles, cancelable)       
            {


                m_info = info;
            }

            /// <summary>
            /// This is a static field, not a const, so the name can be reassigned.
            /// </summary>
            public static string NET_STATUS = "netStatus";

            public override FEvent clone()
            {
                // clone passes the same info reference, so changes made through one event's info
                // object are seen through the copy.
                return new NetStatusEvent(type, bubbles, cancelable, m_info);
            }

            object m_info;

            public object info
            {
                get
                {
                    return m_info;
                }
                set
                {
                    m_info = value;
                }
            }


            public override string toString()
            {
                return formatToString(new object[]{
                    "NetStatusEvent",
                    "type",
                    "bubbles",
                    "cancelable",
                    "eventPhase",
                    "info"});
            }
        }
    }

}
