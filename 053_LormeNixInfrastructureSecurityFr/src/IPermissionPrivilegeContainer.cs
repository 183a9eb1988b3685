using System.Collections.Generic;

namespace LormeNix.Infrastructure.SecurityFramework.Entity
{
    /// <summary>
    /// An entity (user or group) that holds permission privileges of its own.
    /// </summary>
    public interface IPermissionPrivilegeContainer
    {
        IEnumerable<PermissionPrivilege> PermissionPrivileges { get; }
    }
}
