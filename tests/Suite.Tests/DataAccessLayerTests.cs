using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using LormeNix.Configuration;
using LormeNix.Foundation.Core.Exceptions.DatabaseExceptions;
using LormeNix.Foundation.Utilities.Exceptions;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.DataAccess;
using LormeNix.Infrastructure.DataAccess.AuditTracking;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;
using LormeNix.Libraries.BusinessEntities;
using LormeNix.Libraries.DataAccess;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Xunit;

namespace Suite.Tests
{
    // Parts 258 (LormeNix.Infrastructure.DAC), 259 (LormeNix.Infrastructure.DataAccess) and 120
    // (LormeNix.Libraries.DataAccess). No SQL Server here: a database job runs up to
    // DatabaseFactoryWrapper.CreateDatabase, whose connection to a closed loopback port fails.
    public sealed class DataAccessLayerTests : IDisposable
    {
        private const string Unreachable = "Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3";
        private const string UnreachableSecondary = "Data Source=127.0.0.1,2;Initial Catalog=Archive;Connect Timeout=3";

        private readonly string _root = Path.Combine(Path.GetTempPath(), "lnxdac-" + Guid.NewGuid().ToString("N"));

        public DataAccessLayerTests()
        {
            Directory.CreateDirectory(_root);
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        private static IDataContext UnreachableContext => DataContextBuilder.Create(Unreachable);

        private static void AssertStopsAtCreateDatabase(Action job)
        {
            var error = Assert.Throws<DatabaseNotFoundException>(job);
            Assert.Equal(Resource.LormeNixDB_NotFound, error.Message);
            Assert.IsAssignableFrom<SqlException>(error.InnerException);
        }

        // Databases ------------------------------------------------------------------------------

        [Fact]
        public void AnUnreachableServerIsNotFoundAndANullContextIsRefused()
        {
            Assert.Throws<ArgumentNullException>(() => DatabaseFactoryWrapper.CreateDatabase(null));
            // The failed custom database is not kept: the second call tries the server again.
            AssertStopsAtCreateDatabase(() => DatabaseFactoryWrapper.CreateDatabase(UnreachableContext));
            AssertStopsAtCreateDatabase(() => DatabaseFactoryWrapper.CreateDatabase(UnreachableContext));
        }

        // A program of its own: the failover is offered once in a process, on its first failure of the
        // primary, and other tests' jobs reach the default database too.
        public sealed class FailOverProgram : MarshalByRefObject
        {
            public string[] Run(string ini)
            {
                var result = new List<string> { ConfigLibrary.SetLormeNixINILoc(ini).ToString(), DatabaseFactoryWrapper.IsFailedOver.ToString() };
                var failures = new List<FailOverDatabaseEventArgs>();
                EventHandler<FailOverDatabaseEventArgs> handler = (sender, e) => { failures.Add(e); e.ShouldFailOver = true; };
                DatabaseFactoryWrapper.DatabaseFailingOver += handler;
                try
                {
                    // The default database is the primary until it fails; then the secondary is
                    // tried, and it is unreachable as well.
                    DatabaseFactoryWrapper.CreateDatabase(DataContextBuilder.DefaultContext);
                }
                catch (DatabaseNotFoundException error)
                {
                    result.Add(error.Message + " < " + error.InnerException.GetType().Name);
                }
                finally
                {
                    DatabaseFactoryWrapper.DatabaseFailingOver -= handler;
                }
                result.Add(string.Join(",", failures.Select(failure => failure.Exception.GetType().Name)));
                result.Add(DatabaseFactoryWrapper.IsFailedOver.ToString());
                // Failed over, the default database is the secondary: its configured string is given.
                result.Add(DatabaseFactoryWrapper.GetConnectionString(DataContextMode.UseDefault, out var connectionString).ToString());
                result.Add(connectionString);
                return result.ToArray();
            }
        }

        [Fact]
        public void AnUnreachablePrimaryFailsOverToTheSecondaryWhenAHandlerAsks()
        {
            var ini = Path.Combine(_root, "LormeNix.ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=" + Unreachable, "DBSecondary=" + UnreachableSecondary });
            // Not unloaded: after an unload Mono aborts on the generic factory code the domains shared.
            AppDomain domain = AppDomain.CreateDomain("failover", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            var program = (FailOverProgram)domain.CreateInstanceAndUnwrap(typeof(FailOverProgram).Assembly.FullName, typeof(FailOverProgram).FullName);
            Assert.Equal(new[] { "True", "False", Resource.LormeNixDB_NotFound + " < SqlException", "SqlException", "True", "False", UnreachableSecondary }, program.Run(ini));
        }

        [Fact]
        public void ACustomModeHasNoConfiguredConnectionString()
        {
            Assert.False(DatabaseFactoryWrapper.GetConnectionString(DataContextMode.UseCustom, out var connectionString));
            Assert.Equal(string.Empty, connectionString);
        }

        // DAC helper -------------------------------------------------------------------------------

        [Fact]
        public void HelperBuildsIdTablesQuotedListsAndKnowsUtilityDatabases()
        {
            var ids = new[] { Guid.NewGuid(), Guid.NewGuid() };
            var table = DACHelper.CreateDataTableForIdList(ids);
            Assert.Equal("ID", Assert.Single(table.Columns.Cast<DataColumn>()).ColumnName);
            Assert.Equal(ids, table.Rows.Cast<DataRow>().Select(r => (Guid)r["ID"]));

            Assert.Equal("'1','2'", DACHelper.ListToString(new[] { 1, 2 }));
            Assert.Equal("1;2", DACHelper.ListToString(new[] { 1, 2 }, ";", false));
            Assert.Equal(string.Empty, DACHelper.ListToString(new int[0]));

            Assert.True(DACHelper.IsPMUtilityDatabase("Data Source=127.0.0.1,1;Initial Catalog=PMUtil.X"));
            Assert.True(DACHelper.IsPMUtilityDatabase("Data Source=127.0.0.1,1;Initial Catalog=pmutil.x"));
            Assert.False(DACHelper.IsPMUtilityDatabase(Unreachable));
            Assert.False(DACHelper.IsPMUtilityDatabase(null));

            var db = new Database(Unreachable, SqlClientFactory.Instance);
            Assert.Throws<ArgumentException>(() => DACHelper.CreateCommand(db, " "));
            Assert.Throws<ArgumentNullException>(() => DACHelper.CreateCommand(null, "[LormeNix].[Get_DBVersion]"));
        }

        [Fact]
        public void CommandsAreProceduresOrTextAsAskedAndCarryTheConfiguredTimeout()
        {
            var ini = Path.Combine(_root, "LormeNix.ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "CommandTimeout=345" });
            Assert.True(ConfigLibrary.SetLormeNixINILoc(ini));
            var db = new Database(Unreachable, SqlClientFactory.Instance);

            var procedure = DACHelper.CreateCommand(db, "[LormeNix].[Get_DBVersion]");
            Assert.Equal(CommandType.StoredProcedure, procedure.CommandType);
            Assert.Equal(345, procedure.CommandTimeout);
            var text = DACHelper.CreateCommand(db, "SELECT GETUTCDATE()", false);
            Assert.Equal(CommandType.Text, text.CommandType);
            Assert.Equal("SELECT GETUTCDATE()", text.CommandText);

            // A parameter is always a SQL Server one; a null value is sent as a database null.
            var parameter = DACHelper.AddCommandParameter(text, "@p_Id", DbType.Guid, null);
            Assert.IsType<SqlParameter>(parameter);
            Assert.Equal(DBNull.Value, parameter.Value);
            Assert.Throws<ArgumentNullOrEmptyException>(() => DACHelper.AddCommandParameter(text, "", DbType.Guid));
        }

        [Fact]
        public void HistoryTablesHoldOnePairARow()
        {
            var guid = Guid.NewGuid();
            var owners = DACHelper.CreateDataTableForIdDbIdList(new[] { new KeyValuePair<Guid, long>(guid, 7) });
            Assert.Equal(new[] { "Guid_Id", "Int_Id" }, owners.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new object[] { guid, 7L }, Assert.Single(owners.Rows.Cast<DataRow>()).ItemArray);

            var pricing = DACHelper.CreateDataTableForIdOwnerTypeList(new[] { new KeyValuePair<long, int>(9, 2), new KeyValuePair<long, int>(9, 3) });
            Assert.Equal(new[] { "ID", "OwnerType" }, pricing.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new object[] { 9L, 3 }, pricing.Rows[1].ItemArray);
        }

        // Typed reader ------------------------------------------------------------------------------

        private enum Grade
        {
            Select = 1,
            Common = 2
        }

        private static TypedDataReader ReaderOf(params object[][] rows)
        {
            var table = new DataTable();
            table.Columns.Add("Count", typeof(int));
            table.Columns.Add("Id", typeof(Guid));
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Grade", typeof(int));
            foreach (var row in rows)
            {
                table.Rows.Add(row);
            }
            return new TypedDataReader(table.CreateDataReader(), false);
        }

        [Fact]
        public void TypedReaderReadsDatabaseNullsAsDefaultsAndRefusesANullEnum()
        {
            using (var reader = ReaderOf(new object[] { DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value }))
            {
                Assert.True(reader.Read());
                Assert.Equal(0, reader.GetInt32("Count"));
                Assert.Null(reader.GetNullableInt32("Count"));
                Assert.Equal(Guid.Empty, reader.GetGuid("Id"));
                Assert.Null(reader.GetString("Name"));
                Assert.Null(reader["Name"]);
                Assert.Null(reader.GetNullableEnum<Grade>("Grade"));
                Assert.Throws<Exception>(() => reader.GetEnum<Grade>("Grade"));
            }
        }

        [Fact]
        public void TypedReaderChecksEnumValuesAndReplaysTheLastRead()
        {
            var id = Guid.NewGuid();
            using (var reader = ReaderOf(new object[] { 4, id, "Truss", 2 }, new object[] { 5, id, "Beam", 9 }))
            {
                Assert.True(reader.Read());
                Assert.Equal(Grade.Common, reader.GetEnum<Grade>("Grade"));
                Assert.Equal(id, reader.GetGuid(1));
                reader.MarkAsUnread();
                Assert.True(reader.Read());
                Assert.Equal("Truss", reader.GetString("Name"));
                Assert.True(reader.Read());
                // 9 is no Grade.
                Assert.Throws<Exception>(() => reader.GetEnum<Grade>("Grade"));
                Assert.Throws<ArgumentException>(() => reader.GetNullableEnum<int>("Count"));
                Assert.False(reader.Read());
            }
        }

        // Database administration ------------------------------------------------------------------------

        [Fact]
        public void RoleCheckWithoutARoleNameAnswersWithoutTheServer()
        {
            var dac = new DbAdminUtilitiesDAC(UnreachableContext);
            var blank = new DbRoleCheckSettings { UserName = "planner", RoleCheckLocation = DBRoleCheckLocation.Database, RoleName = " " };

            var result = dac.CheckDatabaseRoleMembership(blank);
            Assert.NotSame(blank, result);
            Assert.Equal(Resource.Database_RoleCheck_UnspecifiedRoleName, result.ErrorMessage);
            Assert.False(result.HasRoleMembership);
            Assert.Equal("planner", result.UserName);

            // Given a role, the check runs to the server ([LormeNix].[Admin_CheckRoleMembership]).
            var role = new DbRoleCheckSettings { RoleCheckLocation = DBRoleCheckLocation.Server, RoleName = "sysadmin" };
            AssertStopsAtCreateDatabase(() => dac.CheckDatabaseRoleMembership(role));
        }

        [Fact]
        public void RoleCheckRefusesAnUnknownLocationAndANullContext()
        {
            var settings = new DbRoleCheckSettings { RoleCheckLocation = (DBRoleCheckLocation)7, RoleName = "sysadmin" };
            var result = new DbAdminUtilitiesDAC(UnreachableContext).CheckDatabaseRoleMembership(settings);
            Assert.Equal(string.Format(Resource.Database_RoleCheck_UnsupportedRoleCheckLocation, "7"), result.ErrorMessage);
            Assert.True(result.HasError);
            Assert.Throws<ArgumentNullException>(() => new DbAdminUtilitiesDAC(null));
        }

        // DAC factory and audit history ---------------------------------------------------------------------

        [Fact]
        public void FactoryGivesTheAuditDACsByEntityName()
        {
            DACFactory.Instance.AddFactories(new IFactory<IDataAccessController>[] { new InfrastructureDACFactory() });
            var created = new List<object>();
            DACCreatedEventHandler handler = (sender, e) => created.Add(e.NewDACInstance);
            DACFactory.Instance.DACCreated += handler;
            try
            {
                var dac = Assert.IsType<HistoryRecordDAC>(DACFactory.Instance.Create("HistoryRecord"));
                Assert.IsType<AuditTrackingConfigurationDAC>(DACFactory.Instance.Create("AuditTrackingConfiguration"));
                Assert.Null(DACFactory.Instance.Create("NoSuchEntity"));
                Assert.Same(dac, created[0]);
                Assert.Equal(2, created.Count);
                // A new DAC works on the default context until it is given another.
                Assert.Same(DataContextBuilder.DefaultContext, dac.DataContext);
                Assert.Throws<ArgumentNullException>(() => dac.DataContext = null);
            }
            finally
            {
                DACFactory.Instance.DACCreated -= handler;
            }
            Assert.Throws<ArgumentNullOrEmptyException>(() => new InfrastructureDACFactory().Create(""));
            Assert.False(new InfrastructureDACFactory().Supports("HistoryRecordDAC"));
        }

        [Fact]
        public void HistoryForManyOwnersRunsToTheServer()
        {
            var dac = new HistoryRecordDAC { DataContext = UnreachableContext };
            // Runs to [LormeNix].[Get_AuditHistoryRecordsByOwnerIds]; the database is opened first.
            AssertStopsAtCreateDatabase(() => dac.GetAllByOwnerIds(
                new[] { new KeyValuePair<Guid, long>(Guid.NewGuid(), 7) },
                new[] { new KeyValuePair<long, int>(9, 2) }));
        }

        // Truss library -----------------------------------------------------------------------------------

        [Fact]
        public void SavingATrussLibraryFieldRunsToTheServerAndNeedsAContext()
        {
            Assert.Throws<ArgumentNullException>(() => new TrussLibraryFieldDAC(null));
            var dac = new TrussLibraryFieldDAC(UnreachableContext);
            // Runs to [LormeNix].[Save_TrussLibraryFields].
            AssertStopsAtCreateDatabase(() => dac.SaveTrussLibraryField(Guid.NewGuid(), ContextTypes.Truss, "Label", PropertyTypes.String, true, true));
            Assert.Throws<ArgumentNullException>(() => new TrussLibraryValueDAC(null));
        }
    }
}
