/*
 * A mouse event subclass that adds the BACK type name and carries no related object, modifier keys
 * or wheel delta.
 */
using UnityEngine;

namespace flash
{
    namespace events
    {
        public class AndroidEvent : flash.events.MouseEvent
        {
            public const string BACK = "back";

            public AndroidEvent(string type, bool bubbles = false, bool cancelable = false) : base(type, bubbles, cancelable, null, false, false, false, false)       
            {


            }


        }
    }
}
