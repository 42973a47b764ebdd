using System.Collections.Generic;
using System.Reflection;

namespace flash.events {
    /// <summary>
    /// The base of every flash event: a type string, the bubbles and cancelable flags, and the
    /// target the dispatcher fills in.
    /// </summary>
    public class FEvent {
        public const string COMPLETE = "complete";

        private string _type;
        private bool _bubbles;
        private bool _cancelable;
        private object _currentTarget;

        public FEvent() : this(null) {
        }

        public FEvent(string type, bool bubbles = false, bool cancelable = false) {
            _type = type;
            _bubbles = bubbles;
            _cancelable = cancelable;
        }

        public string type { get { return _type; } }
        public bool bubbles { get { return _bubbles; } }
        public bool cancelable { get { return _cancelable; } }
        public uint eventPhase { get; set; }

        /// <summary>The dispatcher that first sent the event.</summary>
        public object target { get; set; }

        /// <summary>The object handling the event now; where no display list set it, the target.</summary>
        public object currentTarget {
            get { return _currentTarget ?? target; }
            set { _currentTarget = value; }
        }

        public virtual FEvent clone() {
            return new FEvent(_type, _bubbles, _cancelable);
        }

        public virtual string toString() {
            return formatToString("Event", "type", "bubbles", "cancelable", "eventPhase");
        }

        public override string ToString() {
            return toString();
        }

        /// <summary>
        /// "[ClassName field=value ...]": the first argument is the class name, the others name
        /// properties of this event; strings are quoted.
        /// </summary>
        protected string formatToString(params object[] args) {
            if (args == null || args.Length == 0) {
                return "[" + GetType().Name + "]";
            }
            List<string> parts = new List<string>();
            parts.Add("[" + args[0]);
            for (int i = 1; i < args.Length; i++) {
                string name = args[i] as string;
                object value = null;
                PropertyInfo property = name == null ? null : GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (property != null && property.GetIndexParameters().Length == 0) {
                    value = property.GetValue(this, null);
                } else if (name != null) {
                    FieldInfo field = GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    value = field == null ? null : field.GetValue(this);
                }
                string text = value == null ? "null" : value is string ? "\"" + value + "\"" : value is bool ? value.ToString().ToLowerInvariant() : value.ToString();
                parts.Add(name + "=" + text);
            }
            return string.Join(" ", parts) + "]";
        }
    }
}
