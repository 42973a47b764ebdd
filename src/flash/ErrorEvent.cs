/*
 * A text event that also carries a read-only numeric error id, with a clone that keeps the id and
 * a toString built from a fixed list of field names.
 */
using UnityEngine;

namespace flash
{
    namespace events
    {
        /// <summary>
        /// http://help.adobe.com/en_US/FlashPlatform/reference/actionscript/3/flash/events/ErrorEvent.html
        /// </summary>
        public class ErrorEvent : flash.events.TextEvent
        {
            public ErrorEvent(string type, bool bubbles = false, bool cancelable = false, string text = "", int id = 0) : base(type, bubbles, cancelable, text)       
            {
                m_errorID = id;
            }

            /// <summary>
            /// This is a static field rather than a const, so it can be reassigned at run time.
            /// </summary>
            public static string ERROR = "error";

            int m_errorID;
            public int errorID
            {
                get
                {
                    return m_errorID;
                }
            }

            /// <summary>
            /// Passing m_errorID through the constructor is the only way a copy gets the id, since
            /// errorID has no setter.
            /// </summary>
            public override FEvent clone()
            {
                return new ErrorEvent(type, bubbles, cancelable, text, m_errorID);
            }

            public override string toString()
            {
                // The name list leaves out errorID.
                return formatToString(new object[]{
                    "ErrorEvent",
                    "type",
                    "bubbles",
                    "cancelable",
                    "eventPhase",
                    "text"});
            }
        }
    }
}
