/*
 * Contract for classes that name the permission enum types they cover and build the matching
 * permission entries.
 */
using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.SecurityLogic
{
    public interface ISecurityRegistrar
    {
        IEnumerable<Type> HandledPermissionEnums { get; }
        IEnumerable<IPermission> CreatePermissions();
    }
}
