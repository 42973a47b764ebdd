/*
 * Keeps a flat list of listener records and calls every record whose type string matches a
 * dispatched event. Listeners are appended in registration order and called in that order.
 * Priority, useCapture and useWeakReference are stored, but dispatch does not read them and there
 * is no capture or bubbling. The _listeners field is public, so other code may read or change the
 * list directly.
 */
using System.Collections.Generic;
using UnityEngine;

namespace flash
{
    namespace events
    {

        public class EventDispatcher : IEventDispatcher
        {

            public delegate void Listen(flash.events.FEvent fevent);
            /// <summary>
            /// Registering the same type and delegate twice stores two entries, so dispatchEvent
            /// calls that delegate twice.
            /// </summary>
            public struct Listener
            {
                public string type;
                public Listen listener;
                public bool useCapture;
                public int priority;
                public bool useWeakReference;
            }

            public Vector<Listener> _listeners = new Vector<Listener>();

            public EventDispatcher(IEventDispatcher target = null)
            {
                ctor(target);
            }

            static string trimHeaderValue(string headerValue)
            {
                string header = null;
                uint start = 0u;
                uint length = (uint)headerValue.Length;
                bool nonBlank = false;
                while (!(start >= length | nonBlank))
                {
                    header = headerValue.Substring((int)start);
                    nonBlank = !(header == " " | header == "\t");
                    if (!nonBlank)
                    {
                        start += 1u;
                    }
                }
                uint end = length;
                nonBlank = false;
                while (!(end <= start | nonBlank))
                {
                    header = headerValue.Substring((int)end - 1);
                    nonBlank = !(header == " " | header == "\t");
                    if (!nonBlank)
                    {
                        end -= 1u;
                    }
                }
                return headerValue;
            }

            void ctor(IEventDispatcher param1)
            {

            }

            public virtual string toString()
            {
                return "some";
            }

            public virtual void addEventListener(string type, Listen listener, bool useCapture = false, int priority = 0, bool useWeakReference = false)
            {
                Listener lstn = new Listener();
                lstn.type = type;
                lstn.listener = listener;

                lstn.priority = priority;
                lstn.useCapture = useCapture;
                lstn.useWeakReference = useWeakReference;

                _listeners.push(lstn);
            }

            public virtual void removeEventListener(string type, Listen listener, bool useCapture = false)
            {
                for (var i = 0; i < _listeners.length; i++)
                {
                    // Removal needs type, delegate and useCapture all to match; priority is not
                    // compared.
                    if (_listeners.args[i].type == type)
                        if (_listeners.args[i].listener == listener)
                            if (_listeners.args[i].useCapture == useCapture)
                                _listeners.erase(i, 1);
                }
            }

            public void removeAllListeners()
            {
                // This replaces the list with a new empty one rather than clearing it, so any code
                // still holding the old list keeps its entries.
                _listeners = new Vector<Listener>();
            }

            public virtual bool dispatchEvent(FEvent fevent)
            {
                var result = false;

                // A null event reaches no listener and returns false.
                if (fevent == null)
                {
                    return result;
                }

                // A target set earlier is kept, so an event dispatched again by another dispatcher
                // still reports its first target.
                if (fevent.target == null)
                {
                    fevent.target = this;
                }



                // Iterating over a copied array means that listeners added or removed by a handler
                // during this call do not change which ones run in this pass.
                var arr = _listeners.args.ToArray();
                foreach (Listener lstnr in arr)
                {
                    if (lstnr.type == fevent.type)
                    {
                        lstnr.listener(fevent);
                        // The result becomes true once at least one listener of the matching type
                        // has run; with none it stays false.
                        result = true;
                    }
                }

                return result;
            }

            /// <summary>
            /// Scans in order and stops at the first record with this type, whatever its delegate
            /// or capture flag.
            /// </summary>
            public virtual bool hasEventListener(string type)

            {
                for (var i = 0; i < _listeners.length; i++)
                    if (_listeners.args[i].type == type)
                        return true;
                return false;
            }

            public virtual bool willTrigger(string param1)
            {
                // Returns true whether or not any listener is registered.
                return true;
            }

            bool dispatchEventFunction(FEvent param1)
            {
                return true;
            }
        }

    }
}
