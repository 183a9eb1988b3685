using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Administration.ConfigurationBlocks.Elements;
using LormeNix.Common;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Common.SyncService;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.MaterialsLaborCostingConfiguration
{
    /// <summary>
    /// The manager controller of the links between labor cost schemes and facilities.
    /// </summary>
    public class LaborCostSchemeFacilityManagerBC : ChildEntityManagerBC<LaborCostSchemeFacility, LaborCostSchemeFacilityManagerBC>
    {
        protected override bool Realize(LaborCostSchemeFacility entity)
        {
            return true;
        }

        /// <summary>
        /// Links the scheme to the facility, unless the facility already has that scheme.
        /// </summary>
        public void AddLaborCostSchemeFacility(Facility facility, LaborCostSchemeFacility laborCostSchemeFacility)
        {
            var links = facility.LaborCostSchemeFacilityCollection;
            if (!links.Any(link => link.LaborCostSchemeId == laborCostSchemeFacility.LaborCostSchemeId))
            {
                links.Add(laborCostSchemeFacility);
            }
        }

        /// <summary>
        /// Unlinks the scheme from the facility.
        /// </summary>
        public void RemoveLaborCostSchemeFacility(Facility facility, LaborCostSchemeFacility laborCostSchemeFacility)
        {
            var links = facility.LaborCostSchemeFacilityCollection;
            foreach (LaborCostSchemeFacility link in links.Where(link => link.Id == laborCostSchemeFacility.Id).ToList())
            {
                links.Remove(link);
            }
        }

        /// <summary>
        /// Reads the facility's scheme links again (after its costing block changed).
        /// </summary>
        public void RefreshLaborCostSchemeFacilities(Facility facility, IAdminSyncManager syncManager)
        {
            syncManager.AdminRefreshEntityEx(facility, true, new[] { typeof(Facility), typeof(LaborCostSchemeFacility) }, null);
        }

        /// <summary>
        /// The facilities that the scheme's block reaches and that have no costing block of their own
        /// between (the scheme's organization and those below it), less those already linked to the
        /// scheme.
        /// </summary>
        public static IList<IOrganization> GetFacilitiesWithoutCostingAndPricingBlock(LaborCostScheme scheme)
        {
            var facilities = new List<IOrganization>();
            IOrganization owner = scheme.ConfigurationBlock?.Organization;
            if (owner != null)
            {
                Collect(owner, scheme, facilities);
            }
            return facilities;
        }

        private static void Collect(IOrganization organization, LaborCostScheme scheme, List<IOrganization> facilities)
        {
            if (organization.IsFacility && !scheme.LaborCostSchemeFacilities.Any(link => link.FacilityId == organization.Id))
            {
                facilities.Add(organization);
            }
            foreach (IOrganization child in organization.ChildOrganizations ?? new List<IOrganization>())
            {
                if (ConfigurationBlockManagerBC.GetInOrganizationByType<LaborCostSchemeConfigurationBlockElement>(child) == null)
                {
                    Collect(child, scheme, facilities);
                }
            }
        }
    }
}
