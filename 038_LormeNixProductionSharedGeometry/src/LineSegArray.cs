using System.Collections.Generic;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>A growable list of plan segments.</summary>
    public class LineSegArray : List<LineSeg>
    {
        /// <summary>Adds the segments of another list at the end.</summary>
        public void Add(IEnumerable<LineSeg> segments)
        {
            AddRange(segments);
        }
    }
}
