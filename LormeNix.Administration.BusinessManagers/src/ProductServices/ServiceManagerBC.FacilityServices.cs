using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.ProductServices;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessManagers.ProductServices
{
    public partial class ServiceManagerBC
    {
        /// <summary>
        /// The services the facility's facility services name (active or not: the projects
        /// screens, part 182, keep the active ones of the active links themselves).
        /// </summary>
        public EntityCollection<Service> GetListServiceByFacility(Facility facility)
        {
            if (facility == null)
            {
                throw new ArgumentNullException(nameof(facility));
            }

            var serviceIds = new HashSet<Guid>(facility.FacilityServiceCollection.Select(facilityService => facilityService.ServicesId));
            return new EntityCollection<Service>(GetAllItems().Where(service => serviceIds.Contains(service.Id)));
        }
    }
}
