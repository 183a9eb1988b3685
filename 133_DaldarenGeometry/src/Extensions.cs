using System;
using System.Collections.Generic;
using System.Text;

namespace Daldaren.Geometry
{
    /// <summary>
    /// Lets StringBuilder be used where code writes text line by line, as with a text writer; also
    /// holds the list helpers that the point arrays share.
    /// </summary>
    internal static class Extensions
    {
        public static void WriteLine(this StringBuilder sb, string s)
        {
            sb.AppendLine(s);
        }

        /// <summary>
        /// The first pair, in list order, of the items farthest apart; for fewer than two items the
        /// first item (or null) twice.
        /// </summary>
        public static void MostDistantPair<T>(this IList<T> items, Func<T, T, float> distanceSq, out T first, out T second) where T : class
        {
            first = second = items.Count > 0 ? items[0] : null;
            float farthest = -1;
            for (int i = 0; i < items.Count; i++)
            {
                for (int j = i + 1; j < items.Count; j++)
                {
                    float distance = distanceSq(items[i], items[j]);
                    if (distance > farthest)
                    {
                        farthest = distance;
                        first = items[i];
                        second = items[j];
                    }
                }
            }
        }

        /// <summary>
        /// Reads the list as a closed ring and drops each item that isRemovable(previous, item, next)
        /// accepts, starting over after every drop, until none is accepted or fewer than three are left.
        /// </summary>
        public static void RemoveFromRing<T>(this List<T> ring, Func<T, T, T, bool> isRemovable)
        {
            for (int i = 0; ring.Count >= 3 && i < ring.Count; i++)
            {
                if (isRemovable(ring[(i + ring.Count - 1) % ring.Count], ring[i], ring[(i + 1) % ring.Count]))
                {
                    ring.RemoveAt(i);
                    i = -1;
                }
            }
        }
    }
}
