using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LormeNix.Configuration;
using LormeNix.TransferCenter.Integration;
using LormeNix.TransferCenter.Integration.PluginBase;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;
using Xunit;
using IntegrationResources = LormeNix.TransferCenter.Integration.Properties.Resources;

namespace Suite.Tests
{
    /// <summary>
    /// Part 187: the base of the engineering Transfer Center plug-ins and the helper factory. No
    /// part derives from the base, so a small plug-in here does; it lives in a domain of its own,
    /// and the tests call it across the domain with the requests the Transfer Center (part 297)
    /// sends its plug-ins.
    /// </summary>
    public class TransferCenterIntegrationTests
    {
        public sealed class TestTruss : TrussDisplayBase
        {
            protected override void CopySubClassProperties(TrussDisplayBase copy)
            {
            }
        }

        /// <summary>A plug-in whose job folder holds trusses T10, T2, T1 and one other file.</summary>
        public sealed class TestPlugin : EngineeringTransferCenterPluginBase<TestTruss>
        {
            protected override void PopulateTrussDisplay(TestTruss trussDisplay, TrussItem truss)
            {
            }

            protected override bool CreateData(JobInfo jobInfo, ITextProperty jobLocation, BooleanProperty forceCurrentVersion,
                TextProperty<string> jobName, TextProperty<string> jobDescription,
                out IEnumerable<TestTruss> trusses, out IEnumerable<string> resourceFileNames, out string validationError)
            {
                trusses = new[] { "T10", "T2", "T1" }.Select(name => new TestTruss { Name = name }).ToList();
                resourceFileNames = new[] { Path.Combine(jobLocation.Value, "roof.trd") };
                validationError = null;
                return true;
            }

            protected override ITextProperty CreateJobLocationProperty(int propertyId, string submittalTypeId, out string pluginErrorMessage)
            {
                pluginErrorMessage = submittalTypeId == "9" ? "No job folder for this submittal type" : null;
                return new PathProperty(propertyId);
            }

            protected override SubmittalPackage CreateSubmittalPackage(Scheme scheme, JobInfo jobInfo, IEnumerable<TestTruss> localTrusses,
                IEnumerable<AutoReSealItem> autoReSealItems, IEnumerable<string> resourceFileNames, bool forceCurrentVersion, string jobDescription)
            {
                string path = Path.GetTempFileName();
                File.WriteAllLines(path, localTrusses.Select(t => t.Sequence + " " + t.Name).Concat(resourceFileNames.Select(Path.GetFileName))
                    .Concat(new[] { forceCurrentVersion.ToString(), jobDescription }));
                return new SubmittalPackage(path, true);
            }

            protected override void OnBeforeApplyTrussFilter(GridFilter filter)
            {
            }

            protected override bool IsTrussRowVisible(GridRow row) => true;
        }

        /// <summary>
        /// The plug-in's domain, pointed by the ini file at a closed loopback port: the plug-in's
        /// start-up (the common components' initializer) is once per domain.
        /// </summary>
        public sealed class PluginDomain : MarshalByRefObject
        {
            public ITransferCenterPlugin Plugin { get; private set; }

            public string Start(string ini)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                string stop = "constructed";
                try
                {
                    new TestPlugin();
                }
                catch (Exception error)
                {
                    stop = error.GetType().Name;
                    for (Exception inner = error.InnerException; inner != null; inner = inner.InnerException)
                        stop += " < " + inner.GetType().Name;
                    stop += " " + error.ToString().Contains("DBVersionChecker.TestDbConnection");
                }
                // The infrastructure's initializer is recorded before it runs and is not retried,
                // so a second plug-in in this domain starts on the components set up before it.
                Plugin = new TestPlugin();
                return stop;
            }
        }

        private static readonly string FirstStart;
        private static readonly ITransferCenterPlugin Plugin;

        static TransferCenterIntegrationTests()
        {
            string ini = Path.Combine(Path.GetTempPath(), "lnxtcplugin-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            try
            {
                // Not unloaded: after an unload Mono aborts on the generic factory code the domains shared.
                AppDomain domain = AppDomain.CreateDomain("tc-plugin", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                var host = (PluginDomain)domain.CreateInstanceAndUnwrap(typeof(PluginDomain).Assembly.FullName, typeof(PluginDomain).FullName);
                FirstStart = host.Start(ini);
                Plugin = host.Plugin;
            }
            finally
            {
                File.Delete(ini);
            }
        }

        private static JobInfo Create(Scheme scheme, out CreateJobInformationResponse response)
        {
            response = Plugin.CreateJobInformation(new CreateJobInformationRequest { Scheme = scheme, SchemeFactors = new SchemeFactors() });
            return response.JobInfo;
        }

        private static GridProperty Grid(JobInfo jobInfo, int id) => (GridProperty)jobInfo.Properties.Find(id);

        private static readonly GridRowPropertyAccessor<bool> IsSelected = GridRow<TestTruss>.GetAccessor<bool>(t => t.IsSelected);

        [Fact]
        public void TheHelperFactoryFindsNoHelperPluginSoItsInstanceIsNull()
        {
            // LormeNix.Sapphire.TransferCenterHelper.Plugin.dll is no part of the suite.
            Assert.Null(TransferCenterHelperFactory.Instance);
        }

        [Fact]
        public void APluginFirstStartsTheCommonComponentsWhichStopsAtTheDatabaseCheck()
        {
            // The common components' initializer runs the infrastructure's, which tests the connection
            // (DBVersionChecker.TestDbConnection) before anything else of the plug-in.
            Assert.Equal("DatabaseVersionIncompatibleException < ServiceException < DatabaseNotFoundException < SqlException True", FirstStart);
        }

        [Fact]
        public void AJobListsTheFoldersTrussesInNameOrderAndSendsTheChosenOnesInSequence()
        {
            string folder = Path.GetTempPath();
            var scheme = new Scheme { SubmittalTypeId = "1", DefaultJobPath = folder };
            JobInfo jobInfo = Create(scheme, out CreateJobInformationResponse response);

            Assert.Empty(response.HiddenSections);
            Assert.Equal(folder, ((ITextProperty)jobInfo.Properties.Find(1)).Value);
            GridProperty perJob = Grid(jobInfo, 2);
            Assert.Equal(new[] { "1 T1", "2 T2", "3 T10" }, perJob.Rows.Select(r => r.ToObject<TestTruss>()).Select(t => t.Sequence + " " + t.Name));
            // Other files show only when asked for.
            Assert.False(Grid(jobInfo, 5).IsVisible);

            IsSelected.Set(perJob.Rows[1], false);
            ((BooleanProperty)jobInfo.Properties.Find(4)).Value = true;
            GridRow<ResourceInfo>.GetAccessor<bool>(r => r.IsSelected).Set(Grid(jobInfo, 5).Rows[0], true);
            ((TextProperty<string>)jobInfo.Properties.Find(9)).Value = "Garage";

            using (SubmittalPackageResponse package = Plugin.RequestSubmittalPackage(new SubmittalPackageRequest { JobInfo = jobInfo, Scheme = scheme, SchemeFactors = new SchemeFactors() }))
            {
                Assert.Equal(new[] { "1 T1", "3 T10", "roof.trd", "False", "Garage" }, File.ReadAllLines(package.SubmittalPackage.FilePath));
            }
        }

        [Fact]
        public void RowsPushedOntoATrussGridConvertBackToTrussesLikeTheRowsItWasMadeWith()
        {
            GridRowCollection rows = GridRowCollection.Create(new[] { new TestTruss { Name = "T1" } });

            // A plug-in grows a grid by pushing rows and filling them from a template row.
            GridRow pushed = Assert.Single(rows.Push());
            pushed.CopyFrom(GridRow.Create(new TestTruss { Name = "T2" }));

            Assert.Equal(new[] { "T1", "T2" }, rows.Select(row => row.ToObject<TestTruss>().Name));
        }

        [Fact]
        public void NoTrussChosenIsRefusedOnTheTrussGrid()
        {
            var scheme = new Scheme { SubmittalTypeId = "1", DefaultJobPath = Path.GetTempPath() };
            JobInfo jobInfo = Create(scheme, out _);
            foreach (GridRow row in Grid(jobInfo, 2).Rows)
                IsSelected.Set(row, false);

            SubmittalPackageResponse response = Plugin.RequestSubmittalPackage(new SubmittalPackageRequest { JobInfo = jobInfo, Scheme = scheme, SchemeFactors = new SchemeFactors() });

            Assert.False(response.IsValid);
            Assert.Equal(IntegrationResources.TrussGrid_ValidationError_NoneSelected, Grid(response.JobInformation, 2).ValidationError);
        }

        [Fact]
        public void AutoReSealHidesTheGeneralPhaseAndSyncSectionsAndAPluginErrorComesFirst()
        {
            Create(new Scheme { SubmittalTypeId = "6" }, out CreateJobInformationResponse reSeal);
            Assert.Equal(new[] { HideableUISection.General, HideableUISection.PhaseList, HideableUISection.Sync }, reSeal.HiddenSections.ToArray());
            Assert.False(reSeal.JobInfo.Properties.Find(1).IsVisible);

            JobInfo failed = Create(new Scheme { SubmittalTypeId = "9", DefaultJobPath = Path.GetTempPath() }, out _);
            var error = (TextProperty<string>)failed.Properties[0];
            Assert.Equal("No job folder for this submittal type", error.Value);
            Assert.All(failed.Properties.Skip(1), group => Assert.False(group.IsVisible));
        }
    }
}
