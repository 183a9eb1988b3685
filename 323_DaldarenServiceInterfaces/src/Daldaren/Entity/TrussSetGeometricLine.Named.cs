using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    public partial class TrussSetGeometricLine
    {
        /// <summary>
        /// A named roof line (part 088: a rafter line moved to where its planes meet, a line picked on
        /// a plane): its segment, else the entity segment's line in space; its planes, and whether the
        /// auto-frame may take it again.
        /// </summary>
        public TrussSetGeometricLine(string name, EntitySegment entitySegment, LineSeg3D segment, IPlane planeRef1, IPlane planeRef2, bool reuseInAutoframe)
            : this(segment != null ? segment : (entitySegment == null ? null : entitySegment.Seg3D), planeRef1, planeRef2)
        {
            Name = name;
            ReuseInAutoframe = reuseInAutoframe;
        }
    }
}
