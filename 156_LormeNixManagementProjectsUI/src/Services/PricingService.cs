/*
 * Prepares a structure for pricing when the selected object is a structure. Each reload re-reads
 * it in a fresh unit of work, upgrades its pricing data when the version is not V005, and fills in
 * the tax group's rate percent. It then builds a pricing engine and a delivery cost calculator off
 * the calling thread before raising ServiceReloaded. Most public queries require a prior reload
 * and throw otherwise. BuildPricingContext turns the structure's items and service items into
 * pricing detail contexts, and Save recomputes the structure's total price before committing.
 */
namespace LormeNix.Management.Projects.UI.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
    using LormeNix.Administration.BusinessEntities.SystemConfiguration;
    using LormeNix.Administration.BusinessEntities.SystemConfiguration.CompanyProfileConfiguration;
    using LormeNix.Administration.BusinessEntities.TrackingPoints;
    using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
    using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
    using LormeNix.Infrastructure.AuditTracking;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Management.Projects.EntityFramework.DataAccess;
    using LormeNix.Management.Projects.EntityFramework.DataAccess.Pricing;
    using LormeNix.Management.Projects.EntityFramework.Models;
    using LormeNix.Management.Projects.EntityFramework.Models.Facility;
    using LormeNix.Management.Projects.EntityFramework.Models.Items;
    using LormeNix.Management.Projects.EntityFramework.Models.Pricing;
    using LormeNix.Management.Projects.UI.Services.Pricing;
    using LormeNix.Management.Projects.UI.Services.Pricing.PricingDetailContextBuilders;
    using LormeNix.Management.Projects.UI.Shell.PricingDetails;
    using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
    using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.ProjectManagement.BusinessEntities.ProjectManagementConfiguration;
    using LormeNix.ProjectManagement.BusinessManagers.Financials;
    using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
    using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
    using LormeNix.Projects.UI.Services;

    public class PricingService : SavableProjectService, IPricingService
    {
        // Dependencies
        private readonly IUnitOfWorkFactory _unitOfWorkFactory;
        /// <summary>
        /// Used once per load to fill in RatePercent on the order transaction's tax rate group.
        /// </summary>
        private readonly ITaxRatePercentCalculator _taxRatePercentCalculator;
        private readonly IPricingContextDirector _pricingContextDirector;
        private readonly IOrderTransactionManagerBC _orderTransactionManagerBC;
        /// <summary>
        /// Supplies the OrderTransaction cache, from which the upgraded order transaction is
        /// removed so the cache no longer holds the pre-upgrade entry.
        /// </summary>
        private readonly IEntityCacheFactory _cacheFactory;
        private readonly ISystemInfoManagerBCWrapper _systemInfoManagerBC;
        private readonly IDeliveryCostCalculatorFactory _deliveryCostCalculatorFactory;
        private readonly IPricingEngineFactory _pricingEngineFactory;

        // Internal State
        private IDeliveryCostCalculator _deliveryCostCalculator;
        /// <summary>
        /// Disposed and replaced on every reload, and again during a pricing upgrade. It stays null
        /// until the first reload, which ValidateServiceInitialized checks.
        /// </summary>
        private PricingUnitOfWork _unitOfWork;

        public PricingService(
            ISaveAndLoadService saveAndLoadService,
            IUnitOfWorkFactory unitOfWorkFactory,
            ITaxRatePercentCalculator taxRatePercentCalculator,
            IPricingContextDirector pricingContextDirector,
            IOrderTransactionManagerBC orderTransactionManagerBC,
            IEntityCacheFactory cacheFactory,
            ISystemInfoManagerBCWrapper systemInfoManagerBC,
            IDeliveryCostCalculatorFactory deliveryCostCalculatorFactory,
            IPricingEngineFactory pricingEngineFactory) :
            base(saveAndLoadService)
        {
            _unitOfWorkFactory = unitOfWorkFactory;
            _taxRatePercentCalculator = taxRatePercentCalculator;
            _pricingContextDirector = pricingContextDirector;
            _orderTransactionManagerBC = orderTransactionManagerBC;
            _cacheFactory = cacheFactory;
            _systemInfoManagerBC = systemInfoManagerBC;
            _deliveryCostCalculatorFactory = deliveryCostCalculatorFactory;
            _pricingEngineFactory = pricingEngineFactory;
        }

        /// <inheritdoc />
        public IPricingEngine PricingEngine { get; private set; }

        /// <inheritdoc />
        public StructureModel Structure { get; private set; }

        /// <inheritdoc />
        public event EventHandler HasChanged;
        /// <summary>
        /// Raised only after a structure reload has finished creating the engine and calculator. It
        /// is not raised for other object types.
        /// </summary>
        public event EventHandler ServiceReloaded;

        public void RaiseHasChanges()
        {
            HasChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <inheritdoc />
        public IEnumerable<PricingDetailContext> BuildPricingContext()
        {
            var pricingContextModels = new List<PricingDetailContext>();

            // Returns an empty list rather than null while no structure or engine is loaded.
            if (Structure == null || PricingEngine == null)
            {
                return pricingContextModels;
            }

            // Items come first and service items second, and the director may return several
            // contexts per item. The result follows this order.
            foreach (ItemModel structureItem in Structure.GetItems())
            {
                pricingContextModels.AddRange(
                   _pricingContextDirector.GetPricingContextModels(PricingEngine, Structure, structureItem));
            }

            foreach (var serviceItem in Structure.GetAllServiceItems())
            {
                pricingContextModels.AddRange(
                   _pricingContextDirector.GetPricingContextModels(PricingEngine, Structure, serviceItem));
            }

            return pricingContextModels;
        }

        /// <inheritdoc />
        public SettingsModel GetViewSettings(Guid viewId, Guid ownerId)
        {
            ValidateServiceInitialized();

            // If no settings exist for the view and owner pair, a new record is inserted and saved
            // immediately, so the first request writes to the database.
            return _unitOfWork.Repository.GetSettingsModel(viewId, ownerId) ?? CreateNewViewSettings(viewId, ownerId);
        }

        /// <inheritdoc />
        public IEnumerable<LaborCostSchemeModel> GetLaborCostSchemes()
        {
            ValidateServiceInitialized();

            return _unitOfWork.Repository.GetLaborCostSchemes();
        }

        /// <inheritdoc />
        public IEnumerable<MaterialCostCategoryModel> GetMaterialCostSchemesByFacilityReferenceContainer(IFacilityReferenceContainer container)
        {
            ValidateServiceInitialized();

            // Material cost categories are keyed by the manufacturing facility's FacilitiesId.
            return _unitOfWork.Repository.GetMaterialCostCategoryByFacilityId(container.ManufacturingFacility.FacilitiesId);
        }

        /// <inheritdoc />
        public IEnumerable<DeliveryCostMethod> GetValidDeliveryCostMethods()
        {
            ValidateServiceInitialized();

            // Checks every defined DeliveryCostMethod against the calculator and returns the
            // accepted ones as a list.
            return Enum.GetValues(typeof(DeliveryCostMethod)).OfType<DeliveryCostMethod>().Where(x => _deliveryCostCalculator.IsValidDeliveryCostMethod(x)).ToList();
        }

        /// <inheritdoc />
        public IEnumerable<DistributionLevel> GetValidDistributionLevels()
        {
            ValidateServiceInitialized();

            // This result is a deferred query, so the filter runs against whichever calculator is
            // assigned when the caller enumerates it.
            return Enum.GetValues(typeof(DistributionLevel)).OfType<DistributionLevel>().Where(x => _deliveryCostCalculator.IsValidDistributionLevel(x));
        }

        /// <inheritdoc />
        public bool IsTaxOnDelivery(Guid profileId)
        {
            ValidateServiceInitialized();

            var companyProfileModel = _unitOfWork.Repository.GetCompanyProfileById(profileId);

            // The answer is read from the block details of the company profile found by profileId.
            var companyProfileBlockDetails = companyProfileModel.CompanyProfileBlock.BlockDetails;

            return companyProfileBlockDetails.HasTaxOnDelivery;
        }

        /// <inheritdoc />
        public void DeleteStructureDeliveryCalculation(StructureModel structure)
        {
            ValidateServiceInitialized();

            _unitOfWork.Repository.DeleteStructureDeliveryCalculations(structure);
        }

        /// <inheritdoc />
        protected override async Task ReloadService(Guid? id, long? databaseId, BusinessObjectType? type)
        {
            // The old unit of work is disposed before a new one is created, as in every reload.
            _unitOfWork?.Dispose();
            _unitOfWork = _unitOfWorkFactory.Create<PricingUnitOfWork>();

            // Requires databaseId rather than id, together with the Structure type. Otherwise only
            // the unit of work is replaced, and Structure and PricingEngine keep their previous
            // values.
            if (databaseId.HasValue && type.HasValue && type == BusinessObjectType.Structure)
            {
                // The structure is resolved on the calling thread. Only engine and calculator
                // creation runs inside Task.Run, and ServiceReloaded fires after both are
                // assigned.
                Structure = ResolveStructure(databaseId.Value);

                await Task.Run(() =>
                {
                    PricingEngine = _pricingEngineFactory.CreatePricingEngine(Structure.OrderTransaction);
                    _deliveryCostCalculator = _deliveryCostCalculatorFactory.Create(Structure.OrderTransaction);
                });

                RaiseServiceReloadedEvent();
            }
        }

        /// <summary>
        /// Virtual so a derived class can change how the reload notification is raised.
        /// </summary>
        protected virtual void RaiseServiceReloadedEvent()
        {
            ServiceReloaded?.Invoke(this, EventArgs.Empty);
        }

        /// <inheritdoc />
        protected override void Save()
        {
            // Saving needs a loaded structure that has an order transaction.
            if (_unitOfWork != null && Structure != null && Structure.OrderTransaction != null)
            {
                // A fresh pricing engine is built on a clone of the order transaction, and the
                // total price it yields is written onto Structure before SaveChanges, so it is
                // committed with the other changes.
                OrderTransaction otClone = _orderTransactionManagerBC.Get(Structure.OrderTransaction.Id, Structure.OrderTransaction.DatabaseId).Clone() as OrderTransaction;

                IPricingEngine pricingEngine = _pricingEngineFactory.CreatePricingEngine(otClone);
                Structure.TotalPrice = _orderTransactionManagerBC.GetTotalPriceForStructure(pricingEngine, otClone, Structure);

                _unitOfWork.SaveChanges();
            }
        }

        /// <summary>
        /// Gathers the requested structure and performs any pricing upgrades and data transformations required. 
        /// </summary>
        /// <param name="structureDbId">The Management database identifier of the structure.</param>
        /// <returns>The fully initialized <see cref="StructureModel"/> for use.</returns>
        private StructureModel ResolveStructure(long structureDbId)
        {
            // Gather the persisted model so we can determine if we need to update pricing info.
            StructureModel structure = _unitOfWork.Repository.GetPriceableStructure(structureDbId);

            // Any version other than V005 triggers the upgrade, which returns a newly read
            // structure.
            if (structure.Pricing.Version != PricingVersion.V005)
            {
                structure = UpgradePricingVersion(structure);
            }

            // Tax data is filled after a possible upgrade, so it lands on the model that is
            // actually returned.
            FillCalculatedTaxData(structure.OrderTransaction.TaxRateGroup);

            return structure;
        }

        /// <summary>
        /// Wires up the tax group so it doesn't have to be recalculated every time data is retrieved. Some what hacky, but it will be constant.
        /// </summary>
        /// <param name="taxRateGroup">The tax group whose rate percent is being updated.</param>
        private void FillCalculatedTaxData(ITaxRateGroup taxRateGroup)
        {
            if (taxRateGroup != null)
            {
                // A null group is skipped. Otherwise RatePercent is computed once here instead of
                // on every read.
                taxRateGroup.RatePercent = _taxRatePercentCalculator.CalculateRatePercentForTaxRateGroup(taxRateGroup);
            }
        }

        /// <summary>
        /// Performs the pricing update that brings the structure up to V005. As currently defined, this will only update an <see cref="ItemModel"/>.
        /// </summary>
        /// <param name="structure">The persisted model of the completed structure that is to be inspected, and updated if neccessary before being returned.</param>
        /// <returns>The <see cref="StructureModel"/> representation of the updated structure.</returns>
        private StructureModel UpgradePricingVersion(StructureModel structure)
        {
            // The clone is passed to the pricing engine factory and then written back through
            // Update, and its cache entry is removed by id.
            OrderTransaction otClone = _orderTransactionManagerBC.Get(structure.OrderTransaction.Id, structure.OrderTransaction.DatabaseId).Clone() as OrderTransaction;

            IPricingEngine pricingEngine = _pricingEngineFactory.CreatePricingEngine(otClone);

            _orderTransactionManagerBC.Update(otClone);
            _cacheFactory.GetCache<OrderTransaction>().Remove(otClone.Id);

            // The unit of work created in ReloadService is disposed and replaced, so all later
            // calls use this new instance.
            _unitOfWork?.Dispose();

            _unitOfWork = _unitOfWorkFactory.Create<PricingUnitOfWork>();

            // The structure is re-read by database id, so the returned model reflects the database
            // after the update.
            return _unitOfWork.Repository.GetPriceableStructure(structure.DatabaseId);
        }

        private SettingsModel CreateNewViewSettings(Guid viewId, Guid ownerId)
        {
            // A default record owned by a structure, with empty binary and XML data and data type
            // byte 1. DataVersion is the system database version as text, or null when none is
            // returned.
            var newSettings = new SettingsModel
            {
                Id = viewId,
                OwnerId = ownerId,
                OwnerTypeByte = (byte)BusinessObjectType.Structure,
                DataVersion = _systemInfoManagerBC.GetSystemDatabaseVersion()?.ToString(),
                SettingBinaryData = new byte[] { },
                SettingDataTypeByte = 1,
                SettingType = string.Empty,
                SettingXmlData = string.Empty
            };

            // Inserted and saved at once rather than left for Save.
            _unitOfWork?.Repository.InsertSetting(newSettings);
            _unitOfWork?.SaveChanges();

            return newSettings;
        }

        private void ValidateServiceInitialized()
        {
            // Throws NullReferenceException with a message when no reload has created a unit of
            // work yet.
            if (_unitOfWork == null)
            {
                throw new NullReferenceException("Pricing Service has not been initialized");
            }
        }
    }
}
