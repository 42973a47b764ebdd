/*
 * An event carrying an HTTP status code set once at construction, plus a response URL and a header
 * array that stay settable afterwards.
 */
using UnityEngine;

namespace flash
{
    namespace events
    {
        public class HTTPStatusEvent : FEvent
        {
            public static string HTTP_STATUS = "httpStatus";
            public static string HTTP_RESPONSE_STATUS = "httpResponseStatus";


            public HTTPStatusEvent(string type, bool bubbles = false, bool cancelable = false, int status = 0) : base(type, bubbles, cancelable)       
            {
                m_status = status;
            }

            public override FEvent clone()
            {
                // The constructor takes only the status, so responseURL and responseHeaders are
                // assigned after it; otherwise the copy would lose them.
                var ev = new HTTPStatusEvent(type, bubbles, cancelable, status);
                ev.responseURL = responseURL;
                ev.responseHeaders = responseHeaders;
                return ev;
            }

            /// <summary>
            /// The name list includes status and responseURL but not responseHeaders.
            /// </summary>
            public override string toString()
            {
                return formatToString(new object[]{
                    "HTTPStatusEvent",
                    "type",
                    "bubbles",
                    "cancelable",
                    "eventPhase",
                    "status",
                    "responseURL"});
            }
            /// <summary>
            /// status has no setter, so the value given to the constructor, 0 by default, stays
            /// fixed for the event's lifetime.
            /// </summary>
            int m_status;

            public int status
            {
                get
                {
                    return m_status;
                }
            }


            string m_responseUrl;
            public string responseURL
            {
                get
                {
                    return m_responseUrl;
                }
                set
                {
                    m_responseUrl = value;
                }
            }
            Array m_responseHeaders;
            public Array responseHeaders
            {
                get
                {
                    return m_responseHeaders;
                }
                set
                {
                    m_responseHeaders = value;
                }
            }
        }
    }
}
