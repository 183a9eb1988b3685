/*
 * Closes the job named by the step's file name, ignoring any lock file, and always returns true.
 */
using MacroHelpers.UserTest;
using LormeNix.Settings;
using Daldaren.Interfaces;
using Daldaren.Truss.JobServices;
using Daldaren.ServiceInterfaces;

namespace MacroHelpers.MacroSteps
{
    public class ExitCommand : BaseTestStepCommand
    {
        IServices Services { get; }

        public ExitCommand(TestStep step, IServices servies) : base(step)
        {
            Services = servies;
        }

        protected override bool RunTest(ref IViewRouter viewRouter)
        {

            var options = new CloseJobOptions
            {
                IsLockFileIgnored = true
            };
            // The job is identified by Step.FileName, so it must match the name the job was opened
            // or created under.
            Services.CloseJob("AppID", Step.FileName, options);
                
            return true;
        }
    }
}
