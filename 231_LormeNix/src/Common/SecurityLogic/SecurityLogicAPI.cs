/*
 * Answers privilege questions for the current user, a given user or an entity by delegating to a
 * security API object that is loaded through reflection on first use. Permission enums are turned
 * into IDs by that API, and the returned Privilege flags are tested against the requested bits.
 * Entity checks first find a manager BC by the entity's type name. Only manager BCs that implement
 * ISecurityLogic choose a permission and facilities id; any other entity gets a full privilege
 * mask. GetResourceKey builds the string keys that registrars use for permission and
 * functional-area names.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using LormeNix.Common.Security.Entity;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.Infrastructure.SecurityFramework.Entity;


namespace LormeNix.Common.SecurityLogic
{
    /// <summary>
    /// Manager BCs that secure their entities implement this, and GetPrivilege calls GetPermission
    /// to choose the permission enum and facilities scope for one entity.
    /// </summary>
    public interface ISecurityLogic
    {
        Enum? GetPermission(BaseEntity entity, out Guid? facilitiesId);
    }

    public interface ISecurityLogicModel
    {
        object? GetSecurityModel(object dataModel);
    }

    public static class SecurityLogicAPI
    {
        /// <summary>
        /// A Lazy built from a factory defaults to thread-safe single execution, so the reflection
        /// load runs once, on the first privilege query.
        /// </summary>
        private static readonly Lazy<ISecurityAPI?> _securityAPI =
            new(InitializeSecurityAPI);

        /// <summary>
        /// Reads the static Instance property of the SecurityAPI type in the named assembly.
        /// Because throwOnError is set, a missing type throws TypeLoadException instead of
        /// returning null.
        /// </summary>
        static ISecurityAPI? InitializeSecurityAPI()
        {
            var assemblyName = "LormeNix.Infrastructure.SecurityFramework.ManagerBC";
            var managerBcInstance = Assembly.Load(assemblyName)
                .GetType($"{assemblyName}.SecurityAPI", throwOnError: true)
                !.GetProperty("Instance")!
                .GetValue(null);

            return (ISecurityAPI?)managerBcInstance;
        }

        /// <summary>
        /// For example, InfrastructurePermission.UpdateNotification gives
        /// "InfrastructurePermission_UpdateNotification", so renaming an enum type or member
        /// changes the key produced.
        /// </summary>
        public static string GetResourceKey(Enum e)
        {
            return e.GetType()
                       .Name
                       + "_"
                       + e.ToString();
        }

        public static Privilege GetCurrentUserPrivilege(Enum permission, Guid? facilitiesId = null)
        {
            var securityApi = _securityAPI.Value!;
            return securityApi.GetCurrentUserPrivilege(securityApi.GetPermissionId(permission), facilitiesId);
        }

        public static Privilege GetUserPrivilege(Guid userId, Enum permission, Guid? facilitiesId = null)
        {
            var securityApi = _securityAPI.Value!;
            return securityApi.GetUserPrivilege(userId, securityApi.GetPermissionId(permission), facilitiesId);
        }

        public static Privilege GetCurrentUserPrivilegeRegardlessOfSecurity(Enum permission, Guid? facilitiesId = null)
        {
            var securityApi = _securityAPI.Value!;
            return
                securityApi.GetCurrentUserPrivilegeRegardlessOfSecurity(
                    securityApi.GetPermissionId(permission),
                    facilitiesId);
        }

        /// <summary>
        /// All three conditions must hold. Because &amp;&amp; short-circuits, an empty update URL
        /// skips both privilege lookups and never touches the lazy security API.
        /// </summary>
        public static bool CanCheckForUpdates()
        {
            return !string.IsNullOrEmpty(LormeNixProductInformation.Instance.UpdateURL) &&
                   CanExecute(InfrastructurePermission.UpdateNotification) &&
                   CanExecute(InfrastructurePermission.SystemPermission);
        }

        /// <summary>
        /// Uses the RegardlessOfSecurity lookup, unlike the entity checks, and tests only the
        /// Execute bit.
        /// </summary>
        private static bool CanExecute(InfrastructurePermission permission)
        {
            var privilege = GetCurrentUserPrivilegeRegardlessOfSecurity(permission);
            return privilege.HasFlag(Privilege.Execute);
        }

        private static Privilege GetPrivilege(BaseEntity entity)
        {
            // The lookup key is the type's simple Name, so same-named types in different
            // namespaces use the same key, and a null result also fails the is-check.
            if (ManagerBCMapper.Instance.GetManagerBC(entity.GetType().Name) is not ISecurityLogic managerBC)
            {
                // this entity doesn't have security implemented, return full privilege.
                return Privilege.Read | Privilege.Create | Privilege.Update | Privilege.Delete | Privilege.Execute | (Privilege)8;
            }

            // The permission and facilities id come from the manager BC for each instance, so one
            // entity type can resolve to different permissions or facilities.
            var permission = managerBC.GetPermission(entity, out var facilitiesId)!;
                        
            var securityApi = _securityAPI.Value!;
            var privilege = securityApi.GetCurrentUserPrivilege(
                securityApi.GetPermissionId(permission),
                facilitiesId);
            return privilege;
        }

        /// <summary>
        /// Unlike CanCreate(BaseEntity), this passes no facilities id and succeeds on any overlap
        /// with the Create bits.
        /// </summary>
        public static bool CanCreate(Enum permission)
        {
            var securityApi = _securityAPI.Value!;
            return ((int)securityApi.GetCurrentUserPrivilege(securityApi.GetPermissionId(permission))
                    & (int)Privilege.Create) > 0;
        }

        public static bool CanCreate(BaseEntity? entity)
        {
            return HasPrivilege(entity!, Privilege.Create);
        }

        public static bool CanRead(BaseEntity? entity)
        {
            return HasPrivilege(entity!, Privilege.Read);
        }

        public static bool CanUpdate(BaseEntity? entity)
        {
            return HasPrivilege(entity!, Privilege.Update);
        }

        public static bool CanDelete(BaseEntity? entity)
        {
            return HasPrivilege(entity!, Privilege.Delete);
        }

        /// <summary>
        /// Every requested bit must be present. With a current privilege of Read|Update, asking for
        /// Update gives Update == Update, which is true, while asking for Create gives 0 != Create,
        /// which is false.
        /// </summary>
        private static bool HasPrivilege(BaseEntity? entity, Privilege privilege)
        {
            var currentPrivilege = GetPrivilege(entity!);
            return privilege == (currentPrivilege & privilege);
        }
    }
}

namespace LormeNix.Common.Security.Entity
{
    [LormeNix.Infrastructure.BC.CustomGuid("bb915833-55b1-4b3c-9852-b81fe150c0df")]
    public enum DefaultPermission
    {
        PermissionAlwaysGranted,
        PermissionAlwaysDenied,
    }
}
