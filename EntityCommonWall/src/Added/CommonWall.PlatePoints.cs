using System.Collections;

namespace Daldaren.Entity
{
    /// <summary>
    /// The line of the wall's bottom plates in its elevation, as the plate length helpers of
    /// parts 103, 186 and 283 read it (an ArrayList of LineSeg): its bottom rake segments.
    /// </summary>
    public abstract partial class CommonWall
    {
        public ArrayList BottomPlatePoints
        {
            get { return BottomRakeSegments; }
        }
    }
}
