using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;

namespace LormeNix.Management.Integration.JobCreation.DataProviders
{
    /// <summary>
    /// Defines a provider of active and accessible facilities.
    /// </summary>
    public interface IActiveAccessibleFacilityDataProvider
    {
        #region PublicMethods

        /// <summary>
        /// Returns a list of all active and accessible facilities defined at all locations.
        /// </summary>
        /// <returns>The list of facilities defined in the system.</returns>
        List<Facility> GetActiveAccessibleFacilities();

        /// <summary>
        /// Returns the correct facility for the company profile.
        /// </summary>
        /// <param name="activeAccessibleFacilities">The facilities to iterate over.</param>
        /// <param name="projectFacility">The facility selected.</param>
        /// <returns>An active and accessible facility.</returns>
        Facility GetProjectFacility(IEnumerable<Facility> activeAccessibleFacilities, Facility projectFacility);

        #endregion PublicMethods
    }
}
