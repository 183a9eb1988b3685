using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces
{
    public partial class EntitySegment
    {
        /// <summary>
        /// The height of the segment in space: the higher of its ends (part 088 compares a wall's top
        /// with the plane line that defines a truss end); 0 when the segment has no line.
        /// </summary>
        public float GetAbsoluteHeight()
        {
            LineSeg3D seg = Seg3D;
            if (seg == null)
            {
                return 0f;
            }
            return System.Math.Max(seg.StartPoint.Z, seg.EndPoint.Z);
        }
    }
}
