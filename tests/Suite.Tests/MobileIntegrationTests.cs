using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;
using LormeNix.Configuration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Management.MobileIntegration;
using LormeNix.Management.MobileIntegration.DTO;
using LormeNix.MessengerService.Client;
using LormeNix.MessengerService.DataTransferObjects;
using Xunit;

namespace Suite.Tests
{
    // Part 128 (the mobile app's messenger handlers, LormeNix.Management.MobileIntegration.MessageAcceptor):
    // the mobile log-on, which runs to SQL Server (a closed loopback port here).
    public sealed class MobileIntegrationTests
    {
        // A service host's messenger, registered as a service registers its own.
        public sealed class MobileHost : Messenger
        {
            public override string EventLogSourceName => "MobileHost";
        }

        // Runs in a domain of its own: the ini location, the components set up and the process's
        // one messenger are kept for the life of the process.
        public sealed class MobileProgram : MarshalByRefObject
        {
            public string[] LogOn(string ini)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                // Started as a management host starts: its database check (which sets up the
                // infrastructure and stops at its connection test), the administration components,
                // then its messenger, which loads its handlers from AddIns/*.MessageAcceptor.dll.
                var result = new List<string> { DBVersionChecker.CheckDBCompatibility(DataContextBuilder.DefaultContext, false).ToString() };
                SystemInitializer.Initialize<LormeNix.Administration.BusinessManagers.Initializer>();
                Messenger.RegisterInstance<MobileHost>(true, false);
                result.Add(Messenger.Instance.KnownServiceTypes.Contains(typeof(UserValidationQuery)).ToString());
                try
                {
                    Messenger.Instance.Send(new UserValidationQuery { UserName = "ann", Password = "secret" });
                    result.Add("answered");
                }
                catch (FaultException fault)
                {
                    // The fault carries the whole exception: its chain of types, and where it was thrown.
                    string error = fault.Message;
                    result.Add(string.Join(" < ", Regex.Matches(error, @"(?:^|---> )[\w.]*?(\w+Exception):").Cast<Match>().Select(match => match.Groups[1].Value)));
                    result.Add(error.Contains("RetrieveUserValidationHandler.ProcessMessage").ToString());
                    result.Add(error.Contains("LogonAPI.ValidateCredentials").ToString());
                    result.Add(error.Contains("LormeNixTransactionScope..ctor").ToString());
                }
                return result.ToArray();
            }
        }

        [Fact]
        public void AMobileLogOnRunsToTheUsersReadOnSqlServerAndOnlyValidationQueriesAreTaken()
        {
            // A null message is refused by the handler's type check, before its own null check.
            var error = Assert.Throws<ClientException>(() => new RetrieveUserValidationHandler().Process(null));
            Assert.Equal("Message must be of type 'UserValidationQuery'.", error.Message);

            string ini = Path.Combine(Path.GetTempPath(), "lnxmobile-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            try
            {
                // Not unloaded: after an unload Mono aborts on the generic factory code the domains shared.
                AppDomain domain = AppDomain.CreateDomain("mobile", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                var program = (MobileProgram)domain.CreateInstanceAndUnwrap(typeof(MobileProgram).Assembly.FullName, typeof(MobileProgram).FullName);
                // The host finds the handler in AddIns/ and hands it the query; the log-on stops at
                // its first server call, the connection that the user's authentication (part 146's
                // LogonBC) opens for its transaction, before the licence manager is asked.
                Assert.Equal(new[] { "DBVersionCheckIncompatible", "True", "ServiceException < DatabaseNotFoundException < SqlException", "True", "True", "True" }, program.LogOn(ini));
            }
            finally
            {
                File.Delete(ini);
            }
        }
    }
}
