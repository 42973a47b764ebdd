/*
 * Reads and writes fields by name through reflection, either on an object or on an object held in
 * one of its fields. GetField(string) finds only public fields, so private ones can't be reached
 * this way.
 */
using System.Reflection;
using UnityEngine;

namespace UnityEngine
{
    public class universal
    {
        static public object getVariable(object target, string varName, params object[] varParams)
        {
            object value = null;

            // A missing field name leaves info null, so GetValue throws NullReferenceException
            // here. setVariable checks first and does nothing instead.
            FieldInfo info = target.GetType().GetField(varName);
            value = info.GetValue(target);

            return value;
        }


        static public void setVariable(object target, string varName, object value, params object[] varParams)
        {
            if (target.GetType().GetField(varName) != null)
            {
                FieldInfo info = target.GetType().GetField(varName);
                info.SetValue(target, value);
            }
        }

        static public object getChildVariable(object target, string childName, string varName, params object[] methodParams)
        {
            object child = null, value = null;

            FieldInfo info = target.GetType().GetField(childName);
            child = info.GetValue(target);

            info = child.GetType().GetField(varName);
            value = info.GetValue(child);

            return value;
        }

        static public void setChildVariable(object target, string childName, string varName, object value, params object[] methodParams)
        {
            object child = null;

            FieldInfo info = target.GetType().GetField(childName);
            child = info.GetValue(target);

            info = child.GetType().GetField(varName);
            info.SetValue(child, value);

            // When the child is a struct, GetValue returned a boxed copy. Writing that box back
            // into the parent field makes the change stick, which wouldn't happen if only the copy
            // were updated.
            info = target.GetType().GetField(childName);
            info.SetValue(target, child);
        }
    }
}
