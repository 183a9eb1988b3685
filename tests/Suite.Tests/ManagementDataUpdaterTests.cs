using LormeNix.Foundation.Core.Exceptions.DatabaseExceptions;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Data.Updater;
using Xunit;

namespace Suite.Tests
{
    // The management data upgrader (part 151). No SQL Server here: the upgrade runs up to
    // its first server call, the data version read, whose connection to a closed loopback port fails.
    public sealed class ManagementDataUpdaterTests
    {
        private const string Unreachable = "Data Source=127.0.0.1,1;Initial Catalog=Management;Connect Timeout=3";

        [Fact]
        public void TheUpgradeFixesDuplicateSetsFirstAndStopsAtItsDataVersion()
        {
            var context = DataContextBuilder.Create(Unreachable);

            // No system information: the duplicate sets' step comes before any version check.
            var error = Assert.Throws<DatabaseNotFoundException>(() => new DataUpgrader().ExecuteUpgrade(context, null));

            Assert.Contains("DataVersionsDAC.GetDataVersion", error.StackTrace);
            Assert.Contains("DataUpgrader.FixDuplicateSets", error.StackTrace);
        }
    }
}
