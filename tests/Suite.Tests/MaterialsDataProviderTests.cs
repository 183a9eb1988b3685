using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using LormeNix.Configuration;
using LormeNix.Reporting.MaterialsDataProvider;
using LormeNix.Reporting.ReportEngine.DataProvider;
using Xunit;

namespace Suite.Tests
{
    // Part 019 (LormeNix.Reporting.MaterialsDataProvider): the report engine's materials data
    // provider, which the engine (part 289) makes through the factory it creates by name. Both its
    // construction and its commands start the materials API (part 159), whose start-up is once per
    // process: the test runs in a domain of its own pointed by the ini file at a closed loopback port.
    public sealed class MaterialsDataProviderTests
    {
        public sealed class ProviderProgram : MarshalByRefObject
        {
            private static string Chain(Exception error)
            {
                string chain = error.GetType().Name;
                for (Exception inner = error.InnerException; inner != null; inner = inner.InnerException)
                    chain += " < " + inner.GetType().Name;
                return chain;
            }

            public string[] Run(string ini)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                // As the report engine does: the factory by name from the provider's assembly.
                var factory = (IOutputDataProviderFactory)Assembly.Load("LormeNix.Reporting.MaterialsDataProvider")
                    .CreateInstance("LormeNix.Reporting.OutputDataProvider.OutputDataProviderFactory");
                string construction;
                try
                {
                    factory.GetDataProvider(null);
                    construction = "constructed";
                }
                catch (Exception error)
                {
                    construction = Chain(error);
                }
                // The command itself, on a provider whose constructor (stopped above) did not run:
                // with no command at all, it fails in the materials API it reaches first for the
                // reset check, not at the command's text. The start-up's database check having been
                // made, the API's own constructor runs up to SysInfoManagerBC.GetSysInfo.
                var provider = (MaterialsOutputDataProvider)FormatterServices.GetUninitializedObject(typeof(MaterialsOutputDataProvider));
                string command;
                try
                {
                    provider.ProcessCommand(null, false, Guid.NewGuid(), null);
                    command = "processed";
                }
                catch (Exception error)
                {
                    command = Chain(error) + " " + error.ToString().Contains("MaterialsOutputDataProvider.ProcessCommand") + " " + error.ToString().Contains("MaterialApi..ctor");
                }
                return new[] { construction, command };
            }
        }

        [Fact]
        public void ACommandFirstChecksTheMaterialsApiForAResetWhichStopsAtTheDatabaseCheck()
        {
            string ini = Path.Combine(Path.GetTempPath(), "lnxmatprovider-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            try
            {
                // Not unloaded: after an unload Mono aborts on the generic factory code the domains shared.
                AppDomain domain = AppDomain.CreateDomain("materials-provider", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                var program = (ProviderProgram)domain.CreateInstanceAndUnwrap(typeof(ProviderProgram).Assembly.FullName, typeof(ProviderProgram).FullName);
                const string check = "DatabaseVersionIncompatibleException < ServiceException < DatabaseNotFoundException < SqlException";
                // The provider's construction stops at the materials initializer's database check.
                Assert.Equal(new[] { check, "ServiceException < DatabaseNotFoundException < SqlException True True" }, program.Run(ini));
            }
            finally
            {
                File.Delete(ini);
            }
        }
    }
}
