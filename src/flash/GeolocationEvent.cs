/*
 * An event that carries one position reading: latitude, longitude and altitude, their accuracies,
 * speed, heading and a timestamp, all as doubles. Every value is set through the constructor and
 * can be changed later through its property. clone passes all eight values back through the
 * constructor, so a copy holds the same reading. Omitted values default to 0, so a reading with no
 * fields given reports a zero position.
 */
using UnityEngine;

namespace flash
{
    namespace events
    {
        public class GeolocationEvent : FEvent
        {
            /// <summary>
            /// hAccuracy and vAccuracy are stored as horizontalAccuracy and verticalAccuracy; there
            /// are no range checks, so any double, NaN included, is kept as given.
            /// </summary>
            public GeolocationEvent(string type, bool bubbles = false, bool cancelable = false, double latitude = 0, double longitude = 0, double altitude = 0, double hAccuracy = 0, double vAccuracy = 0, double speed = 0, double heading = 0, double timestamp = 0) : base(type, bubbles, cancelable)       
            {
                m_latitude = latitude;
                m_longitude = longitude;
                m_altitude = altitude;
                m_horizontalAccuracy = hAccuracy;
                m_verticalAccuracy = vAccuracy;
                m_speed = speed;
                m_heading = heading;
                m_timestamp = timestamp;
            }



            /// <summary>
            /// The copy takes the eight readings from the backing fields, so any values changed
            /// through the setters after construction are the ones carried over.
            /// </summary>
            public override FEvent clone()
            {
                return new GeolocationEvent(type, bubbles, cancelable, m_latitude, m_longitude, m_altitude, m_horizontalAccuracy, m_verticalAccuracy, m_speed, m_heading, m_timestamp);
            }


            /// <summary>
            /// This is a static field rather than a const, so the type name can be reassigned at
            /// run time.
            /// </summary>
            public static string UPDATE = "update";

            /// <summary>
            /// Each backing field below is exposed read-write by the property that follows it, with
            /// no validation.
            /// </summary>
            double m_latitude;
            public double latitude
            {
                get
                {
                    return m_latitude;
                }
                set
                {
                    m_latitude = value;
                }
            }
            double m_longitude;
            public double longitude
            {
                get
                {
                    return m_longitude;
                }
                set
                {
                    m_longitude = value;
                }
            }

            double m_altitude;
            public double altitude
            {
                get
                {
                    return m_altitude;
                }
                set
                {
                    m_altitude = value;
                }
            }

            double m_horizontalAccuracy;
            public double horizontalAccuracy
            {
                get
                {
                    return m_horizontalAccuracy;
                }
                set
                {
                    m_horizontalAccuracy = value;
                }
            }

            double m_verticalAccuracy;
            public double verticalAccuracy
            {
                get
                {
                    return m_verticalAccuracy;
                }
                set
                {
                    m_verticalAccuracy = value;
                }
            }
            double m_speed;
            public double speed
            {
                get
                {
                    return m_speed;
                }
                set
                {
                    m_speed = value;
                }
            }
            double m_heading;
            public double heading
            {
                get
                {
                    return m_heading;
                }
                set
                {
                    m_heading = value;
                }
            }
            /// <summary>
            /// timestamp is a plain double, and this class enforces no unit for it.
            /// </summary>
            double m_timestamp;
            public double timestamp
            {
                get
                {
                    return m_timestamp;
                }
                set
                {
                    m_timestamp = value;
                }
            }

            public override string toString()
            {
                // The name list has no eventPhase entry, so that field is not among the names
                // passed.
                return formatToString(new object[]{
                    "GeolocationEvent",
                    "type",
                    "bubbles",
                    "cancelable",
                    
                    "latitude",
                    "longitude",
                    "altitude",
                    "horizontalAccuracy",
                    "verticalAccuracy",
                    "speed",
                    "heading",
                    "timestamp"
                });
            }
        }
    }
}
