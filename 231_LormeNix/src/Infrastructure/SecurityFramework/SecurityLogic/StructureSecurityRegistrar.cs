/*
 * Registers four structure permissions, all in one functional area and each limited to Read and
 * Update. The area key comes from a nested enum, and each permission key comes from a
 * StructurePermission member through GetResourceKey. The GUIDs are literals local to
 * CreatePermissions rather than exposed fields, so each call builds identical entries.
 * HandledPermissionEnums names StructurePermission as the enum covered.
 */
using System;
using System.Collections.Generic;
using LormeNix.Common.SecurityLogic;
using LormeNix.Infrastructure.Entity;
using Resource = LormeNix.Infrastructure.Resources.Resource;

namespace LormeNix.Infrastructure.SecurityFramework.SecurityLogic
{
    public sealed class StructureSecurityRegistrar : ISecurityRegistrar
    {
        /// <summary>
        /// Used only to build the area key. Type.Name of a nested type leaves out the enclosing
        /// class, so the key is "StructureFunctionArea_Structure", not one prefixed with
        /// StructureSecurityRegistrar.
        /// </summary>
        public enum StructureFunctionArea
        {
            Structure,
        }

        /// <summary>
        /// Returns a fresh one-element array on each get, naming the enum whose members
        /// CreatePermissions covers.
        /// </summary>
        public IEnumerable<Type> HandledPermissionEnums
        {
            get
            {
                return new[]
                    {
                        typeof (Entity.StructurePermission)
                    };
            }
        }

        public IEnumerable<IPermission> CreatePermissions()
        {
            // Computed once and shared by all four entries, so they all appear under the same
            // functional area.
            string structureFunctionAreaResourceKey = SecurityLogicAPI.GetResourceKey(StructureFunctionArea.Structure);

            // Each local is paired with a member by the entries below; defaultPermission belongs
            // to ManageJobDefaults, not to the DefaultPermission enum. Because these are literals,
            // every call assigns the same ID to the same entry.
            var fabSettingsPermission = new Guid("D41F717E-86A1-41F8-8DE3-D94E28525345");
            var libPermission = new Guid("AF118820-4D95-4234-996B-BBF6A96D1DF4");
            var defaultPermission = new Guid("515A4BE3-762A-4CBB-A727-2C651A0D8E7B");
            var programSettingsPermission = new Guid("88B984E1-EB83-4777-A8AB-869150EFCA4D");

            // Entries come in the order FabricationSettings, Libraries, ManageJobDefaults,
            // ProgramSettings, which differs from the order in which StructurePermission declares
            // its members.
            return new IPermission[]
                       {
                           new PermissionEntity
                               {
                                   // Every entry here allows only Read and Update, so Create,
                                   // Delete and Execute are not offered for any structure
                                   // permission.
                                   PermissionID = fabSettingsPermission,
                                   PermissionResourceKey =
                                       SecurityLogicAPI.GetResourceKey(
                                           Entity.StructurePermission.FabricationSettings),
                                   FunctionalAreaResourceKey = structureFunctionAreaResourceKey,
                                   ValidPrivileges = Privilege.Read | Privilege.Update,
                                   Description = Resource.StructurePermission_FabricationSettings_Description
                               },
                           new PermissionEntity
                               {
                                   PermissionID = libPermission,
                                   PermissionResourceKey =
                                       SecurityLogicAPI.GetResourceKey(
                                           Entity.StructurePermission.Libraries),
                                   FunctionalAreaResourceKey = structureFunctionAreaResourceKey,
                                   ValidPrivileges = Privilege.Read | Privilege.Update,
                                   Description = Resource.StructurePermission_Libraries_Description
                               },
                           new PermissionEntity
                               {
                                   PermissionID = defaultPermission,
                                   PermissionResourceKey =
                                       SecurityLogicAPI.GetResourceKey(
                                           Entity.StructurePermission.ManageJobDefaults),
                                   FunctionalAreaResourceKey = structureFunctionAreaResourceKey,
                                   ValidPrivileges = Privilege.Read | Privilege.Update,
                                   Description = Resource.StructurePermission_ManageJobDefaults_Description
                               },
                           new PermissionEntity
                               {
                                   PermissionID = programSettingsPermission,
                                   PermissionResourceKey =
                                       SecurityLogicAPI.GetResourceKey(
                                           Entity.StructurePermission.ProgramSettings),
                                   FunctionalAreaResourceKey = structureFunctionAreaResourceKey,
                                   ValidPrivileges = Privilege.Read | Privilege.Update,
                                   Description = Resource.StructurePermission_ProgramSettings_Description
                               },
                       };
        }
    }
}
