using System;
using System.Collections.Generic;
using System.IO;
using LormeNix.Configuration;
using LormeNix.DataTransfer.Plugin.MessengerService;
using LormeNix.DataTransfer.Plugin.MessengerService.DTO;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.MessengerService.DataTransferObjects;
using Xunit;

namespace Suite.Tests
{
    // Part 055 (the messenger's data transfer plug-in): the secondary database's synchronization
    // handler.
    public sealed class DataTransferPluginTests
    {
        // Runs in a domain of its own: the ini location, the components set up and the
        // organizations read are kept for the life of the process.
        public sealed class SyncProgram : MarshalByRefObject
        {
            public string[] Sync(string ini)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                // Started as a host starts: its database check (which sets up the infrastructure
                // and stops at its connection test), then the common components the job uses.
                var result = new List<string> { DBVersionChecker.CheckDBCompatibility(DataContextBuilder.DefaultContext, false).ToString() };
                SystemInitializer.Initialize<LormeNix.Common.BusinessManagers.Initializer>();
                try
                {
                    new SecondaryDBSyncHandler().Process(new SecondaryDBSyncQuery { LastSyncTimeUtc = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc) });
                    result.Add("synchronized");
                }
                catch (Exception error)
                {
                    string chain = error.GetType().Name;
                    for (Exception inner = error.InnerException; inner != null; inner = inner.InnerException)
                        chain += " < " + inner.GetType().Name;
                    result.Add(chain);
                    result.Add(error.ToString().Contains("Utilities.GetOrgs").ToString());
                    result.Add(error.ToString().Contains("OrganizationDAC.GetRootOrganization").ToString());
                }
                return result.ToArray();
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
                // The sync first reads the primary database's organizations through their manager
                // (part 229's, which the common components register): it stops at that read's
                // server call, the root organization's, before DataReplicator.MoveData.
                Assert.Equal(new[] { "DBVersionCheckIncompatible", "ServiceException < DatabaseNotFoundException < SqlException", "True", "True" }, program.Sync(ini));
            }
            finally
            {
                File.Delete(ini);
            }
        }
    }
}
