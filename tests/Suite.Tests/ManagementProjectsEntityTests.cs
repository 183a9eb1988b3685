using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using LormeNix.Configuration;
using LormeNix.Management.Projects.EntityFramework.DataAccess;
using LormeNix.Management.Projects.EntityFramework.DataAccess.Navigation;
using Unity;
using Xunit;

namespace Suite.Tests
{
    // Issue 77: the project models and their contexts (parts 155 and 017). No SQL Server here: a
    // context stops when Entity Framework first opens its connection (for the server's version),
    // at a closed loopback port.
    public sealed class ManagementProjectsEntityTests : IDisposable
    {
        private const string Primary = "Data Source=127.0.0.1,1;Initial Catalog=Management;Connect Timeout=3";
        private const string Secondary = "Data Source=127.0.0.1,2;Initial Catalog=Archive;Connect Timeout=3";

        private readonly string _root = Path.Combine(Path.GetTempPath(), "lnxprojects-" + Guid.NewGuid().ToString("N"));

        public ManagementProjectsEntityTests()
        {
            Directory.CreateDirectory(_root);
        }

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        private void LoadIni(params string[] settings)
        {
            var ini = Path.Combine(_root, "LormeNix.ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]" }.Concat(settings));
            Assert.True(ConfigLibrary.SetLormeNixINILoc(ini));
        }

        [Fact]
        public void ThePrimaryBuilderGivesThePrimaryDatabaseAndAContextOnItStopsAtSqlServer()
        {
            LoadIni("DBDefault=" + Primary, "DBSecondary=" + Secondary);
            Assert.Equal(Primary, new PrimaryConnectionBuilder().GetConnectionString());
            Assert.Equal(Secondary, new SecondaryConnectionBuilder().GetConnectionString());

            // As the schedule event's API (part 153) joins them: the container builds each unit of
            // work, its context and the context's connection builder.
            var container = new UnityContainer().RegisterType<IConnectionBuilder, PrimaryConnectionBuilder>();
            var error = Assert.ThrowsAny<Exception>(() => new UnitOfWorkFactory(container).Create<NavigationUnitOfWork>());
            Assert.IsAssignableFrom<SqlException>(error.GetBaseException());
        }
    }
}
