/*
 * Two reassignable static strings, contentTriggered and userTriggered, naming what triggered the
 * soft keyboard.
 */
using UnityEngine;

namespace flash
{
    namespace events
    {
        
        public class SoftKeyboardTrigger
        {
            public static string CONTENT_TRIGGERED = "contentTriggered";
            public static string USER_TRIGGERED = "userTriggered";
        }
    }
}
