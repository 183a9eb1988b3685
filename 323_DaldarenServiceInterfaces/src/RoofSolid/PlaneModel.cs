// The roof plane as part 127's roof fascia utilities read it (parts 004, 024 and 088 read it too):
// the plane's members, a plane made of a truss set's lines, and those lines. Only what they call.
namespace Daldaren.ServiceInterfaces
{
    using Daldaren.Entity;
    using Daldaren.Geometry;
    using Daldaren.Shared.DisplayProperties;

    public partial interface IPlane
    {
        /// <summary>
        /// The plane's outline as cut by the planes around it, in 3D.
        /// </summary>
        Point3D[] CutPlanePoly { get; }

        Plane3D PlaneEqn { get; }

        /// <summary>
        /// The roof lines that bound and cross the plane (part 202's roof truss reads them of any plane).
        /// </summary>
        TrussSetGeometricLineCollection GeometricLines { get; }
    }

    /// <summary>
    /// A plane built from a truss set: it knows the roof lines (eaves, rakes, ridges, hips, ...)
    /// that bound and cross it.
    /// </summary>
    public partial interface IComplexPlane : IPlane
    {
    }
}

namespace Daldaren.Entity
{
    using System.Collections.Generic;
    using Daldaren.Geometry;
    using Daldaren.ServiceInterfaces;

    /// <summary>
    /// A roof line of a truss set's planes: its segment in 3D and the plane on each side of it
    /// (the second is null on an outer edge, such as an eave or a rake).
    /// </summary>
    public partial class TrussSetGeometricLine
    {
        public TrussSetGeometricLine(LineSeg3D segment, IPlane planeRef1, IPlane planeRef2)
        {
            Segment = segment;
            PlaneRef1 = planeRef1;
            PlaneRef2 = planeRef2;
        }

        public LineSeg3D Segment { get; }

        public IPlane PlaneRef1 { get; private set; }

        public IPlane PlaneRef2 { get; private set; }

        /// <summary>
        /// A fascia goes on an outer edge of the roof, not on a line that two planes share
        /// (ridge, hip, valley); a fascia the user puts in by a shift-click may go on any line.
        /// </summary>
        public bool IsValidFasciaLine(bool atShiftClick, bool manualCreation)
        {
            return PlaneRef2 == null || (atShiftClick && manualCreation);
        }
    }

    /// <summary>
    /// The roof lines of a plane.
    /// </summary>
    public partial class TrussSetGeometricLineCollection : List<TrussSetGeometricLine>
    {
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    using Daldaren.ServiceInterfaces;

    /// <summary>
    /// A plane's settings (part 313's display properties wrap them): its kind, whether a fascia may
    /// be put in at a shift-click (the roof fascia utilities), and whether it is a roof or a ceiling
    /// plane (part 134's load checks).
    /// </summary>
    [System.Serializable]
    public partial class PropertiesPlane : LormeNix.DisplayProperties.PropertiesBase
    {
        public PlaneType Type { get; set; }

        public bool FasciaAtShiftClick { get; set; }

        public bool IsRoof { get; set; }

        public bool IsCeiling { get; set; }

        public override void InitializeDefaultValues()
        {
            IsRoof = false;
            IsCeiling = false;
            InitializeDetails();
        }
    }
}
