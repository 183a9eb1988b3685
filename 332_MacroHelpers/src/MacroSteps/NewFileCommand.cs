/*
 * Creates a new engineering package job at the step's file name. If the step has a TemplateName
 * parameter, the facility's current template is switched first. The returned view router is then
 * primed with its drawing buffer, full visibility mask, subscription and activation, and the job
 * is saved at once. The new router goes back through the ref parameter, so later steps act on this
 * job.
 */
using System;
using System.Windows.Forms;
using MacroHelpers.UserTest;
using LormeNix.Settings;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.ServiceInterfaces.Validation;
using Daldaren.ServiceInterfaces.Framework;
using Daldaren.ServiceManager.Testing.Diagnostics;
using Daldaren.Shared;
using Daldaren.Shared.Logging;
using Daldaren.Truss.JobServices;

namespace MacroHelpers.MacroSteps
{
    public class NewFileCommand : BaseTestStepCommand
    {
        IServices Services { get; }

        public NewFileCommand(TestStep step, IServices services) : base(step)
        {
            Services = services;
        }        

        protected override bool RunTest(ref IViewRouter viewRouter)
        {
            if (TryGetParameterValue("TemplateName", out string templateName))
            {
                // An unknown template name is reported through AppMessageService, and the step
                // returns before any job is created; ErrorMessage is not set on this path.
                if (!Services.SetCurrentTemplate(Services.CurrentFacilityID, templateName)) {
                    AppMessageService.Publish_ErrorMessage_WithDescription(ErrorLevel.Error,"Template Not found", $"\"{templateName}\" is not a valid template name", "MAT");
                    return false;
                }
            }

            // The scheme template is used and no lock file is taken, so later steps and cleanup
            // are not blocked by a lock.
            var options = new NewJobOptions(Step.FileName, "AppID", JobApplicationStyle.EngineeringPackageJob)
            {
                UseSchemeTemplate = true,
                LockFile = false
            };
            // The caller's router is replaced by the new job's router, or by null if creation
            // fails.
            viewRouter = Services.NewJob(options);
            if (viewRouter != null)
            {
                // Updates the DrawingsBuffer
                viewRouter.GetDrawingBuffer();
                viewRouter.VisibiltyMask = Mask.MinusOne;
                // Subscribing with the router's own view type comes after the mask is set,
                // matching the order used when a job is opened.
                viewRouter.Subscribe(null, viewRouter.ViewType);
                viewRouter.Activate();
                // Saved right away, so the job file exists on disk for any later save, open or
                // close step.
                Services.SaveJob(viewRouter.JobPortalEx());
            }
            else
            {
                ErrorMessage = ErrorMessage + "No view router was returned from creating a new job.";
                return false;
            } 

            return true;
        }
    }
}
