using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;

namespace LormeNix.Administration.BusinessManagers.SystemConfiguration
{
    /// <summary>
    /// The transaction statuses the current user may give an order transaction at a facility, as
    /// the projects screens (part 182) list them.
    /// </summary>
    public partial class TransactionStatusManagerBC
    {
        /// <summary>
        /// The statuses, each secured one (its status marked secure) whose dynamic permission (its
        /// status block detail's, as the tract release screens read it) does not give the current
        /// user Modify at the facility marked inactive, so that the lists offering active statuses
        /// leave it out.
        /// </summary>
        public IEnumerable<TransactionStatusIdValuePair> GetSecureStatusPrivilegeForCurrentUser(IEnumerable<TransactionStatusIdValuePair> statuses, Guid facilityId)
        {
            if (statuses == null)
            {
                return Enumerable.Empty<TransactionStatusIdValuePair>();
            }

            List<TransactionStatusIdValuePair> result = statuses.ToList();
            foreach (TransactionStatusIdValuePair status in result.Where(s => s.IsActive))
            {
                TransactionStatus transactionStatus = Get(status.Id);
                if (transactionStatus == null || !transactionStatus.IsSecure)
                {
                    continue;
                }

                Privilege privilege = SecurityAPI.Instance.GetDynamicPermissionPrivilege(status.TransactionStatusBlockDetailId, facilityId);
                if (!privilege.HasFlag(Privilege.Update))
                {
                    status.IsActive = false;
                }
            }

            return result;
        }
    }
}
