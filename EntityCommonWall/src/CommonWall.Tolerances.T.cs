using Daldaren.Shared;

namespace Daldaren.Entity
{
    /// <summary>
    /// The tolerances the wall kinds compare their geometry with (part 204's wood wall): the angle
    /// under which two walls' faces count as parallel, and the distance under which two heights
    /// count as equal.
    /// </summary>
    public abstract partial class CommonWall
    {
        protected static float PARALLEL_SEG_TOL
        {
            get { return Units.ToleranceAngleInRadians; }
        }

        protected static float fTol
        {
            get { return Units.ToleranceDistance; }
        }
    }
}
