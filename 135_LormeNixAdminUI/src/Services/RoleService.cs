/*
 * Role administration helpers that read roles and users through manager objects obtained from
 * ManagerBCMapper, and work out how a facility qualifier relates to a set of roles. Most members
 * forward to RoleManagerBC or RoleBC. GetQualifierCheckBoxStatus uses GetQualifier to count how
 * many selected roles already carry a facility.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SecurityFramework.BC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.ManagerBC;
using UserBC = LormeNix.Infrastructure.LogonComponent.BusinessManagers.UserManagerBC;

namespace LormeNix.Admin.UI.Services
{
  public class RoleService
  {
    #region GetAllRoles
    internal IList GetAllRoles()
    {
      var roles = new List<Role>();

      // If no manager comes back, the method returns an empty list rather than failing; otherwise
      // each id from GetIdsByParent is loaded one at a time with Get.
      var roleManager = ManagerBCMapper.Instance.GetManagerBC<RoleManagerBC, Role>();
      if (roleManager != null)
      {
        foreach (var roleId in roleManager.GetIdsByParent(null, Guid.Empty, false, null))
        {
          roles.Add(roleManager.Get(roleId));
        }
      }
      return roles;
    }

    #endregion

    #region GetRole
    internal static Role GetRole(Guid id)
    {
      return ManagerBCMapper.Instance.GetManagerBC<RoleManagerBC, Role>().Get(id);
    }

    #endregion

    #region Lookup
    internal static Role Lookup(Role role)
    {
      return ManagerBCMapper.Instance.GetManagerBC<RoleManagerBC, Role>().Lookup(role);
    }
    #endregion

    #region IsRoleNameUnique

    internal bool IsRoleNameUnique(Role role)
    {
      return ManagerBCMapper.Instance.GetManagerBC<RoleManagerBC, Role>().IsRoleNameUnique(role);
    }

    #endregion

    #region IsRoleAssigned
    internal static bool IsRoleAssigned(Role role)
    {
      return ManagerBCMapper.Instance.GetManagerBC<RoleManagerBC, Role>().IsRoleAssigned(role);
    }
    #endregion

    #region AddUsers
    internal static void AddUsers(Role role, Dictionary<Guid, Guid?> userIds)
    {
      RoleBC.AddUserRoleToRole(role, userIds);
    }
    #endregion

    #region RemoveUsers
    internal static void RemoveUsers(Role role, IList list)
    {
      // A null or empty list skips the RoleBC call entirely.
      if (list != null && list.Count > 0)
        RoleBC.RemoveUserRoleFromRole(role, list);
    }
    #endregion RemoveUsers

    #region GetListUsers
    internal static IList<User> GetListUsers(EntityCollection<UserRole> userRoles)
    {
      var users = new List<User>();            
      var userBC = ManagerBCMapper.Instance.GetManagerBC<UserBC, User>();
      // Makes one Get call per user role, so the result keeps the order of userRoles and repeats a
      // user whose id appears twice.
      foreach (var userRole in userRoles)
      {
        users.Add(userBC.Get(userRole.UserId));

      }
      return users;

    }
    #endregion GetListUsers

    public static IAssociationWithRole GetQualifier( IEnumerable<IAssociationWithRole> roles, Guid roleId, Guid facilitiesId)
    {
      IAssociationWithRole foundQualifier = null;

      if ( roles is not null )
      {
        // An association matches only when both the role id and the facility id agree; the first
        // match wins, and a null or unmatched sequence yields null.
        foundQualifier = roles.FirstOrDefault(awr => awr.RoleId.Equals(roleId) && awr.FacilitiesId == facilitiesId);
      }
      return foundQualifier;
    }

    public static bool IsValidQualifier( Guid facilitiesId, Guid roleId)
    {
      // True only when facilitiesId is among the unique qualifiers the security API returns for
      // roleId.
      return SecurityAPI.Instance.GetUniqueQualifiers(roleId).Any(q => q == facilitiesId);
    }

    public static bool? GetQualifierCheckBoxStatus( Guid? facilitiesId, IEnumerable<Role> selectedRoles, IEnumerable<IAssociationWithRole> assignedRoles)
    {
      // Tri-state result for a check box: false when no selected role carries the facility, true
      // when all do, null when only some do. With three selected roles and two matches, matchCount
      // 2 differs from 3, so the result is null. A missing facility or a null list stays false,
      // and an empty selectedRoles gives matchCount 0, hence false.
      bool? status = false;

      if ( facilitiesId.HasValue && selectedRoles is not null && assignedRoles is not null)
      {
        var matchCount = selectedRoles.Count(role => GetQualifier(assignedRoles, role.Id, facilitiesId.Value) is not null);
        if( matchCount == 0 )
        {
          status = false;
        }
        else if( matchCount == selectedRoles.Count() )
        {
          status = true;
        }
        else
        {
          status = null;
        }

      }

      return status;
    }
  }
}
