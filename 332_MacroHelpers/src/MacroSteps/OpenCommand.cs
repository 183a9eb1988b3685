/*
 * Opens an existing job file for the test and makes its view the current one. The file must exist,
 * and its lower-cased extension must be in Constants.FileExtensions. It is then opened ignoring
 * locks and without failure dialogs, with the job style taken from the file name; only .tmdl files
 * open trusses only. On success, the router is subscribed, activated, buffered and given the full
 * mask before the job load validations run. On failure, every broken rule is appended to
 * ErrorMessage.
 */
using MacroHelpers.Helpers;
using MacroHelpers.UserTest;
using MacroHelpers.Validation.Handlers.BaseClasses;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.JobStorage;
using Daldaren.Shared;
using Daldaren.Shared.Validation;
using System.IO;
using System.Linq;

namespace MacroHelpers.MacroSteps
{
    public class OpenCommand : BaseTestStepCommand
    {
        IServices Services { get; }

        public OpenCommand(TestStep step, IServices services) : base(step)
        {
            Services = services;
        }

        protected override bool RunTest(ref IViewRouter viewRouter)
        {
            // The job style is worked out from the name before the file is checked, so it is
            // computed even for a missing file.
            var jobStyle = JobUtils.GetJobStyle(Step.FileName);
            bool result;
            
            // Lower-casing lets, for example, PLAN.TMDL match .tmdl in both the allowed list and
            // the trusses-only check.
            var fileExtension = Path.GetExtension(Step.FileName).ToLower();
            var allowedFileExtensions = Constants.FileExtensions;
            // A file that exists but has an extension not in the list gets the same not-found
            // message as a missing file.
            if (File.Exists(Step.FileName) && allowedFileExtensions.Contains(fileExtension))
            {
                var options = new OpenJobOptions()
                {
                    IsLockFileIgnored = true,
                    RequireJobOpenedHandler = true,
                    JobStyle = jobStyle,
                    IsFailureDialogEnabled = false,
                    OpenTrussesOnly = fileExtension == ".tmdl"
                };
                var openResults = Services.OpenJobWithResults( "AppID", Step.FileName, options);
                if (openResults.ViewRouter != null)
                {
                    // The opened router is handed back to the caller, replacing any earlier one.
                    viewRouter = openResults.ViewRouter;
                    viewRouter.Subscribe(null, viewRouter.ViewType);
                    viewRouter.Activate();
                    viewRouter.GetDrawingBuffer();
                    viewRouter.VisibiltyMask = Mask.MinusOne;
                    // Validation runs only after the view is fully set up, and its issues are
                    // appended rather than replacing ErrorMessage.
                    if (!BaseJobLoadValidation.RunJobLoadValidations(Step, openResults, out var jobLoadIssues))
                    {
                        result = false;
                        ErrorMessage += jobLoadIssues;
                    }
                    else
                    {
                        result = true;
                    }
                }
                else
                {
                    ErrorMessage = "Unable to open provided file";
                    foreach (var issue in openResults.BrokenRules)
                    {
                        // Each broken rule adds its own block with the error text, the exception
                        // and the inner exception message on separate lines.
                        ErrorMessage += $"{System.Environment.NewLine}Error Message - {issue.ErrorMessage}{System.Environment.NewLine}Exception - {issue.Exception}{System.Environment.NewLine}Inner Exception - {issue.InnerExceptionMessage}{System.Environment.NewLine}";
                    }
                    result = false;
                }
            }
            else
            {
                ErrorMessage = "Unable to find provided file";
                result = false;
            }
            return result;
        }
    }
}
