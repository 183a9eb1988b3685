// Stand-in for Xbim.Ifc4.Kernel (xBIM toolkit), which no registry serves: the rooted objects,
// types and relationships that the IFC export (part 035) makes, and the helpers it calls that tie
// an object to its type, its property sets and its parts through relationship instances of the
// model.
using System;
using System.Collections.Generic;
using System.Linq;
using Xbim.Common;
using Xbim.Ifc4.Interfaces;
using Xbim.Ifc4.MaterialResource;
using Xbim.Ifc4.MeasureResource;
using Xbim.Ifc4.ProductExtension;
using Xbim.Ifc4.PropertyResource;
using Xbim.Ifc4.RepresentationResource;
using Xbim.Ifc4.UtilityResource;

namespace Xbim.Ifc4.Kernel
{
    /// <summary>
    /// What a material or a type can be associated with.
    /// </summary>
    public interface IfcDefinitionSelect
    {
    }

    /// <summary>
    /// An identified object of the model: its id, name and description.
    /// </summary>
    public abstract class IfcRoot : PersistEntity
    {
        protected IfcRoot()
        {
            GlobalId = (IfcGloballyUniqueId)Guid.NewGuid();
        }

        public IfcGloballyUniqueId GlobalId { get; set; }

        public IfcLabel? Name { get; set; }

        public IfcText? Description { get; set; }
    }

    public abstract class IfcObjectDefinition : IfcRoot, IfcDefinitionSelect, IIfcObjectDefinition
    {
        IEnumerable<IIfcRelAggregates> IIfcObjectDefinition.IsDecomposedBy
        {
            get { return Model.Instances.Where<IfcRelAggregates>(r => r.RelatingObject == this); }
        }

        IIfcMaterialSelect IIfcObjectDefinition.Material
        {
            get { return Model.Instances.Where<IfcRelAssociatesMaterial>(r => r.RelatedObjects.Contains(this)).Select(r => r.RelatingMaterial).FirstOrDefault(); }
        }

        /// <summary>
        /// Adds the part to the first aggregation of this object, made when there is none.
        /// </summary>
        protected void AddPart(IfcObjectDefinition part)
        {
            IfcRelAggregates aggregation = Model.Instances.Where<IfcRelAggregates>(r => r.RelatingObject == this).FirstOrDefault();
            if (aggregation == null)
            {
                aggregation = Model.Instances.New<IfcRelAggregates>();
                aggregation.RelatingObject = this;
            }
            aggregation.RelatedObjects.Add(part);
        }
    }

    public abstract class IfcObject : IfcObjectDefinition, IIfcObject
    {
        public IfcLabel? ObjectType { get; set; }

        IEnumerable<IIfcRelDefinesByProperties> IIfcObject.IsDefinedBy
        {
            get { return Model.Instances.Where<IfcRelDefinesByProperties>(r => r.RelatedObjects.Contains(this)); }
        }

        IEnumerable<IIfcRelDefinesByType> IIfcObject.IsTypedBy
        {
            get { return Model.Instances.Where<IfcRelDefinesByType>(r => r.RelatedObjects.Contains(this)); }
        }

        /// <summary>
        /// Makes the type define this object, through the type's relationship (made when the type
        /// has none).
        /// </summary>
        public void AddDefiningType(IfcTypeObject type)
        {
            IfcRelDefinesByType relation = Model.Instances.Where<IfcRelDefinesByType>(r => r.RelatingType == type).FirstOrDefault();
            if (relation == null)
            {
                relation = Model.Instances.New<IfcRelDefinesByType>();
                relation.RelatingType = type;
            }
            relation.RelatedObjects.Add(this);
        }

        /// <summary>
        /// Sets the named property of the named property set of this object, making the set when
        /// the object has none of that name; a property already there takes the new value.
        /// </summary>
        public void SetPropertySingleValue(string propertySetName, string propertyName, IfcValue value)
        {
            IfcPropertySet propertySet = Model.Instances
                .Where<IfcRelDefinesByProperties>(r => r.RelatedObjects.Contains(this))
                .Select(r => r.RelatingPropertyDefinition)
                .FirstOrDefault(s => s != null && s.Name.HasValue && (string)s.Name.Value == propertySetName);
            if (propertySet == null)
            {
                propertySet = Model.Instances.New<IfcPropertySet>();
                propertySet.Name = propertySetName;
                IfcRelDefinesByProperties relation = Model.Instances.New<IfcRelDefinesByProperties>();
                relation.RelatingPropertyDefinition = propertySet;
                relation.RelatedObjects.Add(this);
            }
            IfcPropertySingleValue property = propertySet.HasProperties.FirstOrDefault(p => p.Name.ToString() == propertyName);
            if (property == null)
            {
                property = Model.Instances.New<IfcPropertySingleValue>();
                property.Name = propertyName;
                propertySet.HasProperties.Add(property);
            }
            property.NominalValue = value;
        }
    }

    /// <summary>
    /// A type that objects are defined by.
    /// </summary>
    public abstract class IfcTypeObject : IfcObjectDefinition, IIfcTypeObject
    {
        public List<IfcPropertySet> HasPropertySets { get; } = new List<IfcPropertySet>();

        IEnumerable<IIfcPropertySetDefinition> IIfcTypeObject.HasPropertySets
        {
            get { return HasPropertySets; }
        }
    }

    public class IfcProject : IfcObjectDefinition, IIfcProject
    {
        public IfcLabel? LongName { get; set; }

        public IfcUnitAssignment UnitsInContext { get; set; }

        IEnumerable<IIfcRelDefinesByProperties> IIfcContext.IsDefinedBy
        {
            get { return Model.Instances.Where<IfcRelDefinesByProperties>(r => r.RelatedObjects.Contains(this)); }
        }

        IEnumerable<IIfcSpatialElement> IIfcProject.SpatialStructuralElements
        {
            get { return ((IIfcObjectDefinition)this).IsDecomposedBy.SelectMany(r => r.RelatedObjects).OfType<IIfcSpatialElement>(); }
        }

        public List<IfcRepresentationContext> RepresentationContexts { get; } = new List<IfcRepresentationContext>();

        /// <summary>
        /// The project's 3D model context (context type "Model"), if it has one.
        /// </summary>
        public IfcGeometricRepresentationContext ModelContext
        {
            get
            {
                return RepresentationContexts.OfType<IfcGeometricRepresentationContext>()
                    .FirstOrDefault(c => c.ContextType.HasValue && (string)c.ContextType.Value == "Model");
            }
        }

        public void AddSite(IfcSite site)
        {
            AddPart(site);
        }
    }

    /// <summary>
    /// Relates an object to its parts.
    /// </summary>
    public class IfcRelAggregates : IfcRoot, IIfcRelAggregates
    {
        public IfcObjectDefinition RelatingObject { get; set; }

        public List<IfcObjectDefinition> RelatedObjects { get; } = new List<IfcObjectDefinition>();
    }

    public class IfcRelDefinesByType : IfcRoot, IIfcRelDefinesByType
    {
        public IfcTypeObject RelatingType { get; set; }

        IIfcTypeObject IIfcRelDefinesByType.RelatingType
        {
            get { return RelatingType; }
        }

        public List<IfcObject> RelatedObjects { get; } = new List<IfcObject>();
    }

    public class IfcRelDefinesByProperties : IfcRoot, IIfcRelDefinesByProperties
    {
        public IfcPropertySet RelatingPropertyDefinition { get; set; }

        public List<IfcObjectDefinition> RelatedObjects { get; } = new List<IfcObjectDefinition>();

        IIfcPropertySetDefinition IIfcRelDefinesByProperties.RelatingPropertyDefinition
        {
            get { return RelatingPropertyDefinition; }
        }
    }

    public class IfcPropertySet : IfcRoot, IIfcPropertySet
    {
        public List<IfcPropertySingleValue> HasProperties { get; } = new List<IfcPropertySingleValue>();

        IEnumerable<IIfcProperty> IIfcPropertySet.HasProperties
        {
            get { return HasProperties; }
        }
    }

    public class IfcRelAssociatesMaterial : IfcRoot
    {
        public List<IfcDefinitionSelect> RelatedObjects { get; } = new List<IfcDefinitionSelect>();

        public IfcMaterialSelect RelatingMaterial { get; set; }
    }
}

namespace Xbim.Ifc4.PropertyResource
{
    /// <summary>
    /// A named property with one value.
    /// </summary>
    public class IfcPropertySingleValue : PersistEntity, IIfcPropertySingleValue
    {
        public IfcIdentifier Name { get; set; }

        public IfcText? Description { get; set; }

        public IfcValue NominalValue { get; set; }

        public IIfcUnit Unit { get; set; }

        IIfcValue IIfcPropertySingleValue.NominalValue
        {
            get { return NominalValue; }
        }
    }
}

namespace Xbim.Ifc4.UtilityResource
{
    /// <summary>
    /// An object's id: a GUID in IFC's 22-character form (base 64 over 0-9, A-Z, a-z, _ and $).
    /// </summary>
    public struct IfcGloballyUniqueId
    {
        private const string Digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz_$";
        private readonly string _value;

        private IfcGloballyUniqueId(string value) { _value = value; }

        public static explicit operator IfcGloballyUniqueId(Guid id)
        {
            // The 128 bits in the GUID's byte order, as 22 digits of 6 bits (the first of 2 bits).
            byte[] bytes = id.ToByteArray();
            var number = new System.Numerics.BigInteger(bytes.Reverse().Concat(new byte[] { 0 }).ToArray());
            var text = new char[22];
            for (int i = 21; i >= 0; i--)
            {
                text[i] = Digits[(int)(number % 64)];
                number /= 64;
            }
            return new IfcGloballyUniqueId(new string(text));
        }

        public override string ToString() { return _value; }
    }

    /// <summary>
    /// The program that made the model.
    /// </summary>
    public class IfcApplication : PersistEntity
    {
        public ActorResource.IfcOrganization ApplicationDeveloper { get; set; }

        public string ApplicationFullName { get; set; }

        public string ApplicationIdentifier { get; set; }

        public string Version { get; set; }
    }
}

namespace Xbim.Ifc4.ActorResource
{
    public class IfcPerson : PersistEntity
    {
        public string FamilyName { get; set; }

        public string GivenName { get; set; }
    }

    public class IfcOrganization : PersistEntity
    {
        public string Name { get; set; }
    }

    /// <summary>
    /// The user who owns the model's objects.
    /// </summary>
    public class IfcPersonAndOrganization : PersistEntity
    {
        public IfcPerson ThePerson { get; set; }

        public IfcOrganization TheOrganization { get; set; }
    }
}
