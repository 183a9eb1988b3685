/*
 * Saves the open job under the step's file name with no lock applied, existing images not retained
 * and TDE notified; without a view router it reports that no job is open and returns false.
 */
using MacroHelpers.UserTest;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Truss.JobServices;

namespace MacroHelpers.MacroSteps
{
    public class SaveAsCommand : BaseTestStepCommand
    {
        IServices Services { get; }

        public SaveAsCommand(TestStep step, IServices services) : base(step)
        {
            Services = services;
        }

        protected override bool RunTest(ref IViewRouter viewRouter)
        {
            if (viewRouter != null)
            {
                var options = new SaveJobOptions()
                {
                    ApplyLock = false,
                    RetainExistingImages = false,
                    NotifyTDE = true
                };
                // The save result is not checked, so the step reports success as soon as the call
                // returns.
                Services.SaveJobAs(viewRouter.JobPortalEx(), Step.FileName, options);
                return true;
            }
            ErrorMessage = " The job does not appear to be open. Please be sure to record yourself either opening an existing job or creating a new job.";
            return false;
        }

    }
}
