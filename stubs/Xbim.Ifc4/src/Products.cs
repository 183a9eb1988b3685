// Stand-in for the IFC4 products of Xbim.Ifc4 (xBIM toolkit: ProductExtension, SharedBldgElements,
// SharedComponentElements, SharedBldgServiceElements, ElectricalDomain), which no registry serves:
// the spatial structure, elements and element types that the IFC export (part 035) makes, with the
// members it sets and the helpers it calls, which relate them through relationship instances of
// the model.
using System.Collections.Generic;
using System.Linq;
using Xbim.Ifc4.GeometricConstraintResource;
using Xbim.Ifc4.Interfaces;
using Xbim.Ifc4.Kernel;
using Xbim.Ifc4.MeasureResource;
using Xbim.Ifc4.RepresentationResource;

namespace Xbim.Ifc4.ProductExtension
{
    /// <summary>
    /// An object with a placement and a shape.
    /// </summary>
    public abstract class IfcProduct : IfcObject, IIfcProduct
    {
        public IfcObjectPlacement ObjectPlacement { get; set; }

        IIfcObjectPlacement IIfcProduct.ObjectPlacement
        {
            get { return ObjectPlacement; }
        }

        public IfcProductDefinitionShape Representation { get; set; }
    }

    public abstract class IfcSpatialStructureElement : IfcProduct, IIfcSpatialStructureElement
    {
        public IfcLabel? LongName { get; set; }

        public IfcElementCompositionEnum? CompositionType { get; set; }

        IEnumerable<IIfcRelContainedInSpatialStructure> IIfcSpatialElement.ContainsElements
        {
            get { return Model.Instances.Where<IfcRelContainedInSpatialStructure>(r => r.RelatingStructure == this); }
        }

        /// <summary>
        /// The spatial elements of a kind that this one aggregates.
        /// </summary>
        protected IEnumerable<T> Parts<T>()
        {
            return ((IIfcObjectDefinition)this).IsDecomposedBy.SelectMany(r => r.RelatedObjects).OfType<T>();
        }
    }

    public class IfcSite : IfcSpatialStructureElement, IIfcSite
    {
        public IfcLengthMeasure? RefElevation { get; set; }

        IEnumerable<IIfcBuilding> IIfcSite.Buildings
        {
            get { return Parts<IIfcBuilding>(); }
        }

        public void AddBuilding(IfcBuilding building)
        {
            AddPart(building);
        }
    }

    public class IfcBuilding : IfcSpatialStructureElement, IIfcBuilding
    {
        public IfcLengthMeasure? ElevationOfRefHeight { get; set; }

        public IfcLengthMeasure? ElevationOfTerrain { get; set; }

        IEnumerable<IIfcBuildingStorey> IIfcBuilding.BuildingStoreys
        {
            get { return Parts<IIfcBuildingStorey>(); }
        }

        IEnumerable<IIfcSpace> IIfcBuilding.Spaces
        {
            get { return Parts<IIfcSpace>(); }
        }

        public void AddToSpatialDecomposition(IfcSpatialStructureElement part)
        {
            AddPart(part);
        }
    }

    public class IfcBuildingStorey : IfcSpatialStructureElement, IIfcBuildingStorey
    {
        public IfcLengthMeasure? Elevation { get; set; }

        IEnumerable<IIfcBuildingStorey> IIfcBuildingStorey.BuildingStoreys
        {
            get { return Parts<IIfcBuildingStorey>(); }
        }

        IEnumerable<IIfcSpace> IIfcBuildingStorey.Spaces
        {
            get { return Parts<IIfcSpace>(); }
        }

        /// <summary>
        /// Places the element on this storey, through the storey's containment (made when there is
        /// none).
        /// </summary>
        public void AddElement(IfcProduct element)
        {
            IfcRelContainedInSpatialStructure containment = Model.Instances
                .Where<IfcRelContainedInSpatialStructure>(r => r.RelatingStructure == this).FirstOrDefault();
            if (containment == null)
            {
                containment = Model.Instances.New<IfcRelContainedInSpatialStructure>();
                containment.RelatingStructure = this;
            }
            containment.RelatedElements.Add(element);
        }
    }

    public class IfcRelContainedInSpatialStructure : IfcRoot, IIfcRelContainedInSpatialStructure
    {
        public IfcSpatialStructureElement RelatingStructure { get; set; }

        public List<IfcProduct> RelatedElements { get; } = new List<IfcProduct>();

        IEnumerable<IIfcProduct> IIfcRelContainedInSpatialStructure.RelatedElements
        {
            get { return RelatedElements; }
        }
    }

    public abstract class IfcElement : IfcProduct, IIfcElement
    {
        public IfcIdentifier? Tag { get; set; }

        IEnumerable<IIfcRelFillsElement> IIfcElement.FillsVoids
        {
            get { return Model.Instances.Where<IfcRelFillsElement>(r => r.RelatedBuildingElement == this); }
        }

        IEnumerable<IIfcRelVoidsElement> IIfcElement.HasOpenings
        {
            get { return Model.Instances.Where<IfcRelVoidsElement>(r => r.RelatingBuildingElement == this); }
        }

        IEnumerable<IIfcRelConnectsElements> IIfcElement.ConnectedTo
        {
            get { return Model.Instances.Where<IfcRelConnectsElements>(r => r.RelatingElement == this); }
        }

        IEnumerable<IIfcRelConnectsElements> IIfcElement.ConnectedFrom
        {
            get { return Model.Instances.Where<IfcRelConnectsElements>(r => r.RelatedElement == this); }
        }
    }

    public abstract class IfcBuildingElement : IfcElement, IIfcBuildingElement
    {
    }

    public abstract class IfcElementType : IfcTypeObject, IIfcElementType
    {
        public IfcLabel? ElementType { get; set; }
    }

    public class IfcElementAssembly : IfcElement, IIfcElementAssembly
    {
        public IfcElementAssemblyTypeEnum? PredefinedType { get; set; }
    }

    public class IfcElementAssemblyType : IfcElementType
    {
        public IfcElementAssemblyTypeEnum PredefinedType { get; set; }
    }

    public class IfcOpeningElement : IfcElement, IIfcOpeningElement
    {
        IIfcRelVoidsElement IIfcOpeningElement.VoidsElements
        {
            get { return Model.Instances.Where<IfcRelVoidsElement>(r => r.RelatedOpeningElement == this).FirstOrDefault(); }
        }

        IEnumerable<IIfcRelFillsElement> IIfcOpeningElement.HasFillings
        {
            get { return Model.Instances.Where<IfcRelFillsElement>(r => r.RelatingOpeningElement == this); }
        }
    }

    public class IfcRelFillsElement : IfcRoot, IIfcRelFillsElement
    {
        public IfcOpeningElement RelatingOpeningElement { get; set; }

        public IfcElement RelatedBuildingElement { get; set; }

        IIfcOpeningElement IIfcRelFillsElement.RelatingOpeningElement => RelatingOpeningElement;

        IIfcElement IIfcRelFillsElement.RelatedBuildingElement => RelatedBuildingElement;
    }

    public class IfcRelVoidsElement : IfcRoot, IIfcRelVoidsElement
    {
        public IfcElement RelatingBuildingElement { get; set; }

        public IfcOpeningElement RelatedOpeningElement { get; set; }

        IIfcElement IIfcRelVoidsElement.RelatingBuildingElement => RelatingBuildingElement;

        IIfcFeatureElementSubtraction IIfcRelVoidsElement.RelatedOpeningElement => RelatedOpeningElement;
    }

    public class IfcRelConnectsElements : IfcRoot, IIfcRelConnectsElements
    {
        public IfcElement RelatingElement { get; set; }

        public IfcElement RelatedElement { get; set; }

        IIfcElement IIfcRelConnectsElements.RelatingElement => RelatingElement;

        IIfcElement IIfcRelConnectsElements.RelatedElement => RelatedElement;
    }
}

namespace Xbim.Ifc4.SharedBldgElements
{
    using Xbim.Ifc4.ProductExtension;

    public class IfcBeam : IfcBuildingElement
    {
    }

    public class IfcBeamType : IfcElementType
    {
        public IfcBeamTypeEnum PredefinedType { get; set; }
    }

    public class IfcWallStandardCase : IfcBuildingElement, IIfcWall
    {
    }

    public class IfcWallType : IfcElementType
    {
        public IfcWallTypeEnum PredefinedType { get; set; }
    }

    public class IfcMember : IfcBuildingElement
    {
    }

    public class IfcMemberType : IfcElementType
    {
        public IfcMemberTypeEnum PredefinedType { get; set; }
    }

    public class IfcPlate : IfcBuildingElement
    {
    }

    public class IfcPlateType : IfcElementType
    {
        public IfcPlateTypeEnum PredefinedType { get; set; }
    }

    public class IfcColumn : IfcBuildingElement
    {
    }

    public class IfcColumnType : IfcElementType
    {
        public IfcColumnTypeEnum PredefinedType { get; set; }
    }

    public class IfcSlab : IfcBuildingElement
    {
        public IfcSlabTypeEnum? PredefinedType { get; set; }
    }

    public class IfcSlabElementedCase : IfcSlab
    {
    }

    public class IfcSlabType : IfcElementType
    {
        public IfcSlabTypeEnum PredefinedType { get; set; }
    }

    public class IfcRoof : IfcBuildingElement
    {
    }

    public class IfcWindow : IfcBuildingElement
    {
        public IfcPositiveLengthMeasure? OverallHeight { get; set; }

        public IfcPositiveLengthMeasure? OverallWidth { get; set; }
    }

    public class IfcWindowType : IfcElementType
    {
        public IfcWindowTypeEnum PredefinedType { get; set; }
    }

    public class IfcDoor : IfcBuildingElement
    {
        public IfcPositiveLengthMeasure? OverallHeight { get; set; }

        public IfcPositiveLengthMeasure? OverallWidth { get; set; }
    }

    public class IfcDoorType : IfcElementType
    {
        public IfcDoorTypeEnum PredefinedType { get; set; }
    }

    public class IfcCovering : IfcBuildingElement, IIfcCovering
    {
    }

    public class IfcCoveringType : IfcElementType
    {
        public IfcCoveringTypeEnum PredefinedType { get; set; }
    }

    public class IfcBuildingElementProxy : IfcBuildingElement
    {
    }

    public class IfcBuildingElementProxyType : IfcElementType
    {
        public IfcBuildingElementProxyTypeEnum PredefinedType { get; set; }
    }
}

namespace Xbim.Ifc4.SharedComponentElements
{
    using Xbim.Ifc4.ProductExtension;

    public class IfcFastener : IfcElement
    {
    }

    public class IfcFastenerType : IfcElementType
    {
        public IfcFastenerTypeEnum PredefinedType { get; set; }
    }

    public class IfcBuildingElementPart : IfcElement
    {
    }

    public class IfcBuildingElementPartType : IfcElementType
    {
        public IfcBuildingElementPartTypeEnum PredefinedType { get; set; }
    }
}

namespace Xbim.Ifc4.SharedBldgServiceElements
{
    using Xbim.Ifc4.ProductExtension;

    public class IfcFlowSegment : IfcElement
    {
    }
}

namespace Xbim.Ifc4.ElectricalDomain
{
    using Xbim.Ifc4.ProductExtension;

    public class IfcJunctionBox : IfcElement
    {
    }
}
