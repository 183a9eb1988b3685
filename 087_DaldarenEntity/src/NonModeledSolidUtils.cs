using System;
using System.Linq;
using Daldaren.Engineering;

// The bracing lengths of a non-modelled solid, which no part holds: written from its caller.
namespace Daldaren.Entity
{
    public static class NonModeledSolidUtils
    {
        /// <summary>
        /// A solid is braced at its supports: its top and bottom unbraced lengths are the longest
        /// stretch of it with no support, between two supports or from an end to the nearest one
        /// (its whole length when it has no support).
        /// </summary>
        public static void UpdateUnbracedLengths(NonModeledSolid solid)
        {
            float length = solid.HorizontalLength;
            float longest = 0f;
            float covered = 0f;
            var supports = solid.MPHorizontal == null
                ? Enumerable.Empty<IMemberConnectionBase>()
                : solid.MPHorizontal.GetSupports().Where(s => s.Active).OrderBy(s => Math.Min(s.GetBegPoint().X, s.GetEndPoint().X));
            foreach (var support in supports)
            {
                float begin = Math.Max(0f, Math.Min(support.GetBegPoint().X, support.GetEndPoint().X));
                float end = Math.Min(length, Math.Max(support.GetBegPoint().X, support.GetEndPoint().X));
                longest = Math.Max(longest, begin - covered);
                covered = Math.Max(covered, end);
            }
            longest = Math.Max(longest, length - covered);
            solid.NonModeledSolidProperties.TopUnbracedLength = longest;
            solid.NonModeledSolidProperties.BottomUnbracedLength = longest;
        }
    }
}
