using Daldaren.Geometry;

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
    }
}
