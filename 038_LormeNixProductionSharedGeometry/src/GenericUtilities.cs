/*
 * Generic helpers: a by-reference swap, a typed array of an enum's values, and a List extension
 * that moves the first matching item to a new position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ProductionShared.Geometry
{
    public static class GenericUtilities
    {
        public static void Swap<T>(ref T leftHandSide, ref T rightHandSide)
        {
            T tempValue = leftHandSide;
            leftHandSide = rightHandSide;
            rightHandSide = tempValue;
        }

        public static T[] EnumToArray<T>() where T: struct, IConvertible
        {
            Type enumType = typeof (T);
            if (!enumType.IsEnum)
            {
                // The parameter name reported in the exception is "enumType", not T.
                throw new ArgumentException("Supplied type must be an Enum type.", "enumType");
            }

            return Enum.GetValues(enumType).Cast<T>().ToArray();
        }

        /// <summary>
        /// Moves an item to a new index in the list
        /// </summary>
        /// <param name="list"></param>
        /// <param name="itemSelector"></param>
        /// <param name="newIndex"></param>
        public static void Move<T>(this List<T> list, Predicate<T> itemSelector, int newIndex)
        {
            if (list == null)
            {
                throw new ArgumentNullException("list");
            }

            if (itemSelector == null)
            {
                throw new ArgumentNullException("itemSelector");
            }

            // The index is checked against the count before removal, so Count − 1 is valid and
            // means the last slot.
            if (newIndex < 0 || newIndex >= list.Count)
            {
                throw new ArgumentOutOfRangeException("newIndex");
            }

            // Only the first match moves. When nothing matches the list is left unchanged without
            // an error.
            int oldIndex = list.FindIndex(itemSelector);
            if (oldIndex >= 0 && oldIndex != newIndex)
            {
                T temp = list[oldIndex];
                // The insert happens after the removal, so newIndex is the item's final position.
                // Example: moving a in [a, b, c, d] to index 2 gives [b, c, a, d].
                list.RemoveAt(oldIndex);
                list.Insert(newIndex, temp);
            }
        }
    }
}
