using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces
{
    public static partial class BearingFilter
    {
        /// <summary>
        /// A connected bearing of the structural whose other structural stands on the same level
        /// (part 283's export marks where the members a wall carries bear on it). The structural
        /// takes either side of the bearing, or only the supporter's when structuralIsSupporter.
        /// </summary>
        public static bool ByOnLevelConnected(IBearing bearing, IStructural structural, bool structuralIsSupporter)
        {
            if (bearing == null || structural == null || bearing.Status != BearingStatus.Connected)
                return false;
            IStructural other;
            if (bearing.ISupporter == structural)
                other = bearing.ISupported;
            else if (!structuralIsSupporter && bearing.ISupported == structural)
                other = bearing.ISupporter;
            else
                return false;
            return other != null && other.ContainingLevel == structural.ContainingLevel;
        }
    }

    /// <summary>What part 283's export reads of a bearing: the points where its members touch.</summary>
    public static class BearingContactExtensions
    {
        /// <summary>The points of the bearing's contact path (none when it has no path).</summary>
        public static IList<Point3D> GetContact(this IBearing bearing)
        {
            return bearing?.PolyThing?.ToList() ?? new List<Point3D>();
        }
    }
}
