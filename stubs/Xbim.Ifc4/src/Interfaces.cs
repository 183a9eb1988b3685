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
    public interface IIfcObject : IPersistEntity
    {
    }

    public interface IIfcProject : IPersistEntity
    {
        IfcUnitAssignment UnitsInContext { get; }
    }

    public interface IIfcSite : IIfcObject
    {
        IfcObjectPlacement ObjectPlacement { get; }
    }

    public interface IIfcBuilding : IIfcObject
    {
        IfcLabel? Name { get; set; }

        IfcLengthMeasure? ElevationOfRefHeight { get; set; }

        IfcLengthMeasure? ElevationOfTerrain { get; set; }
    }

    public interface IIfcBuildingStorey : IIfcObject
    {
    }

    public interface IIfcElement : IIfcObject
    {
        IfcGloballyUniqueId GlobalId { get; set; }

        IfcIdentifier? Tag { get; set; }

        IfcText? Description { get; set; }
    }

    public interface IIfcBuildingElement : IIfcElement
    {
    }

    public interface IIfcWall : IIfcBuildingElement
    {
        IfcObjectPlacement ObjectPlacement { get; }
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
    }

    public interface IIfcCartesianPoint : IPersistEntity
    {
    }

    public interface IIfcRepresentationItem : IPersistEntity
    {
    }

    public interface IIfcFacetedBrep : IIfcRepresentationItem
    {
    }

    public interface IIfcUnit : IPersistEntity
    {
    }

    public interface IIfcSIUnit : IIfcUnit
    {
        IfcUnitEnum UnitType { get; }
    }

    public interface IIfcConversionBasedUnit : IIfcUnit
    {
    }

    public interface IIfcDimensionalExponents : IPersistEntity
    {
    }

    /// <summary>
    /// A value of a property: a measure, a label or a text.
    /// </summary>
    public interface IIfcValue
    {
    }

    public enum IfcUnitEnum { AREAUNIT, LENGTHUNIT, MASSUNIT, PLANEANGLEUNIT, VOLUMEUNIT }

    public enum IfcSIUnitName { CUBIC_METRE, GRAM, METRE, RADIAN, SQUARE_METRE }

    public enum IfcSIPrefix { KILO, MILLI }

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
