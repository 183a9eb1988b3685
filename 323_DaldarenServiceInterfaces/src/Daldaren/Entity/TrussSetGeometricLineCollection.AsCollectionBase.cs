using System.Collections;
using System.Collections.Generic;

namespace Daldaren.Entity
{
    /// <summary>
    /// Part 088's auto-frame files read the roof lines as a CollectionBase (its count, its lines in
    /// order), as the collection was one where they were written; the cast gives a read view of the
    /// lines as they are at the cast.
    /// </summary>
    public partial class TrussSetGeometricLineCollection
    {
        public static explicit operator CollectionBase(TrussSetGeometricLineCollection lines)
        {
            return lines == null ? null : new LineView(lines);
        }

        private sealed class LineView : CollectionBase
        {
            public LineView(IEnumerable<TrussSetGeometricLine> lines)
            {
                foreach (TrussSetGeometricLine line in lines)
                {
                    List.Add(line);
                }
            }
        }
    }
}
