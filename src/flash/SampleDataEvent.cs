/*
 * An event carrying a position and a byte array under the single type name sampleData; both values
 * are settable and are copied by clone.
 */
using UnityEngine;

namespace flash
{
    namespace events
    {
        public class SampleDataEvent : FEvent
        {
            /// <summary>
            /// data defaults to null, so handlers must allow for a missing array; position defaults
            /// to 0.
            /// </summary>
            public SampleDataEvent(string type, bool bubbles = false, bool cancelable = false, double theposition = 0, flash.utils.ByteArray thedata = null) : base(type, bubbles, cancelable)       
            {
                m_position = theposition;
                m_data = thedata;
            }

            public static string SAMPLE_DATA = "sampleData";

            public override FEvent clone()
            {
                // clone reads through the properties, so the copy gets the current position and
                // data values.
                return new SampleDataEvent(type, bubbles, cancelable, position, data);
            }

            /// <summary>
            /// position is a double with no range check.
            /// </summary>
            double m_position;
            public double position
            {
                get
                {
                    return m_position;
                }
                set
                {
                    m_position = value;
                }
            }

            flash.utils.ByteArray m_data;
            public flash.utils.ByteArray data
            {
                get
                {
                    return m_data;
                }
                set
                {
                    m_data = value;
                }
            }

            public override string toString()
            {
                return formatToString(new object[]{
                    "SampleDataEvent",
                    "type",
                    "bubbles",
                    "cancelable",
                    "eventPhase",
                    "position",
                    "data"});
            }
        }
    }

}
