/*
 * Saves the open job in place, returning false with an explanatory message when there is no view
 * router.
 */
using MacroHelpers.UserTest;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Truss.JobServices;

namespace MacroHelpers.MacroSteps
{
    public class SaveCommand : BaseTestStepCommand
    {
        IServices Services { get; }

        public SaveCommand(TestStep step, IServices services) : base(step)
        {
            Services = services;
        }

        protected override bool RunTest(ref IViewRouter viewRouter)
        {
            if (viewRouter != null)
            {
                // The job is reached through the router's job portal, so the router must belong to
                // the job being saved.
                Services.SaveJob(viewRouter.JobPortalEx());
                return true;
            }
            ErrorMessage = " The job does not appear to be open. Please be sure to record yourself either opening an existing job or creating a new job.";
            return false;
        }

    }
}
