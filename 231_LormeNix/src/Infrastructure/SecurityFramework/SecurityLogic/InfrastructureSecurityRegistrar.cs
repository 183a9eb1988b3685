/*
 * Registers three infrastructure permissions with fixed GUIDs. Each one is keyed by a resource
 * string built from its InfrastructurePermission member and grouped under a functional-area key.
 * CreatePermissions builds a new array on every call, and HandledPermissionEnums names
 * InfrastructurePermission as the only enum covered.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.SecurityLogic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.SecurityFramework.Entity;

namespace LormeNix.Infrastructure.SecurityFramework.SecurityLogic
{
    public sealed class InfrastructureSecurityRegistrar : ISecurityRegistrar
    {
        /// <summary>
        /// These are public readonly fields, so other code can compare permission IDs against the
        /// same values that CreatePermissions assigns.
        /// </summary>
        public static readonly Guid SystemPermissionId = new Guid("BC81B4BC-C4BF-4AC1-A8BE-5B9781722CB1");
        public static readonly Guid UpdateNotificationPermissionID = new Guid("085568b2-42f3-4975-aabd-a4328f4c5ce7");
        public static readonly Guid DataTransferPermissionId = new Guid("B85202B1-A575-4F60-A6EE-EC91576209A3");

        public IEnumerable<IPermission> CreatePermissions()
        {
            // The MaintenanceMode key resolves to "InfrastructureFunctionalArea_MaintenanceMode"
            // and is shared by SystemPermission and UpdateNotification, while DataMover groups
            // DataTransfer alone.
            string maintenanceModeResourceKey = SecurityLogicAPI.GetResourceKey(InfrastructureFunctionalArea.MaintenanceMode);
            string dataMoverResourceKey = SecurityLogicAPI.GetResourceKey(InfrastructureFunctionalArea.DataMover);

            // Entry order is System, DataTransfer, UpdateNotification. Each PermissionResourceKey
            // comes from the matching enum member, so renaming a member changes its key.
            return new IPermission[]
                       {
                           new PermissionEntity
                               {
                                   // This entry's ID is SystemPermissionId. DataTransfer and
                                   // UpdateNotification below allow only Execute, which is the
                                   // single bit that CanCheckForUpdates tests for
                                   // UpdateNotification and SystemPermission.
                                   PermissionID = SystemPermissionId,
                                   PermissionResourceKey = SecurityLogicAPI.GetResourceKey(InfrastructurePermission.SystemPermission),
                                   FunctionalAreaResourceKey = maintenanceModeResourceKey,
                                   ValidPrivileges = Privilege.Read | Privilege.Update | Privilege.Execute | Privilege.Delete, // exclude create since this is a system permission
                                   Description = Resource.InfrastructurePermission_SystemPermission_Description
                               },
                           new PermissionEntity
                               {
                                   PermissionID = DataTransferPermissionId,
                                   PermissionResourceKey = SecurityLogicAPI.GetResourceKey(InfrastructurePermission.DataTransfer),
                                   FunctionalAreaResourceKey = dataMoverResourceKey,
                                   ValidPrivileges = Privilege.Execute,
                                   Description = Resource.InfrastructurePermission_DataTransfer_Description
                               },
                           new PermissionEntity
                               {
                                   PermissionID = UpdateNotificationPermissionID,
                                   PermissionResourceKey=SecurityLogicAPI.GetResourceKey(InfrastructurePermission.UpdateNotification),
                                   FunctionalAreaResourceKey = maintenanceModeResourceKey,
                                   ValidPrivileges =  Privilege.Execute,
                                   Description = Resource.InfrastructurePermission_UpdateNotification_Description
                               }
                       };
        }

        /// <summary>
        /// Returns a fresh one-element array on each get.
        /// </summary>
        public IEnumerable<Type> HandledPermissionEnums
        {
            get
            {
                return new[]
                           {
                               typeof (InfrastructurePermission)
                           };
            }
        }
    }
}
