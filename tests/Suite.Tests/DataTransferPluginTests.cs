using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;
using LormeNix.Configuration;
using LormeNix.DataTransfer.Plugin.MessengerService;
using LormeNix.DataTransfer.Plugin.MessengerService.DTO;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.MessengerService.Client;
using LormeNix.MessengerService.DataTransferObjects;
using Xunit;

namespace Suite.Tests
{
    // Part 055 (the messenger's data transfer plug-in): the secondary database's synchronization
    // handler.
    public sealed class DataTransferPluginTests
    {
        // A service host's messenger, registered as a service registers its own.
        public sealed class SyncHost : Messenger
        {
            public override string EventLogSourceName => "SyncHost";
        }

        // Runs in a domain of its own: the ini location, the components set up, the organizations
        // read and the process's one messenger are kept for the life of the process.
        public sealed class SyncProgram : MarshalByRefObject
        {
            public string[] Sync(string ini)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                // Started as a host starts: its database check (which sets up the infrastructure
                // and stops at its connection test), the common components the job uses, then its
                // messenger, which loads its handlers from AddIns/*.MessageAcceptor.dll.
                var result = new List<string> { DBVersionChecker.CheckDBCompatibility(DataContextBuilder.DefaultContext, false).ToString() };
                SystemInitializer.Initialize<LormeNix.Common.BusinessManagers.Initializer>();
                Messenger.RegisterInstance<SyncHost>(true, false);
                result.Add(string.Join(" ", Messenger.Instance.KnownServiceTypes.Where(type => type.Assembly == typeof(SecondaryDBSyncHandler).Assembly).Select(type => type.Name).OrderBy(name => name)));
                try
                {
                    Messenger.Instance.Send(new SecondaryDBSyncQuery { LastSyncTimeUtc = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc) });
                    result.Add("synchronized");
                }
                catch (FaultException fault)
                {
                    // The host answers a handler's failure with a fault that carries the whole
                    // exception: its chain of types, and where it was thrown.
                    string error = fault.Message;
                    result.Add(string.Join(" < ", Regex.Matches(error, @"(?:^|---> )[\w.]*?(\w+Exception):").Cast<Match>().Select(match => match.Groups[1].Value)));
                    result.Add(error.Contains("SecondaryDBSyncHandler.ProcessMessage").ToString());
                    result.Add(error.Contains("Utilities.GetOrgs").ToString());
                    result.Add(error.Contains("OrganizationDAC.GetRootOrganization").ToString());
                }
                return result.ToArray();
            }
        }

        [Fact]
        public void AHostStartedFromBinAnswersASyncQueryUpToSqlServerAndOnlySyncQueriesAreTaken()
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
                // The host finds the handler in AddIns/ and hands it the query. The sync first
                // reads the primary database's organizations through their manager (part 229's,
                // which the common components register): it stops at that read's server call, the
                // root organization's, before DataReplicator.MoveData.
                Assert.Equal(new[] { "DBVersionCheckIncompatible", "SecondaryDBSyncQuery SecondaryDBSyncResult", "ServiceException < DatabaseNotFoundException < SqlException", "True", "True", "True" }, program.Sync(ini));
            }
            finally
            {
                File.Delete(ini);
            }
        }
    }
}
