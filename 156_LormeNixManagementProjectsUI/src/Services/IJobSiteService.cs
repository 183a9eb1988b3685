/*
 * Exposes one project's job site data to the UI: an info record, its postal address, observable
 * lists of sales delivery areas and sites, and a HasChanged event.
 */
namespace LormeNix.Management.Projects.UI.Services
{
    using LormeNix.Foundation.Utilities.Collections;
    using LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo;
    using System;

    public interface IJobSiteService : IBaseProjectService
    {
        event EventHandler HasChanged;

        JobSiteInfoModel JobSiteInfo { get; }

        PostalAddressModel PostalAddress { get; }

        EnhancedObservableCollection<SalesDeliveryAreaModel> SalesDeliveryAreas { get; }

        EnhancedObservableCollection<SiteModel> Sites { get; }
    }
}
