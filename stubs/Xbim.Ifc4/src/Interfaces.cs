// Stand-in for Xbim.Ifc4.Interfaces (xBIM toolkit), which no registry serves: the IFC4 interfaces
// and enumerations that the IFC export (part 035) names, with the members it calls. The values of
// the enumerations are those of the IFC4 schema.
using System.Collections.Generic;
using Xbim.Common;
using Xbim.Ifc4.GeometricConstraintResource;
using Xbim.Ifc4.Kernel;
using Xbim.Ifc4.MeasureResource;
using Xbim.Ifc4.UtilityResource;

namespace Xbim.Ifc4.Interfaces
{
    public interface IIfcRoot : IPersistEntity
    {
        IfcGloballyUniqueId GlobalId { get; set; }

        IfcLabel? Name { get; set; }

        IfcText? Description { get; set; }
    }

    public interface IIfcObjectDefinition : IIfcRoot
    {
        IEnumerable<IIfcRelAggregates> IsDecomposedBy { get; }

        /// <summary>The material associated with the object, if any.</summary>
        IIfcMaterialSelect Material { get; }
    }

    public interface IIfcObject : IIfcObjectDefinition
    {
        IEnumerable<IIfcRelDefinesByProperties> IsDefinedBy { get; }

        IEnumerable<IIfcRelDefinesByType> IsTypedBy { get; }
    }

    public interface IIfcContext : IIfcObjectDefinition
    {
        IfcLabel? LongName { get; }

        IEnumerable<IIfcRelDefinesByProperties> IsDefinedBy { get; }
    }

    public interface IIfcProject : IIfcContext
    {
        IfcUnitAssignment UnitsInContext { get; }

        /// <summary>The spatial elements the project aggregates directly.</summary>
        IEnumerable<IIfcSpatialElement> SpatialStructuralElements { get; }
    }

    public interface IIfcProduct : IIfcObject
    {
        IIfcObjectPlacement ObjectPlacement { get; }
    }

    public interface IIfcSpatialElement : IIfcProduct
    {
        IfcLabel? LongName { get; }

        IEnumerable<IIfcRelContainedInSpatialStructure> ContainsElements { get; }
    }

    public interface IIfcSpatialStructureElement : IIfcSpatialElement
    {
    }

    public interface IIfcSite : IIfcSpatialStructureElement
    {
        IfcLengthMeasure? RefElevation { get; }

        IEnumerable<IIfcBuilding> Buildings { get; }
    }

    public interface IIfcBuilding : IIfcSpatialStructureElement
    {
        IfcLengthMeasure? ElevationOfRefHeight { get; set; }

        IfcLengthMeasure? ElevationOfTerrain { get; set; }

        IEnumerable<IIfcBuildingStorey> BuildingStoreys { get; }

        IEnumerable<IIfcSpace> Spaces { get; }
    }

    public interface IIfcBuildingStorey : IIfcSpatialStructureElement
    {
        IfcLengthMeasure? Elevation { get; }

        IEnumerable<IIfcBuildingStorey> BuildingStoreys { get; }

        IEnumerable<IIfcSpace> Spaces { get; }
    }

    public interface IIfcSpace : IIfcSpatialStructureElement
    {
        IfcLengthMeasure? ElevationWithFlooring { get; }

        IEnumerable<IIfcSpace> Spaces { get; }
    }

    public interface IIfcElement : IIfcProduct
    {
        IfcIdentifier? Tag { get; set; }

        IEnumerable<IIfcRelFillsElement> FillsVoids { get; }

        IEnumerable<IIfcRelVoidsElement> HasOpenings { get; }

        IEnumerable<IIfcRelConnectsElements> ConnectedTo { get; }

        IEnumerable<IIfcRelConnectsElements> ConnectedFrom { get; }
    }

    public interface IIfcBuildingElement : IIfcElement
    {
    }

    public interface IIfcWall : IIfcBuildingElement
    {
    }

    public interface IIfcCovering : IIfcBuildingElement
    {
    }

    public interface IIfcElementAssembly : IIfcElement
    {
    }

    public interface IIfcRelAggregates : IPersistEntity
    {
        List<IfcObjectDefinition> RelatedObjects { get; }
    }

    public interface IIfcObjectPlacement : IPersistEntity
    {
    }

    public interface IIfcLocalPlacement : IIfcObjectPlacement
    {
        IIfcObjectPlacement PlacementRelTo { get; }

        IIfcAxis2Placement RelativePlacement { get; }
    }

    public interface IIfcCartesianPoint : IPersistEntity
    {
        double X { get; }

        double Y { get; }

        double Z { get; }
    }

    public interface IIfcRepresentationItem : IPersistEntity
    {
    }

    public interface IIfcFacetedBrep : IIfcRepresentationItem
    {
    }

    public interface IIfcUnit : IPersistEntity
    {
        /// <summary>The unit's name as shown, e.g. "MILLIMETRE" or "FOOT".</summary>
        string FullName { get; }
    }

    public interface IIfcNamedUnit : IIfcUnit
    {
        IfcUnitEnum UnitType { get; }
    }

    public interface IIfcSIUnit : IIfcNamedUnit
    {
        IfcSIPrefix? Prefix { get; }
    }

    public interface IIfcConversionBasedUnit : IIfcNamedUnit
    {
        string Symbol { get; }
    }

    public interface IIfcDimensionalExponents : IPersistEntity
    {
    }

    /// <summary>
    /// A value of a property: a measure, a label or a text.
    /// </summary>
    public interface IIfcValue
    {
        object Value { get; }

        System.Type UnderlyingSystemType { get; }
    }

    public enum IfcUnitEnum { AREAUNIT, LENGTHUNIT, MASSUNIT, PLANEANGLEUNIT, VOLUMEUNIT }

    public enum IfcSIUnitName { CUBIC_METRE, GRAM, METRE, RADIAN, SQUARE_METRE }

    public enum IfcSIPrefix { EXA, PETA, TERA, GIGA, MEGA, KILO, HECTO, DECA, DECI, CENTI, MILLI, MICRO, NANO, PICO, FEMTO, ATTO }

    public enum IfcElementCompositionEnum { COMPLEX, ELEMENT, PARTIAL }

    public enum IfcBeamTypeEnum { BEAM, JOIST, LINTEL, T_BEAM, USERDEFINED, NOTDEFINED }

    public enum IfcWallTypeEnum { MOVABLE, PARAPET, PARTITIONING, PLUMBINGWALL, SHEAR, SOLIDWALL, STANDARD, POLYGONAL, ELEMENTEDWALL, USERDEFINED, NOTDEFINED }

    public enum IfcElementAssemblyTypeEnum { ACCESSORY_ASSEMBLY, ARCH, BEAM_GRID, BRACED_FRAME, GIRDER, REINFORCEMENT_UNIT, SLAB_FIELD, TRUSS, USERDEFINED, NOTDEFINED }

    public enum IfcBuildingElementPartTypeEnum { INSULATION, PRECASTPANEL, USERDEFINED, NOTDEFINED }

    public enum IfcPlateTypeEnum { CURTAIN_PANEL, SHEET, USERDEFINED, NOTDEFINED }

    public enum IfcColumnTypeEnum { COLUMN, PILASTER, USERDEFINED, NOTDEFINED }

    public enum IfcFastenerTypeEnum { GLUE, MORTAR, WELD, USERDEFINED, NOTDEFINED }

    public enum IfcCoveringTypeEnum { FLOORING, USERDEFINED, NOTDEFINED }

    public enum IfcSlabTypeEnum { FLOOR, ROOF, LANDING, BASESLAB, USERDEFINED, NOTDEFINED }

    public enum IfcMemberTypeEnum { BRACE, CHORD, COLLAR, MEMBER, MULLION, PLATE, POST, PURLIN, RAFTER, STRINGER, STRUT, STUD, USERDEFINED, NOTDEFINED }

    public enum IfcBuildingElementProxyTypeEnum { COMPLEX, ELEMENT, PARTIAL, PROVISIONFORVOID, PROVISIONFORSPACE, USERDEFINED, NOTDEFINED }

    public enum IfcLayerSetDirectionEnum { AXIS1, AXIS2, AXIS3 }

    public enum IfcDirectionSenseEnum { POSITIVE, NEGATIVE }

    public enum IfcWindowTypeEnum { WINDOW, SKYLIGHT, LIGHTDOME, USERDEFINED, NOTDEFINED }

    public enum IfcDoorTypeEnum { DOOR, GATE, TRAPDOOR, USERDEFINED, NOTDEFINED }
}
