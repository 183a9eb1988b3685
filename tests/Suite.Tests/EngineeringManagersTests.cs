using System;
using System.IO;
using LormeNix.Common.BusinessLogic;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.Common.DataAccess;
using LormeNix.Configuration;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.FacilityManager;
using LormeNix.Engineering.JobManager;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ModeledTruss;
using LormeNix.Settings;
using Xunit;

namespace Suite.Tests
{
    // Part 077 (LormeNix.Engineering.dll): the open jobs and each facility's settings. Both look the
    // facilities up through part 229's OrganizationManagerBC (part 263's ManagerBC), whose first
    // server call is the read of the root organization.
    public sealed class EngineeringManagersTests
    {
        // The job settings as the model program hands them in: only the job's id is read here.
        [Serializable]
        private sealed class JobSettings : ISettingsContainer<ICommonJobSettings>
        {
            public JobSettings(Guid id) { Id = id; }
            public Guid Id { get; }
            public string Name => "Job";
            public T GetSettings<T>() where T : class, IDisplayProperties, ICommonJobSettings => null;
            public bool SetSettings<T>(T settings) where T : class, IDisplayProperties, ICommonJobSettings => false;
        }

        // A program of its own: the job list, the facility cache and the default database are kept
        // for the whole process.
        public sealed class ManagersProgram : MarshalByRefObject
        {
            private static string Stop(Action action)
            {
                try
                {
                    action();
                    return "no error";
                }
                catch (Exception error)
                {
                    string chain = error.GetType().Name;
                    for (Exception inner = error.InnerException; inner != null; inner = inner.InnerException)
                        chain += " < " + inner.GetType().Name;
                    return chain + (error.ToString().Contains("OrganizationManagerBC.GetRootOrganization") ? " at the root organization" : "");
                }
            }

            public string[] Run(string ini)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                // As the common components' initializer joins the controllers; run whole, it stops
                // earlier, at the infrastructure's database version check.
                DACFactory.Instance.AddFactories(new CommonDACFactory());
                BCFactory.Instance.AddFactories(new CommonBCFactory());
                ManagerBCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new ConfigurationBlocksManagerBCFactory() });

                Guid jobId = Guid.NewGuid();
                var cleanup = new JobCleanupInformation(Guid.NewGuid(), "Job", false, null);
                bool emptyIdAdded = JobDAC.AddNewJob(new JobSettings(Guid.Empty), null, cleanup);
                bool added = JobDAC.AddNewJob(new JobSettings(jobId), null, cleanup);
                string job = Stop(() => JobDAC.GetJob(jobId));
                string facility = Stop(() => FacilitySettingsDAC.GetFacilitySettingsForFacilityId(Guid.NewGuid()));

                // The viewer takes its jobs without the facilities.
                ApplicationSettings.IsViewerApplication = true;
                Guid savedAsId = Guid.NewGuid();
                bool savedAs = JobDAC.OnJobSaveAs(jobId, savedAsId);
                bool foundUnderNewId = JobDAC.GetJob(savedAsId)?.ID == savedAsId && JobDAC.GetJob(jobId) == null;
                bool removed = JobDAC.RemoveJob(savedAsId) && JobDAC.GetJob(savedAsId) == null && !JobDAC.RemoveJob(savedAsId);
                return new[] { emptyIdAdded.ToString(), added.ToString(), job, facility, savedAs.ToString(), foundUnderNewId.ToString(), removed.ToString() };
            }
        }

        [Fact]
        public void JobsAndFacilitySettingsReachTheServerForTheFacilities()
        {
            string ini = Path.Combine(Path.GetTempPath(), "lnxeng-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            // Not unloaded: after an unload Mono aborts on the generic factory code the domains shared.
            AppDomain domain = AppDomain.CreateDomain("engineering", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                var program = (ManagersProgram)domain.CreateInstanceAndUnwrap(typeof(ManagersProgram).Assembly.FullName, typeof(ManagersProgram).FullName);
                string[] result = program.Run(ini);
                // A job without an id is refused; one with an id is added without the server.
                Assert.Equal("False", result[0]);
                Assert.Equal("True", result[1]);
                // Looking the job up points the materials at its facility: the facilities are read
                // from the server, which cannot be reached. The facility settings stop at the same call.
                Assert.Equal("ServiceException < DatabaseNotFoundException < SqlException at the root organization", result[2]);
                Assert.Equal(result[2], result[3]);
                // Saved under another id, the job is found only under that id, and goes once.
                Assert.Equal(new[] { "True", "True", "True" }, new[] { result[4], result[5], result[6] });
            }
            finally
            {
                File.Delete(ini);
            }
        }
    }
}
