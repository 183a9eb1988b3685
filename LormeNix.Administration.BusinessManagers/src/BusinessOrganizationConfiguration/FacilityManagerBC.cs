using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration
{
    /// <summary>
    /// The manager controller of facilities.
    /// </summary>
    public class FacilityManagerBC : RootEntityManagerBC<Facility, FacilityManagerBC>, IFacilityManagerBC
    {
        /// <summary>
        /// Fills the list with the facilities of the business, read from the database; with their
        /// dependent entities where asked. Gives the list back.
        /// </summary>
        public List<Facility> GetAllFacilities(Business business, List<Facility> facilities, bool includeDependentEntities)
        {
            facilities.AddRange(GetAllItems(typeof(Business), business.Id).Cast<Facility>()
                .Select(facility => includeDependentEntities ? Get(facility.Id, true) : facility));
            return facilities;
        }

        /// <summary>
        /// Every facility, read from the database.
        /// </summary>
        public IEnumerable<Facility> GetAllFacilities()
        {
            return GetAllItems().Cast<Facility>().ToList();
        }

        /// <summary>
        /// Whether the business runs a single active facility.
        /// </summary>
        public bool HasSingleFacility()
        {
            return GetActiveFacilities(false).Count == 1;
        }

        protected override bool Realize(Facility entity)
        {
            return true;
        }

        /// <summary>
        /// The logged-in user's home facility, read from the database; null where he has none.
        /// </summary>
        public Facility GetHomeFacility()
        {
            Guid homeFacilityId = CommonApplicationModel.HomeFacilityId;
            return homeFacilityId == Guid.Empty ? null : Get(homeFacilityId);
        }

        /// <summary>
        /// The active facilities, read from the database; with their dependent entities where asked.
        /// </summary>
        public List<Facility> GetActiveFacilities(bool includeDependentEntities)
        {
            return GetAllItems().Cast<Facility>()
                .Where(facility => facility.Active == ActiveStatus.Active)
                .Select(facility => includeDependentEntities ? Get(facility.Id, true) : facility)
                .ToList();
        }

        /// <summary>
        /// The facility with its children loaded.
        /// </summary>
        public Facility FullyRealizeFacility(Facility facility)
        {
            return facility == null ? null : Get(facility.Id, true);
        }
    }
}
