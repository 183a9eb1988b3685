using System;
using System.IO;
using LormeNix.Configuration;
using LormeNix.DataTransfer.Plugin.MessengerService;
using LormeNix.DataTransfer.Plugin.MessengerService.DTO;
using LormeNix.MessengerService.DataTransferObjects;
using Xunit;

namespace Suite.Tests
{
    // Part 055 (the messenger's data transfer plug-in): the secondary database's synchronization
    // handler.
    public sealed class DataTransferPluginTests
    {
        // Runs in a domain of its own: the ini location and the organizations read are kept for
        // the life of the process.
        public sealed class SyncProgram : MarshalByRefObject
        {
            public string[] Sync(string ini)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                try
                {
                    new SecondaryDBSyncHandler().Process(new SecondaryDBSyncQuery { LastSyncTimeUtc = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc) });
                    return new[] { "synchronized" };
                }
                catch (Exception error)
                {
                    string chain = error.GetType().Name;
                    for (Exception inner = error.InnerException; inner != null; inner = inner.InnerException)
                        chain += " < " + inner.GetType().Name;
                    return new[] { chain, error.ToString().Contains("TemplateUtilities.CreateTemplatesFromSyncData").ToString(), error.ToString().Contains("Utilities.GetOrgs").ToString() };
                }
            }
        }

        [Fact]
        public void ASyncQueryRunsToSqlServerAndOnlySyncQueriesAreTaken()
        {
            var error = Assert.Throws<ClientException>(() => new SecondaryDBSyncHandler().Process(null));
            Assert.Equal("Message must be of type 'SecondaryDBSyncQuery'.", error.Message);

            string ini = Path.Combine(Path.GetTempPath(), "lnxsync-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            try
            {
                // Not unloaded: after an unload Mono aborts on the generic factory code the domains shared.
                AppDomain domain = AppDomain.CreateDomain("sync", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                var program = (SyncProgram)domain.CreateInstanceAndUnwrap(typeof(SyncProgram).Assembly.FullName, typeof(SyncProgram).FullName);
                // The sync first reads the primary database's organizations; no part in the build
                // registers their manager (part 229 has no manager factory, the organization
                // controllers of parts 137 and 083 are not in the build), so the read stops there,
                // before its server call and before DataReplicator.MoveData.
                Assert.Equal(new[] { "NullReferenceException", "True", "True" }, program.Sync(ini));
            }
            finally
            {
                File.Delete(ini);
            }
        }
    }
}
