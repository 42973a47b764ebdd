/*
 * An event that records which interactive object the soft keyboard concerns and what started it,
 * under three activation type names.
 */
using UnityEngine;

namespace flash
{
    namespace events
    {
        public class SoftKeyboardEvent : FEvent
        {
            /// <summary>
            /// These are static fields rather than const, so they cannot be switch case labels.
            /// </summary>
            public static string SOFT_KEYBOARD_ACTIVATE = "softKeyboardActivate";
            public static string SOFT_KEYBOARD_DEACTIVATE = "softKeyboardDeactivate";
            public static string SOFT_KEYBOARD_ACTIVATING = "softKeyboardActivating";

            /// <summary>
            /// Every argument is required here; triggerType is fixed after construction, while
            /// relatedObject stays settable.
            /// </summary>
            public SoftKeyboardEvent(string type, bool bubbles, bool cancelable, flash.display.InteractiveObject relatedObjectVal, string triggerTypeVal) : base(type, bubbles, cancelable)       
            {
                relatedObject = relatedObjectVal;
                m_triggerType = triggerTypeVal;
            }

            /// <summary>
            /// clone passes the same related object and trigger string to the new event.
            /// </summary>
            public override FEvent clone()
            {
                return new SoftKeyboardEvent(type, bubbles, cancelable, m_relatedObject, m_triggerType);
            }

            /// <summary>
            /// Nothing here checks triggerType against the SoftKeyboardTrigger names, so any string
            /// is kept.
            /// </summary>
            string m_triggerType;
            public string triggerType
            {
                get
                {
                    return m_triggerType;
                }
            }
            flash.display.InteractiveObject m_relatedObject;

            public flash.display.InteractiveObject relatedObject
            {
                get
                {
                    return m_relatedObject;
                }
                set
                {
                    m_relatedObject = value;
                }
            }


            public override string toString()
            {
                // The name list has no eventPhase entry.
                return formatToString(new object[]{
                    "SoftKeyboardEvent",
                    "type",
                    "bubbles",
                    "cancelable",
                    "relatedObject",
                    "triggerType"});
            }

        }
    }
}
