using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using LormeNix.Configuration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Management.ProductionSortAdapter;
using LormeNix.Management.ProductionSortAdapter.SendToSortConfiguration;
using LormeNix.Reporting.ReportEngine.DataContext;
using Xunit;

namespace Suite.Tests
{
    // The production sort adapter (part 154): its send-to-sort settings, and the send-to-sort
    // command's check, which starts with the home facility read.
    public sealed class ProductionSortAdapterTests
    {
        [Fact]
        public void SendToSortSettingsRoundTripUnderTheirRootName()
        {
            var settings = new SendToSortCommandConfigurationSettings
            {
                Description = "Roof run",
                SelectedSortSchemeName = "By length",
                EntitySortOption = true,
                SeparateTrussRunsOption = true,
                SelectedOutputDeviceName = "Saw 2"
            };
            string xml = SendToSortCommandConfigurationSettings.ToXML(settings);
            Assert.Contains("<SendToSortCommandConfig", xml);

            var read = SendToSortCommandConfigurationSettings.FromXML(xml);
            Assert.Equal("Roof run", read.Description);
            Assert.Equal("By length", read.SelectedSortSchemeName);
            Assert.Equal("Saw 2", read.SelectedOutputDeviceName);
            Assert.True(read.EntitySortOption && read.SeparateTrussRunsOption);
            Assert.False(read.MemberSortOption);

            // No text gives no settings; null is refused.
            Assert.Null(SendToSortCommandConfigurationSettings.FromXML(""));
            Assert.Throws<ArgumentNullException>(() => SendToSortCommandConfigurationSettings.FromXML(null));
        }

        // Runs in a domain of its own: the ini location and the components set up stay for the life
        // of the process, and the adapter's type is set up once.
        public sealed class SortProgram : MarshalByRefObject
        {
            public string[] CanSendToSort(string ini)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                DBVersionChecker.CheckDBCompatibility(DataContextBuilder.DefaultContext, false);
                SystemInitializer.Initialize<LormeNix.ProjectManagement.BusinessManagers.Initializer>();
                try
                {
                    bool enabled = new ProductionSortAdapter().CanExecuteSendToSortCommand(string.Empty, new ReadOnlyCollection<DataContextPart>(new List<DataContextPart>()));
                    return new[] { enabled.ToString() };
                }
                catch (TypeInitializationException error)
                {
                    var chain = new List<string>();
                    for (Exception inner = error; inner != null; inner = inner.InnerException)
                    {
                        chain.Add(inner.GetType().Name);
                    }
                    return new[] { string.Join(" < ", chain), error.ToString().Contains("CommonApplicationModel.get_HomeFacilityId").ToString(), error.ToString().Contains("FacilityManagerBC.GetHomeFacility").ToString() };
                }
            }
        }

        [Fact]
        public void TheSendToSortCheckStopsAtTheHomeFacilityReadOnSqlServer()
        {
            string ini = Path.Combine(Path.GetTempPath(), "lnxsort-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            try
            {
                // Not unloaded: after an unload Mono aborts on the generic factory code the domains shared.
                AppDomain domain = AppDomain.CreateDomain("sort", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                var program = (SortProgram)domain.CreateInstanceAndUnwrap(typeof(SortProgram).Assembly.FullName, typeof(SortProgram).FullName);
                // The adapter's type is set up on its first use: no sort provider is found beside it,
                // then the logged-in user's home facility is read from SQL Server, where it stops.
                string[] result = program.CanSendToSort(ini);
                Assert.Matches("^TypeInitializationException < .*DatabaseNotFoundException < SqlException$", result[0]);
                Assert.Equal(new[] { "True", "True" }, new[] { result[1], result[2] });
            }
            finally
            {
                File.Delete(ini);
            }
        }
    }
}
