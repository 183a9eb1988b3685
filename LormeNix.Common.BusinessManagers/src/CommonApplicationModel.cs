using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Common.BusinessManagers.ContactInformation;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.BusinessManagers
{
    /// <summary>
    /// What the management programs share about the logged-in user: his home facility and the
    /// countries stored.
    /// </summary>
    public static class CommonApplicationModel
    {
        /// <summary>
        /// The home facility of the logged-in user, read from the database; an empty id where he
        /// has none.
        /// </summary>
        public static Guid HomeFacilityId
        {
            get
            {
                var facilityId = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<Guid?, LogonBC>(
                    LogonBC.CustomFunction.FindHomeFacilityId, LogonAPI.Instance.CurrentlyLoggedInUserId);
                return facilityId ?? Guid.Empty;
            }
        }

        public static IEnumerable<Country> Countries => CountryManagerBC.GetAllCountries().Cast<Country>();
    }
}
