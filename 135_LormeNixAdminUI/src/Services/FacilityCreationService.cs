/*
 * Builds new facilities with default data and copies one facility's settings onto another in two
 * phases. CreateFacility has the facility business component create a child of the given business,
 * fills it with defaults, and reports the insert to the application model. CopyFacility works in
 * memory: it assigns scalar values, and it clones or merges child collections so that each clone
 * points at the target's Id. CopyPostSaveFacilityProperties runs once the target exists in the
 * database, because it inserts or updates separate records keyed on target.Id. Both copy methods
 * take flags that decide whether the company-block and costing-block groups are copied.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.StandardItemLists;
using LormeNix.Administration.BusinessEntities.StockManagement;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.BusinessLogic.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Administration.BusinessManagers.Scheduling;
using LormeNix.Administration.BusinessManagers.WorkStations;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.UI.Services;
using LormeNix.Management.Settings;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Admin.UI.Services
{
    /// <summary>
    /// Holds its manager components in readonly fields that are set once by the constructor. The
    /// same instance can therefore serve repeated create and copy calls.
    /// </summary>
    public class FacilityCreationService
    {
        private readonly ICommonService _commonService;
        /// <summary>
        /// Reads the facility schemes linked to a facility in the post-save copy.
        /// </summary>
        private readonly IFacilitySchemeManagerBC _fsmbc;
        /// <summary>
        /// Supplies every calendar, so that the calendars that carry an active link to the source
        /// facility can be cloned for the target.
        /// </summary>
        private readonly ICalendarManagerBC _cmbc;
        /// <summary>
        /// Supplies the facility configurations of the source facility by its Id.
        /// </summary>
        private readonly IFacilityConfigurationManagerBC _fcmbc;
        /// <summary>
        /// Supplies trigger configurations and runs their post-save step in the costing-block copy.
        /// </summary>
        private readonly ITriggerConfigurationManagerBC _tcmbc;
        /// <summary>
        /// Supplies the scheduled events that belong to the source facility.
        /// </summary>
        private readonly IScheduledEventManagerBC _sembc;
        /// <summary>
        /// Supplies the top work day schedule Id, which is handed to the tracking point set-up of
        /// each new facility.
        /// </summary>
        private readonly IWorkDayScheduleManagerBC _workDayScheduleManagerBC;

        public FacilityCreationService(
            ICommonService commonService,
            IFacilitySchemeManagerBC fsmbc,
            ICalendarManagerBC cmbc,
            IFacilityConfigurationManagerBC fcmbc,
            ITriggerConfigurationManagerBC tcmbc,
            IScheduledEventManagerBC sembc,
            IWorkDayScheduleManagerBC workDayScheduleManagerBC)
        {
            this._commonService = commonService;
            this._fsmbc = fsmbc;
            this._cmbc = cmbc;
            this._fcmbc = fcmbc;
            this._tcmbc = tcmbc;
            this._sembc = sembc;
            this._workDayScheduleManagerBC = workDayScheduleManagerBC;
        }

        /// <summary>
        /// Creates a new facility with default settings.
        /// </summary>
        public Facility CreateFacility(Business parentBusiness)
        {
            // Looks up the business component registered under the type name of Facility in the
            // default data context, and has it create an entity whose parent is parentBusiness.
            Facility newFacility = (BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(Facility).Name)
                as FacilityBC)?.CreateEntityByParent(parentBusiness) as Facility;

            // This service's defaults are applied first, then the business component's defaults
            // taken from the system setting.
            SetDefaultDataForNewFacility(newFacility);
            FacilityBC.SetNewDefaultValue(newFacility, ApplicationModel.SystemSetting);
            // Raises an Insert change for the new facility under its parent business, so that
            // listeners on the application model can react before the facility is saved.
            ApplicationModel.NotifyChanged(newFacility, parentBusiness, ChangedAction.Insert);

            return newFacility;
        }

        /// <summary>
        /// Fills a new facility with its starting values: a default country, delivery options,
        /// product type, a product list, a fixed cost, tracking point links and a generated
        /// facility Id. The generated Id comes last, from a custom function that receives
        /// facility.Id.
        /// </summary>
        private void SetDefaultDataForNewFacility(Facility facility)
        {
            const ApplicationSelectionListCategoryType deliverySetLoadingType =
                ApplicationSelectionListCategoryType.FacilityDeliverySetLoading;
            const ApplicationSelectionListCategoryType quantityOfDeliveryType =
                ApplicationSelectionListCategoryType.FacilityDeliveryQuantity;

            // Both selection lists are read by category before any assignment, and the first item
            // of each becomes the default.
            var deliverySetLoadings =
                ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(deliverySetLoadingType,
                    false);
            var quantityOfDeliveries =
                ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(quantityOfDeliveryType,
                    false);

            // The loop does not stop at the first match. If several countries are marked as
            // default, the last one in ApplicationModel.Countries wins; if none is, both country
            // fields keep their prior values.
            foreach (Country country in ApplicationModel.Countries)
            {
                if (country.IsDefault)
                {
                    facility.DefaultCountriesId = country.Id;
                    facility.DefaultCountry = country;
                }
            }

            // If the list is empty, DeliveryQuantity keeps whatever it already held. By contrast,
            // DeliverySetLoading below becomes null when its list is empty, because it uses
            // FirstOrDefault.
            if (quantityOfDeliveries.Any())
            {
                facility.DeliveryQuantity = quantityOfDeliveries.First();
            }

            //Initialization of facility features
            facility.ProductType = FacilityTypes.TrussAndPanel;
            facility.DeliverySetLoading = deliverySetLoadings.FirstOrDefault();
            facility.URL = string.Empty;
            facility.IsUseQuantityAsDeliveryQuantity = true;
            // Reads facility.Business, so the facility must already have its business when this
            // runs; a new facility under an inactive business therefore starts inactive.
            facility.Active = facility.Business.Active;

            // Called after ProductType is set to TrussAndPanel, so the product list is built once
            // the product type is in place.
            FacilityManagerBC.InitFacilityProductList(facility);

            facility.DefaultFixedCost = ApplicationModel.SystemSetting.FixedCost;
            facility.ProjectDefaultProjectTreeSortType = SortType.Alphanumeric;

            Guid defaultWorkDayScheduleId = _workDayScheduleManagerBC.GetTopWorkDayScheduleId();
            // Creates the facility's tracking point links from the application's definition
            // groups, using the top work day schedule. CopyFacility later looks up one of these
            // links for every definition found on the source facility.
            ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().CreateTrackingPointFacilities(facility,
                ApplicationModel.TrackingPointDefinitionGroups, defaultWorkDayScheduleId);

            // The custom function receives the facility's entity Id and a null second argument.
            // Its result is cast to string, so a non-string result throws and a null result leaves
            // FacilityId null.
            object[] args = { facility.Id, null };
            string facilityId =
                (string)TransactionManager.DefaultInstance.ExecuteCustomFunction(
                    FacilityBC.CustomFunction.AutoGenerateFacilityId,
                    typeof(Facility),
                    args);
            facility.FacilityId = facilityId;
        }

        /// <summary>
        /// Copies selected properties from source facility to target facility. This invloves deep copying various properties which reference
        /// database Ids directly. Collections get copies also so that the two facilities are not referencing the same collections. Changes to
        /// the new facility will not effect the original in this way.
        /// </summary>
        public void CopyFacility(Facility target, Facility source, bool sameCompanyBlock, bool sameCostingBlock)
        {
            // Plain assignments of values and references. Wherever an entity has both an Id and an
            // object property, such as DeliveryQuantity and DeliveryQuantityId, both are copied so
            // that the pair stays consistent.
            target.ApplyDeliveryMarkup = source.ApplyDeliveryMarkup;
            target.ArchivePath = source.ArchivePath;
            target.AutoPopulateSdg = source.AutoPopulateSdg;
            target.CalculateVolumePerItem = source.CalculateVolumePerItem;
            target.CanMaterialAddOn = source.CanMaterialAddOn;
            target.CostPerDistance = source.CostPerDistance;
            target.CostWastageSchemeId = source.CostWastageSchemeId;
            target.DefaultCountriesId = source.DefaultCountriesId;
            target.DefaultCountry = source.DefaultCountry;
            target.DefaultFixedCost = source.DefaultFixedCost;
            target.DefaultJobNumberType = source.DefaultJobNumberType;
            target.DeliveryAreaAutoSetFormula = source.DeliveryAreaAutoSetFormula;
            target.DeliveryAreaAutoSetFormulaId = source.DeliveryAreaAutoSetFormulaId;
            target.DeliveryCostCalculationFormula = source.DeliveryCostCalculationFormula;
            target.DeliveryCostCalculationFormulaId = source.DeliveryCostCalculationFormulaId;
            target.DeliveryCostCalculationMethods = source.DeliveryCostCalculationMethods;
            target.DeliveryCostMethod = source.DeliveryCostMethod;
            target.DeliveryCostToArea = source.DeliveryCostToArea;
            target.DeliveryQuantity = source.DeliveryQuantity;
            target.DeliveryQuantityId = source.DeliveryQuantityId;
            target.DeliverySetLoading = source.DeliverySetLoading;
            target.DeliverySetLoadingId = source.DeliverySetLoadingId;
            target.DistributionLevel = source.DistributionLevel;
            target.DropCharge = source.DropCharge;
            target.GenerateFoldersById = source.GenerateFoldersById;
            target.InvoiceGroupManageLevel = source.InvoiceGroupManageLevel;
            target.InvoicePath = source.InvoicePath;
            target.IsUseQuantityAsDeliveryQuantity = source.IsUseQuantityAsDeliveryQuantity;
            target.LengthRoundingWastageSchemeId = source.LengthRoundingWastageSchemeId;
            target.LocalRootPath = source.LocalRootPath;
            target.MaxEscortHeight = source.MaxEscortHeight;
            target.MaxEscortWidth = source.MaxEscortWidth;
            target.MaxShippingHeight = source.MaxShippingHeight;
            target.MaxShippingWidth = source.MaxShippingWidth;
            target.MinEscortHeight = source.MinEscortHeight;
            target.MinEscortWidth = source.MinEscortWidth;
            target.MinimumDistanceToSite = source.MinimumDistanceToSite;
            target.MoveAssociatedItemsOption = source.MoveAssociatedItemsOption;
            target.NoGroupTypeForDeliveryGroups = source.NoGroupTypeForDeliveryGroups;
            target.NoGroupTypeForProductionGroups = source.NoGroupTypeForProductionGroups;
            target.PlateThickness = source.PlateThickness;
            target.ProductionConnectionString = source.ProductionConnectionString;
            target.ProductType = source.ProductType;
            target.ProjectAttachmentFolder = source.ProjectAttachmentFolder;
            target.ProjectDefaultProjectTreeSortType = source.ProjectDefaultProjectTreeSortType;
            target.ProjectDefaultShowReportGroupsInProjectTree = source.ProjectDefaultShowReportGroupsInProjectTree;
            target.RemoteDesignerDownloads = source.RemoteDesignerDownloads;
            target.SharedRootPath = source.SharedRootPath;
            target.StandardFilesFolderPath = source.StandardFilesFolderPath;
            target.StructureAttachmentFolder = source.StructureAttachmentFolder;
            target.StructureExportFolder = source.StructureExportFolder;
            target.StructureModelFolder = source.StructureModelFolder;
            target.ThirdPartyCredentialsKey = source.ThirdPartyCredentialsKey;
            target.ThirdPartyCredentialsPath = source.ThirdPartyCredentialsPath;
            target.TransactionAttachmentFolder = source.TransactionAttachmentFolder;
            target.UnassignedItemAlert = source.UnassignedItemAlert;
            target.DistanceToSiteCalculationMethod = source.DistanceToSiteCalculationMethod;

            // Production schedule tracking points are replaced outright. The target's list is
            // cleared, and each source entry is cloned through its copy constructor and re-pointed
            // to target.Id.
            target.ProductionScheduleTrackingPointsCollection.Clear();
            foreach (ProductionScheduleTrackingPoint trackingPoint in source.ProductionScheduleTrackingPointsCollection)
            {
                ProductionScheduleTrackingPoint clone = new ProductionScheduleTrackingPoint(trackingPoint);
                clone.FacilityId = target.Id;
                target.ProductionScheduleTrackingPointsCollection.Add(clone);
            }

            target.FacilityProductsCollection.Clear();
            // Reads source.FacilityProducts but clears and fills the target's
            // FacilityProductsCollection, so the target ends up with exactly the source's
            // products, each one cloned.
            foreach (FacilityProduct facilityProduct in source.FacilityProducts)
            {
                FacilityProduct clone = new FacilityProduct(facilityProduct);
                clone.FacilityId = target.Id;
                target.FacilityProductsCollection.Add(clone);
            }

            // Tracking point links are not cloned; only their IsActive flag is carried over. First
            // throws when the target has no link with the same definition Id, so the target needs
            // a link for every definition on the source, such as those
            // CreateTrackingPointFacilities makes.
            foreach (TrackingPointFacility trackingPointFacility in source.TrackingPointFacilitiesCollection)
            {
                TrackingPointFacility result = target.TrackingPointFacilitiesCollection.First(t =>
                    t.TrackingPointDefinitionId == trackingPointFacility.TrackingPointDefinitionId);
                result.IsActive = trackingPointFacility.IsActive;
            }

            // User-defined fields are merged by UserDefinedFieldId. A matching target field only
            // takes the source's IsActiveForFacility flag, a missing one is cloned for the target,
            // and fields found only on the target stay.
            foreach (ConfigureUserDefinedField udf in source.UserDefinedFieldCollection)
            {
                ConfigureUserDefinedField sameUdfInTarget =
                    target.UserDefinedFieldCollection.FirstOrDefault(u => u.UserDefinedFieldId == udf.UserDefinedFieldId);
                if (sameUdfInTarget != null)
                {
                    sameUdfInTarget.IsActiveForFacility = udf.IsActiveForFacility;
                }
                else
                {
                    sameUdfInTarget = new ConfigureUserDefinedField(udf);
                    sameUdfInTarget.FacilityId = target.Id;
                    target.UserDefinedFieldCollection.Add(sameUdfInTarget);
                }
            }

            // Pricing settings are replaced, which is the same clear-and-clone pattern used for
            // tracking points and products.
            target.PricingSettingCollection.Clear();
            foreach (PricingSetting pricingSetting in source.PricingSettingCollection)
            {
                PricingSetting clone = new PricingSetting(pricingSetting);
                clone.FacilityId = target.Id;
                target.PricingSettingCollection.Add(clone);
            }

            // Cutting schemes are appended without clearing. Any schemes the target already has
            // stay, and copying onto the same target twice adds each source scheme twice.
            foreach (CuttingScheme cuttingScheme in source.CuttingSchemes)
            {
                CuttingScheme clone = new CuttingScheme(cuttingScheme);
                clone.FacilitiesId = target.Id;
                target.CuttingSchemesCollection.Add(clone);
            }

            // Services are merged by ServicesId. The lookup uses target.FacilityServices, while
            // new clones go into target.FacilityServiceCollection, and matched services only take
            // the source's IsActive flag.
            foreach (FacilityService service in source.FacilityServiceCollection)
            {
                FacilityService sameServiceInTarget =
                    target.FacilityServices.FirstOrDefault(x => x.ServicesId == service.ServicesId);
                if (sameServiceInTarget != null)
                {
                    sameServiceInTarget.IsActive = service.IsActive;
                }
                else
                {
                    sameServiceInTarget = new FacilityService(service);
                    sameServiceInTarget.FacilitiesId = target.Id;
                    target.FacilityServiceCollection.Add(sameServiceInTarget);
                }
            }

            // Delivery-cost-to-area entries are appended as clones, like cutting schemes, and the
            // target's own entries are not cleared.
            foreach (DeliveryCostToArea deliveryCostToArea in source.DeliveryCostToAreaCollection)
            {
                DeliveryCostToArea clone = new DeliveryCostToArea(deliveryCostToArea);
                clone.FacilityId = target.Id;
                target.DeliveryCostToAreaCollection.Add(clone);
            }

            // Each block is copied only when its flag is set. Without a flag, the target keeps the
            // values it already had for that block.
            if (sameCompanyBlock)
            {
                CopyCompanyBlockValues(target, source);
            }

            if (sameCostingBlock)
            {
                CopyCostingBlockValues(target, source);
            }
        }

        /// <summary>
        /// Copies selected properties from the source facility to the target facility. These properties have relations which require the target facility be
        /// in the databse before to assigning to the target.
        /// </summary>
        public void CopyPostSaveFacilityProperties(Facility target, Facility source, bool sameCostingBlock)
        {
            // Each scheme link of the source becomes a new FacilityScheme for the target, with the
            // same scheme Id and default flag, and is inserted at once. This is why the target
            // must already be saved.
            foreach (FacilityScheme scheme in _fsmbc.GetAllItems(typeof(Facility), source.Id) as
                IEnumerable<FacilityScheme>)
            {
                FacilityScheme newScheme = new FacilityScheme(target.Id, scheme.MgmtSchemesId, scheme.IsDefault);
                _commonService.Insert(newScheme);
            }

            //Copy matrices with values.
            foreach (Matrix matrix in MatricesService.GetClonedMatrices())
            {
                // Only matrices for which the source has a facility matrix are copied; a null
                // result skips that matrix.
                FacilityMatrix sourceFacilityMatrix = MatricesService.GetFacilityMatrix(matrix, source);
                if (sourceFacilityMatrix != null)
                {
                    // A fresh matrix is generated for the target, then each of its cells takes the
                    // value of the source cell with the same row, layer and column Ids. First
                    // throws if the source matrix lacks any such cell.
                    FacilityMatrix targetFacilityMatrix = MatricesService.GenerateNewFacilityMatrix(target, matrix);
                    foreach (CellValue newValue in targetFacilityMatrix.CellValues)
                    {
                        newValue.Value = sourceFacilityMatrix.CellValues.First(cv =>
                            cv.RowValueId == newValue.RowValueId && cv.LayerValueId == newValue.LayerValueId &&
                            cv.ColumnValueId == newValue.ColumnValueId).Value;
                    }

                    // The matrix is inserted only after every cell value has been filled in.
                    _commonService.Insert(targetFacilityMatrix);
                }
            }

            //This ensures that we don't hit a context cache when requesting this calendar
            (_cmbc.GetAllItems(null, Guid.Empty) as List<Calendar>).ForEach(c =>
                ManagerBCHelper.FlushObjectFromCache(c, EntityCacheFactory.Instance.GetCache<Calendar>()));

            // Fetches the calendars again after the flush above, so that their
            // FacilityCalendarsCollection reflects stored data rather than a cached copy.
            foreach (Calendar calendar in _cmbc.GetAllItems(null, Guid.Empty) as List<Calendar>)
            {
                // Only the first active link from this calendar to the source facility is used;
                // inactive links are not copied.
                FacilityCalendar facilityCalendar = calendar.FacilityCalendarsCollection.FirstOrDefault(fc =>
                    fc.FacilitiesId == source.Id && fc.IsActive);

                if (facilityCalendar != null)
                {
                    // Works on a clone of the calendar. The clone receives a copy of the facility
                    // calendar pointed at the target, and is then saved with Update.
                    Calendar calendarWithFacility = calendar.Clone() as Calendar;
                    FacilityCalendar facilityCalendarClone = new FacilityCalendar(facilityCalendar);
                    WorkStation dummyWorkStation = ManagerBCMapper.Instance.GetManagerBC<WorkStationManagerBC, WorkStation>()
                        .GetSystemDefinedDummyWorkStation();
                    // The system-defined dummy work station is added only when the copied link
                    // lacks it, so it appears once in the collection.
                    if (!facilityCalendarClone.WorkStationCollection.Contains(dummyWorkStation))
                    {
                        facilityCalendarClone.WorkStationCollection.Add(dummyWorkStation);
                    }
                    facilityCalendarClone.FacilitiesId = target.Id;
                    calendarWithFacility.FacilityCalendarsCollection.Add(facilityCalendarClone);
                    _commonService.Update(calendarWithFacility);
                }
            }

            // Each facility configuration of the source is cloned, pointed at the target, and
            // inserted individually.
            foreach (FacilityConfiguration facilityConfiguration in _fcmbc.GetFacilityConfigurationsByFacilityId(source.Id))
            {
                FacilityConfiguration clone = new FacilityConfiguration(facilityConfiguration);
                clone.FacilitiesId = target.Id;
                _commonService.Insert(clone);
            }

            // The costing-block trigger configurations are copied only when the costing block is
            // shared, in line with the flag in CopyFacility.
            if (sameCostingBlock)
            {
                CopyPostSaveCostingBlockValues(target, source);
            }

            // ToList takes a snapshot of the source's scheduled events before any insert. OfType
            // skips any item that is not a ScheduledEvent.
            foreach (ScheduledEvent scheduledEvent in ((IEnumerable)_sembc.GetAllItems(typeof(Facility), source.Id)).OfType<ScheduledEvent>()
                .ToList())
            {
                ScheduledEvent cloned = new ScheduledEvent(scheduledEvent);
                cloned.FacilitiesId = target.Id;
                _commonService.Insert(cloned);
                // Runs after Insert, because it reads the clone's DatabaseId. The .Value call
                // throws if the insert left DatabaseId null.
                if (cloned.ActionConfiguration != null)
                {
                    cloned.ActionConfiguration.TriggerConfigurationDatabaseId = cloned.DatabaseId.Value;
                }
            }

            // Reads the job name settings stored for the source facility and saves them under the
            // target's Id.
            JobNameConfigurationSettingsManager.SaveSettings(JobNameConfigurationSettingsManager.GetSettings(source.Id),
                target.Id);
        }

        /// <summary>
        /// Copies the sales delivery area, markup, tax and discount groups as Id-and-object pairs.
        /// It runs only when CopyFacility is asked for the company block.
        /// </summary>
        private void CopyCompanyBlockValues(Facility target, Facility source)
        {
            target.SalesDeliveryArea = source.SalesDeliveryArea;
            target.SalesDeliveryAreaId = source.SalesDeliveryAreaId;
            target.MarkUpRateGroup = source.MarkUpRateGroup;
            target.MarkUpRateGroupId = source.MarkUpRateGroupId;
            target.TaxId = source.TaxId;
            target.TaxRateGroup = source.TaxRateGroup;
            target.TaxRateGroupId = source.TaxRateGroupId;
            target.DiscountRateGroup = source.DiscountRateGroup;
            target.DiscountRateGroupId = source.DiscountRateGroupId;
        }

        /// <summary>
        /// Copies costing data when CopyFacility is asked for the costing block. Item lists, labor
        /// cost schemes, material cost categories, rate types and work stations are all appended to
        /// the target's collections; the labor cost scheme links are the exception, since that list
        /// is cleared first.
        /// </summary>
        private void CopyCostingBlockValues(Facility target, Facility source)
        {
            target.QuantityRoundingWastageSchemeId = source.QuantityRoundingWastageSchemeId;

            foreach (FacilityItemList sourceList in source.FacilityItemListCollection)
            {
                // Builds each item list from scratch rather than with a copy constructor: only
                // Name and IsActive are copied, and FacilityId is set to the target.
                FacilityItemList newList = new FacilityItemList
                {
                    Name = sourceList.Name,
                    IsActive = sourceList.IsActive,
                    FacilityId = target.Id
                };

                foreach (FacilityItemListItem item in sourceList.Items)
                {
                    FacilityItemListItem itemClone = new FacilityItemListItem(item);
                    // Each cloned item is pointed at newList.Id as it stands right after the list
                    // is constructed.
                    itemClone.FacilityItemListId = newList.Id;
                    newList.ItemsCollection.Add(itemClone);
                }

                target.FacilityItemListCollection.Add(newList);
            }

            // Labor cost scheme links are rebuilt from each source scheme Id against the target
            // entity, keeping the source's default flag.
            target.LaborCostSchemeFacilityCollection.Clear();
            foreach (LaborCostSchemeFacility facility in source.LaborCostSchemeFacilityCollection)
            {
                LaborCostSchemeFacility laborCostSchemeClone =
                    new LaborCostSchemeFacility(facility.LaborCostSchemeId, target);
                laborCostSchemeClone.IsDefault = facility.IsDefault;
                target.LaborCostSchemeFacilityCollection.Add(laborCostSchemeClone);
            }

            foreach (MaterialCostCategoryFacility materialCategory in source.MaterialCostCategoryFacilityCollection)
            {
                // A new link is built from the target Id plus the source's category Id, default
                // flag and effective date, rather than from a copy constructor.
                MaterialCostCategoryFacility materialCostCategoryFacilityClone = new MaterialCostCategoryFacility(
                    target.Id, materialCategory.MaterialCostCategoriesId,
                    materialCategory.IsDefault, materialCategory.MaterialCostEffectiveDate);
                target.MaterialCostCategoryFacilityCollection.Add(materialCostCategoryFacilityClone);
            }

            // The material rate types, material category rate types, product category rate types
            // and work stations below all follow the same pattern: each is cloned and re-pointed
            // to target.Id.
            foreach (FacilityMaterial materialRateType in source.FacilityMaterialRateTypes)
            {
                FacilityMaterial clone = new FacilityMaterial(materialRateType);
                clone.FacilitiesId = target.Id;
                target.FacilityMaterialRateTypes.Add(clone);
            }

            foreach (FacilityMaterialCategory materialCategoryRateType in source.FacilityMaterialCategoryRateTypes)
            {
                FacilityMaterialCategory clone = new FacilityMaterialCategory(materialCategoryRateType);
                clone.FacilitiesId = target.Id;
                target.FacilityMaterialCategoryRateTypes.Add(clone);
            }

            foreach (ProductCategoryType productCategoryRateType in source.FacilityProductCategoryRateTypes)
            {
                ProductCategoryType clone = new ProductCategoryType(productCategoryRateType);
                clone.FacilitiesId = target.Id;
                target.FacilityProductCategoryRateTypes.Add(clone);
            }

            foreach (FacilityWorkStation facilityWorkStation in source.FacilityWorkStations)
            {
                FacilityWorkStation clone = new FacilityWorkStation(facilityWorkStation);
                clone.FacilityID = target.Id;
                target.FacilityWorkStations.Add(clone);
            }
        }

        /// <summary>
        /// This copies the trigger configurations returned by GetAllItems(null, Guid.Empty) that
        /// belong to the source facility. Each clone is inserted, post-processed, then
        /// updated. The post-save step needs the inserted row, and the update persists whatever
        /// that step changed.
        /// </summary>
        private void CopyPostSaveCostingBlockValues(Facility target, Facility source)
        {
            // ToList takes a snapshot of the matching configurations before the first insert, so
            // the loop does not enumerate a result that Insert may change.
            foreach (TriggerConfiguration trigger in ((IEnumerable)_tcmbc.GetAllItems(null, Guid.Empty))
                .OfType<TriggerConfiguration>().Where(t => t.FacilitiesId == source.Id).ToList())
            {
                TriggerConfiguration clone = new TriggerConfiguration(trigger);
                clone.FacilitiesId = target.Id;
                _commonService.Insert(clone);
                // The post-save step receives the clone after its insert, the value true and a
                // new, empty TriggerConfiguration.
                _tcmbc.TriggerConfigurationPostSave(clone, true, new TriggerConfiguration());
                _commonService.Update(clone);
            }
        }
    }
}
