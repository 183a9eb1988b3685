/*
 * Applies the step's recorded visibility switches to the current view and stores the resulting
 * mask for the job. The switches are converted to an info collection and written into the view's
 * runtime lookup data. Each lookup then narrows a mask that starts at Mask.MinusOne. That mask
 * becomes the view's visibility mask and is saved under the job's path and view type. A missing
 * router, switch list or lookup data each set their own message, and result stays false.
 */
using MacroHelpers.UserTest;
using MacroHelpers.Helpers;
using Daldaren.Shared;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Framework;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Entity;
using Daldaren.Validation;

namespace MacroHelpers.MacroSteps
{
    class ModifyVisibilityCommand : BaseTestStepCommand
    {
        public ModifyVisibilityCommand(TestStep step) : base(step)
        {
        }

        protected override bool RunTest(ref IViewRouter viewRouter)
        {
            var result = false;
            if (viewRouter != null)
            {
                if (Step.VisibilitySwitches != null)
                {
                    // The recorded switches are converted before the lookup data is fetched, so
                    // nothing is changed if the conversion throws.
                    SwitchInfoCollection infoCollection = Step.VisibilitySwitches.ConvertToInfoCollection();
                    VisibilitySwitchesCollection switches = RuntimeDrawingDataManager.SwitchRuntimeDrawingData;
                    // The lookup data is picked for the router's current view type, so the same
                    // switches can give different data in another view.
                    var runtimeDrawingData = viewRouter.GetLookupData(switches, viewRouter.ViewType);
                    if (runtimeDrawingData != null)
                    {
                        // The recorded switch states are written into the lookup data first, so
                        // the filtering below sees the new states.
                        infoCollection.UpdateRuntimeDrawingData(runtimeDrawingData);
                        // The mask starts at Mask.MinusOne, and each lookup filters it in place by
                        // ref, so the final mask reflects every lookup in turn.
                        var mask = Mask.MinusOne;
                        foreach (var lookup in runtimeDrawingData)
                            lookup.FilterDrawingMask(ref mask);
                        viewRouter.VisibiltyMask = mask;
                        // Stored under the job's full path and the view type, after being assigned
                        // to the router.
                        VisibilityHelper.SetSwitchMaskForJob(viewRouter.JobPortalEx().Job.FullPath, viewRouter.ViewType, viewRouter.VisibiltyMask);
                        result = true;
                    }
                    else
                    {
                        ErrorMessage = "Trying to change the visibility, but wasn't able to get visibility lookup data.";
                    }
                }
                else
                {
                    ErrorMessage = "Trying to change the visibility, but there is no visibility information.";
                }
            }
            else
            {
                ErrorMessage = "Trying to change the visibility, but there is no view router.";
            }

            return result;
        }

    }
}
