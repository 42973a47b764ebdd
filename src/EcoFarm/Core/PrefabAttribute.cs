/*
 * A class-level attribute that carries an optional name, read back through Name; with no argument
 * the name is an empty string, not null.
 */
using System;

namespace EcoFarm.Core
{
    [AttributeUsage(AttributeTargets.Class)]
    public class PrefabAttribute : Attribute
    {
        private readonly string _name;

        public PrefabAttribute()
        {
            _name = string.Empty;
        }

        public PrefabAttribute(string name)
        {
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }
    }
}
