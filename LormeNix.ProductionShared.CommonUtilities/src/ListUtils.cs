// Part of LormeNix.ProductionShared.CommonUtilities, the production writers' shared helpers,
// which no part of the suite holds; written from its callers with only the members they use.
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ProductionShared.CommonUtilities
{
    /// <summary>Helpers for lists.</summary>
    public static partial class ListUtils
    {
        /// <summary>The list turned left by the count: [a, b, c] by 1 gives [b, c, a].</summary>
        public static List<T> RotateListLeft<T>(this List<T> list, int count)
        {
            if (list.Count == 0)
            {
                return new List<T>();
            }

            int shift = count % list.Count;
            return list.Skip(shift).Concat(list.Take(shift)).ToList();
        }
    }
}
