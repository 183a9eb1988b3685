// Stand-in for the IFC4 geometry, placement, representation, material and presentation entities
// of Xbim.Ifc4 (xBIM toolkit), which no registry serves: the members the IFC export (part 035)
// sets.
using System.Collections.Generic;
using Xbim.Common;
using Xbim.Ifc4.GeometryResource;
using Xbim.Ifc4.Interfaces;
using Xbim.Ifc4.MeasureResource;
using Xbim.Ifc4.TopologyResource;

namespace Xbim.Ifc4.GeometryResource
{
    public class IfcCartesianPoint : PersistEntity, IIfcCartesianPoint
    {
        public List<double> Coordinates { get; } = new List<double>();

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
    public class IfcAxis2Placement3D : PersistEntity
    {
        public IfcCartesianPoint Location { get; set; }

        public IfcDirection Axis { get; set; }

        public IfcDirection RefDirection { get; set; }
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
    public interface IfcMaterialSelect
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
