using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    // How the truss manager (ManagerTruss.dll, which places trusses) gives a new truss its plan lines.
    public abstract partial class TrussEntity
    {
        /// <summary>
        /// Places the truss in plan: its first line (the one its chords are built from), its second line at
        /// the far face of its plies, and the centre line between them.
        /// </summary>
        public void SetPlanLines(LineSeg lineA, LineSeg lineB)
        {
            tLineA = lineA;
            tLineB = lineB;
            tLineC = new LineSeg(new LineSeg(lineA.StartPoint, lineB.StartPoint).MidPoint, new LineSeg(lineA.EndPoint, lineB.EndPoint).MidPoint);
        }

        /// <summary>
        /// Gives the new truss the cache its design changes are collected in (told when a rebuild changes its profile).
        /// </summary>
        public void SetDesignDataCache(ITrussDesignDataCache cache)
        {
            DesignDataCache = cache;
        }
    }
}
