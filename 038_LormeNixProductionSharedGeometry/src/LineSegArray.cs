using System.Collections.Generic;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>A growable list of plan segments.</summary>
    public class LineSegArray : List<LineSeg>
    {
    }
}
