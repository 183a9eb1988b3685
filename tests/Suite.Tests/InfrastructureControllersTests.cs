using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using LormeNix.Foundation.Core.Exceptions.DatabaseExceptions;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using Xunit;

namespace Suite.Tests
{
    // Parts 254 (LormeNix.Infrastructure.BC) and 263 (LormeNix.Infrastructure.ManagerBC). No SQL
    // Server here: a database job runs up to the transaction scope, whose
    // DatabaseFactoryWrapper.CreateDatabase fails on a closed loopback port.
    public sealed class InfrastructureControllersTests
    {
        private const string Unreachable = "Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3";

        // As the infrastructure initializer (part 261) joins the controllers.
        static InfrastructureControllersTests()
        {
            BCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new InfrastructureBCFactory() });
            ManagerBCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new InfrastructureManagerBCFactory() });
            NonEntityBCCompositeFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new InfrastructureNonEntityBCFactory() });
        }

        private static IDataContext UnreachableContext => DataContextBuilder.Create(Unreachable);

        private static void AssertStopsAtTheTransactionScope(Action job)
        {
            var error = Assert.Throws<ServiceException>(job);
            var notFound = Assert.IsType<DatabaseNotFoundException>(error.InnerException);
            Assert.IsAssignableFrom<SqlException>(notFound.InnerException);
        }

        // Custom guids ------------------------------------------------------------------------------

        private enum Plain
        {
            One
        }

        [Fact]
        public void ACustomGuidKeepsTheEnumValueInItsLastDigits()
        {
            Assert.Equal(new Guid("0a9d814b-7c26-4bcf-bc59-000000000001"), CustomGuidGenerator.Instance.GenerateCustomGuid(InfrastructurePermission.DataTransfer));
            var all = CustomGuidGenerator.Instance.GenerateCustomGuid<InfrastructurePermission>();
            Assert.Equal(new Guid("0a9d814b-7c26-4bcf-bc59-000000000002"), all[InfrastructurePermission.UpdateNotification]);
        }

        [Fact]
        public void AnEnumWithoutCustomGuidOrANonEnumIsRefused()
        {
            Assert.Throws<ArgumentException>(() => CustomGuidGenerator.Instance.GenerateCustomGuid(Plain.One));
            Assert.Throws<ArgumentException>(() => CustomGuidGenerator.Instance.GenerateCustomGuid(5, Guid.NewGuid()));
        }

        // DB admin utilities ------------------------------------------------------------------------

        private static INonEntityBC DbAdminUtilities()
        {
            return (INonEntityBC)NonEntityBCMapper.Instance.GetNonEntityBC(UnreachableContext, "DbAdminUtilitiesBC");
        }

        private const DbAdminUtilitiesBC.CustomFunction CheckRoleMembership = DbAdminUtilitiesBC.CustomFunction.CheckRoleMembership;

        [Fact]
        public void ABlankRoleNameIsAnsweredWithoutTheServer()
        {
            var settings = new DbRoleCheckSettings { UserName = "planner", RoleCheckLocation = DBRoleCheckLocation.Database, RoleName = " " };
            var result = (DbRoleCheckSettings)DbAdminUtilities().ExecuteNonEntityBCMethod(CheckRoleMembership, settings);
            Assert.NotSame(settings, result);
            Assert.Equal("planner", result.UserName);
            Assert.False(result.HasRoleMembership);
            Assert.Equal(Resource.Database_RoleCheck_UnspecifiedRoleName, result.ErrorMessage);
        }

        [Fact]
        public void AWrongArgumentOrAnotherControllersFunctionIsRefused()
        {
            var bc = DbAdminUtilities();
            Assert.Throws<ArgumentException>(() => bc.ExecuteNonEntityBCMethod(CheckRoleMembership, "role"));
            Assert.Throws<ArgumentException>(() => bc.ExecuteNonEntityBCMethod(CheckRoleMembership));
            Assert.Throws<ArgumentException>(() => bc.ExecuteNonEntityBCMethod(SettingsBC.CustomFunction.GetSettingsIds));
            Assert.Throws<ArgumentNullException>(() => bc.DataContext = null);
        }

        [Fact]
        public void TheManagersRoleCheckOpensItsTransactionScopeOnTheServerFirst()
        {
            var settings = new DbRoleCheckSettings { RoleCheckLocation = DBRoleCheckLocation.Database, RoleName = "" };
            AssertStopsAtTheTransactionScope(() => DbAdminUtilitiesManagerBC.CheckDatabaseRoleMembership(UnreachableContext, ref settings));
        }

        [Fact]
        public void WithoutATransactionTheManagerChecksTheControllerAndItsResult()
        {
            var manager = new TransactionManager(UnreachableContext);
            var settings = new DbRoleCheckSettings { RoleCheckLocation = DBRoleCheckLocation.Server, RoleName = null };
            var result = (DbRoleCheckSettings)manager.ExecuteMethodInNonEntityBC(false, "DbAdminUtilitiesBC", CheckRoleMembership, settings);
            Assert.False(result.HasRoleMembership);
            // A result of another type than asked for, or an unknown controller, is refused.
            Assert.IsType<ApplicationException>(Assert.Throws<ServiceException>(() => manager.ExecuteMethodInNonEntityBC<string, DbAdminUtilitiesBC>(false, CheckRoleMembership, settings)).InnerException);
            Assert.IsType<ApplicationException>(Assert.Throws<ServiceException>(() => manager.ExecuteMethodInNonEntityBC(false, "NoSuchBC", CheckRoleMembership, settings)).InnerException);
        }

        // Transaction manager -----------------------------------------------------------------------

        [Fact]
        public void SavingAChangeRunsToTheServerAtItsTransactionScope()
        {
            var record = new HistoryRecord(Guid.NewGuid(), 7);
            var manager = new TransactionManager(UnreachableContext);
            AssertStopsAtTheTransactionScope(() => manager.Save(new[] { new ChangedEntity(record, ChangedStatus.Added) }));
        }

        [Fact]
        public void ATransactionManagerNeedsAContext()
        {
            Assert.Throws<ArgumentNullException>(() => new TransactionManager(null));
        }

        // Id mapper -----------------------------------------------------------------------------------

        [Fact]
        public void TheIdMapperAnnouncesACreatedEntityOnceAndAReplacementUnderItsId()
        {
            var id = Guid.NewGuid();
            var first = new HistoryRecord(id, 0);
            var events = new List<IdMapperChangedEventArgs>();
            EventHandler<IdMapperChangedEventArgs> handler = (sender, e) => events.Add(e);
            IdMapper.Instance.IdMapperChanged += handler;
            try
            {
                IdMapper.Instance.AddCreateEntity(first);
                IdMapper.Instance.AddCreateEntity(first);
                Assert.Equal(ChangedStatus.Added, Assert.Single(events).ChangedStatus);

                var second = new HistoryRecord(id, 0);
                IdMapper.Instance.AddCreateEntity(second);
                Assert.Equal(3, events.Count);
                Assert.Same(first, events[1].Entity);
                Assert.Equal(ChangedStatus.Replaced, events[1].ChangedStatus);
                Assert.Same(second, IdMapper.Instance.Lookup(id));

                Assert.Throws<ArgumentException>(() => IdMapper.Instance.AddCreateEntity(new HistoryRecord(Guid.Empty, 0)));
                Assert.Throws<ArgumentNullException>(() => IdMapper.Instance.AddCreateEntity(null));
            }
            finally
            {
                IdMapper.Instance.IdMapperChanged -= handler;
                IdMapper.Instance.Remove(id);
            }
        }

        [Fact]
        public void AHiddenIdIsNeitherFoundNorAddedAndARemovalIsAnnounced()
        {
            var id = Guid.NewGuid();
            var entity = new HistoryRecord(id, 0);
            var events = new List<IdMapperChangedEventArgs>();
            EventHandler<IdMapperChangedEventArgs> handler = (sender, e) => events.Add(e);
            IdMapper.Instance.HideEntity(id);
            IdMapper.Instance.IdMapperChanged += handler;
            try
            {
                IdMapper.Instance.Add(entity);
                Assert.Empty(events);
                Assert.False(IdMapper.Instance.ContainsKey(id));

                IdMapper.Instance.UnhideEntity(id);
                IdMapper.Instance.Add(entity);
                Assert.Equal(ChangedStatus.Ignore, Assert.Single(events).ChangedStatus);
                IdMapper.Instance.HideEntity(id);
                Assert.Null(IdMapper.Instance.Lookup(id));
                Assert.True(IdMapper.Instance.ContainsKey(id));

                Assert.True(IdMapper.Instance.Remove(id));
                Assert.Equal(ChangedStatus.Removed, events[1].ChangedStatus);
                Assert.False(IdMapper.Instance.Remove(id));
                Assert.Equal(2, events.Count);
            }
            finally
            {
                IdMapper.Instance.IdMapperChanged -= handler;
                IdMapper.Instance.UnhideEntity(id);
            }
        }
    }
}
