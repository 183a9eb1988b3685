/*
 * Exposes several entity types as business objects with identified, localized properties, and
 * declares the Entity Framework models they and related tables use. Each BusinessObjectMap
 * subclass returns a fixed business object Guid and a display name. In InitializeProperties it
 * registers property Guids against selector lambdas on its model. The tracking point map also
 * serves as a factory for a data provider. That provider turns tracking point dynamic data into
 * DynamicObjectData records and routes each one to a structure or group business object by its
 * type code. The remaining classes are table-mapped models for workstations, production groups,
 * audit history, pricing schemes and delivery cost calculations, linked by foreign-key and
 * inverse-navigation attributes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessManagers.Auditing;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.Resources;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.AuditTracking;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using LormeNix.Infrastructure.BusinessEntities.BusinessObjects;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Projects.EntityFramework.Models.Auditing;
using LormeNix.Management.Projects.EntityFramework.Models.Batching;
using LormeNix.Management.Projects.EntityFramework.Models.Facility;
using LormeNix.Management.Projects.EntityFramework.Models.Items;
using LormeNix.Management.Projects.EntityFramework.Models.ProductionGroups;
using LormeNix.Management.Projects.EntityFramework.Models.Scheduling;
using LormeNix.Management.Projects.EntityFramework.Models.Tracking;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using ProductionStatus = LormeNix.ManagementApp.Interfaces.Production.ProductionStatus;
using ResourceStrings = LormeNix.ProjectManagement.Resources.Resource;
using FusionResource = LormeNix.Fusion.Resources.Resource;

namespace LormeNix.Management.Projects.EntityFramework.Models.BusinessObjectMappings
{
    /// <summary>
    /// Maps ProductionGroupModel as a business object with a reference and a tracking points
    /// property; TrackingPointDataProviderEntityFramework uses this map's business object Guid for
    /// production-group data.
    /// </summary>
    public sealed class ProductionGroupBusinessObjectMap :
        BusinessObjectMap<ProductionGroupModel>
    {
        public static readonly Guid ReferencePropertyId = new Guid("A66E39CD-1872-4A6B-B223-EA5244630A81");
        /// <summary>
        /// Read directly by TrackingPointDataProviderEntityFramework, so a change here changes
        /// which business object production-group tracking data is attached to.
        /// </summary>
        public static readonly Guid ProductionGroupsBusinessObjectId = new Guid("5E9402E6-D426-4ff2-A88D-EFC4DE09CD7F");
        public static readonly Guid TrackingPointsPropertyId = new Guid("CF23435D-9103-432B-8CDB-86E05D6C03C5");

        public override Guid BusinessObjectId
        {
            get { return ProductionGroupsBusinessObjectId; }
        }

        /// <summary>
        /// Registers the model's Reference and TrackingPoints members under the Guids above, each
        /// with a localized display name from the resource class.
        /// </summary>
        protected override void InitializeProperties()
        {
            Property(ReferencePropertyId,
                     pw => pw.Reference,
                     ResourceStrings.ReferencePropertyName);

            Property(TrackingPointsPropertyId,
                     s => s.TrackingPoints,
                     ResourceStrings.TrackingPoints_PropertyName);
        }

        public override string Name { get { return ResourceStrings.ProductionGroup_TypeName; } }
    }
}

namespace LormeNix.Management.Projects.EntityFramework.Models.BusinessObjectMappings
{
    /// <summary>
    /// Maps OrderTransactionModel as a business object; its business object and status Guids come
    /// from Metadata, while the reference property Guid is declared here.
    /// </summary>
    public sealed class OrderTransactionModelBusinessObjectMap :
        BusinessObjectMap<OrderTransactionModel>
    {
        public static readonly Guid ReferencePropertyId = new Guid("F66E39CD-1872-4A6B-B223-EA5244630A81");
        public static readonly Guid OrderTransactionBusinessObjectId = Metadata.BusinessObjectEFOrderTransaction;
        public static readonly Guid StatusPropertyId = Metadata.OrderTransactionBusinessPropertyEFOrderTransactionStatus;

        public override Guid BusinessObjectId
        {
            get { return  OrderTransactionBusinessObjectId; }
        }

        /// <summary>
        /// Guid.Empty is returned as the predecessor identifier for this business object.
        /// </summary>
        public override Guid PredecessorId
        {
            get { return Guid.Empty; }
        }

        protected override void InitializeProperties()
        {
            Property(ReferencePropertyId,
                     pw => pw.Reference,
                     ResourceStrings.ReferencePropertyName);

            // StatusId is registered with allowDefaultValue set to true, an option the reference
            // property registration does not pass.
            Property(StatusPropertyId, 
                     s => s.StatusId, 
                     ResourceStrings.OrderTransaction_TransactionStatusPropertyName, 
                     allowDefaultValue:true);
        }

        public override string Name { get { return ResourceStrings.OrderTransaction_TypeName; } }
        /// <summary>
        /// Format for describing an instance: the localized reference label followed by " #{0}", so
        /// if the label were "Reference", string.Format with 42 would give "Reference #42".
        /// </summary>
        public override string DescriptionFormat
        {
            get
            {
                return ResourceStrings.ReferencePropertyName + " #{0}";
            }
        }
    }
}

namespace LormeNix.Management.Projects.EntityFramework.Models.BusinessObjectMappings
{
    /// <summary>
    /// Maps StructureModel as a business object; the model's Reference member is registered under
    /// AuditDescriptionPropertyId with the audit description label.
    /// </summary>
    public sealed class StructureModelBusinessObjectMap : BusinessObjectMap<StructureModel>
    {
        /// <summary>
        /// Read by the tracking point provider for data items whose type is
        /// CommonBusinessObjectType.Structure.
        /// </summary>
        public static readonly Guid StructureBusinessObjectId = Metadata.BusinessObjectEFStructure;

        public static readonly Guid ReferencePropertyId = Metadata.StructureBusinessPropertyEFStructureReference;
        public static readonly Guid AuditDescriptionPropertyId = new Guid("61D7D87A-E332-4CD9-A701-787B98A51D1A");
        public static readonly Guid TrackingPointsPropertyId = new Guid("DF23435D-9103-432B-8CDB-86E05D6C03C5");

        public override Guid BusinessObjectId => StructureBusinessObjectId;

        public override Guid PredecessorId => Guid.Empty;

        protected override void InitializeProperties()
        {
            Property(AuditDescriptionPropertyId,
                     pw => pw.Reference,
                     ResourceStrings.AuditDescriptionPropertyName);

            Property(TrackingPointsPropertyId,
                     s => s.TrackingPoints,
                     ResourceStrings.TrackingPoints_PropertyName);
        }

        public override string Name { get { return ResourceStrings.Structure_TypeName; } }

        /// <summary>
        /// Same pattern as the order transaction map: localized reference label, then " #" and the
        /// first format argument.
        /// </summary>
        public override string DescriptionFormat => ResourceStrings.ReferencePropertyName + " #{0}";
    }
}

namespace LormeNix.Management.Projects.EntityFramework.Models.BusinessObjectMappings
{
    /// <summary>
    /// Maps TrackingPointModel and, through IDynamicObjectDataProviderFactory, hands out the
    /// provider that builds dynamic objects from tracking point data.
    /// </summary>
    public sealed class TrackingPointBusinessObjectMap : BusinessObjectMap<TrackingPointModel>,
                                                         IDynamicObjectDataProviderFactory
    {
        public static readonly Guid TrackingPointBusinessObjectId = new Guid("6E9402E6-D426-4ff2-A88D-EFC4DE09CD7F");
        public static readonly Guid DefinitionIdPropertyId = new Guid("01FA9006-4375-4606-A781-D8CCECC41099");
        public static readonly Guid DatePropertyId = new Guid("B5C439A4-71ED-4378-BFF7-1B8E173F572C");

        public override Guid BusinessObjectId
        {
            get { return TrackingPointBusinessObjectId; }
        }

        protected override void InitializeProperties()
        {
            // The definition id is registered as special and not ignored, with no display name
            // argument.
            Property(DefinitionIdPropertyId,
                     t => t.ConfigureTrackingPointId,
                     isIgnored: false,
                     isSpecial: true);

            // The date is filterable, a core property and a date; "d" is the .NET standard short
            // date pattern, so values render in the current culture's short date form with no time
            // part.
            Property(DatePropertyId,
                     t => t.Date,
                     Resource.Date_TrackingPoint_bo,
                     isMultiLineValue: false,
                     canFilterBy: true,
                     isCoreProperty: true,
                     isDate: true,
                     useDefaultValueForAudits: false,
                     stringFormat: "d");
        }

        /// <summary>
        /// Each call constructs a new provider; nothing is cached between calls.
        /// </summary>
        public IDynamicObjectDataProvider CreateProvider()
        {
            return new TrackingPointDataProviderEntityFramework();
        }

        public override string Name { get { return ResourceStrings.TrackingPoint_TypeName; } }

        /// <summary>
        /// Tracking points as a type are not user configurable, whereas the dynamic objects the
        /// provider builds report their Date property as user configurable.
        /// </summary>
        public override Boolean IsUserConfigurable { get { return false; } }
    }

    /// <summary>
    /// Converts the items returned by the base class's GetDynamicData into DynamicObjectData
    /// records bound to structure or group business objects.
    /// </summary>
    public sealed class TrackingPointDataProviderEntityFramework : TrackingPointDataProvider
    {
        /// <summary>
        /// Type codes compared against the Int32 value of DynamicDataBusinessObjectType, for group
        /// kinds checked by number rather than by a named CommonBusinessObjectType member.
        /// </summary>
        private const Int32 StructureDeliveryGroupDataType = -3;
        private const Int32 ProductionGroupDataType = -4;

        public override Guid BusinessObjectId => TrackingPointBusinessObjectMap.TrackingPointBusinessObjectId;

        public override IEnumerable<DynamicObjectData> GetDynamicObjectData()
        {
            // SelectMany flattens the zero or one record each item yields; ToArray runs the lazy
            // iterators at once, so parsing happens here and not again each time the caller
            // enumerates.
            return GetDynamicData().SelectMany(dynamicAttributeData => CreateDynamicObjectData(dynamicAttributeData)).ToArray();
        }

        /// <summary>
        /// Picks the business object for one item: Structure goes to the structure business object,
        /// code -4 to the production group one, and code -3 to the structure delivery group one;
        /// any other type yields nothing, so that item is dropped from the result.
        /// </summary>
        private static IEnumerable<DynamicObjectData> CreateDynamicObjectData(TrackingPointDynamicData dynamicData)
        {
            var businessObjectId = Guid.Empty;

            if (dynamicData.DynamicDataBusinessObjectType == CommonBusinessObjectType.Structure)
            {
                businessObjectId = StructureModelBusinessObjectMap.StructureBusinessObjectId;
            }
            else if ((Int32)dynamicData.DynamicDataBusinessObjectType == ProductionGroupDataType)
            {
                businessObjectId = ProductionGroupBusinessObjectMap.ProductionGroupsBusinessObjectId;
            }

            // The id is parsed and the path built before any type check, so both are computed even
            // for items that end up yielding no record.
            var dynamicId = DynamicId.Parse(dynamicData.DynamicId);
            var fullPath = GetPath(dynamicData);

            // Guid.Empty here means neither the Structure nor the -4 branch above matched, so the
            // numeric codes are tried next.
            if (businessObjectId != Guid.Empty)
            {
                yield return new TrackingPointDynamicObjectData(businessObjectId, dynamicId, fullPath, dynamicData);
            }
            else if ((Int32)dynamicData.DynamicDataBusinessObjectType == StructureDeliveryGroupDataType)
            {
                yield return new TrackingPointDynamicObjectData(StructureDeliveryGroupBusinessObjectMap.StructureDeliveryGroupBusinessObjectId, dynamicId, fullPath, dynamicData);
            }
            else if ((Int32)dynamicData.DynamicDataBusinessObjectType == ProductionGroupDataType)
            {
                yield return new TrackingPointDynamicObjectData(StructureProductionGroupBusinessObjectMap.StructureProductionGroupBusinessObjectId, dynamicId, fullPath, dynamicData);
            }
        }

        /// <summary>
        /// Builds a three-level path of group, subgroup and name; an item with "Site", "Checks" and
        /// "Arrival" gives a path with those three parts in that order.
        /// </summary>
        private static PropertyPath GetPath(TrackingPointDynamicData dynamicData)
        {
            return new PropertyPath(dynamicData.GroupName, dynamicData.SubGroupName, dynamicData.Name);
        }

        /// <summary>
        /// Record that keeps the source data item alongside the business object id, dynamic id and
        /// path passed to the base class.
        /// </summary>
        private class TrackingPointDynamicObjectData : DynamicObjectData
        {
            private readonly TrackingPointDynamicData _dynamicData;

            public TrackingPointDynamicObjectData(Guid businessObjectId, DynamicId dynamicId, PropertyPath fullPath, TrackingPointDynamicData dynamicData)
                : base(businessObjectId, dynamicId, fullPath)
            {
                _dynamicData = dynamicData;
            }

            /// <summary>
            /// Only the tracking point Date property counts as user configurable; any other Guid,
            /// including DefinitionIdPropertyId, returns false.
            /// </summary>
            protected override Boolean IsPropertyUserConfigurable(Guid businessPropertyId)
            {
                return businessPropertyId == TrackingPointBusinessObjectMap.DatePropertyId;
            }
        }
    }
}

namespace LormeNix.Management.Projects.EntityFramework.Models.ProductionGroups
{
    /// <summary>
    /// Workstation row; both setters are private, so outside code can read these values but not
    /// assign them.
    /// </summary>
    [Table("BusinessMgmt.Workstations")]
    public class WorkstationModel : ObservableObject
    {
        [Column("WorkStationName")]
        public string        WorkStationName { get; private set; }

        [Column("WorkStationsId")]
        [Key]
        public Guid Id { get; private set; }
    }

    /// <summary>
    /// Join between a workstation and a facility; WorkStationsId is the foreign key behind the
    /// required Workstation navigation.
    /// </summary>
    [Table("BusinessMgmt.WorkStationFacilities")]
    public class WorkstationFacilityModel : ObservableObject
    {
        [Required]
        public WorkstationModel        Workstation { get; private set; }

        [Column("FacilitiesId")]
        public Guid                      FacilityId          { get; private set; }

        [ForeignKey(nameof(Workstation))]
        [Column("WorkStationsId")]
        public Guid        WorkStationsId    { get; private set; }

        [Column("WorkStationFacilitiesId")]
        [Key]
        public Guid Id { get; private set; }
    }
}

namespace LormeNix.Management.Projects.EntityFramework.Models.Batching
{
    /// <summary>
    /// Production group entity whose BusinessObjectType is always StructureProductionGroup.
    /// </summary>
    public sealed class ProductionGroupModel :
        BaseStructureGroupModel,
        IAuditableEntity
    {
        public override BusinessObjectType BusinessObjectType
        {
            get
            {
                return BusinessObjectType.StructureProductionGroup;
            }
        }

        /// <summary>
        /// Explicit IAuditableEntity view of the base DatabaseId; the setter unwraps with
        /// value.Value, so assigning null throws InvalidOperationException.
        /// </summary>
        long? IAuditableEntity.DatabaseId
        {
            get
            {
                return DatabaseId;
            }
            set
            {
                DatabaseId = value.Value;
            }
        }

        /// <summary>
        /// Items link back to their group through ProductionGroupItemModel.StructureGroup.
        /// </summary>
        [InverseProperty(nameof(ProductionGroupItemModel.StructureGroup))]
        public IList<ProductionGroupItemModel> GroupItems { get; set; }

        [Column("Notes")]
        public string Notes { get; set; }

        public ProductionStatus ProductionStatus { get; set; }

        /// <summary>
        /// TrackingPoints and SchedulingUnits are NotMapped, so Entity Framework neither loads nor
        /// saves them; they stay null until code assigns them.
        /// </summary>
        [NotMapped]
        public EnhancedObservableCollection<TrackingPointModel> TrackingPoints { get; set; }

        [NotMapped]
        public IList<SchedulingUnitModel> SchedulingUnits { get; set; }
    }

    public sealed class ProductionGroupItemModel :
        BaseModels.BaseStructureGroupItemModel<ProductionGroupModel>
    {
        /// <summary>
        /// Passes an item, its group and a quantity to the base constructor.
        /// </summary>
        internal ProductionGroupItemModel(ItemModel item, ProductionGroupModel group, Int32 quantity)
            : base(item, group, quantity)
        {

        }

        /// <summary>
        /// Builds a new group item from one being split, with the quantity given, through the base
        /// split constructor.
        /// </summary>
        internal ProductionGroupItemModel(ProductionGroupItemModel groupItemFromSplit, Int32 quantity)
            : base(groupItemFromSplit, quantity)
        {

        }

        /// <summary>
        /// Parameterless constructor that Entity Framework can use to materialize rows.
        /// </summary>
        private ProductionGroupItemModel() { }
    }
}

namespace LormeNix.Management.Projects.EntityFramework.Models.Auditing
{
    /// <summary>
    /// Audit history row; AuditHistoryRecords_Id is the long key, while AuditHistoryRecordsId is a
    /// separate Guid column.
    /// </summary>
    [Table("Common.AuditHistoryRecords")]
    public class AuditHistoryRecordsModel
    {
        [Column("AuditHistoryRecordsId")]
        public Guid AuditHistoryRecordsId { get; set; }

        [Column("AuditTrackingConfigurationsId")]
        public Guid AuditTrackingConfigurationsId { get; set; }

        [Column("Description")]
        public String Description { get; set; }

        [Column("EventTime")]
        public DateTime EventTime { get; set; }

        [Column("OldValue")]
        public String OldValue { get; set; }

        [Column("NewValue")]
        public String NewValue { get; set; }

        [Column("Reason")]
        public String Reason { get; set; }

        [Column("UserName")]
        public String UserName { get; set; }

        [Column("AuditHistoryRecords_Id")]
        [Key]
        public long AuditHistoryRecords_Id { get; set; }

        [Column("Owner_Id")]
        public long Owner_Id { get; set; }

        [Column("OwnerType")]
        public Byte? OwnerType { get; set; }       

        [Column("FacilitiesId")]
        public Guid FacilitiesId { get; set; }

    }
}

namespace LormeNix.Management.Projects.EntityFramework.Models.Pricing
{
    /// <summary>
    /// One effective date for a material cost category, reachable from the category through its
    /// CostEffectiveDates collection.
    /// </summary>
    [Table("MaterialMgmt.CostEffectiveDates")]
    public class CostEffectiveDateModel
    {
        /// <summary>
        /// Id of the effective date from database
        /// </summary>
        [Column("CostEffectiveDatesId")]
        public Guid Id { get; internal set; }

        /// <summary>
        /// Foreign id for MaterialCostCategory
        /// </summary>
        [Column("MaterialCostCategoriesId")]
        [ForeignKey(nameof(MaterialCostCategory))]
        public Guid MaterialCostCategoryId { get; internal set; }

        /// <summary>
        /// Effective date of the cost effective date, date cost effective
        /// </summary>
        [Column("EffectiveDate")]
        public DateTime EffectiveDate { get; internal set; }

        public MaterialCostCategoryModel MaterialCostCategory { get; internal set; }
    }

    /// <summary>
    /// Delivery cost for one sales delivery area at one facility; FacilitiesId is the key behind
    /// the Facility navigation.
    /// </summary>
    [Table("BusinessMgmt.AreaDeliveryCosts")]
    public class AreaDeliveryCostModel : IDeliveryCostToArea
    {
        /// <summary>
        /// Id of the delivery cost
        /// </summary>
        [Column("AreaDeliveryCostsId")]
        [Key]
        public Guid Id { get; internal set; }

        /// <summary>
        /// Foreign key to Facility
        /// </summary>
        [Column("FacilitiesId")]
        [ForeignKey(nameof(Facility))]
        public Guid FacilitiesId { get; internal set; }

        /// <summary>
        /// Foreign key to SalesDeliveryArea
        /// </summary>
        [Column("SalesDeliveryAreasId")]
        public Guid SalesDeliveryAreaId { get; internal set; }

        /// <summary>
        /// The cost for this area
        /// </summary>
        [Column("DeliveryCostToArea")]
        public Decimal CostToArea { get; internal set; }

        /// <summary>
        /// Is this the default delivery cost
        /// </summary>
        [Column("IsDefault")]
        public Boolean IsDefault { get; internal set; }

        public Facility.FacilityModel Facility { get; internal set; }
    }

    /// <summary>
    /// Links a facility to a wastage scheme, with IsDefault marking the facility's default entry.
    /// </summary>
    [Table("BusinessMgmt.FacilityWastageSchemes")]
    public class FacilityWastageSchemeModel
    {
        /// <summary>
        /// Id of the facility wastage scheme
        /// </summary>
        [Column("FacilityWastageSchemesId")]
        [Key]
        public Guid Id { get; internal set; }

        /// <summary>
        /// Foreign key to the rounding wastage scheme
        /// </summary>
        [Column("RoundingWastageSchemesId")]
        [ForeignKey(nameof(MaterialCostCategory))]
        public Guid RoundingWastageSchemeId { get; internal set; }

        /// <summary>
        /// Foreign key to Facility
        /// </summary>
        [Column("FacilitiesId")]
        public Guid FacilityId { get; internal set; }

        /// <summary>
        /// Is this the default wastage scheme
        /// </summary>
        [Column("IsDefault")]
        public Boolean IsDefault { get; internal set; }

        public MaterialCostCategoryModel MaterialCostCategory { get; internal set; }
    }

    [Table("BusinessMgmt.LaborCostSchemes")]
    public class LaborCostSchemeModel
    {
        /// <summary>
        /// Id of the labor cost scheme
        /// </summary>
        [Column("LaborCostSchemesId")]
        public Guid Id { get; internal set; }

        /// <summary>
        /// Name of the labor cost scheme
        /// </summary>
        [Column("CostSchemeName")]
        public String Name { get; internal set; }

        /// <summary>
        /// Description of the labor cost scheme
        /// </summary>
        [Column("Description")]
        public String Description { get; internal set; }

        /// <summary>
        /// Foreign key to Blocks
        /// </summary>
        [Column("BlocksId")]
        public Guid BlocksId { get; internal set; }

        /// <summary>
        /// Note of the labor cost scheme
        /// </summary>
        [Column("Note")]
        public String Note { get; internal set; }

        /// <summary>
        /// Inverse side of StructureModel.LaborCostScheme; starting as an empty list keeps it
        /// non-null before anything is loaded.
        /// </summary>
        [InverseProperty(nameof(StructureModel.LaborCostScheme))]
        internal ICollection<StructureModel> Structures { get; } = new List<StructureModel>();
    }

    [Table("MaterialMgmt.MaterialCostCategories")]
    public class MaterialCostCategoryModel
    {
        /// <summary>
        /// Id of the MaterialCostScheme
        /// </summary>
        [Column("MaterialCostCategoriesId")]
        public Guid Id { get; internal set; }

        /// <summary>
        /// Name of the MaterialCostScheme
        /// </summary>
        [Column("MaterialCostCategoryName")]
        public String Name { get; internal set; }

        /// <summary>
        /// Description of the MaterialCostScheme
        /// </summary>
        [Column("Description")]
        public String Description { get; internal set; }

        /// <summary>
        /// Note of the MaterialCostScheme
        /// </summary>
        [Column("Note")]
        public String Note { get; internal set; }

        /// <summary>
        /// Is this the default MaterialCostScheme
        /// </summary>
        [Column("IsDefault")]
        public Boolean IsDefault { get; internal set; }

        /// <summary>
        /// Foreign key to Blocks
        /// </summary>
        [Column("BlocksId")]
        public Guid BlocksId { get; internal set; }

        /// <summary>
        /// Inverse collections for structures, facility wastage schemes and effective dates that
        /// point at this category, each starting empty.
        /// </summary>
        [InverseProperty(nameof(StructureModel.MaterialCostCategory))]
        internal ICollection<StructureModel> Structures { get; } = new List<StructureModel>();

        [InverseProperty(nameof(FacilityWastageSchemeModel.MaterialCostCategory))]
        internal ICollection<FacilityWastageSchemeModel> FacilityRelationships { get; } = new List<FacilityWastageSchemeModel>();

        [InverseProperty(nameof(CostEffectiveDateModel.MaterialCostCategory))]
        internal ICollection<CostEffectiveDateModel> CostEffectiveDates { get; } = new List<CostEffectiveDateModel>();

        /// <summary>
        /// Returns the localized today's-date entry first, then each effective date in
        /// CostEffectiveDates as a short date string, in collection order. With two dates loaded it
        /// yields three strings, and with none loaded only the first entry.
        /// </summary>
        public IEnumerable<String> GetCostEffectiveDates()
        {
            var strings = new List<String> { FusionResource.CostEffectiveDate_TodaysDate };
            strings.AddRange(CostEffectiveDates.Select(x => x.EffectiveDate.ToShortDateString()));
            return strings;
        }
    }

    /// <summary>
    /// Delivery cost settings for an order transaction and optionally one of its structures, with
    /// enum values stored as numeric columns.
    /// </summary>
    [Table("BusinessMgmt.DeliveryCostCalculation")]
    public class DeliveryCostCalculationModel : ObservableObject, IDeliveryCostCalculation
    {
        private Boolean _hideDelivery;

        [Column("DeliveryCostCalculationId")]
        public Guid Id { get; set; }

        /// <summary>
        /// Database-generated identity key; Id is a separate Guid column set by code.
        /// </summary>
        [Key]
        [Column("DeliveryCostCalculation_Id")]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public long DatabaseId { get; internal set; }

        [Column("Transactions_Id")]
        [ForeignKey(nameof(OrderTransaction))]
        public long OrderTransactionsDbId { get; set; }

        /// <summary>
        /// Nullable, so a calculation can belong to an order transaction without being tied to a
        /// structure.
        /// </summary>
        [Column("Structures_Id")]
        [ForeignKey(nameof(Structure))]
        public Int64? StructuresDbId { get; set; }

        /// <summary>
        /// Unlike the auto-properties here, changes go through the ObservableObject Set helper with
        /// a backing field.
        /// </summary>
        [Column("HideDelivery")]
        public Boolean HideDelivery
        {
            get
            {
                return _hideDelivery;
            }
            set
            {
                Set(ref _hideDelivery, value);
            }
        }

        /// <summary>
        /// True for every delivery cost method except CostByArea.
        /// </summary>
        [NotMapped]
        public Boolean IsSimpleTax => !(DeliveryCostMethod == DeliveryCostMethod.CostByArea);

        [Column("IsTaxOnFreight")]
        public Boolean IsTaxOnDelivery { get; set; }

        [Column("IsCostManuallyChanged")]
        public Boolean IsManuallyChanged { get; set; }

        [Column("DropCharge")]
        public Decimal DropCharge { get; set; }

        [Column("CostPerDistance")]
        public Decimal CostPerDistance { get; set; }

        [Column("FixedCost")]
        public Decimal FixedCost { get; set; }
        
        [Column("DistanceToSite")]
        public Double DistanceToSite { get; set; }
        
        [Column("DeliveryCostToArea")]
        public Decimal DeliveryCostToArea { get; set; }

        /// <summary>
        /// Holds the DeliveryCostMethod enum as an Int32 column; the NotMapped DeliveryCostMethod
        /// property casts to and from it.
        /// </summary>
        [Column("DeliveryCostMethod")]
        public Int32 DeliveryCostMethodByte { get; private set; }

        [Column("DistributionLevel")]
        public Byte DistributionLevelByte { get; internal set; }

        [NotMapped]
        public DeliveryCostMethod DeliveryCostMethod
        {
            get { return (DeliveryCostMethod)DeliveryCostMethodByte; }
            set { DeliveryCostMethodByte = (Int32)value; }
        }

        [NotMapped]
        public DistributionLevel DistributionLevel
        {
            get { return (DistributionLevel)DistributionLevelByte; }
            set
            {
                DistributionLevelByte = (Byte) value;
                HideDelivery          = DistributionLevel == DistributionLevel.None;
            }
        }

        /// <summary>
        /// Read through the OrderTransaction navigation, so the getter throws
        /// NullReferenceException when that navigation is null.
        /// </summary>
        [NotMapped]
        public Guid OrderTransactionsId
        {
            get
            {
                return OrderTransaction.Id;
            }
            set
            {
            }
        }

        /// <summary>
        /// Uses null-conditional access, so it returns null when no Structure is loaded or linked.
        /// </summary>
        [NotMapped]
        public Guid? StructuresId
        {
            get
            {
                return Structure?.Id;
            }
            set
            {
            }
        }

        public OrderTransactionModel OrderTransaction { get; internal set; }

        public StructureModel Structure { get; internal set; }
    }
}
