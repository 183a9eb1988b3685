using System;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;
using Unity;

namespace LormeNix.Management.Integration.Costing
{
    /// <summary>
    /// What the management costing API prices a component item under, from a facility id and a
    /// labor cost scheme id: the facility, the scheme (the facility's default scheme where no id is
    /// given), the item's material cost category (the facility's default category where the item
    /// has none), and the pricing engine that the application's container makes through its
    /// pricing engine factory (no transaction: the item is costed on its own). Facility or scheme
    /// null means the item can't be costed.
    /// </summary>
    public class FacilityIdCostCalculationDataProvider : ICostCalculationDataProvider
    {
        private IPricingEngine _pricingEngine;

        public FacilityIdCostCalculationDataProvider(ComponentItem item, Guid facilityId, Guid laborCostSchemeId)
        {
            Item = item;
            Facility = facilityId == Guid.Empty
                ? null
                : ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>().Get(facilityId);

            var laborCostSchemeManager = ManagerBCMapper.Instance.GetManagerBC<LaborCostSchemeManagerBC, LaborCostScheme>();
            if (laborCostSchemeId != Guid.Empty)
            {
                LaborCostScheme = laborCostSchemeManager.Get(laborCostSchemeId);
            }
            else if (Facility != null)
            {
                laborCostSchemeManager.GetCostSchemesByFacility(Facility, out LaborCostScheme defaultScheme);
                LaborCostScheme = defaultScheme;
            }

            Guid? materialCostCategoryId = item?.MaterialCostCategoryId;
            if (!materialCostCategoryId.HasValue && Facility != null)
            {
                MaterialCostCategoryFacility defaultCategory = Facility.MaterialCostCategoryFacilityCollection?.FirstOrDefault(link => link.IsDefault);
                materialCostCategoryId = defaultCategory?.MaterialCostCategoriesId;
            }

            MaterialCostCategory = materialCostCategoryId.HasValue
                ? new MaterialCostsApi().GetMaterialCostCategory(materialCostCategoryId.Value)
                : null;
        }

        public ComponentItem Item { get; }

        public Facility Facility { get; }

        public LaborCostScheme LaborCostScheme { get; }

        public IMaterialCostCategoryModel MaterialCostCategory { get; }

        /// <summary>
        /// The pricing engine of the application's container's pricing engine factory, made on
        /// first use.
        /// </summary>
        public IPricingEngine PricingEngine
        {
            get
            {
                if (_pricingEngine == null)
                {
                    _pricingEngine = ApplicationModel.UnityContainer.Resolve<IPricingEngineFactory>().CreatePricingEngine(null);
                }

                return _pricingEngine;
            }
        }
    }
}
