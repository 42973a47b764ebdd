/*
 * An event that carries a settable text string, with link and text-input type names; ErrorEvent
 * builds on it.
 */
using UnityEngine;

namespace flash
{
    namespace events
    {
        public class TextEvent : FEvent
        {
            /// <summary>
            /// text defaults to the empty string, not null.
            /// </summary>
            public TextEvent(string type, bool bubbles = false, bool cancelable = false, string text = "") : base(type, bubbles, cancelable)       
            {
                m_text = text;
            }

            public static string LINK = "link";
            public static string TEXT_INPUT = "textInput";

        
            /// <summary>
            /// m_text can still become null if null is assigned through the text setter.
            /// </summary>
            string m_text;

            public string text
            {
                get
                {
                    return m_text;
                }
                set
                {
                    m_text = value;
                }
            }

            public override FEvent clone()
            {
                var ev = new TextEvent(type, bubbles, cancelable, m_text);
                // copyNativeData has an empty body, so the copy holds only the type, the two flags
                // and the text.
                ev.copyNativeData(this);
                return ev;
            }

            public override string toString()
            {
                return formatToString(new object[]{
                    "TextEvent",
                    "type",
                    "bubbles",
                    "cancelable",
                    "eventPhase",
                    "text"});
            }

            void copyNativeData(TextEvent param1)
            {

            }
        }
    }
}
