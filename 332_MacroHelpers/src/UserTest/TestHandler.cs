using MacroHelpers.Helpers;
using MacroHelpers.MacroSteps;
using MacroHelpers.Validation;
using Daldaren;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MacroHelpers.UserTest
{
    /// <summary>
    /// reads in a test and runs it
    /// </summary>
    public static class TestHandler
    {
        /// <summary>
        /// Run the test and pass back progress notifications via a callback
        /// </summary>
        /// <param name="testCase"></param>
        /// <param name="progressUpdateCallback"></param>
        /// <param name="cachedServices">Pre-created services and AppPortal. Provide these when testing in rapid sucession for best performance.</param>
        /// <param name="absolutePathRoot">The root path to use when running the test macro. Normally, omit this arg as tests should use relative paths like Settings\Vertical\Product\Manufacturer\TestName.img.</param>
        /// <returns></returns>
        public static int RunTest(IMacro testCase, Action<string> progressUpdateCallback, HeadlessServices cachedServices, 
            ref IViewRouter vr, string absolutePathRoot)
        {
            return RunTestInternal(testCase, progressUpdateCallback, ref vr, cachedServices, true, absolutePathRoot);
        }

        /// <summary>
        /// Run a test macro on headless services and AppPortal
        /// </summary>
        /// <param name="testCase">Test to run</param>
        /// <param name="cachedServices">Pre-created services and AppPortal. Provide these when testing in rapid sucession for best performance.</param>
        /// <param name="continueOnError">Whether to continue or stop running the test when there is an error, even if a test validation might otherwise pass.</param>
        /// <param name="viewRouter"></param>
        /// <returns>Exit code, where 0=success, 2=cancel, -1=fail</returns>
        public static int RunTest(IMacro testCase, ref IViewRouter viewRouter, HeadlessServices cachedServices = null, bool continueOnError = true)
        {
            return RunTestInternal(testCase, null, ref viewRouter, cachedServices, continueOnError);
        }

        public static int RunTest(IMacro testCase)
        {
            IViewRouter viewRouter = null;
            return RunTestInternal(testCase, null, ref viewRouter);
        }

        /// <summary>
        /// Run a test macro on headless services and AppPortal
        /// </summary>
        /// <param name="testCase">Test to run</param>
        /// <param name="progressUpdateCallback">progress notifications via a callback</param>
        /// <param name="cachedServices">Pre-created services and AppPortal. Provide these when testing in rapid sucession for best performance.</param>
        /// <returns>Exit code, where 0=success, 2=cancel, -1=fail</returns>
        private static int RunTestInternal(IMacro testCase, Action<string> progressUpdateCallback, ref IViewRouter viewRouter, HeadlessServices cachedServices = null, bool continueOnError = true, string absolutePathRoot = null)
        {
            var runOptions = new TestRunOptions
            {
                HeadlessServices = cachedServices,
                ResumingViewRouter = viewRouter,
                ContinueOnError = continueOnError,
                AbsolutePathRoot = absolutePathRoot
            };
            if (progressUpdateCallback != null)
            {
                runOptions.StatusChangedCallback = (ps) => progressUpdateCallback(ps.DisplayMessage);
            }

            // A Restart status gets exactly one retry, with a fresh view router; a second Restart
            // falls through as a failure code.
            var completionState = RunTest(testCase, runOptions);
            if (completionState.Status == TestRunStatus.Restart)
            {
                // The old view router may be in a broken state after a restart, so the retry gets
                // a new one.
                runOptions.ResumingViewRouter = null;
                completionState = RunTest(testCase, runOptions);
            }

            viewRouter = completionState.ViewRouter;
            return completionState.GetResultCode();
        }

        /// <summary>
        /// Runs the specified test to call completion using the options provided
        /// </summary>
        /// <param name="testCase">Test to run</param>
        /// <param name="runOptions">Options for running the test</param>
        public static TestRunCompletionState RunTest(IMacro testCase, TestRunOptions runOptions)
        {
            var completionState = new TestRunCompletionState(TestRunStatus.InProgress);

            var testResult = TestResult.CreateAndStartTimer();
            bool res = true;
            var cleanupActions = new List<Action>();

            //Disable warning dialogs
            WarningProperties.SuppressAllWarnings = true;

            IServices services;
            IAppPortal portal;
            // Headless services created here are kept in runOptions, so a restarted run reuses
            // them.
            if (runOptions.HeadlessServices == null)
            {
                runOptions.NotifyStatusChanged(completionState, "Startup Services and AppPortal...");
                var hs = ServicesFactory.HeadlessServices();
                if(hs == null)
                {
                    AppMessageService.Publish_ErrorMessage(ErrorLevel.Error, "You will not be able to execute tests. This can happen when not licensed.", "MAT");
                    // This early return skips the steps and never subscribes the error handler.
                    return new TestRunCompletionState(TestRunStatus.Error);
                }
                services = hs.Services;
                portal = hs.AppPortal;
                runOptions.HeadlessServices = hs;
            }
            else
            {
                services = runOptions.HeadlessServices.Services;
                portal = runOptions.HeadlessServices.AppPortal;
            }

            // completionState was just created, so this branch cannot be taken at this point.
            if (completionState.CancelRequested)
            {
                completionState = new TestRunCompletionState(TestRunStatus.Canceled, completionState);
            }

            //Reset the test case playback data
            testCase.ResetForPlayback();

            //Start executing test steps
            IViewRouter viewRouter = runOptions.ResumingViewRouter;
            // With 4 steps each step is worth 25 percent; with no steps the division gives
            // infinity, but the loop then never runs.
            float percentStep = 1.0f / testCase.TestStep.Length * 100;
            int tIndex = 0;
            var errorMessageCallback = new ErrorMessageHandler((msg, callingAppID) =>
            {
                // The handler reads tIndex as it changes, so errors are tagged with the step
                // running at that moment; an error raised after the loop ends gets no command name.
                string currentCommandName = tIndex < testCase.TestStep.Length ? testCase.TestStep[tIndex].DisplayName : null;
                // This is a plain cast, so a view router that is not an IJobInformationProvider
                // throws here.
                string currentJobName = ((IJobInformationProvider)viewRouter)?.FullName;
                TestRunErrorMessage message = new TestRunErrorMessage()
                {
                    Severity = msg.Severity,
                    Message = msg.Message,
                    Description = msg.Description,
                    CommandName = currentCommandName,
                    JobName = currentJobName
                };
                runOptions.NotifyErrorMessage(message);
            });
            AppMessageService.Subscribe_ErrorMessages(errorMessageCallback);
            try
            {

            bool currentStepResult = false;

            bool getPerformanceInformation = false;
            if (testCase is Test test)
            { 
                getPerformanceInformation = test.RecordPerformanceInfo;
            }
            for (; tIndex < testCase.TestStep.Length; tIndex++)
            {
                if (completionState.CancelRequested)
                    break;
                TestStep step = testCase.TestStep[tIndex];
                step.Result = TestResult.CreateAndStartTimer();
                //update app position so layers check out properly for views
                if (viewRouter != null)
                {
                    viewRouter.GetDrawingBuffer();
                    // The drawing buffer was just cleared, so the app position is updated at once
                    // instead of waiting for a timed update.
                    viewRouter.JobPortalEx().UpdateAllViewRouters(updateOnlyActive: true); //Immediately update app position after clearing drawing cache, so we force the update instead of leaving that for logic with a sleep timer
                    viewRouter.VisibiltyMask = VisibilityHelper.GetSwitchMaskForJob(viewRouter.JobPortalEx().Job.FullPath, viewRouter.ViewType);
                }
                completionState.CurrentTestStep = tIndex;
                int percentComplete = (int)(tIndex * percentStep);
                runOptions.NotifyStatusChanged(completionState, "Test Step: " + step.Name, percentComplete);

                //if the filename doesn't include a path, fill in the standard dir
                if (string.IsNullOrWhiteSpace(step.FileName))
                    step.FileName = "Tester";
                //Combine the path and filename in a case they have a path... this also catches instances with custom absolute paths, nothing happens
                if (runOptions.AbsolutePathRoot != null && Path.GetDirectoryName(step.FileName).IndexOf(runOptions.AbsolutePathRoot, StringComparison.OrdinalIgnoreCase) < 0)
                    step.FileName = Path.Combine(runOptions.AbsolutePathRoot, step.FileName);

                // Steps are matched by their display name; an unknown name with a command id
                // becomes a multi-step command, and one without a command id runs no command.
                BaseTestStepCommand currentCommand = step.Name switch
                {
                    "Import TREs" => new ImportAllTREsCommand(step, portal),
                    "New File" or "New Job" => new NewFileCommand(step, services),
                    "Open" => new OpenCommand(step, services),
                    "Import IFC Command" or "Import" => new ImportCommand(step, services),
                    "Save As" => new SaveAsCommand(step, services),
                    "Save" => new SaveCommand(step, services),
                    "Exit" => new ExitCommand(step, services),
                    "Select by Location" => new SelectByLocationCommand(step, portal),
                    "Select by Type" => new SelectByTypeCommand(step, portal),
                    "Box Select" => new SelectByBoxCommand(step, portal),
                    "Select" => new SelectCommand(step, portal),
                    "Select by Entity Name" => new SelectByEntityNameCommand(step, portal),
                    "Run Visual Shortcut" => new SelectVisualShortcutCommand(step, portal),
                    "Create Level" => new NewLevelCommand(step, portal),
                    "Change View" => new ViewChangeCommand(step),
                    "Set Visibility Switches" => new ModifyVisibilityCommand(step),
                    "Reset Library Settings" => new CleanLibrarySettingsCommand(step),
                    "Truss Library Command" => new TrussLibrariesCommand(step, portal, runOptions.AbsolutePathRoot),
                    "Import Truss Library Command" => new ImportTrussLibraryCommand(step, runOptions.AbsolutePathRoot),
                    "Open Truss Library Command" => new OpenTrussLibraryCommand(step, services, runOptions.AbsolutePathRoot),
                    "Close Truss Library Command" => new CloseTrussLibraryCommand(step, services, runOptions.AbsolutePathRoot),
                    _ => step.CommandId == Guid.Empty ? null : new MultiStepCommand(step, portal),//no command
                };
                //queue up the cleanup steps
                cleanupActions.AddRange(currentCommand?.GetCleanupActions() ?? Enumerable.Empty<Action>());
                if (getPerformanceInformation)
                {
                    PerformanceTrackingHelper.StartTracking();
                }
                // A step with no command counts as passed.
                currentStepResult = currentCommand?.RunTestStep(ref viewRouter) ?? true;
                if (getPerformanceInformation)
                {
                    step.PerformanceResults = PerformanceTrackingHelper.StopTracking();
                }

                // currentCommand cannot be null here, because a missing command gives true in the
                // line above.
                if (!currentStepResult && currentCommand.StopAndReRunTest)
                {
                    AppMessageService.Publish_ErrorMessage(ErrorLevel.Fatal, "Stopping test", "MAT");
                    // Only Exit and library close steps after the current one are run, so
                    // libraries that were opened for exclusive use are released before the
                    // restart.
                    RunCleanupCommandsOnly(tIndex, testCase, services, viewRouter);
                    completionState = new TestRunCompletionState(TestRunStatus.Restart, completionState);
                    break;
                }

                if (viewRouter != null && completionState.ViewRouter != viewRouter)
                {
                    completionState.ViewRouter = viewRouter;
                    runOptions.NotifyStatusChanged(completionState, "View-Router Acquired");
                }

                //If command found, is valid, has validations
                if (currentStepResult && step.Validation != null && step.Validation.Any())
                {
                    // A step with no command still replays its user steps, but only when it has
                    // validations to check.
                    if (currentCommand == null && step.UserSteps != null && step.UserSteps.Any())
                    {
                        step.HandleUserSteps(out _, ref viewRouter, portal);
                    }

                    var jobPortal = viewRouter?.JobPortalEx();

                    // Each validation gets an even share of the step's percentage; with 25 percent
                    // per step and 5 validations, each one adds 5.
                    float percentOfStepPerValidation = percentStep / step.Validation.Length;
                    for (int validationIndex = 0; validationIndex < step.Validation.Length; validationIndex++)
                    {
                        if (completionState.CancelRequested)
                            break;

                        var t = step.Validation[validationIndex];
                        // The baseline path gets the root put in front of it only when it does not
                        // already contain the root, the same rule used for step file names.
                        if (t.BaselineFilePath != null && runOptions.AbsolutePathRoot != null && t.BaselineFilePath.IndexOf(runOptions.AbsolutePathRoot, StringComparison.OrdinalIgnoreCase) < 0 )
                            t.BaselineFilePath = Path.Combine(runOptions.AbsolutePathRoot, t.BaselineFilePath);

                        t.SetAbsoluteChildPaths(runOptions.AbsolutePathRoot);
                        percentComplete = (int)(tIndex * percentStep + validationIndex * percentOfStepPerValidation);
                        runOptions.NotifyStatusChanged(completionState, "Validation: " + t.DisplayName, percentComplete);
                        try
                        {
                            if (!t.Validate(jobPortal, out string errorMessage))
                            {
                                // A failed validation fails the whole step, but the other
                                // validations of the step still run.
                                t.Success = currentStepResult = false;
                                t.Report = errorMessage;
                                AppMessageService.Publish_ErrorMessage(ErrorLevel.Fatal, errorMessage, "MAT");
                            }
                        }
                        catch (Exception e)
                        {
                            t.Success = false;
                            t.Report = ExceptionHelper.GetExceptionInfo(e);
                            currentStepResult = false;
                            AppMessageService.Publish_ErrorMessage(ErrorLevel.Fatal, t.Report, "MAT");
                        }
                    }

                    foreach (BaseValidation s in step.Validation)
                    {
                        s.ValidationsFinished();
                    }

                    // The step timer is stopped only here, so steps without validations leave
                    // their timer running.
                    if (step.Result.Running)
                    {
                        step.Result.StopTimerAndSetResult(currentStepResult);
                    }
                }
                // res stays false once any step fails.
                res &= currentStepResult;
                // When ContinueOnError is false, the first failure stops the run, but the status
                // becomes Error only in the check after the loop.
                if (!runOptions.ContinueOnError && !res)
                {
                    RunCleanupCommandsOnly(tIndex, testCase, services, viewRouter);
                    AppMessageService.Publish_ErrorMessage(ErrorLevel.Fatal, string.Format("Ending test running {0}. It did not run successfully.\n\nFailure reason: {1}", step.Name, step.Result.ErrorMessage), "MAT");
                    AppMessageService.Publish_ErrorMessage(ErrorLevel.Error, step.Result.ErrorMessage, "MAT");
                    break;
                }

                if (completionState.CancelRequested)
                {
                    completionState = new TestRunCompletionState(TestRunStatus.Canceled, completionState);
                    break;
                }
            }

            //perform cleanup
            cleanupActions.ForEach(A => A());
            // This turns the zero-based step index into a count of steps done for the last report.
            completionState.CurrentTestStep = completionState.CurrentTestStep + 1;
            runOptions.NotifyStatusChanged(completionState, "Finished", 100);

            //Handle the case when new states are within the switch block
            if(completionState.Status == TestRunStatus.InProgress)
            {
                completionState = new TestRunCompletionState(res ? TestRunStatus.Complete : TestRunStatus.Error, completionState);
            }

            testResult.StopTimerAndSetResult(res);
            if (testCase is Test completeTestCase)
                completeTestCase.Result = testResult;
            return completionState;
            }
            finally
            {
                //Unsubscribe the error handler
                AppMessageService.UnSubscribe_ErrorMessages(errorMessageCallback);
            }
        }

        private static void RunCleanupCommandsOnly(int tIndex, IMacro testCase, IServices services, IViewRouter viewRouter)
        {
            // if anything went wrong, attempt to gracefully exit, i.e.
            // run only the steps that we need to clean up, like libraries that were exclusively opened
            // this also relies on the operation being cancellable..
            try
            {
                // Only the steps after the one that failed are looked at.
                for (int t = tIndex + 1; t < testCase.TestStep.Length; t++)
                {
                    TestStep step = testCase.TestStep[t];
                    if (step.Name == "Exit" || step.Name == "Close Truss Library Command")
                    {
                        // Close Truss Library steps also run through ExitCommand, not through the
                        // library close command.
                        new ExitCommand(step, services)?.RunTestStep(ref viewRouter);
                    }
                }

            }
            catch (Exception e)
            {
                AppMessageService.Publish_ErrorMessage(ErrorLevel.Fatal, "There was an error stopping the test: " + ExceptionHelper.GetExceptionInfo(e), "MAT");
            }
        }
    }

    /// <summary>
    /// Options for running a test macro
    /// </summary>
    public class TestRunOptions
    {
        public TestRunOptions()
        {
            // ContinueOnError defaults to true, the same as the RunTest overloads.
            ContinueOnError = true;
        }

        public HeadlessServices HeadlessServices { get; set; }
        public IViewRouter ResumingViewRouter { get; set; }
        public bool ContinueOnError { get; set; }
        /// <summary>
        /// The root path to use when running the test macro. Normally, omit this arg as tests should use relative paths like Settings\Vertical\Product\Manufacturer\TestName.img.
        /// </summary>
        public string AbsolutePathRoot { get; set; }
        public Action<TestRunCompletionState> StatusChangedCallback { get; set; }
        public Action<TestRunErrorMessage> ErrorMessageCallback { get; set; }

        public void NotifyStatusChanged(TestRunCompletionState testRunState, string displayMessage = null, int percentComplete = -1)
        {
            // When no callback is set, the message and percentage are not stored on the state at
            // all.
            if (StatusChangedCallback != null)
            {
                if (displayMessage != null)
                    testRunState.DisplayMessage = displayMessage;
                if (percentComplete >= 0)
                    testRunState.PercentComplete = percentComplete;
                StatusChangedCallback(testRunState);
            }
        }

        public void NotifyErrorMessage(TestRunErrorMessage testRunState)
        {
            ErrorMessageCallback?.Invoke(testRunState);
        }
    }

    public class TestRunCompletionState
    {
        public TestRunCompletionState(TestRunStatus testRunStatus)
        {
            this.status = testRunStatus;
        }

        /// <summary>
        /// Carries the message, percentage, view router and cancel flag into the new status, but
        /// not CurrentTestStep, which starts again at 0.
        /// </summary>
        public TestRunCompletionState(TestRunStatus newRunStatus, TestRunCompletionState previousCompletionState)
            : this(newRunStatus)
        {
            displayMessage = previousCompletionState.displayMessage;
            percentComplete = previousCompletionState.percentComplete;
            viewRouter = previousCompletionState.viewRouter;
            cancelRequested = previousCompletionState.cancelRequested;
        }

        private TestRunStatus status;
        private string displayMessage;
        private int currentTestStep;
        private int percentComplete;
        private IViewRouter viewRouter;
        private bool cancelRequested;

        public TestRunStatus Status { get { return status; } }

        public string DisplayMessage { get { return displayMessage; } set { displayMessage = value; } }

        public int CurrentTestStep { get { return currentTestStep; } set { currentTestStep = value; } }

        public int PercentComplete { get { return percentComplete; } set { percentComplete = value; } }

        public IViewRouter ViewRouter { get { return viewRouter; } set { viewRouter = value; } }

        public bool CancelRequested { get { return cancelRequested; } set { cancelRequested = value; } }

        /// <summary>
        /// Complete gives 0, Canceled gives 2, and every other status, Restart and InProgress
        /// included, gives -1.
        /// </summary>
        public int GetResultCode()
        {
            switch (Status)
            {
                case TestRunStatus.Complete: return 0;
                case TestRunStatus.Canceled: return 2;
                default: return -1;
            }
        }

        public static implicit operator int (TestRunCompletionState testRunResults)
        {
            return testRunResults.GetResultCode();
        }
    }

    public class TestRunErrorMessage
    {
        public ErrorLevel Severity { get; set; } = ErrorLevel.Error;

        public TestRunErrorMessage()
        {
            TimeStamp = DateTime.Now;
        }

        public string CommandName { get; set; }

        public string JobName { get; set; }

        public string Message { get; set; }

        public string Description { get; set; }

        public DateTime TimeStamp { get; set; }
    }

}
