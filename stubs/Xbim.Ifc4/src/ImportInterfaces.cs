// Stand-in for Xbim.Ifc4.Interfaces (xBIM toolkit), which no registry serves: the IFC4 interfaces
// that the IFC import (part 082) reads a model through, with the members it calls. The element and
// element type interfaces that it only tells apart (MEP, furnishing, stairs, …) have no members.
using System.Collections.Generic;
using Xbim.Common;
using Xbim.Common.Geometry;
using Xbim.Ifc4.MeasureResource;

namespace Xbim.Ifc4.Interfaces
{
    public interface IIfcRelDefinesByProperties : IPersistEntity
    {
        IIfcPropertySetDefinition RelatingPropertyDefinition { get; }
    }

    public interface IIfcRelDefinesByType : IPersistEntity
    {
        IIfcTypeObject RelatingType { get; }
    }

    public interface IIfcPropertySetDefinition : IIfcRoot
    {
    }

    public interface IIfcPropertySet : IIfcPropertySetDefinition
    {
        IEnumerable<IIfcProperty> HasProperties { get; }
    }

    public interface IIfcProperty : IPersistEntity
    {
        IfcIdentifier Name { get; }

        IfcText? Description { get; }
    }

    public interface IIfcPropertySingleValue : IIfcProperty
    {
        IIfcValue NominalValue { get; }

        IIfcUnit Unit { get; }
    }

    public interface IIfcTypeObject : IIfcObjectDefinition
    {
        IEnumerable<IIfcPropertySetDefinition> HasPropertySets { get; }
    }

    public interface IIfcElementType : IIfcTypeObject
    {
        IfcLabel? ElementType { get; }
    }

    public interface IIfcRelContainedInSpatialStructure : IPersistEntity
    {
        IEnumerable<IIfcProduct> RelatedElements { get; }
    }

    public interface IIfcRelFillsElement : IPersistEntity
    {
        IIfcOpeningElement RelatingOpeningElement { get; }

        IIfcElement RelatedBuildingElement { get; }
    }

    public interface IIfcRelVoidsElement : IPersistEntity
    {
        IIfcElement RelatingBuildingElement { get; }

        IIfcFeatureElementSubtraction RelatedOpeningElement { get; }
    }

    public interface IIfcRelConnectsElements : IPersistEntity
    {
        IIfcElement RelatingElement { get; }

        IIfcElement RelatedElement { get; }
    }

    public interface IIfcFeatureElementSubtraction : IIfcElement
    {
    }

    public interface IIfcOpeningElement : IIfcFeatureElementSubtraction
    {
        /// <summary>The relation to the element the opening cuts.</summary>
        IIfcRelVoidsElement VoidsElements { get; }

        IEnumerable<IIfcRelFillsElement> HasFillings { get; }
    }

    public interface IIfcPlacement : IPersistEntity
    {
        IIfcCartesianPoint Location { get; }
    }

    public interface IIfcAxis2Placement
    {
    }

    public interface IIfcAxis2Placement3D : IIfcPlacement, IIfcAxis2Placement
    {
        /// <summary>The placement's x, y and z axes, of unit length.</summary>
        List<XbimVector3D> P { get; }
    }

    public interface IIfcMaterialSelect
    {
    }

    public interface IIfcMaterial : IIfcMaterialSelect, IPersistEntity
    {
        IfcLabel Name { get; }
    }

    public interface IIfcMaterialLayer : IIfcMaterialSelect, IPersistEntity
    {
        IIfcMaterial Material { get; }

        IfcNonNegativeLengthMeasure LayerThickness { get; }

        IfcLabel? Name { get; }

        IfcText? Description { get; }
    }

    public interface IIfcMaterialLayerSet : IIfcMaterialSelect, IPersistEntity
    {
        IEnumerable<IIfcMaterialLayer> MaterialLayers { get; }

        IfcLabel? LayerSetName { get; }

        IfcText? Description { get; }

        /// <summary>The sum of the layers' thicknesses.</summary>
        IfcLengthMeasure TotalThickness { get; }
    }

    public interface IIfcMaterialLayerSetUsage : IIfcMaterialSelect, IPersistEntity
    {
        IIfcMaterialLayerSet ForLayerSet { get; }

        IfcLayerSetDirectionEnum LayerSetDirection { get; }

        IfcDirectionSenseEnum DirectionSense { get; }

        IfcLengthMeasure OffsetFromReferenceLine { get; }
    }

    public interface IIfcWindow : IIfcBuildingElement
    {
        IfcPositiveLengthMeasure? OverallHeight { get; }

        IfcPositiveLengthMeasure? OverallWidth { get; }
    }

    public interface IIfcDoor : IIfcBuildingElement
    {
        IfcPositiveLengthMeasure? OverallHeight { get; }

        IfcPositiveLengthMeasure? OverallWidth { get; }
    }

    public interface IIfcAirTerminal : IIfcElement { }
    public interface IIfcAirTerminalBox : IIfcElement { }
    public interface IIfcAirTerminalBoxType : IIfcElementType { }
    public interface IIfcAirTerminalType : IIfcElementType { }
    public interface IIfcAirToAirHeatRecovery : IIfcElement { }
    public interface IIfcAirToAirHeatRecoveryType : IIfcElementType { }
    public interface IIfcAudioVisualAppliance : IIfcElement { }
    public interface IIfcAudioVisualApplianceType : IIfcElementType { }
    public interface IIfcBeam : IIfcBuildingElement { }
    public interface IIfcBoiler : IIfcElement { }
    public interface IIfcBoilerType : IIfcElementType { }
    public interface IIfcBurner : IIfcElement { }
    public interface IIfcBurnerType : IIfcElementType { }
    public interface IIfcCableCarrierFitting : IIfcElement { }
    public interface IIfcCableCarrierFittingType : IIfcElementType { }
    public interface IIfcCableCarrierSegment : IIfcElement { }
    public interface IIfcCableCarrierSegmentType : IIfcElementType { }
    public interface IIfcCableFitting : IIfcElement { }
    public interface IIfcCableFittingType : IIfcElementType { }
    public interface IIfcCableSegment : IIfcElement { }
    public interface IIfcCableSegmentType : IIfcElementType { }
    public interface IIfcChiller : IIfcElement { }
    public interface IIfcChillerType : IIfcElementType { }
    public interface IIfcCoil : IIfcElement { }
    public interface IIfcCoilType : IIfcElementType { }
    public interface IIfcColumn : IIfcBuildingElement { }
    public interface IIfcCommunicationsAppliance : IIfcElement { }
    public interface IIfcCommunicationsApplianceType : IIfcElementType { }
    public interface IIfcCompressor : IIfcElement { }
    public interface IIfcCompressorType : IIfcElementType { }
    public interface IIfcCondenser : IIfcElement { }
    public interface IIfcCondenserType : IIfcElementType { }
    public interface IIfcCooledBeam : IIfcElement { }
    public interface IIfcCooledBeamType : IIfcElementType { }
    public interface IIfcCoolingTower : IIfcElement { }
    public interface IIfcCoolingTowerType : IIfcElementType { }
    public interface IIfcCurtainWall : IIfcBuildingElement { }
    public interface IIfcDamper : IIfcElement { }
    public interface IIfcDamperType : IIfcElementType { }
    public interface IIfcDistributionChamberElement : IIfcElement { }
    public interface IIfcDistributionChamberElementType : IIfcElementType { }
    public interface IIfcDistributionControlElement : IIfcElement { }
    public interface IIfcDistributionControlElementType : IIfcElementType { }
    public interface IIfcDistributionFlowElement : IIfcElement { }
    public interface IIfcDistributionFlowElementType : IIfcElementType { }
    public interface IIfcDuctFitting : IIfcElement { }
    public interface IIfcDuctFittingType : IIfcElementType { }
    public interface IIfcDuctSegment : IIfcElement { }
    public interface IIfcDuctSegmentType : IIfcElementType { }
    public interface IIfcElectricAppliance : IIfcElement { }
    public interface IIfcElectricApplianceType : IIfcElementType { }
    public interface IIfcElectricDistributionBoard : IIfcElement { }
    public interface IIfcElectricDistributionBoardType : IIfcElementType { }
    public interface IIfcElectricFlowStorageDevice : IIfcElement { }
    public interface IIfcElectricFlowStorageDeviceType : IIfcElementType { }
    public interface IIfcElectricGenerator : IIfcElement { }
    public interface IIfcElectricGeneratorType : IIfcElementType { }
    public interface IIfcElectricMotor : IIfcElement { }
    public interface IIfcElectricMotorType : IIfcElementType { }
    public interface IIfcElectricTimeControl : IIfcElement { }
    public interface IIfcElectricTimeControlType : IIfcElementType { }
    public interface IIfcEnergyConversionDevice : IIfcElement { }
    public interface IIfcEnergyConversionDeviceType : IIfcElementType { }
    public interface IIfcEngine : IIfcElement { }
    public interface IIfcEngineType : IIfcElementType { }
    public interface IIfcEvaporativeCooler : IIfcElement { }
    public interface IIfcEvaporativeCoolerType : IIfcElementType { }
    public interface IIfcEvaporator : IIfcElement { }
    public interface IIfcEvaporatorType : IIfcElementType { }
    public interface IIfcFan : IIfcElement { }
    public interface IIfcFanType : IIfcElementType { }
    public interface IIfcFireSuppressionTerminal : IIfcElement { }
    public interface IIfcFireSuppressionTerminalType : IIfcElementType { }
    public interface IIfcFlowController : IIfcElement { }
    public interface IIfcFlowControllerType : IIfcElementType { }
    public interface IIfcFlowFitting : IIfcElement { }
    public interface IIfcFlowFittingType : IIfcElementType { }
    public interface IIfcFlowMeter : IIfcElement { }
    public interface IIfcFlowMeterType : IIfcElementType { }
    public interface IIfcFlowMovingDevice : IIfcElement { }
    public interface IIfcFlowMovingDeviceType : IIfcElementType { }
    public interface IIfcFlowSegment : IIfcElement { }
    public interface IIfcFlowSegmentType : IIfcElementType { }
    public interface IIfcFlowTreatmentDevice : IIfcElement { }
    public interface IIfcFlowTreatmentDeviceType : IIfcElementType { }
    public interface IIfcFurnishingElement : IIfcElement { }
    public interface IIfcHeatExchanger : IIfcElement { }
    public interface IIfcHeatExchangerType : IIfcElementType { }
    public interface IIfcHumidifier : IIfcElement { }
    public interface IIfcHumidifierType : IIfcElementType { }
    public interface IIfcJunctionBox : IIfcElement { }
    public interface IIfcJunctionBoxType : IIfcElementType { }
    public interface IIfcLamp : IIfcElement { }
    public interface IIfcLampType : IIfcElementType { }
    public interface IIfcLightFixture : IIfcElement { }
    public interface IIfcLightFixtureType : IIfcElementType { }
    public interface IIfcMedicalDevice : IIfcElement { }
    public interface IIfcMedicalDeviceType : IIfcElementType { }
    public interface IIfcMotorConnection : IIfcElement { }
    public interface IIfcMotorConnectionType : IIfcElementType { }
    public interface IIfcOutlet : IIfcElement { }
    public interface IIfcOutletType : IIfcElementType { }
    public interface IIfcPipeFitting : IIfcElement { }
    public interface IIfcPipeFittingType : IIfcElementType { }
    public interface IIfcPipeSegment : IIfcElement { }
    public interface IIfcPipeSegmentType : IIfcElementType { }
    public interface IIfcPlate : IIfcBuildingElement { }
    public interface IIfcPlateType : IIfcElementType { }
    public interface IIfcProtectiveDevice : IIfcElement { }
    public interface IIfcProtectiveDeviceType : IIfcElementType { }
    public interface IIfcPump : IIfcElement { }
    public interface IIfcPumpType : IIfcElementType { }
    public interface IIfcRailing : IIfcBuildingElement { }
    public interface IIfcRamp : IIfcBuildingElement { }
    public interface IIfcRampFlight : IIfcBuildingElement { }
    public interface IIfcRoof : IIfcBuildingElement { }
    public interface IIfcSanitaryTerminal : IIfcElement { }
    public interface IIfcSanitaryTerminalType : IIfcElementType { }
    public interface IIfcSlab : IIfcBuildingElement { }
    public interface IIfcSolarDevice : IIfcElement { }
    public interface IIfcSolarDeviceType : IIfcElementType { }
    public interface IIfcSpaceHeater : IIfcElement { }
    public interface IIfcSpaceHeaterType : IIfcElementType { }
    public interface IIfcStackTerminal : IIfcElement { }
    public interface IIfcStackTerminalType : IIfcElementType { }
    public interface IIfcStair : IIfcBuildingElement { }
    public interface IIfcStairFlight : IIfcBuildingElement { }
    public interface IIfcSwitchingDevice : IIfcElement { }
    public interface IIfcSwitchingDeviceType : IIfcElementType { }
    public interface IIfcTank : IIfcElement { }
    public interface IIfcTankType : IIfcElementType { }
    public interface IIfcTransformer : IIfcElement { }
    public interface IIfcTransformerType : IIfcElementType { }
    public interface IIfcTubeBundle : IIfcElement { }
    public interface IIfcTubeBundleType : IIfcElementType { }
    public interface IIfcUnitaryEquipment : IIfcElement { }
    public interface IIfcUnitaryEquipmentType : IIfcElementType { }
    public interface IIfcValve : IIfcElement { }
    public interface IIfcValveType : IIfcElementType { }
    public interface IIfcWasteTerminal : IIfcElement { }
    public interface IIfcWasteTerminalType : IIfcElementType { }
}

namespace Xbim.Ifc4.MeasureResource
{
    /// <summary>
    /// What a model's units are: a named, derived or monetary unit.
    /// </summary>
    public interface IfcUnit
    {
    }
}
