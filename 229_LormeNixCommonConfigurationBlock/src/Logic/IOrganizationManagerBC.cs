using System;
using LormeNix.Common.ConfigurationBlockComponent.DataAccess;
using LormeNix.Common.ConfigurationBlockComponent.Logic.Base;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.ConfigurationBlockComponent.Logic
{
    /// <summary>
    /// Organization lookups used by the configuration block component. The overloads that take an
    /// IDataContext run the lookup in the given context, and the others use a context of the
    /// implementation's choosing. businessType is a plain int code passed through to the lookup.
    /// </summary>
    public interface IOrganizationManagerBC
    {
        /// <summary>
        /// Gets the Root Organization under which all Configuration Blocks are created
        /// </summary>
        /// <returns>Root Organization</returns>
        IOrganization GetRootOrganization();

        /// <summary>
        /// Gets the Root Organization under which all Configuration Blocks are created
        /// </summary>
        /// <param name="context">DataContext</param>
        /// <returns>Root Organization</returns>
        IOrganization GetRootOrganization(IDataContext context);

        /// <summary>
        /// Gest list of organizations
        /// </summary>
        /// <returns></returns>
        System.Collections.Generic.IEnumerable<IOrganization> GetOrganizations();

        /// <summary>
        /// Gest list of Facilities
        /// </summary>
        /// <returns></returns>
        System.Collections.Generic.IEnumerable<IOrganization> GetFacilities();

        /// <summary>
        /// Gest list of organizations
        /// </summary>
        /// <returns></returns>
        System.Collections.Generic.IEnumerable<IOrganization> GetOrganizations(IDataContext context);

        /// <summary>
        /// Determines wherther given organization is valid or not
        /// </summary>
        /// <param name="organization"></param>
        /// <returns></returns>
        bool IsValidOrganization(IOrganization organization);

        /// <summary>
        /// Gets FiscalDate of a Business By passing FacilityId
        /// </summary>
        /// <param name="facilityId"></param>
        /// <returns></returns>
        Nullable<System.DateTime> GetBusinessFiscalDateByFacilityId(System.Guid facilityId);

        /// <summary>
        /// Gets BusinessName By passing UserId and BusinessType
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="businessType"></param>
        /// <returns></returns>
        string GetBusinessNameByUserIdAndType(System.Guid userId, int businessType);

        /// <summary>
        /// Gets facility names of a Business By passing businessid and FacilityType
        /// </summary>
        /// <param name="facilityId"></param>
        /// <param name="businessType"></param>
        /// <returns></returns>
        System.Collections.Generic.IEnumerable<string> GetFacilityNamesForBusinessByFacilityIdAndType(System.Guid facilityId, int businessType);

    }
}
