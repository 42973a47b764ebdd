/*
 * An error event with four I/O related type names; it passes text and id straight to ErrorEvent
 * and rebuilds both in clone.
 */
using UnityEngine;

namespace flash
{
    namespace events
    {
        public class IOErrorEvent : ErrorEvent
        {
            public IOErrorEvent(string type, bool bubbles = false, bool cancelable = false, string text = "", int id = 0) : base(type, bubbles, cancelable, text, id)       
            {

            }

            /// <summary>
            /// These names are const, unlike ErrorEvent.ERROR, so they can serve as switch case
            /// labels.
            /// </summary>
            public const string IO_ERROR = "ioError";
            public const string NETWORK_ERROR = "networkError";
            public const string DISK_ERROR = "diskError";
            public const string VERIFY_ERROR = "verifyError";

            public override FEvent clone()
            {
                // errorID is read through the base property because the id field in ErrorEvent is
                // private.
                return new IOErrorEvent(type, bubbles, cancelable, text, errorID);
            }

            public override string toString()
            {
                return formatToString(new object[]{
                    "IOErrorEvent",
                    "type",
                    "bubbles",
                    "cancelable",
                    "eventPhase",
                    "text"});
            }
        }
    }
}
