using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.SecurityFramework.SecurityLogic;

namespace LormeNix.Infrastructure.SecurityFramework.Entity
{
    /// <summary>
    /// Represents a collection of privileges loaded from our data store.
    /// </summary>
    /// <remarks>
    /// This object is designed up to be immutable. No direct modifications should be allowed on a collection.
    /// </remarks>
    public class PermissionPrivilegeCollection : IReadOnlyList<PermissionPrivilege>
    {
        /// <summary>
        /// Flags returned for every permission when permissions are not respected.
        /// </summary>
        private const Privilege OverridingPrivileges = (Privilege)0x111B;

        /// <summary>
        /// Copied once into an array at construction, so the collection cannot change afterwards.
        /// </summary>
        private readonly PermissionPrivilege[] _innerList;
        private readonly bool _isRespectingPermissions;

        // ReSharper disable once MemberCanBePrivate.Global
        public PermissionPrivilegeCollection()
        {
            _isRespectingPermissions = true;
            _innerList = new PermissionPrivilege[0];
        }

        // ReSharper disable once MemberCanBePrivate.Global
        internal PermissionPrivilegeCollection(IEnumerable<PermissionPrivilege> permissions, bool isRespectingPermissions)
        {
            // A null source throws at once instead of giving an empty collection.
            var tempList = permissions?.ToArray() ??
                       throw new ArgumentNullException(nameof(permissions));
            _innerList = tempList;
            _isRespectingPermissions = isRespectingPermissions;
        }

        /// <summary>
        /// Gets a count of all permissions represented
        /// </summary>
        public int Count => _innerList.Length;

        /// <summary>
        /// Gets the privileges at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public PermissionPrivilege this[int index] => _innerList[index];

        /// <summary>
        /// ORs the flags of every entry for the permission. With a facility given, only entries for
        /// that exact facility count and entries with no facility are skipped; with none given, all
        /// entries count. Example: 0x1 and 0x2 on the same permission give 0x3. No match gives 0.
        /// </summary>
        private Privilege GetPriv(Guid permissionId, Guid? facilitiesId = null)
        {
            Privilege i = 0;
            foreach (var p in _innerList)
            {
                if (p.PermissionEntityId == permissionId)
                {
                    if (facilitiesId != null)
                    {
                        if (p.FacilitiesId == null)
                            continue;

                        if (!p.FacilitiesId.Equals(facilitiesId))
                            continue;
                    }
                    i |= p.Privilege;
                }
            }
            return i;
        }

        /// <summary>
        /// Gets the privilege.
        /// </summary>
        /// <param name="permissionId">The permission id.</param>
        /// <param name="facilitiesId">The facility identifier.</param>
        /// <returns></returns>
        public Privilege GetPrivilege(Guid permissionId, Guid? facilitiesId = null)
        {
            // Bypass mode: the stored entries are not looked at.
            if (!_isRespectingPermissions)
            {
                return OverridingPrivileges;
            }

            var privilege = GetPriv(permissionId, facilitiesId);

            // Only the first entry for the system permission is added, whatever its facility, so
            // its flags add to the flags of every permission asked about.
            var p = _innerList.FirstOrDefault(
                priv => InfrastructureSecurityRegistrar.SystemPermissionId == priv.PermissionEntityId
            );
            if (p != null)
            {
                privilege |= p.Privilege;
            }

            return privilege;
        }
        
        /// <summary>
        /// Returns a privilege ignoring everything else
        /// </summary>
        /// <param name="permissionId"></param>
        /// <param name="facilitiesId"></param>
        /// <returns></returns>
        public Privilege GetPrivilegeDisregardSecurity(Guid permissionId, Guid? facilitiesId = null)
        {
            return GetPriv(permissionId, facilitiesId);
        }

        public IEnumerator<PermissionPrivilege> GetEnumerator()
        {
            return this._innerList.Cast<PermissionPrivilege>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this._innerList.GetEnumerator();
        }
    }
}
