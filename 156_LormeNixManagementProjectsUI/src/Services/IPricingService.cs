/*
 * Supplies one structure's pricing engine plus the lookup data that pricing screens need: view
 * settings, labor and material cost schemes, valid delivery cost methods and distribution levels,
 * and tax-on-delivery flags. Callers can fire HasChanged on demand through RaiseHasChanges, and
 * ServiceReloaded is a separate event for reloads.
 */
namespace LormeNix.Management.Projects.UI.Services
{
    using LormeNix.Administration.BusinessEntities.SystemConfiguration;
    using LormeNix.Administration.BusinessEntities.TrackingPoints;
    using LormeNix.Management.Projects.EntityFramework.Models;
    using LormeNix.Management.Projects.EntityFramework.Models.Facility;
    using LormeNix.Management.Projects.EntityFramework.Models.Pricing;
    using LormeNix.Management.Projects.UI.Shell.PricingDetails;
    using LormeNix.ProjectManagement.BusinessManagers.Financials;
    using System;
    using System.Collections.Generic;

    public interface IPricingService : IBaseProjectService
    {
        event EventHandler HasChanged;

        event EventHandler ServiceReloaded;

        void RaiseHasChanges();

        IPricingEngine PricingEngine { get; }

        StructureModel Structure { get; }

        IEnumerable<PricingDetailContext> BuildPricingContext();

        /// <summary>
        /// Settings are keyed by both the view id and the owner id, so the same view can hold
        /// different settings for each owner.
        /// </summary>
        SettingsModel GetViewSettings(Guid viewId, Guid ownerId);

        IEnumerable<LaborCostSchemeModel> GetLaborCostSchemes();

        IEnumerable<DeliveryCostMethod> GetValidDeliveryCostMethods();

        IEnumerable<DistributionLevel> GetValidDistributionLevels();

        bool IsTaxOnDelivery(Guid profileId);

        void DeleteStructureDeliveryCalculation(StructureModel structure);

        IEnumerable<MaterialCostCategoryModel> GetMaterialCostSchemesByFacilityReferenceContainer(IFacilityReferenceContainer container);
    }
}
