// Stand-in for the IFC4 geometry, placement, representation, material and presentation entities
// of Xbim.Ifc4 (xBIM toolkit), which no registry serves: the members the IFC export (part 035)
// sets.
using System.Collections.Generic;
using Xbim.Common;
using Xbim.Common.Geometry;
using Xbim.Ifc4.GeometryResource;
using Xbim.Ifc4.Interfaces;
using Xbim.Ifc4.MeasureResource;
using Xbim.Ifc4.TopologyResource;

namespace Xbim.Ifc4.GeometryResource
{
    public class IfcCartesianPoint : PersistEntity, IIfcCartesianPoint
    {
        public List<double> Coordinates { get; } = new List<double>();

        double IIfcCartesianPoint.X => Coordinate(0);

        double IIfcCartesianPoint.Y => Coordinate(1);

        double IIfcCartesianPoint.Z => Coordinate(2);

        private double Coordinate(int index)
        {
            return index < Coordinates.Count ? Coordinates[index] : 0;
        }

        public void SetXYZ(double x, double y, double z)
        {
            Coordinates.Clear();
            Coordinates.AddRange(new[] { x, y, z });
        }
    }

    public class IfcDirection : PersistEntity
    {
        public List<double> DirectionRatios { get; } = new List<double>();

        public void SetXYZ(double x, double y, double z)
        {
            DirectionRatios.Clear();
            DirectionRatios.AddRange(new[] { x, y, z });
        }
    }

    /// <summary>
    /// A 3D frame: its origin, Z axis and X direction.
    /// </summary>
    public class IfcAxis2Placement3D : PersistEntity, IIfcAxis2Placement3D
    {
        public IfcCartesianPoint Location { get; set; }

        public IfcDirection Axis { get; set; }

        public IfcDirection RefDirection { get; set; }

        IIfcCartesianPoint IIfcPlacement.Location => Location;

        /// <summary>
        /// The x, y and z axes: z along Axis (else the global z), x along RefDirection made
        /// square to z (else the global x), y completing them.
        /// </summary>
        List<XbimVector3D> IIfcAxis2Placement3D.P
        {
            get
            {
                XbimVector3D z = Axis != null ? ToVector(Axis).Normalized() : new XbimVector3D(0, 0, 1);
                XbimVector3D x = RefDirection != null ? ToVector(RefDirection) : new XbimVector3D(1, 0, 0);
                XbimVector3D y = z.CrossProduct(x).Normalized();
                x = y.CrossProduct(z).Normalized();
                return new List<XbimVector3D> { x, y, z };
            }
        }

        private static XbimVector3D ToVector(IfcDirection direction)
        {
            var r = direction.DirectionRatios;
            return new XbimVector3D(r.Count > 0 ? r[0] : 0, r.Count > 1 ? r[1] : 0, r.Count > 2 ? r[2] : 0);
        }
    }

    public abstract class IfcRepresentationItem : PersistEntity, IIfcRepresentationItem
    {
    }
}

namespace Xbim.Ifc4.GeometricConstraintResource
{
    public abstract class IfcObjectPlacement : PersistEntity, IIfcObjectPlacement
    {
    }

    /// <summary>
    /// A placement relative to another (or to the world when PlacementRelTo is null).
    /// </summary>
    public class IfcLocalPlacement : IfcObjectPlacement, IIfcLocalPlacement
    {
        public IfcObjectPlacement PlacementRelTo { get; set; }

        public IfcAxis2Placement3D RelativePlacement { get; set; }

        IIfcObjectPlacement IIfcLocalPlacement.PlacementRelTo => PlacementRelTo;

        IIfcAxis2Placement IIfcLocalPlacement.RelativePlacement => RelativePlacement;
    }
}

namespace Xbim.Ifc4.TopologyResource
{
    public class IfcPolyLoop : PersistEntity
    {
        public List<IfcCartesianPoint> Polygon { get; } = new List<IfcCartesianPoint>();
    }

    public class IfcFaceBound : PersistEntity
    {
        public IfcPolyLoop Bound { get; set; }

        public bool Orientation { get; set; }
    }

    public class IfcFaceOuterBound : IfcFaceBound
    {
    }

    public class IfcFace : PersistEntity
    {
        public List<IfcFaceBound> Bounds { get; } = new List<IfcFaceBound>();
    }

    public class IfcClosedShell : PersistEntity
    {
        public List<IfcFace> CfsFaces { get; } = new List<IfcFace>();
    }
}

namespace Xbim.Ifc4.GeometricModelResource
{
    /// <summary>
    /// A solid bounded by a closed shell of planar faces.
    /// </summary>
    public class IfcFacetedBrep : IfcRepresentationItem, IIfcFacetedBrep
    {
        public IfcClosedShell Outer { get; set; }
    }
}

namespace Xbim.Ifc4.RepresentationResource
{
    public abstract class IfcRepresentationContext : PersistEntity
    {
        public IfcLabel? ContextType { get; set; }
    }

    public class IfcGeometricRepresentationContext : IfcRepresentationContext
    {
        public int CoordinateSpaceDimension { get; set; }

        public IfcAxis2Placement3D WorldCoordinateSystem { get; set; }
    }

    public class IfcShapeRepresentation : PersistEntity
    {
        public IfcRepresentationContext ContextOfItems { get; set; }

        public IfcLabel? RepresentationIdentifier { get; set; }

        public IfcLabel? RepresentationType { get; set; }

        public List<IfcRepresentationItem> Items { get; } = new List<IfcRepresentationItem>();
    }

    public class IfcProductDefinitionShape : PersistEntity
    {
        public List<IfcShapeRepresentation> Representations { get; } = new List<IfcShapeRepresentation>();
    }
}

namespace Xbim.Ifc4.MaterialResource
{
    /// <summary>
    /// What a material association can name: a material or a layer set usage.
    /// </summary>
    public interface IfcMaterialSelect : IIfcMaterialSelect
    {
    }

    public class IfcMaterial : PersistEntity, IfcMaterialSelect
    {
        public IfcLabel Name { get; set; }

        public IfcText? Description { get; set; }
    }

    public class IfcMaterialLayer : PersistEntity
    {
        public IfcMaterial Material { get; set; }

        public IfcNonNegativeLengthMeasure LayerThickness { get; set; }
    }

    public class IfcMaterialLayerSet : PersistEntity
    {
        public List<IfcMaterialLayer> MaterialLayers { get; } = new List<IfcMaterialLayer>();
    }

    public class IfcMaterialLayerSetUsage : PersistEntity, IfcMaterialSelect
    {
        public IfcMaterialLayerSet ForLayerSet { get; set; }

        public IfcLayerSetDirectionEnum LayerSetDirection { get; set; }

        public IfcDirectionSenseEnum DirectionSense { get; set; }

        public IfcLengthMeasure OffsetFromReferenceLine { get; set; }
    }
}

namespace Xbim.Ifc4.PresentationAppearanceResource
{
    using Xbim.Ifc4.GeometryResource;

    public class IfcColourRgb : PersistEntity
    {
        public IfcNormalisedRatioMeasure Red { get; set; }

        public IfcNormalisedRatioMeasure Green { get; set; }

        public IfcNormalisedRatioMeasure Blue { get; set; }
    }

    public class IfcSurfaceStyleShading : PersistEntity
    {
        public IfcColourRgb SurfaceColour { get; set; }
    }

    public class IfcSurfaceStyle : PersistEntity
    {
        public List<IfcSurfaceStyleShading> Styles { get; } = new List<IfcSurfaceStyleShading>();
    }

    public class IfcPresentationStyleAssignment : PersistEntity
    {
        public List<IfcSurfaceStyle> Styles { get; } = new List<IfcSurfaceStyle>();
    }

    /// <summary>
    /// Gives a representation item its styles (its colour).
    /// </summary>
    public class IfcStyledItem : PersistEntity
    {
        public IfcRepresentationItem Item { get; set; }

        public List<IfcPresentationStyleAssignment> Styles { get; } = new List<IfcPresentationStyleAssignment>();
    }
}
