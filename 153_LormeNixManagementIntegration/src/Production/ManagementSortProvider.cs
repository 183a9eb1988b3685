/*
 * Supplies a sort engine with what it needs to group and sequence the items of an order
 * transaction or structure. The constructor builds everything up front: a single auto-grouping
 * scheme category with five product types, and, for each product type, a catalogue of order filter
 * keys derived from component detail mappings plus fixed model level, hierarchy and material
 * category keys. The query methods serve from those catalogues. GetSortableItems wraps items as
 * SortableItem objects carrying values for the requested keys. RunActivityAndGetResultEntities
 * turns the engine's sorted groups into production or delivery structure groups, and group
 * activity configurations opened through GetActivityDisplayInformation are held in memory until
 * Save writes or deletes them.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Administration.BusinessLogic.SystemConfiguration;
using LormeNix.Administration.Resources;
using LormeNix.Admin.UI.FacilityConfig.Scheduling;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FeatureSuppression;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI;
using LormeNix.Common.UI.FeatureSuppression;
using LormeNix.EntityTypes;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.Model;
using LormeNix.ProjectManagement.BusinessEntities;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.Integration;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers;
using LormeNix.ProjectManagement.BusinessManagers.Groups;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessLogic.Groups;
using LormeNix.ProjectManagement.DataAccess.Integration;
using LormeNix.Projects.UI.Shared.ItemList;
using LormeNix.Projects.UI.Converters;
using LormeNix.Reporting.ReportEngine.Entity;
using LormeNix.SortEngine.Config.Entities;
using LormeNix.SortEngine.Shared;
using LormeNix.SortEngine.UI.Production;
using LormeNix.SortEngine.UI.Shared;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using GroupType = LormeNix.ManagementApp.Interfaces.Production.GroupType;
using StructureGroupType = LormeNix.ProjectManagement.BusinessEntities.Groups.GroupType;
using EnumToDisplayConverter = LormeNix.Foundation.UI.Converters.EnumToDisplayConverter;
using Facility = LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility;
using MeasurementType = LormeNix.Foundation.Units.MeasurementType;

namespace LormeNix.Management.Integration.Production
{
    // Inside the namespace: the namespace LormeNix.EntityType would otherwise hide the type.
    using EntityType = LormeNix.EntityTypes.EntityType;

    /// <summary>
    /// Implements ISortProviderUI; all catalogues are built in the constructor, so an instance
    /// reflects the component detail mappings present when it was created.
    /// </summary>
    public class ManagementSortProvider : ISortProviderUI
    {
        /// <summary>
        /// Supplies the condition-attribute mappings that the constructor merges into _mappings.
        /// </summary>
        private readonly IComponentDetailMappingHelper _componentDetailMappingHelper;
        /// <summary>
        /// Order filter keys per product type id, filled only in the constructor;
        /// GetOrderFilterKeys reads it safely, but the two CreateSortableItem methods index it
        /// directly, so a request's product type id must be one of its keys.
        /// </summary>
        private readonly Dictionary<Guid, IEnumerable<OrderFilterKey>> _productTypesKeysDictionary = new Dictionary<Guid, IEnumerable<OrderFilterKey>>();
        /// <summary>
        /// Child keys of feature keys, keyed by (key Id, ProductTypeId); Tuple compares by value,
        /// so a freshly built tuple with the same two Guids finds the entry.
        /// </summary>
        private readonly Dictionary<Tuple<Guid, Guid>, IEnumerable<OrderFilterKey>> _conditionalOrderFilterKeysDictionary = new Dictionary<Tuple<Guid, Guid>, IEnumerable<OrderFilterKey>>();
        private readonly Dictionary<Guid, IEnumerable<SortProductType>> _childSortAllowedProductTypes = new Dictionary<Guid, IEnumerable<SortProductType>>();
        /// <summary>
        /// Holds exactly one entry, the auto-grouping scheme category added in the constructor,
        /// mapped to its five product types.
        /// </summary>
        private readonly Dictionary<SchemeCategory, IList<SortProductType>> _schemeCategoryProductTypesDictionary = new Dictionary<SchemeCategory, IList<SortProductType>>();
        /// <summary>
        /// Keyed by Enum so CostProductCategoryEnum values and ItemAndPieceType.Item can share one
        /// map; reverse lookups cast the key back to CostProductCategoryEnum.
        /// </summary>
        private Dictionary<Enum, Guid> _productCategoryMap = new Dictionary<Enum, Guid>();
        /// <summary>
        /// Starts as a copy of the application's component details, edited in the constructor;
        /// AddKeyValue reads it when filling key values for component and manufactured items.
        /// </summary>
        private IList<ComponentDetailMapping> _mappings = new List<ComponentDetailMapping>();
        /// <summary>
        /// Loads, inserts, updates and deletes stored production and delivery activity
        /// configurations.
        /// </summary>
        private GroupActivityConfigurationManager _configurationManager = new GroupActivityConfigurationManager();
        /// <summary>
        /// Configurations opened during this session, at most one per (GroupType, SortId); Save
        /// finds entries here by configuration id.
        /// </summary>
        private IList<GroupActivityConfiguration> _groupConfigs = new List<GroupActivityConfiguration>();
        /// <summary>
        /// Configurations whose stored copy must be deleted on the next Save: ones replaced by a
        /// newer config for the same sort, or emptied of every selection.
        /// </summary>
        private List<GroupActivityConfiguration> _staleGroupConfigs = new List<GroupActivityConfiguration>();        

        /// <summary>
        /// Identity of this provider, returned by ProviderId.
        /// </summary>
        private Guid _providerId = new Guid("8E16FC71-AE76-430F-8B0B-9FBDDD769B4E");
        private Guid _autoGroupCategoryId = new Guid("7ACEB859-7EBC-4BA2-9DEA-8E00AFE2558B");
        /// <summary>
        /// These category ids serve both as SortProductType ids and as the ProductTypeId of every
        /// order filter key.
        /// </summary>
        private Guid _roofProductCategoryId = new Guid("8EC50BEF-7AC1-463E-AB8B-A5F48C616463");
        private Guid _floorProductCategoryId = new Guid("0A3F49C7-FDA9-461B-86A1-950492D92B17");
        private Guid _wallProductCategoryId = new Guid("1E1B927D-9387-497F-BF82-2BE27391BA6E");
        private Guid _manufacturedProductCategoryId = new Guid("A21C7009-04E1-4872-A019-8A38DB2C3869");
        private Guid _itemProductCategoryId = new Guid("BAE6DABD-3003-42D0-A475-F06FEBB364DD");        

        /// <summary>
        /// The two activity ids; every method that handles activities treats the production id
        /// specially and, in most places, any other id as delivery.
        /// </summary>
        private Guid _deliveryGroupActivityId = new Guid("D312C20A-84AE-480C-9D7D-B47C1318ED69");
        private Guid _productionGroupActivityId = new Guid("0E384BEA-A0C9-4B82-8508-0C4AA50CA560");

        #region temporary list of guids hack to remove this group of features until LormeNix.Management settings is implemented.

        /// <summary>
        /// Keys whose mapping id is listed here are built and then discarded in
        /// CreateOrderFilterKeys, so they never reach any catalogue, top-level or conditional.
        /// </summary>
        private List<Guid> _hiddenOrderFilterKeyIds = new List<Guid>
        {
            // trusses - modelling, plywood general
            new Guid("8EFBE620-654E-4a92-829C-5FF5C08A0BAD"),
            new Guid("DAF574C0-FF87-4C10-9EDC-79E4F34DA6B4"),
            new Guid("A0A2267B-E405-46f8-90AA-3874091D6B4B"),
            new Guid("A66F5241-4976-4185-AB87-DC5CD07D1D99"),
            new Guid("087E3E7F-2E82-4911-BCAA-587DF51D8242"),
            // trusses - radiant floors
            new Guid("4BDBFD9F-59D5-475B-8FF2-DE558627A340"),
            new Guid("7BC68F5D-B0DD-4B6B-93E5-97B4B18BF32C"),
            new Guid("9E66FE54-1E8D-4807-BC1E-A6DA99AA3252"),
            // trusses - clg/jst 1
            new Guid("EEDC3E2A-59B6-460f-8136-CA69962C727E"),
            new Guid("66D35833-7D1A-4450-B0AC-3AA5D34603F0"),
            // trusses - clg/jst 2
            new Guid("D9190F05-D65A-4dec-8DB9-FEA23C15F677"),
            new Guid("70B6F67D-5F50-4F90-B347-037F97C11E2C"),
            new Guid("8A181085-368E-4536-B608-50C43891DC22"),
            // trusses - mtl3 - not applicable
            new Guid("E6D7EDCE-C2E0-4355-9B33-3FF3B48CD174"),
            new Guid("A2A9865B-CCF4-46e5-86B8-74753AFF05F0"),
            // trusses - special/details
            new Guid("CB53EBE3-F568-4CDF-A983-59ED56B2EFEF"),
        };

        #endregion

        /// <summary>
        /// Key ids that the CreateSortableItem methods fill directly instead of through
        /// AddKeyValue.
        /// </summary>
        private readonly Guid _materialCategoryId = new Guid("5C7B7956-FED1-4D12-9D81-F1A6E06A2349");
        private readonly Guid _hierarchyId = new Guid("61EC3C38-AE64-44C1-9385-670D237C80D2");
        private readonly Guid _modelLevelNameId = new Guid("58E5FF16-7B15-4BF5-8B96-A7225307A621");
        /// <summary>
        /// Holds the same values as _hierarchyId and _modelLevelNameId;
        /// CreateSortableItemForManufacturedOrComponentItem uses it to split requested keys into
        /// directly filled ones and mapped ones.
        /// </summary>
        private readonly List<Guid> _differentSortingOrderFilterKeyIds = new List<Guid>
        {
            new Guid("61EC3C38-AE64-44C1-9385-670D237C80D2"),
            new Guid("58E5FF16-7B15-4BF5-8B96-A7225307A621"),
        };

        #region Constructor

        /// <summary>
        /// Order matters: the category map must exist before the scheme dictionary is built, and
        /// both must exist before CreateOrderFilterKeys runs, since it reads product types and map
        /// entries.
        /// </summary>
        public ManagementSortProvider()
            : base()
        {
            _componentDetailMappingHelper = new ComponentDetailMappingHelper();
            // Dictionary.Add throws on a duplicate key; each enum value is added exactly once.
            _productCategoryMap.Add(CostProductCategoryEnum.RoofTrusses, _roofProductCategoryId);
            _productCategoryMap.Add(CostProductCategoryEnum.FloorTrusses, _floorProductCategoryId);
            _productCategoryMap.Add(CostProductCategoryEnum.WallPanels, _wallProductCategoryId);
            _productCategoryMap.Add(CostProductCategoryEnum.ManufacturedItems, _manufacturedProductCategoryId);
            _productCategoryMap.Add(ItemAndPieceType.Item, _itemProductCategoryId);
            
            // Marked system-defined; it is the only scheme category GetSchemeCategories returns.
            var autoGroupingSchemeCategory = new SchemeCategory()
            {
                Id = _autoGroupCategoryId,
                DisplayName = Resource.SortEngine_AutoGrouping,
                IsSystemDefined = true,
            };

            // Four product types take their display text from the enum; the Item type uses a
            // resource string, because ItemAndPieceType.Item is not a CostProductCategoryEnum
            // value.
            _schemeCategoryProductTypesDictionary.Add(autoGroupingSchemeCategory, new SortProductType[]
            {
                new SortProductType(_productCategoryMap[CostProductCategoryEnum.RoofTrusses], EnumToDisplayConverter.ToDisplayString(CostProductCategoryEnum.RoofTrusses)),
                new SortProductType(_productCategoryMap[CostProductCategoryEnum.FloorTrusses], EnumToDisplayConverter.ToDisplayString(CostProductCategoryEnum.FloorTrusses)),
                new SortProductType(_productCategoryMap[CostProductCategoryEnum.WallPanels], EnumToDisplayConverter.ToDisplayString(CostProductCategoryEnum.WallPanels)),
                new SortProductType(_productCategoryMap[CostProductCategoryEnum.ManufacturedItems], EnumToDisplayConverter.ToDisplayString(CostProductCategoryEnum.ManufacturedItems)),
                new SortProductType(_itemProductCategoryId, Resource.SortEngine_Item),
            });

            // Copied into a new list so the removals and additions below change this provider's
            // list and not the application's collection.
            _mappings = new List<ComponentDetailMapping>(ApplicationModel.ComponentDetails);
            var componentsWithAdditionalAttributes = _componentDetailMappingHelper.GetComponentDetailConditionAttributes();
            // A condition attribute with a parent replaces that parent and inherits its
            // OutputUnitType. For example, if mapping A has id X and attribute B has ParentId X, A
            // is removed and B is appended at the end; if no mapping has id X, B is dropped.
            foreach (var additionalMapping in componentsWithAdditionalAttributes.Where(x => x.ParentId.HasValue))
            {
                var baseComponent = _mappings.FirstOrDefault(m => m.Id == additionalMapping.ParentId.Value);
                if (baseComponent != null)
                {
                    additionalMapping.OutputUnitType = baseComponent.OutputUnitType;
                    _mappings.Remove(baseComponent);
                    _mappings.Add(additionalMapping);
                }
            }

            // Attributes without a parent are appended unless the list already contains them.
            foreach (var componentWithParent in componentsWithAdditionalAttributes.Where(x => !x.ParentId.HasValue))
            {
                if (!_mappings.Contains(componentWithParent))
                {
                    _mappings.Add(componentWithParent);
                }
            }
            
            // One model level name key per modelled product type; all four share _modelLevelNameId
            // and differ only by ProductTypeId.
            IList<OrderFilterKey> generalModelingOrderFilterKeys = new List<OrderFilterKey>();            
            generalModelingOrderFilterKeys.Add(new OrderFilterKey(
                _roofProductCategoryId,
                _modelLevelNameId,
                Resource.SortEngine_ModelLevelName,
                Resource.SortEngine_ModelLevelName,
                typeof(string),
                Resource.SortEngine_ModelLevelName_Description,
                KeyUsage.GroupAndSequence,
                false, null, null, false));
            generalModelingOrderFilterKeys.Add(new OrderFilterKey(
                _floorProductCategoryId,
                _modelLevelNameId,
                Resource.SortEngine_ModelLevelName,
                Resource.SortEngine_ModelLevelName,
                typeof(string),
                Resource.SortEngine_ModelLevelName_Description,
                KeyUsage.GroupAndSequence,
                false, null, null, false));
            generalModelingOrderFilterKeys.Add(new OrderFilterKey(
                _wallProductCategoryId,
                _modelLevelNameId,
                Resource.SortEngine_ModelLevelName,
                Resource.SortEngine_ModelLevelName,
                typeof(string),
                Resource.SortEngine_ModelLevelName_Description,
                KeyUsage.GroupAndSequence,
                false, null, null, false));
            generalModelingOrderFilterKeys.Add(new OrderFilterKey(
                _manufacturedProductCategoryId,
                _modelLevelNameId,
                Resource.SortEngine_ModelLevelName,
                Resource.SortEngine_ModelLevelName,
                typeof(string),
                Resource.SortEngine_ModelLevelName_Description,
                KeyUsage.GroupAndSequence,
                false, null, null, false));

            // Passes every CostProductCategoryEnum value, so each mapping yields one key per
            // category it belongs to.
            var orderFilterKeys = CreateOrderFilterKeys(_mappings,
                (CostProductCategoryEnum[])Enum.GetValues(typeof(CostProductCategoryEnum)));
            // Grouping by ProductTypeId builds one catalogue per product type, with the model
            // level name key after that type's mapping keys.
            var productTypeKeys = orderFilterKeys.Concat(generalModelingOrderFilterKeys).GroupBy(o => o.ProductTypeId);
            foreach (var productKeysGroup in productTypeKeys)
            {
                // Generated keys carry only ids of CostProductCategoryEnum categories, so the item
                // category id stays free for the entry added at the end of the constructor.
                _productTypesKeysDictionary.Add(productKeysGroup.Key, productKeysGroup.ToArray());
            }

            List<ComponentDetailMapping> tempMappingList = new List<ComponentDetailMapping>();
            // For each feature key, builds its child keys from the condition attributes named
            // after it, limited to the key's category.
            foreach (var orderFilterKey in orderFilterKeys.Where(o => o.IsFeature))
            {
                // Reverse lookup from product type id to category; First throws
                // InvalidOperationException if no map entry has that id.
                CostProductCategoryEnum productCategory = (CostProductCategoryEnum)_productCategoryMap.First(x => x.Value == orderFilterKey.ProductTypeId).Key;
                // The list is reused across iterations; CreateOrderFilterKeys copies what it needs
                // into its own result list, so clearing here leaves earlier results intact.
                tempMappingList.Clear();
                tempMappingList.AddRange(ComponentDetailMappingHelper.GetConditionAttributes(orderFilterKey.Name).Where(m => ComponentDetailMappingHelper.BelongsToCategory(m, productCategory)));
                var childMappingOrderFilterKeys = CreateOrderFilterKeys(tempMappingList, new List<CostProductCategoryEnum>() { productCategory });
                _conditionalOrderFilterKeysDictionary.Add(new Tuple<Guid, Guid>(orderFilterKey.Id, orderFilterKey.ProductTypeId), childMappingOrderFilterKeys);
            }

            // Declared with data type Guid and custom type MaterialCategory;
            // GetFilterDisplayValues checks for MaterialCategory when listing this key's values
            // from the material category cache.
            var materialCategoriesSortFilterKey = new OrderFilterKey(
                _itemProductCategoryId,
                _materialCategoryId,
                Resource.SortEngine_MaterialCategory,
                Resource.SortEngine_MaterialCategory,
                typeof(Guid),
                Resource.SortEngine_MaterialCategory_Description,
                KeyUsage.GroupAndSequence,
                false, null, typeof(MaterialCategory), true);

            // Hierarchy key, whose value CreateSortableItemForIndividualItem computes as the
            // item's location text.
            var locationSortFilterKeys = new OrderFilterKey(
                _itemProductCategoryId,
                _hierarchyId,
                Resource.SortEngine_Hierarchy,
                Resource.SortEngine_Hierarchy,
                typeof(string),
                Resource.SortEngine_Hierarchy_Description,
                KeyUsage.GroupAndSequence,
                false, null, null, false);

            var modelLevelNameFilterKey = new OrderFilterKey(
                _itemProductCategoryId,
                _modelLevelNameId,
                Resource.SortEngine_ModelLevelName,
                Resource.SortEngine_ModelLevelName,
                typeof(string),
                Resource.SortEngine_ModelLevelName_Description,
                KeyUsage.GroupAndSequence,
                false, null, null, false);

            // The Item product type gets only these three keys and no mapping-derived ones.
            _productTypesKeysDictionary.Add(_itemProductCategoryId, new OrderFilterKey[] { materialCategoriesSortFilterKey, locationSortFilterKeys, modelLevelNameFilterKey });
        }
        #endregion

        #region ISortProvider Members

        /// <summary>
        /// Fixed identity of this provider.
        /// </summary>
        public Guid ProviderId
        {
            get { return _providerId; }
        }

        /// <summary>
        /// Assigning a new list changes what AddKeyValue reads, but it does not rebuild the key
        /// catalogues built from the original mappings.
        /// </summary>
        public IList<ComponentDetailMapping> Mappings
        {
            get { return _mappings; }
            set { _mappings = value; }
        }

        /// <summary>
        /// Gets the group activities available for the facility, skipping suppressed features.
        /// </summary>
        /// <param name="schemeCategoryId">The scheme category id.</param>
        /// <param name="sortSessionContextId">The facility id.</param>
        /// <returns>The available activities.</returns>
        public IEnumerable<ActivityDisplayInformation> GetActivitiesInformation(Guid schemeCategoryId, string sortSessionContextId)
        {
            // Returns zero, one or two activities depending on which facility features are
            // suppressed; schemeCategoryId is not used.
            List<ActivityDisplayInformation> results = new List<ActivityDisplayInformation>();

            // The session context id must be Guid text; Guid.Parse throws FormatException
            // otherwise.
            Guid facilityId = Guid.Parse(sortSessionContextId);

            var process = new FeatureSuppressionSettingsHelper();

            // Delivery grouping is offered only when Scheduling is not suppressed for the
            // facility.
            if (!process.GetIsSuppressed(facilityId, FeatureSuppressionTypes.Scheduling, FeatureSuppressionLevel.Facility))
            {
                results.Add(new ActivityDisplayInformation(_deliveryGroupActivityId) { DisplayName = Resource.SortEngine_CreateDeliveryGroup });
            }

            // Production grouping is offered only when TrackingPoints is not suppressed; with both
            // suppressed, the list is empty.
            if (!process.GetIsSuppressed(facilityId, FeatureSuppressionTypes.TrackingPoints, FeatureSuppressionLevel.Facility))
            {
                results.Add(new ActivityDisplayInformation(_productionGroupActivityId) { DisplayName = Resource.SortEngine_CreateProductionGroup });
            }

            return results;
        }

        /// <summary>
        /// Builds the editor for one activity configuration and registers that configuration in
        /// _groupConfigs; Save can persist only configurations registered this way.
        /// </summary>
        public ActivityConfigDisplayInformation GetActivityDisplayInformation(Guid activityId, Guid? activityConfigurationId, ISortSessionContext sortSessionContext, Sort selectedSort)
        {
            GroupActivityConfiguration groupConfig = null;
            string configDisplayName;

            Guid facilityId = Guid.Parse(sortSessionContext.Id);
            List<ApplicationSelectionListItem> groupTypes = new List<ApplicationSelectionListItem>();

            // A blank first entry with Guid.Empty lets the user choose no group type; Save treats
            // Guid.Empty as no selection.
            groupTypes.Add(new ApplicationSelectionListItem(Guid.Empty, string.Empty, 0, Guid.Empty));
            if (activityId == _productionGroupActivityId)
            {
                // Unknown activity ids get only the blank entry.
                groupTypes.AddRange(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.ProductionGroupType, false));
            }
            else if (activityId == _deliveryGroupActivityId)
            {
                groupTypes.AddRange(ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.DeliveryGroupType, false));
            }

            if (sortSessionContext.ContextType != typeof(Facility) && sortSessionContext.IdType != typeof(Guid))
            {
                throw new ArgumentNullException("sortSessionContext", "View has not been initiated from Facility!");
            }

            // A new configuration gets a fresh id, which is returned as ConfigurationId so Save
            // can find it later.
            if (activityConfigurationId == null)
            {
                groupConfig = new GroupActivityConfiguration();
                groupConfig.Id = Guid.NewGuid();
            }
            else
            {
                if (activityId == _productionGroupActivityId)
                {
                    groupConfig = _configurationManager.GetProductionActivities(activityConfigurationId.Value);
                }
                else
                {
                    groupConfig = _configurationManager.GetDeliveryActivities(activityConfigurationId.Value);
                }

                // When the stored configuration is missing, a new one keeps the requested id, so a
                // later Save inserts it under that id.
                if (groupConfig == null)
                {
                    groupConfig = new GroupActivityConfiguration();
                    groupConfig.Id = activityConfigurationId.Value;
                }
            }

            // SortId ties the configuration to the selected sort and drives the
            // one-per-type-and-sort replacement below.
            groupConfig.SortId = selectedSort.Id;
            
            GroupActivityDetailsUC grpConfig = new GroupActivityDetailsUC();
            // The same groupConfig instance goes to the view model and into _groupConfigs; Save
            // reads the selected ids from that instance.
            var uiViewModel = new GroupActivityDetailsUCViewModel(groupConfig, facilityId);

            // Any activity id other than production is treated as delivery from here on.
            if (activityId == _productionGroupActivityId)
            {
                configDisplayName = Resource.SortEngine_ProductionGroup;
                groupConfig.GroupType = GroupType.Production;
                uiViewModel.ProductionGroupTypes = groupTypes;
                uiViewModel.IsProductionGroup = true;
            }
            else
            {
                configDisplayName = Resource.SortEngine_DeliveryGroup;
                groupConfig.GroupType = GroupType.Delivery;
                uiViewModel.DeliveryGroupTypes = groupTypes;
                uiViewModel.IsDeliveryGroup = true;
            }

            grpConfig.DataContext = uiViewModel;

            // Keeps at most one configuration per (GroupType, SortId); SingleOrDefault would throw
            // on two matches, and this replacement stops that from happening. For example, opening
            // the delivery configuration of sort S twice moves the first instance to
            // _staleGroupConfigs and keeps the second.
            var groupConfigWithSameTypeAndSortId = _groupConfigs.SingleOrDefault(x => x.GroupType == groupConfig.GroupType && x.SortId == groupConfig.SortId);
            if (groupConfigWithSameTypeAndSortId != null)
            {
                _staleGroupConfigs.Add(groupConfigWithSameTypeAndSortId);
                _groupConfigs.Remove(groupConfigWithSameTypeAndSortId);
                _groupConfigs.Add(groupConfig);
            }
            else
            {
                _groupConfigs.Add(groupConfig);
            }

            ActivityConfigDisplayInformation info = new ActivityConfigDisplayInformation();
            info.ActivityId = activityId;
            // Echoes the requested id, or the freshly generated one for a new configuration.
            info.ConfigurationId = activityConfigurationId != null ? (Guid)activityConfigurationId : groupConfig.Id;
            info.ConfigDisplayName = configDisplayName;
            info.UIElement = grpConfig;

            return info;
        }

        public IEnumerable<ISortable> GetActivityValidatedEntities(ActivityInformation activityInformation, IEnumerable<ISortable> availableEntities, ISortSessionContext sortContext)
        {
            // No activity-specific filtering: every available entity is treated as valid.
            return availableEntities;
        }

        /// <summary>
        /// Returns the selectable values of a key for filtering: enum members, entity types,
        /// material categories, or an empty list for any other key.
        /// </summary>
        public IEnumerable<FilterDisplayValue> GetFilterDisplayValues(OrderFilterKey orderFilterKey)
        {
            List<FilterDisplayValue> filterDisplayValues = new List<FilterDisplayValue>();
            // For keys built from enum mappings, Type and CustomKeyOrFeatureType are the same enum
            // type; each member's name becomes the Id.
            if (orderFilterKey.Type.IsEnum)
            {
                foreach (Enum enumItem in Enum.GetValues(orderFilterKey.CustomKeyOrFeatureType))
                {
                    filterDisplayValues.Add(new FilterDisplayValue { Id = enumItem.ToString(), DisplayValue = EnumToDisplayConverter.ToDisplayString(enumItem) });
                }
            }
            else if (orderFilterKey.CustomKeyOrFeatureType.Equals(typeof(EntityType)))
            {
                // Entity types are chosen by product type: truss types for roof, floor types for
                // floor, wall types for wall.
                EntityTypeManager entityTypeManager = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext);
                EntityTypeCollection allEntityTypes = null;
                if (orderFilterKey.ProductTypeId == _roofProductCategoryId)
                {
                    allEntityTypes = entityTypeManager.GetDefinedEntityTypes(EntityTypeUsageCategory.Truss);
                }
                else if (orderFilterKey.ProductTypeId == _floorProductCategoryId)
                {
                    allEntityTypes = entityTypeManager.GetDefinedEntityTypes(EntityTypeUsageCategory.Floor);
                }

                if (orderFilterKey.ProductTypeId == _wallProductCategoryId)
                {
                    allEntityTypes = entityTypeManager.GetDefinedEntityTypes(EntityTypeUsageCategory.Wall);
                }

                // Ids are the entity type ids as text, paired with their names.
                foreach (EntityType entityTypeItem in allEntityTypes)
                {
                    filterDisplayValues.Add(new FilterDisplayValue { Id = entityTypeItem.ID.ToString(), DisplayValue = entityTypeItem.Name });
                }
            }
            else if (orderFilterKey.CustomKeyOrFeatureType.Equals(typeof(MaterialCategory)))
            {
                // Lists every cached material category, using its Guid as text for the Id.
                foreach (MaterialCategoryModel materialCategoryItem in new ListCollectionView(DataModel.Instance.MaterialCategoryCache.ToList()))
                {
                    filterDisplayValues.Add(new FilterDisplayValue { Id = materialCategoryItem.Id.ToString(), DisplayValue = materialCategoryItem.Name });
                }
            }

            return filterDisplayValues;
        }

        /// <summary>
        /// Returns the child keys built in the constructor for a feature key; only feature keys
        /// have an entry, and the indexer throws KeyNotFoundException for any other key.
        /// </summary>
        public IEnumerable<OrderFilterKey> GetOrderFilterKeys(OrderFilterKey orderFilterKey)
        {
            var keys = Enumerable.Empty<OrderFilterKey>();
            if (_conditionalOrderFilterKeysDictionary != null)
            {
                keys = _conditionalOrderFilterKeysDictionary[new Tuple<Guid, Guid>(orderFilterKey.Id, orderFilterKey.ProductTypeId)];
            }

            return keys;
        }

        /// <summary>
        /// schemeCategoryId is ignored, since catalogues are kept per product type only; an unknown
        /// product type yields an empty sequence.
        /// </summary>
        public IEnumerable<OrderFilterKey> GetOrderFilterKeys(Guid schemeCategoryId, Guid sortProductTypeId)
        {
            var keys = Enumerable.Empty<OrderFilterKey>();
            if (_productTypesKeysDictionary.ContainsKey(sortProductTypeId))
            {
                keys = _productTypesKeysDictionary[sortProductTypeId];
            }

            return keys;
        }

        /// <summary>
        /// Gets the product types available to plan production.
        /// </summary>
        /// <param name="schemeCategoryId">The scheme category id.</param>
        /// <returns>SortProductType enumerable list</returns>
        public IEnumerable<SortProductType> GetProductTypes(Guid schemeCategoryId)
        {
            // Only the auto-grouping category is registered, so only its id gets the five product
            // types.
            var schemeCategory = _schemeCategoryProductTypesDictionary.Keys.SingleOrDefault(s => s.Id == schemeCategoryId);
            return (_schemeCategoryProductTypesDictionary[schemeCategory]);
        }

        /// <summary>
        /// Gets the scheme categories configured
        /// </summary>
        /// <returns>A list of available schemeCategories</returns>
        public IEnumerable<SchemeCategory> GetSchemeCategories()
        {
            // Yields the single auto-grouping category.
            return _schemeCategoryProductTypesDictionary.Keys;
        }

        /// <summary>
        /// Fetch the sort product types allowed for child sort groups.
        /// </summary>
        /// <param name="sortProductTypeId">Current selected product type id.</param>
        /// <param name="schemeCategoryId">Current selected scheme category id.</param>
        /// <returns>List of allowed product types.</returns>
        public IEnumerable<SortProductType> GetSortProductTypesForChildSort(Guid sortProductTypeId, Guid schemeCategoryId)
        {
            // The result always has one element: the parent's own product type, or null when no
            // type matches, so a child sort can only use its parent's product type.
            List<SortProductType> childPossibleTypes = new List<SortProductType>();
            childPossibleTypes.Add(_schemeCategoryProductTypesDictionary.SelectMany(s => s.Value).FirstOrDefault(sp => sp.Id == sortProductTypeId));
            return childPossibleTypes;
        }

        /// <summary>
        /// Converts sorted groups into structure groups for the chosen activity; other context
        /// types, a missing structure or an unknown activity give an empty result.
        /// </summary>
        public IEnumerable<ISortable> RunActivityAndGetResultEntities(ActivityInformation activityInformation, IEnumerable<IEnumerable<ISortable>> sortedGroups, ISortSessionContext sortContext)
        {
            List<ISortable> results = new List<ISortable>();
            if (sortContext.ContextType == typeof(OrderTransaction) || sortContext.ContextType == typeof(Structure))
            {
                // ParentContextId, not Id, is the cache key for the transaction or structure.
                SortSessionContext productionPlanningContext = sortContext as SortSessionContext;
                OrderTransaction orderTransaction = null;
                Structure structure = null;
                EntityCache<OrderTransaction> orderTransactionCache = EntityCacheFactory.Instance.GetCache<OrderTransaction>();
                if (sortContext.ContextType == typeof(OrderTransaction))
                {
                    // From a transaction context, the first structure of the transaction is used.
                    orderTransaction = orderTransactionCache.GetValue(productionPlanningContext.ParentContextId);
                    structure = orderTransaction.Structures.FirstOrDefault();
                }
                else
                {
                    // From a structure context, its owning transaction is loaded through
                    // TransactionsId.
                    structure = EntityCacheFactory.Instance.GetCache<Structure>().GetValue(productionPlanningContext.ParentContextId);
                    orderTransaction = orderTransactionCache.GetValue(structure.TransactionsId);
                }

                if (structure != null)
                {
                    if (activityInformation.ActivityId == _productionGroupActivityId)
                    {
                        // Each created group is wrapped as a SortableGroup so the engine receives
                        // the groups as sortables.
                        Array.ForEach(CreateStructureGroup(sortedGroups, sortContext, orderTransaction, structure, StructureGroupType.Production).ToArray(),
                            s => results.Add(new SortableGroup((s as StructureProductionGroup))));
                    }
                    else if (activityInformation.ActivityId == _deliveryGroupActivityId)
                    {
                        Array.ForEach(CreateStructureGroup(sortedGroups, sortContext, orderTransaction, structure, StructureGroupType.Delivery).ToArray(),
                            s => results.Add(new SortableGroup((s as StructureDeliveryGroup))));
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Save the activity to database.
        /// </summary>
        /// <param name="activityConfigDisplayInformations">Current activity configuration.</param>
        /// <param name="removedConfigurations">Removed activity configurations.</param>
        /// <returns>True if no error.</returns>
        public bool Save(IEnumerable<ActivityConfigDisplayInformation> activityConfigDisplayInformations, IEnumerable<ActivityInformation> removedConfigurations)
        {
            // Removed configurations are deleted from storage by group type and dropped from
            // memory; ids not in _groupConfigs are skipped.
            if (removedConfigurations.Any())
            {
                foreach (var removedConfiguration in removedConfigurations)
                {
                    var groupConfigToRemove = _groupConfigs.FirstOrDefault(x => x.Id == removedConfiguration.ConfigurationId);
                    if (groupConfigToRemove != null)
                    {
                        if (groupConfigToRemove.GroupType == GroupType.Production)
                        {
                            _configurationManager.DeleteProductionActivities(groupConfigToRemove.Id);
                        }
                        else
                        {
                            _configurationManager.DeleteDeliveryActivities(groupConfigToRemove.Id);
                        }

                        _groupConfigs.Remove(groupConfigToRemove);
                    }
                }
            }

            // For each shown configuration, chooses between insert-or-update and deletion as
            // stale.
            if (activityConfigDisplayInformations.Any())
            {
                foreach (var activityConfigDisplayInformation in activityConfigDisplayInformations)
                {
                    var activityConfig = _groupConfigs.FirstOrDefault(x => x.Id == activityConfigDisplayInformation.ConfigurationId);
                    if (activityConfig != null)
                    {
                        bool insertOrUpdateRequired = false;
                        if (activityConfig.GroupType == GroupType.Production)
                        {
                            // A production configuration is stored if any selection is set. For
                            // example, one with only GroupSizeLimit 10 is saved, while one with
                            // every id Guid.Empty, limit 0 and limit type None is deleted.
                            if (activityConfig.SelectedProductionGroupTypeId != Guid.Empty ||
                                activityConfig.SelectedCostSchemeId != Guid.Empty ||
                                activityConfig.SelectedCuttingSchemeId != Guid.Empty ||
                                activityConfig.SelectedWorkStationId != Guid.Empty ||
                                activityConfig.GroupSizeLimit != default(int) ||
                                activityConfig.GroupSizeLimitType != GroupActivitySizeLimitType.None)
                            {
                                insertOrUpdateRequired = true;
                            }
                            else
                            {
                                _staleGroupConfigs.Add(activityConfig);
                            }
                        }
                        else
                        {
                            // A delivery configuration is stored only when a delivery group type
                            // is chosen.
                            if (activityConfig.SelectedDeliveryGroupTypeId != Guid.Empty)
                            {
                                insertOrUpdateRequired = true;
                            }
                            else
                            {
                                _staleGroupConfigs.Add(activityConfig);
                            }
                        }

                        // Stale copies are deleted before the insert below. A replacement that
                        // shares its id with a stale predecessor is therefore deleted and then
                        // re-inserted, not removed after saving.
                        foreach (var staleGroupConfig in _staleGroupConfigs)
                        {
                            if (staleGroupConfig.GroupType == GroupType.Production)
                            {
                                // Deletes only configurations that exist in storage, so
                                // never-saved ones cost one lookup and nothing else.
                                if (_configurationManager.GetProductionActivities(staleGroupConfig.Id) != null)
                                {
                                    _configurationManager.DeleteProductionActivities(staleGroupConfig.Id);
                                }
                                
                            }
                            else if (_configurationManager.GetDeliveryActivities(staleGroupConfig.Id) != null)
                            {
                                _configurationManager.DeleteDeliveryActivities(staleGroupConfig.Id);
                            }
                        }

                        // Cleared after each pass, so every stale entry is deleted once.
                        _staleGroupConfigs.Clear();

                        if (insertOrUpdateRequired)
                        {
                            _configurationManager.InsertOrUpdateGroupActivities(activityConfig);
                        }
                    }
                }
            }

            // There is no false path: the method returns true whenever it completes.
            return true;
        }

        /// <summary>
        /// Builds sortables for component items of an order transaction, one batch per requested
        /// product type; other context types give an empty list.
        /// </summary>
        public IEnumerable<ISortable> GetSortablesForSelectedProductTypes(ISortSessionContext sessionContext, IDictionary<Guid, SortDataRequestContext> requestContext)
        {
            List<ISortable> sortables = new List<ISortable>();
            if (sessionContext.ContextType == typeof(OrderTransaction))
            {
                // The context id is converted to a long through IdType, so it must be convertible
                // to that type and the result castable to long.
                long id = (long)Convert.ChangeType(sessionContext.Id, sessionContext.IdType);
                var orderTransaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>().Get(Guid.Empty, id, false);
                if (orderTransaction.Structures.FirstOrDefault() != null)
                {
                    var itemBC = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();
                    foreach (var requestContextId in requestContext.Keys)
                    {
                        var  hasModelLevelNameKey = requestContext[requestContextId].OrderFilterKeys.Any(filterId => filterId == _modelLevelNameId);
                        // Takes only top-level component items whose component product type maps
                        // to the requested product type id.
                        foreach (var component in itemBC.GetItems(orderTransaction, false).OfType<ComponentItem>().Where(i => _productCategoryMap[i.Component.ProductType] == requestContextId && !i.ParentItemsId.HasValue).ToArray())
                        {
                            // When model level name is a requested key, one sortable is made per
                            // level with summed quantities. For example, references at L1 qty 2,
                            // L1 qty 3 and L2 qty 1 give two sortables, with 5 and 1.
                            if (hasModelLevelNameKey && component.FramingModelReferences.Any())
                            {
                                foreach (var fmrGroup in component.FramingModelReferences.GroupBy(fmr => fmr.ModelEntitiesLevelName))
                                {
                                    var quantity = fmrGroup.Sum(fmr => fmr.Quantity);
                                    sortables.Add(new SortableItem(component, quantity, requestContextId));
                                }

                                // Skips the whole-quantity sortable so the item is not counted
                                // twice.
                                continue;
                            }
                            
                            sortables.Add(new SortableItem(component, component.TotalQuantity, requestContextId));
                        }
                    }
                }
            }

            return sortables;
        }

        /// <summary>
        /// Builds sortables with key values for each requested product type from a transaction's or
        /// a structure's items; the branch taken depends on the product type.
        /// </summary>
        public IEnumerable<ISortable> GetSortableItems(ISortSessionContext sessionContext, IEnumerable<SortDataRequestContext> requestContext)
        {
            List<ISortable> sortables = new List<ISortable>();
            if (sessionContext.ContextType == typeof(OrderTransaction) || sessionContext.ContextType == typeof(Structure))
            {
                long id = (long)Convert.ChangeType(sessionContext.Id, sessionContext.IdType);
                OrderTransaction orderTransaction = null;
                Structure structure = null;
                IEnumerable<Item> items = null;
                IItemManagerBC itemBC = ManagerBCMapper.Instance.GetManagerBC<ItemManagerBC, Item>();
                
                if (sessionContext.ContextType == typeof(OrderTransaction))
                {
                    // Looks the transaction up in the entity cache by database id, not by loading
                    // it.
                    orderTransaction = EntityCacheFactory.Instance.GetCache<OrderTransaction>().FirstOrDefault(o => o.DatabaseId == id);
                    structure = orderTransaction.Structures.FirstOrDefault();
                    items = itemBC.GetItems(orderTransaction, false);
                }
                else
                {
                    structure = EntityCacheFactory.Instance.GetCache<Structure>().FirstOrDefault(o => o.DatabaseId == id);
                    // A structure context reads only that structure's items.
                    items = itemBC.GetItems(structure, false);
                }
                
                // Nothing is produced without a structure or without any request.
                if (structure != null && requestContext.Any())
                {
                    foreach (var request in requestContext)
                    {
                        var hasModelLevelNameKey = request.OrderFilterKeys.Any(filterId => filterId == _modelLevelNameId);
                        // The Item type takes individual items except Manufactured and
                        // ProvidedForInstallation ones; the continue afterwards keeps them out of
                        // the component loop.
                        if (request.SortProductTypeId == _itemProductCategoryId)
                        {
                            foreach (var individualItem in items.OfType<IndividualItem>().Where(i => i.ItemType != ItemAndPieceType.Manufactured && !(i.ItemType == ItemAndPieceType.ProvidedForInstallation)))
                            {
                                if (hasModelLevelNameKey && individualItem.FramingModelReferences.Any())
                                {
                                    // Groups references by level name and sums their quantities; a
                                    // null level name becomes an empty string, so items with no
                                    // level still get a non-null value.
                                    foreach (var fmrGroup in individualItem.FramingModelReferences.GroupBy(fmr => fmr.ModelEntitiesLevelName))
                                    {
                                        var quantity = fmrGroup.Sum(fmr => fmr.Quantity);
                                        sortables.Add(CreateSortableItemForIndividualItem(request, individualItem, quantity, fmrGroup.Key ?? string.Empty));
                                    }

                                    continue;
                                }
                                
                                sortables.Add(CreateSortableItemForIndividualItem(request, individualItem, individualItem.TotalQuantity, string.Empty));
                            }
                            continue;
                        }
                        else if (request.SortProductTypeId == _manufacturedProductCategoryId)
                        {
                            // The manufactured type takes exactly the two item types the Item
                            // branch excludes, so no individual item lands in both.
                            foreach (var individualItem in items.OfType<IndividualItem>().Where(i => i.ItemType == ItemAndPieceType.Manufactured || i.ItemType == ItemAndPieceType.ProvidedForInstallation))
                            {
                                if (hasModelLevelNameKey && individualItem.FramingModelReferences.Any())
                                {
                                    foreach (var fmrGroup in individualItem.FramingModelReferences.GroupBy(fmr => fmr.ModelEntitiesLevelName))
                                    {
                                        var quantity = fmrGroup.Sum(fmr => fmr.Quantity);
                                        sortables.Add(CreateSortableItemForManufacturedOrComponentItem(request, individualItem, quantity, fmrGroup.Key ?? string.Empty));
                                    }

                                    continue;
                                }
                                
                                sortables.Add(CreateSortableItemForManufacturedOrComponentItem(request, individualItem, individualItem.TotalQuantity, string.Empty));
                            }
                            continue;
                        }

                        // Roof, floor and wall types match components by their IsRoofTruss,
                        // IsFloorTruss and IsWallPanel flags rather than through
                        // _productCategoryMap.
                        foreach (var component in items.OfType<ComponentItem>())
                        {
                            if ((component.Component.IsRoofTruss && request.SortProductTypeId == _roofProductCategoryId) ||
                                (component.Component.IsFloorTruss && request.SortProductTypeId == _floorProductCategoryId) ||
                                (component.Component.IsWallPanel && request.SortProductTypeId == _wallProductCategoryId))
                            {
                                // Same per-level split as above, with whole-quantity sortables
                                // only for components without references or when model level name
                                // is not requested.
                                if (hasModelLevelNameKey && component.FramingModelReferences.Any())
                                {
                                    foreach (var fmrGroup in component.FramingModelReferences.GroupBy(fmr => fmr.ModelEntitiesLevelName))
                                    {
                                        var quantity = fmrGroup.Sum(fmr => fmr.Quantity);
                                        sortables.Add(CreateSortableItemForManufacturedOrComponentItem(request, component, quantity, fmrGroup.Key ?? string.Empty));
                                    }

                                    continue;
                                }
                                
                                sortables.Add(CreateSortableItemForManufacturedOrComponentItem(request, component, component.TotalQuantity, string.Empty));
                            }
                        }
                    }
                }
            }

            return sortables;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Fills only the requested keys of the Item catalogue; each of its three keys gets its
        /// value from a different source.
        /// </summary>
        private SortableItem CreateSortableItemForIndividualItem(SortDataRequestContext request, IndividualItem item, float totalQuantity, string modelLevelName)
        {
            SortableItem sortableItem = new SortableItem(item, totalQuantity, request.SortProductTypeId);
            foreach (OrderFilterKey key in
                _productTypesKeysDictionary[request.SortProductTypeId].Where(key => request.OrderFilterKeys.Contains(key.Id)))
            {
                if (key.Id == _materialCategoryId)
                {
                    // The material category key stores the piece's material category id.
                    sortableItem.Values.Items.Add(key, item.Piece.MaterialCategoriesID);
                }
                else if (key.Id == _hierarchyId)
                {
                    // Hierarchy stores the display text produced by ItemLocationConverter, not an
                    // id.
                    LazyLoadGridCell<Item, string> locationValue =
                        new LazyLoadGridCell<Item, string>(item, new ItemLocationConverter(),
                                                           false);
                    sortableItem.Values.Items.Add(key, locationValue.DisplayValue);
                }
                else if (key.Id == _modelLevelNameId)
                {
                    // The model level value comes from the caller: a level name, or an empty
                    // string when not split by level.
                    sortableItem.Values.Items.Add(key, modelLevelName);
                }
            }

            return sortableItem;
        }

        /// <summary>
        /// Hierarchy and model level keys are filled directly; every other requested key is filled
        /// by AddKeyValue from _mappings.
        /// </summary>
        private SortableItem CreateSortableItemForManufacturedOrComponentItem(SortDataRequestContext request, Item item, float totalQuantity, string modelLevelName)
        {
            SortableItem sortableItem = new SortableItem(item, totalQuantity, request.SortProductTypeId);
            // Both queries are deferred, so each later Any, Contains or Single reruns the filter
            // over the catalogue.
            var keys = from key in _productTypesKeysDictionary[request.SortProductTypeId].Where(key => request.OrderFilterKeys.Contains(key.Id))
                       where !_differentSortingOrderFilterKeyIds.Contains(key.Id)
                       select key;
            var sameSortingKeys = from key in _productTypesKeysDictionary[request.SortProductTypeId].Where(key => request.OrderFilterKeys.Contains(key.Id))
                                  where _differentSortingOrderFilterKeyIds.Contains(key.Id)
                                  select key;

            // True only when a hierarchy key was requested: with none, SingleOrDefault gives null
            // and Contains finds no null key.
            if (sameSortingKeys.Contains(sameSortingKeys.SingleOrDefault(x => x.Id == _hierarchyId)))
            {
                LazyLoadGridCell<Item, string> locationValue =
                new LazyLoadGridCell<Item, string>(item, new ItemLocationConverter(),
                                                   false);
                sortableItem.Values.Items.Add(sameSortingKeys.Single(x => x.Id == _hierarchyId), locationValue.DisplayValue);
            }

            if (sameSortingKeys.Contains(sameSortingKeys.SingleOrDefault(x => x.Id == _modelLevelNameId)))
            {
                sortableItem.Values.Items.Add(sameSortingKeys.Single(x => x.Id == _modelLevelNameId), modelLevelName);
            }

            // AddKeyValue runs only when some mapping-derived key was requested.
            if (keys.Any())
            {
                sortableItem.AddKeyValue(keys, _mappings);
            }

            return sortableItem;
        }

        /// <summary>
        /// Builds one key per (mapping, category) pair where the mapping has no condition and
        /// belongs to the category; a mapping in two categories gives two keys with the same Id and
        /// different ProductTypeId.
        /// </summary>
        private IEnumerable<OrderFilterKey> CreateOrderFilterKeys(
            IList<ComponentDetailMapping> mappings, IList<CostProductCategoryEnum> productCategories)
        {
            var productTypes = _schemeCategoryProductTypesDictionary.SelectMany(s => s.Value);
            List<OrderFilterKey> orderFilterKeys = new List<OrderFilterKey>();
            foreach (var compDetail in mappings)
            {
                // OutputDataType must name a type Type.GetType can resolve, since compDetailType
                // is dereferenced below.
                Type compDetailType = Type.GetType(compDetail.OutputDataType);
                MeasurementType? unitType = null;
                if (!string.IsNullOrEmpty(compDetail.OutputUnitType))
                {
                    LormeNix.Foundation.Units.LengthMeasurementUnit lengthMeasurementUnit;
                    string[] unitTypeItems = compDetail.OutputUnitType.Split('.');
                    // Length applies when the unit reads like "LengthMeasurementUnit.X" (two
                    // dot-separated parts, the first being the enum's name) or parses as a
                    // LengthMeasurementUnit value; Enum.TryParse also accepts numeric text.
                    if ((unitTypeItems.Length == 2 && unitTypeItems[0] == typeof(LormeNix.Foundation.Units.LengthMeasurementUnit).Name) || Enum.TryParse(compDetail.OutputUnitType, out lengthMeasurementUnit))
                    {
                        unitType = MeasurementType.Length;
                    }
                }
                else if (compDetail.ComparisonType == ComponentDetailMappingComparisonType.FreeText)
                {
                    // A free-text mapping without a unit type is also treated as a length.
                    unitType = MeasurementType.Length;
                }

                Type customKeyType = null;
                // The custom key type is the enum itself, EntityType when the converter names it,
                // MaterialCategoryModel for the material category mapping, or otherwise null.
                if (compDetailType.IsEnum)
                {
                    customKeyType = compDetailType;
                }
                else if (!string.IsNullOrEmpty(compDetail.ConverterType) && compDetail.ConverterType == typeof(EntityType).Name)
                {
                    customKeyType = typeof(EntityType);
                }
                else if (compDetail.Id == _materialCategoryId)
                {
                    customKeyType = typeof(MaterialCategoryModel);
                }
                
                if (productCategories != null)
                {
                    foreach (CostProductCategoryEnum productCategory in productCategories)
                    {
                        if (!compDetail.HasCondition && ComponentDetailMappingHelper.BelongsToCategory(compDetail, productCategory))
                        {
                            // Matches the category's mapped id against the scheme's product types
                            // to get the key's ProductTypeId.
                            var productTypeId = productTypes.FirstOrDefault(s => _productCategoryMap[productCategory] == s.Id).Id;
                            var id = compDetail.Id;
                            var name = compDetail.Name;
                            var displayName = ComponentDetailMappingHelper.CreateLocalizedComponentDetailName(compDetail.Container, compDetail.Name);
                            var dataType = compDetailType;
                            var description = compDetail.Description;
                            var keyUsage = KeyUsage.GroupAndSequence;
                            var keyIsFeature = false;
                            var keyUnitType = unitType;
                            var customKeyOrFeatureType = customKeyType;
                            // Keys with a custom key type are marked sequence specific.
                            var sequenceSpecific = customKeyType != null;
                            Guid? customKeyType1 = null;
                            // Length keys get a tolerance of one sixteenth inch when sequencing;
                            // other keys get 0.
                            var sequenceFuzziness = (unitType == MeasurementType.Length) ? LormeNix.Geometry.Utilities.Tolerance.SixteenthInch : 0f;
                            var orderFilterKey = new OrderFilterKey(productTypeId, id, name, displayName, dataType, description, keyUsage, keyIsFeature, keyUnitType,
                                                                    customKeyOrFeatureType, sequenceSpecific, customKeyType1, sequenceFuzziness);

                            // Hidden ids are filtered after the key is built, so they are excluded
                            // from every catalogue.
                            if (!_hiddenOrderFilterKeyIds.Contains(compDetail.Id))
                            {
                                orderFilterKeys.Add(orderFilterKey);
                            }
                        }
                    }
                }
            }

            return orderFilterKeys;
        }


        /// <summary>
        /// Create structure groups for selected sortedGroups.
        /// </summary>
        /// <param name="sortedGroups">Sorted items.</param>
        /// <param name="sortContext">Current sort contex.</param>
        /// <param name="orderTransaction">Current OrderTransaction.</param>
        /// <param name="structure">Current Structure.</param>
        /// <param name="groupType">GroupType.</param>
        /// <returns>Completed structure groups.</returns>
        private IEnumerable<StructureGroup> CreateStructureGroup(IEnumerable<IEnumerable<ISortable>> sortedGroups, ISortSessionContext sortContext, OrderTransaction orderTransaction, Structure structure, StructureGroupType groupType)
        {
            // Creates one structure group per sorted group, stopping when the numbering system has
            // no sequence numbers left.
            IProjectManagerBC projectManagerBC = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();
            INumberingSystemManagerBC managerBC = ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>();
            IGroupManagerBC groupManagerBC = ManagerBCMapper.Instance.GetManagerBC<GroupManagerBC, Group>();
            List<StructureGroup> structureGroups = new List<StructureGroup>();

            string sequenceNumber = null;
            IList<IGroupItem> groupItems = null;
            Group group = null;            
            Project project = projectManagerBC.GetProjectByOrderTransaction(orderTransaction);
            // The numbering system comes from the project's facility and the group category of the
            // requested group type.
            NumberingSystem numberingSystem = managerBC.GetNumberingSystemUsedForGeneratingReference(project.Facility, groupManagerBC.GetCategoryTypeFromGroupType(groupType));
            // Number of sequence values the format can express, computed from its alpha length and
            // sequence length; reaching it means the numbering is exhausted.
            double permutaionValueOfLastSequenceNumber = NumberingSystemBC.GetTotalPermutationsOfSequence((byte)numberingSystem.AlphaLength, numberingSystem.SequenceLength);

            foreach (var group1 in sortedGroups)
            {
                // CreateNewGroup overwrites project, group, sequenceNumber and groupItems through
                // its out parameters; a non-null return means a group was created.
                if (groupManagerBC.CreateNewGroup(structure as BaseEntity, out project, orderTransaction, groupType, null, null, null, null, null, null, null, false, false, true, out group, out sequenceNumber, out groupItems, false, "ManagementSortProvider.CreateStructureGroup") != null)
                {
                    structureGroups.Add(group as StructureGroup);

                    // Item order restarts at 0 for each group and follows the sorted order, so
                    // three items get 0, 1 and 2.
                    int itemOrder = 0;

                    foreach (var item1 in group1)
                    {
                        SortableItem sortableItem = (item1 as SortableItem);
                        // Each sortable must be a SortableItem; the float quantity is cast to int,
                        // which drops any fraction, so 2.7 becomes 2.
                        GroupItem groupItem = GroupItemBC.CreateGroupItem(group as StructureGroup, Guid.NewGuid(), sortableItem.Item.Id, (int)sortableItem.ItemQuantity, default(long?), sortableItem.Item.DatabaseId);
                        groupItem.ItemOrder = itemOrder++;
                        group.GroupItems.Add(groupItem);
                    }
                }

                // Stop grouping when autoGroup Sequence numbers reach the permutaionValueOfLastSequenceNumber value.  
                if ((NumberingSystemBC.GetPermutationOfAlphaNumericSequence(sequenceNumber) == permutaionValueOfLastSequenceNumber))
                {
                    LormeNix.Foundation.UI.Controls.MessageBoxEx.ShowWarningMessage(Resource.AutoGroup_MaxSequenceReached, LormeNix.Foundation.UI.Controls.MessageBoxEx.MessageBoxExButton.OK);
                    break;
                }                
            }

            // Holds only the groups that were actually created, in sorted order.
            return structureGroups;
        }
        #endregion
    }
}
