/*
 * Closes the working copy of a truss library that an earlier step opened. The constructor works
 * out the job name once: the parameter with any external-library marking stripped, plus the
 * working suffix for the root directory. For an external library, that name becomes a .lsu path
 * under the root directory and is rebuilt as an external library name. RunTest closes that job,
 * ignoring any lock file, and always returns true.
 */
using MacroHelpers.Helpers;
using MacroHelpers.UserTest;
using LormeNix.Settings;
using Daldaren.Interfaces;
using Daldaren.ServiceManager.TrussLibraries;
using Daldaren.Truss.JobServices;

namespace MacroHelpers.MacroSteps
{
    internal class CloseTrussLibraryCommand : BaseTestStepCommand
    {
        readonly IServices services;
        readonly string jobToClose;

        public CloseTrussLibraryCommand(TestStep step, IServices servies, string rootDirectory) : base(step)
        {
            services = servies;
            // The base name always carries the working suffix, so it matches the working library
            // name rather than the recorded one.
            jobToClose = TrussLibraryUtility.StripExternalLibraryName(Step.ParameterString) + TrussLibrariesHelper.GetWorkingSuffix(rootDirectory);
            if (TrussLibraryUtility.IsExternalTrussLibraryName(Step.ParameterString))
            {
                // Only external names are turned into a path of the form rootDirectory/name.lsu.
                var workingLibraryPath = System.IO.Path.Combine(rootDirectory, jobToClose + ".lsu");
                jobToClose = TrussLibraryUtility.BuildExternalLibraryName(workingLibraryPath);
            }
        }

        protected override bool RunTest(ref IViewRouter viewRouter)
        {

            var options = new CloseJobOptions
            {
                IsLockFileIgnored = true
            };
            // The close result is not checked.
            services.CloseJob("AppID", jobToClose, options);
                
            return true;
        }

    }
}
