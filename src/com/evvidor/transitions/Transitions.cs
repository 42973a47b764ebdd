using System;
using System.Collections.Generic;

namespace com.evvidor.transitions
{
    /// <summary>
    /// Easing curves by name: each maps the share of time passed (0..1) to the share of the change
    /// made.
    /// </summary>
    public static class Transitions
    {
        public delegate double Function(double ratio);

        private static readonly Dictionary<string, Function> _transitions = new Dictionary<string, Function>
        {
            { "linear", r => r },
        };

        /// <summary>The named curve; an unknown name is an error.</summary>
        public static Function getTransition(string name)
        {
            Function function;
            if (name == null || !_transitions.TryGetValue(name, out function))
            {
                throw new ArgumentException("Unknown transition: " + name);
            }
            return function;
        }
    }
}
