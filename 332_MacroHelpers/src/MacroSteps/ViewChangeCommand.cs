/*
 * Switches the active view during playback by matching a step's single label against the view
 * types that the job portal has subscribed to, and hands the chosen view back to the caller
 * through the ref view router.
 */
using System.Drawing;
using MacroHelpers.Interface;
using MacroHelpers.UserTest;
using Daldaren.ComputationMath;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.ObjectHelper;
using MacroHelpers.Helpers;
using MacroHelpers.MacroSteps;
using MacroHelpers.UserTest.UserSteps;
using Daldaren.Coordinates;
using RectangleF = System.Drawing.RectangleF;
using Daldaren.Containers;
using Daldaren.Geometry;
using Daldaren.Rendering;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager.Library;

namespace MacroHelpers.MacroSteps
{
    public class ViewChangeCommand : BaseTestStepCommand
    {
        public ViewChangeCommand(TestStep step) : base(step)
        {
        }

        /// <summary>
        /// This will take a change view step and find an existing view that matches the label string
        /// in the existing subscribed views.
        /// </summary>
        /// <param name="viewRouter">The active view</param>
        protected override bool RunTest(ref IViewRouter viewRouter)
        {
            // Exactly one label is needed; with none or with several, the second branch reports
            // missing information. A null view router with one label falls through to the last
            // branch, which reports that no job is open.
            if (Step.Label.Length == 1 && viewRouter != null)
            {
                var viewToFind = Step.Label[0].Text;
                // Lets get the subscribed views
                var jobPortal = viewRouter.JobPortalEx();
                foreach (var view in jobPortal.SubscribedViews)
                {
                    // The comparison uses the enum's ToString text and is exact and
                    // case-sensitive; the first match becomes the caller's view and is activated
                    // before returning.
                    if (view.ViewType.ToString() == viewToFind)
                    {
                        viewRouter = view;
                        viewRouter.Activate();
                        return true;
                    }
                }
                // Reached only when no subscribed view matched, so viewRouter is unchanged.
                ErrorMessage = $"The view type {viewToFind} did not exist. The view has not been created.";
            }
            else if(Step.Label.Length != 1)
            {
                ErrorMessage = $"The change view step does not have the required information for us to change views.";
            }
            else
            {
                ErrorMessage = Constants.NoJobErrorMessage;
            }

            return false;
        }
    }
}
