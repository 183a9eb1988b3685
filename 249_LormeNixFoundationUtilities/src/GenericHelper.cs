/*
 * Appends items from one list onto another in index order and returns the same target list, so
 * calls can be chained.
 */
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.Foundation.Utilities
{
    /// <summary>
    /// This class provides additional help methods when working with generic types.
    /// </summary>
    public static class GenericHelper
    {
        public static IList<TTo> AddRange<TTo, TFrom>(
            IList<TTo> toList,
            IList<TFrom> fromList)
            where TFrom : TTo
        {
            foreach (TFrom item in fromList)
            {
                toList.Add(item);
            }

            return toList;
        }

        public static IList<TTo> AddRange<TTo>(
            IList<TTo> toList,
            IList fromList)
        {
            for (int index = 0; index < fromList.Count; index++)
            {
                // Each element is cast to TTo, so an element of another type throws
                // InvalidCastException and the items before it stay added.
                toList.Add((TTo)fromList[index]);
            }


            return toList;
        }
    }
}
