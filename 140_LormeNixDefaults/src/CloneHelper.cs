/*
 * Copies a List<T> into a new list of the same runtime type, either sharing the items or cloning
 * each item that implements ICloneable.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Defaults
{
    /// <summary>
    /// Static utility class for cloning
    /// </summary>
    public static class CloneHelper
    {
        public static List<T> ShallowClone<T>(this List<T> source)
        {
            // Needs a parameterless constructor on the list's runtime type; a null source throws
            // here.
            List<T> l = Activator.CreateInstance(source.GetType()) as List<T>;
            l.AddRange(source);
            return l;
        }

        public static List<T> DeepClone<T>(List<T> source)
        {
            List<T> l = null;

            l = Activator.CreateInstance(source.GetType()) as List<T>;
            foreach (T s in source)
            {
                ICloneable cloned = s as ICloneable;
                // Items that are not ICloneable are added as-is: value types by copy and other
                // references shared.
                l.Add((cloned != null) ? (T)cloned.Clone() : s);
            }
            return l;
        }
    }

}
