using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using LormeNix.Configuration;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.InfrastructureAPI;
using Xunit;

namespace Suite.Tests
{
    // Part 261 (LormeNix.Infrastructure.InfrastructureAPI): the start-up's initializers and the
    // database check, which runs to SQL Server (a closed loopback port here).
    public sealed class InfrastructureStartupTests
    {
        // Initializers -------------------------------------------------------------------------------

        private static readonly List<string> _ran = new List<string>();

        public abstract class RecordingInitializer : InitializerBase
        {
            protected override void DoComponentInitialization()
            {
                _ran.Add(GetType().Name);
                if (this is Failing)
                {
                    throw new InvalidOperationException("failed");
                }
            }
        }

        public sealed class Units : RecordingInitializer
        {
        }

        public sealed class Materials : RecordingInitializer
        {
            public Materials() => AddInitializer<Units>();
        }

        public sealed class Library : RecordingInitializer
        {
            public Library()
            {
                AddInitializer<Materials>();
                AddInitializer<Units>();
            }
        }

        public sealed class Failing : RecordingInitializer
        {
        }

        public sealed class Reports : RecordingInitializer
        {
            public Reports() => AddInitializer<Failing>();
        }

        [Fact]
        public void AComponentIsInitializedAfterItsDependenciesAndEachOnlyOnce()
        {
            _ran.Clear();
            SystemInitializer.Initialize<Library>();
            Assert.Equal(new[] { "Units", "Materials", "Library" }, _ran);

            // Already set up, whether asked for itself or as a dependency.
            SystemInitializer.Initialize<Materials>();
            SystemInitializer.Initialize<Library>();
            Assert.Equal(3, _ran.Count);
        }

        [Fact]
        public void AFailingDependencyStopsItsComponentAndIsNotTriedAgain()
        {
            _ran.Clear();
            Assert.Throws<InvalidOperationException>(() => SystemInitializer.Initialize<Reports>());
            Assert.Equal(new[] { "Failing" }, _ran);

            // The failed component counts as set up; the next call runs only its dependent.
            SystemInitializer.Initialize<Reports>();
            Assert.Equal(new[] { "Failing", "Reports" }, _ran);
        }

        // Database check -----------------------------------------------------------------------------

        [Fact]
        public void TheDatabaseCheckRefusesANullContext()
        {
            Assert.Equal("context", Assert.Throws<ArgumentNullException>(() => DBVersionChecker.CheckDBCompatibility(null, false)).ParamName);
        }

        // A program of its own: the start-up reaches the default database, which fails over to the
        // secondary only on the first failure of a process (the data access tests try that).
        public sealed class StartupProgram : MarshalByRefObject
        {
            public string[] CheckDatabase(string ini, string closedPort)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                IDataContext context = DataContextBuilder.Create(closedPort);
                var result = new List<string> { DBVersionChecker.CheckDBCompatibility(context, false).ToString() };
                // The start-up registered the infrastructure's controllers before it tested the
                // default database; its test, made again, shows where it stopped.
                result.Add(BCFactory.Instance.Supports("DbVersionSettings").ToString());
                try
                {
                    DBVersionChecker.TestDbConnection(DataContextBuilder.DefaultContext);
                }
                catch (Exception error)
                {
                    string chain = error.GetType().Name;
                    for (Exception inner = error.InnerException; inner != null; inner = inner.InnerException)
                        chain += " < " + inner.GetType().Name;
                    result.Add(chain);
                    result.Add(error.Message);
                    result.Add(error.InnerException.StackTrace.Contains("DbVersionSettingsManagerBC.TestDbConnection").ToString());
                }
                // Started (once, even though it failed): the next check reads the version itself.
                result.Add(DBVersionChecker.CheckDBCompatibility(context, false).ToString());
                return result.ToArray();
            }
        }

        [Fact]
        public void TheFirstDatabaseCheckStartsTheSuiteAndStopsAtItsConnectionTest()
        {
            string ini = Path.Combine(Path.GetTempPath(), "lnxstart-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            // Not unloaded: after an unload Mono aborts on the generic factory code the domains shared.
            AppDomain domain = AppDomain.CreateDomain("startup", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                var program = (StartupProgram)domain.CreateInstanceAndUnwrap(typeof(StartupProgram).Assembly.FullName, typeof(StartupProgram).FullName);
                string[] result = program.CheckDatabase(ini, "Data Source=127.0.0.1,1;Initial Catalog=Other;Connect Timeout=3");
                Assert.Equal(new[]
                {
                    "DBVersionCheckIncompatible",
                    "True",
                    "DatabaseVersionIncompatibleException < ServiceException < DatabaseNotFoundException < SqlException",
                    "Unable to access database",
                    "True",
                    "DBVersionCheckIncomplete"
                }, result);
            }
            finally
            {
                File.Delete(ini);
            }
        }
    }
}
