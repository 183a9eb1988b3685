/*
 * Turns a user's privileges from the logon layer into management-interface permission records,
 * each with a localized name. GetUserPermissions reads privileges from LogonAPI, keeps those that
 * map onto the interface Privilege enum, and looks up each one's registered permission through
 * SecurityAPI to get its resource key.
 */
using System;
using System.Collections.Generic;

using LormeNix.ManagementApp.Interfaces;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Infrastructure.Integration;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework;
using LormeNix.Infrastructure.SecurityFramework.DataTransferObjects;
using secInterfaces = LormeNix.ManagementApp.Interfaces.Security;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.BusinessModel;

namespace LormeNix.Management.Integration.Security
{
    public sealed class ManagementSecurityAPI : BaseManagementAPI, secInterfaces.IManagementSecurityAPI
    {
        public ManagementSecurityAPI()
            : base(false)
        {
        }

        public IEnumerable<secInterfaces.UserPermission> GetUserPermissions(Guid userId)
        {
            List<secInterfaces.UserPermission> retVal = new List<secInterfaces.UserPermission>();

            //In Project Management the ManagerBC is not mapped for Entity UserPermissionPrivilege, so we need to map it here
            UserPermissionPrivilegeManagerBC managerBC = ManagerBCMapper.Instance.GetManagerBC<UserPermissionPrivilegeManagerBC, Infrastructure.SecurityFramework.Entity.UserPermissionPrivilege>();            

            foreach (Infrastructure.SecurityFramework.Entity.PermissionPrivilege x in LogonAPI.Instance.GetUserPrivileges(userId))
            {
                secInterfaces.Privilege Privilege;
                // The privilege is matched by its name, ignoring case, so only values whose names
                // also exist in the interface enum carry over; anything that fails to parse is
                // skipped.
                if (Enum.TryParse(x.Privilege.ToString(), true, out Privilege))
                {
                    // TryParse also accepts numeric text, so an unnamed value that prints as a
                    // number parses but fails IsDefined and is dropped; a flag combination prints
                    // as names joined by commas, fails IsDefined, and is kept by the comma test.
                    if (Enum.IsDefined(typeof(secInterfaces.Privilege), Privilege) || Privilege.ToString().Contains(","))
                    {
                        // A null resource string becomes an empty Name.
                        Infrastructure.Entity.IPermission permission = SecurityAPI.Instance.GetConsumerRegisteredPermission(x.PermissionEntityId);
                        retVal.Add(
                            new secInterfaces.UserPermission()
                            {
                                PermissionId = x.PermissionEntityId,
                                Privilege = Privilege,
                                FacilityId = x.FacilitiesId,
                                Name = GlobalResources.GetString(permission.PermissionResourceKey) ?? String.Empty,
                                DynamicEntityId = x.DynamicEntityId,
                            });
                    }
                }
            }
            // Empty when the user has no privileges or none match the enum.
            return retVal;
        }
    }
}
