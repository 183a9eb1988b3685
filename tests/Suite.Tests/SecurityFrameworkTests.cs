using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Linq;
using LormeNix.Foundation.Core.Exceptions.DatabaseExceptions;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.SecurityFramework.BC;
using LormeNix.Infrastructure.SecurityFramework.DAC;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.Infrastructure.SecurityFramework.SecurityLogic;
using Xunit;

namespace Suite.Tests
{
    // Parts 053, 265 and 098, one assembly (LormeNix.Infrastructure.SecurityFramework): users,
    // roles, groups and privileges, their DACs and controllers. No SQL Server here: a database job
    // runs up to DatabaseFactoryWrapper.CreateDatabase, which fails on a closed loopback port.
    public sealed class SecurityFrameworkTests
    {
        private const string Unreachable = "Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3";

        private static readonly Guid FacilityOne = Guid.NewGuid();
        private static readonly Guid FacilityTwo = Guid.NewGuid();

        // As the logon component's initializer (part 146) joins the controllers.
        static SecurityFrameworkTests()
        {
            DACFactory.Instance.AddFactories(new IFactory<IDataAccessController>[] { new SecurityDACFactory() });
            BCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new SecurityBCFactory() });
            NonEntityBCCompositeFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new SecurityNonEntityBCFactory() });
        }

        private static IDataContext UnreachableContext => DataContextBuilder.Create(Unreachable);

        private static UserPermissionPrivilege Entry(Guid permissionId, Guid? facilityId, Privilege privilege)
        {
            return new UserPermissionPrivilege(Guid.NewGuid(), privilege, permissionId, facilityId, Guid.NewGuid(), SqlBinary.Null, null);
        }

        // Roles ---------------------------------------------------------------------------------------

        [Fact]
        public void AddingUsersToARoleGivesEachNewUserOneUserRoleAndRemovingThemUndoesIt()
        {
            var role = new Role(Guid.NewGuid(), "Planners", null, null, SqlBinary.Null);
            Guid member = Guid.NewGuid(), second = Guid.NewGuid(), third = Guid.NewGuid();
            RoleBC.AddUserRoleToRole(role, new Dictionary<Guid, Guid?> { { member, FacilityOne } });

            RoleBC.AddUserRoleToRole(role, new Dictionary<Guid, Guid?> { { member, FacilityTwo }, { second, FacilityTwo }, { third, null } });

            Assert.Equal(new[] { member, second, third }, role.UserRoles.Select(r => r.UserId));
            Assert.All(role.UserRoles, r => Assert.Equal(role.Id, r.RoleId));
            Assert.Equal(new Guid?[] { FacilityOne, FacilityTwo, null }, role.UserRoles.Select(r => r.FacilitiesId));

            RoleBC.RemoveUserRoleFromRole(role, new List<Guid> { second, third, Guid.NewGuid() });

            Assert.Equal(member, Assert.Single(role.UserRoles).UserId);
        }

        // Privileges ----------------------------------------------------------------------------------

        [Fact]
        public void APrivilegeOrsThePermissionsEntriesForAFacilityWithTheSystemPermissions()
        {
            var permission = Guid.NewGuid();
            var entries = new PermissionPrivilege[]
            {
                Entry(permission, FacilityOne, Privilege.Read),
                new GroupPermissionPrivilege(Guid.NewGuid(), Privilege.Update, permission, FacilityOne, Guid.NewGuid(), SqlBinary.Null),
                Entry(permission, FacilityTwo, Privilege.Delete),
                Entry(permission, null, Privilege.Create),
                Entry(InfrastructureSecurityRegistrar.SystemPermissionId, null, Privilege.Execute),
            };
            var respected = new PermissionPrivilegeCollection(entries, true);

            Assert.Equal(Privilege.Read | Privilege.Update | Privilege.Execute, respected.GetPrivilege(permission, FacilityOne));
            Assert.Equal(Privilege.CRUD | Privilege.Execute, respected.GetPrivilege(permission));
            Assert.Equal(Privilege.Execute, respected.GetPrivilege(Guid.NewGuid()));

            var unrespected = new PermissionPrivilegeCollection(entries, false);
            Assert.Equal((Privilege)0x111B, unrespected.GetPrivilege(Guid.NewGuid(), FacilityTwo));
        }

        [Fact]
        public void OnlyTheFirstSystemEntryCountsAndDisregardingSecurityLeavesItOut()
        {
            var permission = Guid.NewGuid();
            var entries = new PermissionPrivilege[]
            {
                Entry(permission, FacilityOne, Privilege.Read),
                Entry(InfrastructureSecurityRegistrar.SystemPermissionId, FacilityTwo, Privilege.Execute),
                Entry(InfrastructureSecurityRegistrar.SystemPermissionId, null, Privilege.Delete),
            };

            Assert.Equal(Privilege.Read | Privilege.Execute, new PermissionPrivilegeCollection(entries, true).GetPrivilege(permission, FacilityOne));
            Assert.Equal(Privilege.Read, new PermissionPrivilegeCollection(entries, false).GetPrivilegeDisregardSecurity(permission, FacilityOne));
            Assert.Throws<ArgumentNullException>(() => new PermissionPrivilegeCollection(null, true));
        }

        [Fact]
        public void DistinctPrivilegesMergeTheEntriesOfOnePermissionFacilityAndOwner()
        {
            var permission = Guid.NewGuid();
            var first = Entry(permission, FacilityOne, Privilege.Read);
            var entries = new PermissionPrivilege[] { first, Entry(permission, FacilityOne, Privilege.Update), Entry(permission, FacilityTwo, Privilege.Delete) };

            var distinct = PermissionPrivilegeBC.GetDistinctPermissionPrivileges(entries).ToList();

            Assert.Equal(new[] { Privilege.RU, Privilege.Delete }, distinct.Select(p => p.Privilege).ToArray());
            Assert.Equal(new Guid?[] { FacilityOne, FacilityTwo }, distinct.Select(p => p.FacilitiesId));
            // The merged entry is a copy: the loaded one keeps its own privilege.
            Assert.Equal(Privilege.Read, first.Privilege);
        }

        // Each new entry's insert stops at the server: the save gives the rule of every entry.
        [Fact]
        public void SavingPermissionChangesGivesTheRulesOfEveryEntry()
        {
            var privileges = (UserPermissionPrivilegeBC)BCMapper.Instance.GetBC(UnreachableContext, nameof(UserPermissionPrivilege));
            var changes = new[]
            {
                new ChangedEntity(Entry(Guid.NewGuid(), FacilityOne, Privilege.Read), ChangedStatus.Added),
                new ChangedEntity(Entry(Guid.NewGuid(), FacilityTwo, Privilege.Update), ChangedStatus.Added),
            };

            Assert.Equal(2, privileges.SaveUserPermissionPrivileges(changes).Count());
        }

        // Groups --------------------------------------------------------------------------------------

        [Fact]
        public void AGroupTakesAPermissionOrDirectoryGroupOnceAndGivesItBack()
        {
            var group = new ApplicationGroup(Guid.NewGuid(), "Shop", null, null);
            var permission = new PermissionEntity { PermissionID = Guid.NewGuid(), PermissionResourceKey = "Shop_Cut" };
            var granted = new GroupPermissionPrivilege(group.Id, permission) { FacilitiesId = FacilityOne };
            ApplicationGroupBC.AddGroupPermission(group, granted);
            ApplicationGroupBC.AddGroupPermission(group, new GroupPermissionPrivilege(group.Id, permission) { FacilitiesId = FacilityOne });
            ApplicationGroupBC.AddGroupPermission(group, new GroupPermissionPrivilege(group.Id, permission) { FacilitiesId = FacilityTwo });
            Assert.Equal(new Guid?[] { FacilityOne, FacilityTwo }, group.GroupPermissionPrivileges.Select(p => p.FacilitiesId));

            ApplicationGroupBC.RemoveGroupPermission(group, granted);
            Assert.Equal(FacilityTwo, Assert.Single(group.GroupPermissionPrivileges).FacilitiesId);

            var directoryId = Guid.NewGuid();
            ApplicationGroupBC.AddADGroup(group, new ActiveDirectoryGroup(Guid.NewGuid(), directoryId, group.Id, "Shop", null));
            ApplicationGroupBC.AddADGroup(group, new ActiveDirectoryGroup(Guid.NewGuid(), directoryId, group.Id, "Shop again", null));
            Assert.Equal("Shop", Assert.Single(group.ADGroups).Groupname);
            ApplicationGroupBC.RemoveADGroup(group, new ActiveDirectoryGroup(Guid.NewGuid(), directoryId, Guid.Empty, null, null));
            Assert.Empty(group.ADGroups);
        }

        [Fact]
        public void AnAliasIsTheInitialsAndFourDigits()
        {
            Assert.Matches("^AL[0-9]{4}$", PersonnelBC.GenerateAlias("ann", null, "Lee"));
            Assert.Equal(string.Empty, PersonnelBC.GenerateAlias("", null, null));
        }

        // Passwords -----------------------------------------------------------------------------------

        [Fact]
        public void APasswordHashIsTheUpperCaseSha256OfItsTextAndNullIsRefused()
        {
            const string abc = "BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD";
            Assert.Equal(abc, LogonHelper.GenerateHashCode("abc"));
            Assert.Equal(abc, LogonHelper.GenerateHashCode("abc".MakeSecureString()));
            Assert.Throws<ArgumentNullException>(() => LogonHelper.GenerateHashCode((System.Security.SecureString)null));
            Assert.Throws<ArgumentNullException>(() => LogonHelper.GenerateHashCode((string)null));
        }

        [Fact]
        public void SettingAUsersPasswordChecksItsArgumentsThenStopsAtTheServer()
        {
            var switcher = (INonEntityBC)NonEntityBCMapper.Instance.GetNonEntityBC(UnreachableContext, "AuthenticationSwitcherBC");
            var create = AuthenticationSwitcherBC.CustomFunction.CreatePasswordForSingleUser;

            Assert.Throws<ArgumentException>(() => switcher.ExecuteNonEntityBCMethod(create, Guid.NewGuid(), "plain"));
            Assert.Throws<ArgumentException>(() => switcher.ExecuteNonEntityBCMethod(RoleBC.CustomFunction.IsRoleAssigned, Guid.NewGuid()));
            var error = Assert.Throws<DatabaseNotFoundException>(() => switcher.ExecuteNonEntityBCMethod(create, Guid.NewGuid(), "secret".MakeSecureString()));
            Assert.IsAssignableFrom<SqlException>(error.InnerException);
        }

        [Fact]
        public void ARoleNameCheckVerifiesItsArgumentsThenStopsAtTheServer()
        {
            var roles = (RoleBC)BCMapper.Instance.GetBC(UnreachableContext, nameof(Role));

            Assert.Throws<ArgumentException>(() => roles.ExecuteCustomFunction(RoleBC.CustomFunction.IsRoleNameUnique, new object[] { "Planners" }));
            var error = Assert.Throws<DatabaseNotFoundException>(() => roles.ExecuteCustomFunction(RoleBC.CustomFunction.IsRoleNameUnique, new object[] { Guid.NewGuid(), "Planners" }));
            Assert.IsAssignableFrom<SqlException>(error.InnerException);
        }
    }
}
