using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Windows;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.Helper.ExpressionEvaluation;
using LormeNix.Reporting.Helper.HeadlessProcessing;
using LormeNix.Reporting.Helper.OutputContext;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Services.DeliveryService;
using LormeNix.Reporting.Services.DeliveryService.Helper;
using LormeNix.Reporting.Services.DeliveryService.Processing;
using LormeNix.Reporting.Services.DeliveryServiceCallback;
using LormeNix.Reporting.Services.PageProcessingService.Processing;
using LormeNix.Reporting.SystemHelper;
using ServiceController = System.ServiceProcess.ServiceController;
using ServiceControllerStatus = System.ServiceProcess.ServiceControllerStatus;

namespace LormeNix.Reporting.Helper.Output
{
    using DeliveryStatus = LormeNix.Reporting.BusinessEntities.Output.DeliveryStatus;
    using Action = System.Action;
    using CommandRunType = LormeNix.Reporting.BusinessEntities.Output.CommandRunType;
    using FileOpenWithType = LormeNix.Reporting.BusinessEntities.Output.FileOpenWithType;

	public static class OutputSchemeDeliveryHelper
    {
        public delegate void DeliveryStatusChangedHandler(DeliveryJob job, DeliveryStatus status);

        public delegate void DeliveryJobListReceivedHandler(List<DeliveryJob> jobList);

        public delegate void ProcessingQueueChangedHandler(DeliveryServiceStatus status, bool hasFailedJobs, List<DeliveryJob> jobList);

        private const string _minimiseQueueManagerToTrayCommandLine = "-MinimiseToTray";
        private const int DeliveryServiceStartupTimeout = 30000; // 30 seconds
        private const string LormeNixBackgroundDeliveryServiceStartupEvent = "LormeNixBackgroundDeliveryServiceStartupEvent";
        private const string LormeNixBackgroundDeliveryService = "LormeNixBackgroundDeliveryService";
        private const string LormeNixBackgroundDeliveryServiceTray = "LormeNix.Reporting.BackgroundDeliveryServiceTray";
        private const string LormeNixQueueManagementTray = "LormeNix.Reporting.Services.QueueManagementTray";
        private static bool _minimiseQueueManagerToTrayCommandSet;
        private static bool? _isWindowsServiceInstalled;
        private static EventWaitHandle _startupEvent;
        private static DeliveryServiceClient _deliveryService;


        private static string _clientBaseAddress;


        private static InProcessDeliveryService _inProcessDeliveryService = new InProcessDeliveryService();
        public static InProcessDeliveryService InProcessDeliveryService => _inProcessDeliveryService;
        private static readonly Guid _clientAddressGuid = Guid.NewGuid();

        private static DeliveryServiceStatus _deliveryServiceStatus = DeliveryServiceStatus.Offline;
        private static bool _queueHasFailedJobs = false;

        // Used to lock access to the actual status.
        private static object _deliveryServiceStatusLock = new object();

        /// <summary>
        /// Read without the lock, so a reader can see the status and the failed-jobs flag from
        /// different updates.
        /// </summary>
        public static DeliveryServiceStatus CurrentDeliveryServiceStatus => _deliveryServiceStatus;
        public static bool QueueHasFailedJobs => _queueHasFailedJobs;

        public static DeliveryServiceStatus DeliveryServiceDisplayStatus
        {
            get
            {
                lock (_deliveryServiceStatusLock)
                {
                    // Failed jobs only show as WithFailedJobs while the service is not Offline; an
                    // Offline status hides the failure flag.
                    if (_queueHasFailedJobs && _deliveryServiceStatus != DeliveryServiceStatus.Offline)
                    {
                        return DeliveryServiceStatus.WithFailedJobs;
                    }
                    else
                    {
                        return _deliveryServiceStatus;
                    }
                }
            }
        }

        public static event Action DeliveryServiceStatusChanged = null;

        public static bool MinimiseQueueManagerToTrayCommandSet => _minimiseQueueManagerToTrayCommandSet;

        public static ClientEnvironment CreateEnvironmentDescription(string seatId)
        {
            var environment = new ClientEnvironment(
                LoggedInUserHelper.UserId,
                seatId,
                PdfFileHelper.IsAcrobatReaderInstalled);

            return environment;
        }

        public static bool IsDeliveryServiceReady()
        {
            EnsureStartupEventCreated();

            // Blocks the calling thread for up to 30 seconds and returns false if the startup
            // event is not signalled in that time. When the event is already set it returns true
            // at once.
            return _startupEvent.WaitOne(DeliveryServiceStartupTimeout);
        }

        public static void SetDeliveryServiceReady()
        {
            EnsureStartupEventCreated();

            _startupEvent.Set();
        }

        public static void SetDeliveryServiceStopped()
        {
            EnsureStartupEventCreated();

            _startupEvent.Reset();
        }

        public static IDeliveryProcessor CreatePreviewDeliveryProcessor(SchemeSubmissionOptions options, HashSet<Guid> interactiveIncludeFileIds)
        {
            OutputScheme scheme = EncodeScheme(options);
            bool repromptForEachProcessTime = ReportViewerSettings.Instance.RepromptCommandInputValueForEachProcessTime;

            return LormeNix.Reporting.Services.DeliveryService.DeliveryService.CreatePreviewDeliveryProcessor(
                scheme,
                options.DataSelection,
                options.OutputInstructions,
                options.TextActivePreviewSessionId,
                CreateEnvironmentDescription(options.SeatId),
                repromptForEachProcessTime,
                interactiveIncludeFileIds);
        }

        public static bool TryResolvePostProcessCommand(PostProcessCommandInfo commandInfo, out string exePath, out string commandLineArgs)
        {
            // exePath stays empty when nothing can be resolved, and that is what makes the method
            // return false.
            exePath = string.Empty;

            // commandInfo.OriginalArguments comes with %f%, need to substitute
            commandLineArgs = commandInfo.CommandLineArguments;

            // Execute
            if (commandInfo.RunAction == CommandRunType.PrintPdfStream)
            {
                // A print request with no Acrobat Reader installed resolves nothing and returns
                // false; the open-with type is ignored for printing.
                if (PdfFileHelper.IsAcrobatReaderInstalled)
                {
                    exePath = PdfFileHelper.CreateAcrobatReaderPrintCommand(commandInfo.OutputFileToProcess, commandInfo.CommandLineArguments, out commandLineArgs);
                }
            }
            else
            {
                switch (commandInfo.OpenWithType)
                {
                    case FileOpenWithType.Nothing:
                        exePath = string.Empty;
                        break;

                    case FileOpenWithType.PhysicalProgram:
                        if (!string.IsNullOrWhiteSpace(commandInfo.PhysicalProgramPath))
                        {
                            exePath = PathHelper.ResolveProgramFolderRelativePath(commandInfo.PhysicalProgramPath);
                        }
                        break;

                    case FileOpenWithType.LogicalProgram:
                        {
                            // A logical program is resolved for the submitting user and that
                            // user's facility, not for the user logged in now.
                            if (ManagerBCMapper.Instance
                                .GetManagerBC<OutputProgramMappingManagerBC, OutputProgramMapping>()
                                .TryGetBestProgramPath(
                                    commandInfo.LogicalProgramId,
                                    commandInfo.SubmittedByUserId,
                                    LoggedInUserHelper.FacilityIdFromUserId(commandInfo.SubmittedByUserId),
                                    out var resolvedProgramPath))
                            {
                                exePath = resolvedProgramPath;
                            }
                        }
                        break;

                    case FileOpenWithType.AssociatedProgram:
                        if (!string.IsNullOrWhiteSpace(commandInfo.OutputFileToProcess))
                        {
                            exePath = ShellHelper.GetAssociationCommand(commandInfo.OutputFileToProcess);
                        }
                        break;
                }
            }

            // If commandline-string is empty don't enable cmd shell.
            return !string.IsNullOrWhiteSpace(exePath);
        }

        public static bool TryRunPostProcessingCommand(PostProcessCommandInfo commandInfo, out Exception error)
        {
            error = null;

            // stdScript = commandInfo.OriginalFileScript - at this point this has been substituted for a physical file path!
            if (TryResolvePostProcessCommand(commandInfo, out var exePath, out var commandLineArgs))
            {
                bool exeProcessIsExplicitlyStarted = true;

                // If printing and there's a process for the associated exe already running - best judgment here is to 
                // use the already running process for printing. There are other cases too but ignored for now.
                if (commandInfo.RunAction == CommandRunType.PrintPdfStream)
                {
                    // If the print program is already running the new process is not closed
                    // afterwards, because the existing instance is assumed to own the print.
                    if (ProcessHelper.TryGetFirstProcessByExeFile(exePath, out var existingExeProcess))
                    {
                        exeProcessIsExplicitlyStarted = false;
                    }
                }

                var processStartInfo = new ProcessStartInfo(exePath, commandLineArgs);
                // The Print verb only takes effect with shell execute, and UseShellExecute is
                // false here, so the resolved program and arguments decide what happens.
                processStartInfo.Verb = "Print";
                processStartInfo.UseShellExecute = false;
                processStartInfo.CreateNoWindow = true;
                processStartInfo.WindowStyle = ProcessWindowStyle.Maximized;
                processStartInfo.RedirectStandardOutput = false;

                using (var process = new Process())
                {
                    process.StartInfo = processStartInfo;

                    try
                    {
                        process.Start();

                        switch (commandInfo.RunAction)
                        {
                            case CommandRunType.RunAndWaitForIdle:
                                {
                                    try
                                    {
                                        // WaitForInputIdle throws InvalidOperationException for a
                                        // process without a message loop or UI; in that case this
                                        // waits for the process to exit instead.
                                        process.WaitForInputIdle();
                                    }
                                    catch (InvalidOperationException invalidOperationException)
                                    {
                                        Trace.WriteLine($"WaitForInputIdle(): {invalidOperationException.Message}");
                                        process.WaitForExit();
                                    }
                                }
                                break;

                            case CommandRunType.RunAndCloseWhenIdle:
                            case CommandRunType.PrintPdfStream:
                                {
                                    try
                                    {
                                        process.WaitForInputIdle(); // required for acrobat print-to-default-printer command
                                        // WaitForExit(0) only tests whether the process has
                                        // already exited. The window is closed only for a process
                                        // this call started that is still running.
                                        if (exeProcessIsExplicitlyStarted && !process.WaitForExit(0))
                                        {
                                            process.CloseMainWindow();
                                        }
                                    }
                                    catch (InvalidOperationException invalidOperationException)
                                    {
                                        // If we attempt to close the process by the command and it doesn't have a window or it's not ready
                                        // to accept input commands then it might throw an exception which we log here and forward to the caller to show error dialogs.

                                        if (exeProcessIsExplicitlyStarted)
                                        {
                                            error = invalidOperationException;
                                            Trace.WriteLine($"CloseMainWindow(): {invalidOperationException.Message}");
                                        }
                                        else
                                        {
                                            // Assume the process is being kept open by the program we're utilising
                                            Trace.WriteLine($"WaitForInputIdle(): {invalidOperationException.Message}");
                                            process.WaitForExit();
                                        }
                                    }
                                }
                                break;

                            case CommandRunType.RunAndWaitForClose:
                                {
                                    try
                                    {
                                        // Blocks with no timeout until the program exits.
                                        process.WaitForExit();
                                    }
                                    catch (Exception exception)
                                    {
                                        error = exception;
                                    }
                                }
                                break;
                        }
                    }
                    catch (Exception exception)
                    {
                        error = exception;
                    }
                }

            }
            else
            {
                // A command that cannot be resolved is reported as an error, which is logged and
                // makes the method return false.
                error = new Exception(ReportingResourceHelper.GetResourceString("MessageBox_Error_CannotResolvePostProcessingCommand"));
            }

            if (error == null)
            {
                return true;
            }
            else
            {
                ExceptionHelper.Instance.ProcessException(error);
                return false;
            }
        }

        public static void DeliverScheme(SchemeSubmissionOptions options)
        {
            // When the service is not available the request is dropped without a message.
            if (!IsBackgroundServiceAvailable())
            {
                return;
            }

            try
            {
                OutputScheme scheme = EncodeScheme(options);
                if (scheme != null)
                {
                    _deliveryService.AddJob(
                        scheme,
                        options.DataSelection,
                        options.OutputInstructions,
                        options.TextActivePreviewSessionId,
                        CreateEnvironmentDescription(options.SeatId));
                }
                else
                {
                    // A null scheme means nothing is finalised. The exception built here is caught
                    // below and its text is shown to the user.
                    throw new ArgumentNullException(ReportingResourceHelper.GetResourceString("DeliveryDefinition_Missing_Error"));
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                ShowError(exception.Message);
            }
        }

        /// <summary>
        /// Returns null when the call fails, after the error has been shown, so callers must handle
        /// null as well as an empty list.
        /// </summary>
        public static List<DeliveryJob> GetProcessingQueue()
        {
            try
            {
                // These queue calls assume ConfigureDeliveryService has succeeded; a null client
                // throws, and the exception is caught and shown as an error.
                return _deliveryService.GetDeliveryJobList();
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                ShowError("DeliveryService_GetProcessingQueue_ErrorFormat", exception.Message);
            }

            return null;
        }

        public static void StartProcessingQueue()
        {
            try
            {
                _deliveryService.StartQueue();
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                ShowError("DeliveryService_StartQueue_ErrorFormat", exception.Message);
            }
        }

        public static void PauseProcessingQueue()
        {
            try
            {
                _deliveryService.PauseQueue();
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                ShowError("DeliveryService_PauseQueue_ErrorFormat", exception.Message);
            }
        }

        /// <summary>
        /// Filters a delivery job list for those which can be retried then passes those on to the delivery engine to process, 
        /// updating the UI and user as necessary. If the delivery service has an issue with a job that can be tried, it will
        /// flag a notification to the Queue Manager.
        /// </summary>
        /// <param name="jobs"></param>
        public static void RetryJobs(List<DeliveryJob> jobs)
        {
            List<Guid> filteredJobs = null;
            // Null entries and jobs in states that cannot be retried are dropped. If nothing is
            // left, no call is made and no message is shown.
            var filteredList = FilterJobs(jobs, RetryJobFilter, "Invalid job for retrying.", out filteredJobs);

            if (filteredJobs.Count > 0)
            {
                try
                {
                    _deliveryService.RetryJobs(filteredJobs);
                }
                catch (Exception exception)
                {
                    ExceptionHelper.Instance.ProcessException(exception);

                    // A named error is shown only when exactly one job was sent; otherwise a
                    // general error is shown.
                    if (filteredList.Count == 1)
                    {
                        ShowError("DeliveryService_RetryJob_ErrorFormat", filteredList[0].Scheme.Name, exception.Message);
                    }
                    else
                    {
                        ShowError("DeliveryService_RetryJobs_ErrorFormat", exception.Message);
                    }
                }
            }
        }

        public static void CompleteDeliveryJobs(List<DeliveryJob> jobs)
        {
            List<Guid> filteredJobs = null;
            // Only jobs in Printing status can be completed.
            var filteredList = FilterJobs(jobs, CompleteJobDeliveryFilter, "Cannot complete delivery of an invalid job.", out filteredJobs);

            if (filteredJobs.Count > 0)
            {
                try
                {
                    _deliveryService.CompleteDeliveryJobs(filteredJobs);
                }
                catch (Exception exception)
                {
                    ExceptionHelper.Instance.ProcessException(exception);

                    if (filteredList.Count == 1)
                    {
                        ShowError("DeliveryService_CompleteJob_ErrorFormat", filteredList[0].Scheme.Name, exception.Message);
                    }
                    else
                    {
                        ShowError("DeliveryService_CompleteJobs_ErrorFormat", exception.Message);
                    }
                }
            }
        }

        public static void DeleteJobs(List<DeliveryJob> jobs)
        {
            List<Guid> filteredJobs = null;
            // Only null entries are dropped; jobs in any status can be deleted.
            var filteredList = FilterJobs(jobs, DeleteJobFilter, "Trying to delete invalid delivery job", out filteredJobs);

            if (filteredJobs.Count > 0)
            {
                try
                {
                    _deliveryService.DeleteJobs(filteredJobs);
                }
                catch (Exception exception)
                {
                    ExceptionHelper.Instance.ProcessException(exception);

                    if (filteredList.Count == 1)
                    {
                        ShowError("DeliveryService_DeleteJob_ErrorFormat", filteredList[0].Scheme.Name, exception.Message);
                    }
                    else
                    {
                        ShowError("DeliveryService_DeleteJobs_ErrorFormat", exception.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Used to inform the delivery service that if still needs to know this client is running - a lack of any other 
        /// communication over the past minute also triggers this. Client heartbeat.
        /// </summary>
        /// <returns></returns>
        public static bool KeepAlive()
        {
            bool keepAliveSuccessfull = false;

            // A heartbeat is only sent over an opened channel; otherwise false is returned without
            // trying.
            if (IsDeliveryServiceConfigured() && _deliveryService.State == CommunicationState.Opened)
            {
                try
                {
                    _deliveryService.KeepAlive(_clientBaseAddress);
                }
                catch (Exception exception)
                {
                    ExceptionHelper.Instance.ProcessException(exception);
                    return false;
                }

                keepAliveSuccessfull = true;
            }

            return keepAliveSuccessfull;
        }

        public static bool ConfigureDeliveryService(
            DeliveryStatusChangedHandler deliveryStatusChangedHandler,
            ProcessingQueueChangedHandler processingQueueChangedHandler,
            bool isQueueManager)
        {
            using (ProgressHelper.BeginMonitoredUiTask(false, ReportingResourceHelper.GetResourceString("OutputSchemeDeliveryHelper_ConfigureDeliveryService_Progress")))
            {
                try
                {
                    // Returns early when already connected, so the handlers passed on a second
                    // call are never wired up; only the first successful call's handlers receive
                    // callbacks.
                    if (IsDeliveryServiceConfigured())
                    {
                        return true;
                    }

                    if (!StartBackgroundService())
                    {
                        return false;
                    }

                    // OnProcessingQueueChanged is chained onto the caller's handler, so every
                    // queue change pushed by the service also updates the cached status and
                    // failed-jobs flag, even when the caller passed null.
                    processingQueueChangedHandler += OnProcessingQueueChanged;

                    // callback object
                    var instanceContext = new InstanceContext(
                        new DeliveryServiceCallBackHandler(deliveryStatusChangedHandler, processingQueueChangedHandler));

                    // use default windows authentication
                    var serviceAddress = new EndpointAddress(SystemSettings.Instance.BackgroundServiceFormattedAddress);
                    var binding = WcfConfigurationHelper.ConfigureClientNetTcpBinding();

                    _deliveryService = new DeliveryServiceClient(instanceContext, binding, serviceAddress);

                    // Need to configure larger values for DeliveryJob serialization
                    // https://stackoverflow.com/questions/8212031/netcontractviolation-exceeded-the-maximum-number-of-items-to-ben-24
                    WcfConfigurationHelper.ConfigureDataContractSerializerBehaviour(_deliveryService.Endpoint.Contract.Operations);

                    // The channel is opened before the StateChanged handler is attached and before
                    // the status leaves Offline. IsDeliveryServiceConfigured stays false until the
                    // status is set to Idle below.
                    _deliveryService.Open();

                    _deliveryService.StateChanged += OnDeliveryServiceStateChanged;
                    // Moving to Idle here is what makes IsDeliveryServiceConfigured return true,
                    // which turns later calls to ConfigureDeliveryService into no-ops.
                    SafeSetDeliveryServiceStatus(DeliveryServiceStatus.Idle, false);

                    // The QueueMananger needs to use a consistent callback channel name so we can always call Unregister in a clean way.
                    // All other registered clients should use a different channel name for each session.
                    if (isQueueManager)
                    {
                        _clientBaseAddress = SystemSettings.Instance.QueueManagerFormattedAddress;
                    }
                    else
                    {
                        // The per-process GUID is appended to the endpoint address so each
                        // non-queue-manager client registers under its own callback name; the GUID
                        // is fixed for the lifetime of the process.
                        _clientBaseAddress = $"{_deliveryService.Endpoint.Address}{_clientAddressGuid}";
                    }

                    // registering the client will attempt to resolve the service address.
                    _deliveryService.RegisterClient(_clientBaseAddress, isQueueManager);
                }
                catch (Exception exception)
                {
                    ExceptionHelper.Instance.ProcessException(exception);
                    ShowError(exception.Message);

                    return false;
                }
            }

            return true;
        }

        public static bool IsQueueStarted()
        {
            var started = false;
            try
            {
                if (_deliveryService != null)
                {
                    started = _deliveryService.IsQueueStarted();
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                started = false;
            }
            return started;
        }

        public static bool IsBackgroundServiceAvailable()
        {
            return IsBackgroundServiceRunning(forceWait: false);
        }

        /// <summary>
        /// Checks that we are running the background service and that the Delivery Service has responded with its status. 
        /// </summary>
        /// <returns></returns>
        public static bool IsDeliveryServiceConfigured()
        {
            // An offline state means that we don't yet know anything about the state of the Delivery Service.
            // Online states give us a confirmation that we have a heartbeat from the Delivery Service, and can therefore start
            // sending additional user input (such as preferring to 'view' the processed output).

            // Host application process doesn't need to re-issue the "onlined" service command when the queue processing host application
            // closes because the service might still be running and only the queue host app is restarting.

            return IsBackgroundServiceRunning(forceWait: false)
                && _deliveryService != null
                && CurrentDeliveryServiceStatus != DeliveryServiceStatus.Offline;
        }

        public static void CloseBackgroundDeliveryServiceConnection()
        {
            if (_deliveryService != null)
            {
                try
                {
                    // The handler is detached first because Close and Abort raise state changes,
                    // and OnDeliveryServiceStateChanged calls back into this method.
                    _deliveryService.StateChanged -= OnDeliveryServiceStateChanged;

                    // A closed channel returns here, but the finally block still runs, so the
                    // status is still set to Offline and the field is still cleared.
                    if (_deliveryService.State == CommunicationState.Closed)
                    {
                        // ignore close requests for closed connections - server will have sent the close because we disconnected
                        return;
                    }
                    else if (_deliveryService.State == CommunicationState.Faulted)
                    {
                        _deliveryService.Abort();
                    }
                    else
                    {
                        // Unregister is only sent over a channel that is still usable; a faulted
                        // channel can only be aborted.
                        _deliveryService.UnregisterClient(_clientBaseAddress);
                        _deliveryService.Close();
                    }
                }
                catch (Exception)
                {
                    // No exception logging here because it might cause the MDI window close and open calls to freeze

                    if (_deliveryService.State != CommunicationState.Closed)
                    {
                        _deliveryService.Abort();
                    }
                }
                finally
                {
                    // Always runs, so after this method the client is null and the status is
                    // Offline whatever happened above; IsDeliveryServiceConfigured then returns
                    // false.
                    SafeSetDeliveryServiceStatus(DeliveryServiceStatus.Offline, false);
                    _deliveryService = null;
                }
            }
        }

        /* In Process versions of the standard delivery service functions */

        public static void InProcessDeliverScheme(SchemeSubmissionOptions options)
        {
            try
            {
                OutputScheme scheme = EncodeScheme(options);
                if (scheme != null)
                {
                    // A refused job is reported as busy only in interactive mode; in headless mode
                    // it is dropped without a message.
                    if (!_inProcessDeliveryService.AddJob(scheme, options.DataSelection, options.OutputInstructions, options.TextActivePreviewSessionId, options.SeatId)
                        && !HeadlessProcessingHelper.IsProcessingHeadless)
                    {
                        var message = ReportingResourceHelper.GetResourceString("OutputSchemeDeliveryHelper_BackgroundProcessBusy");
                        var caption = ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title");
                        _ = MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                }
                else
                {
                    throw new ArgumentNullException(ReportingResourceHelper.GetResourceString("DeliveryDefinition_Missing_Error"));
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                ShowError(exception.Message);
            }
        }

        public static bool CanDeliverPreviewArtefacts(SchemeSubmissionOptions options)
        {
            // The scheme can be null here and is passed on as it is.
            var scheme = EncodeScheme(options);
            var result = _inProcessDeliveryService.CanDeliverPreviewArtefacts(scheme, options.DataSelection, options.TextActivePreviewSessionId, options.SeatId);

            return result;
        }

        public static void DeliverPreviewArtefacts(SchemeSubmissionOptions options)
        {
            try
            {
                OutputScheme scheme = EncodeScheme(options);
                if (scheme != null)
                {
                    if (!_inProcessDeliveryService.DeliverPreviewArtefacts(scheme, options.DataSelection, options.TextActivePreviewSessionId, options.SeatId))
                    {
                        var message = ReportingResourceHelper.GetResourceString("OutputSchemeDeliveryHelper_BackgroundProcessBusy");
                        var caption = ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title");
                        _ = MessageBox.Show(message, caption, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                }
                else
                {
                    throw new ArgumentNullException(ReportingResourceHelper.GetResourceString("DeliveryDefinition_Missing_Error"));
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Instance.ProcessException(exception);
                ShowError(exception.Message);
            }
        }

        /* Queue Management Tray Helper Functions */

        /// <summary>
        /// Tries to list any instance of the delivery management tray that's currently running. Accepts an
        /// out parameter to catch all the processes running based on the process name.
        /// </summary>
        /// <returns></returns>
        public static bool IsQueueManagementTrayRunning()
        {
            return IsQueueManagementTrayRunning(out var _);
        }

        /// <summary>
        /// Tries to list any instance of the delivery management tray that's currently running. Accepts an
        /// out parameter to catch all the processes running based on the process name.
        /// </summary>
        /// <param name="processes"></param>
        /// <returns></returns>
        public static bool IsQueueManagementTrayRunning(out Process[] processes)
        {
            processes = Process.GetProcessesByName(LormeNixQueueManagementTray);

            return processes.Length > 0;
        }

        /// <summary>
        /// Try to start the delivery management tray apart, if it isn't running. Returns true if it is already
        /// running at launch.
        /// </summary>
        /// <param name="minimiseToTray">Tell the tray app to minimise to the tray - or show it normally.</param>
        /// <returns></returns>
        public static bool StartQueueManagementTray(bool minimiseToTray)
        {
            if (!IsQueueManagementTrayRunning(out var existingProcesses))
            {
                using (ProgressHelper.BeginMonitoredTask(false, ReportingResourceHelper.GetResourceString("OutputSchemeDeliveryHelper_StartingQueueManager_Progress")))
                {
                    var filePath = PathHelper.ResolveProgramFolderRelativePath($"{LormeNixQueueManagementTray}.exe");
                    var command = LogonAPI.TryAutoLogon;
                    if (minimiseToTray)
                    {
                        command = $"{command} {_minimiseQueueManagerToTrayCommandLine}";
                    }

                    var processStartInfo = new ProcessStartInfo(filePath)
                    {
                        UseShellExecute = false,
                        CreateNoWindow = false,
                        Arguments = command,
                        WindowStyle = ProcessWindowStyle.Minimized,
                        RedirectStandardOutput = false,
                    };

                    using (var process = new Process())
                    {
                        process.StartInfo = processStartInfo;

                        if (process.Start())
                        {
                            // After starting the tray this waits up to 30 seconds for readiness
                            // when the service address is not local, or when no Windows service is
                            // installed. With a local Windows service, only the current service
                            // status is returned.
                            return IsBackgroundServiceRunning(forceWait: true); // wait for startup event
                        }
                    }
                }
            } // Tray was already running
            else if (existingProcesses.Length == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tries to shut the queue management tray app down. Returns true if a single running instance was stopped,
        /// false otherwise.
        /// </summary>
        /// <returns></returns>
        public static bool StopQueueManagementTray()
        {
            // The process is killed only when exactly one instance is running, so it gets no
            // chance to unregister or close its channel.
            if (IsQueueManagementTrayRunning(out Process[] processes) && processes.Length == 1)
            {
                processes[0].Kill();

                return true;
            }

            return false;
        }

        /* Queue Manager Tray-Specific Command Line Functions */

        /// <summary>
        /// The queue manager can be run by loading the command line with a special argument to 
        /// force it to minimise itself to the tray on startup. This function determines whether that command line
        /// has been set. This function sets a static local copy of the value which is returned as can be checked 
        /// via a call to the MinimiseQueueManagerToTrayCommandSet property.
        /// </summary>
        /// <param name="arguments"></param>
        public static void CheckArgumentsForMinimiseToTrayCommand(string[] arguments)
        {
            foreach (var argument in arguments)
            {
                // An exact, case-sensitive match is needed. The flag is never cleared once set.
                if (argument == _minimiseQueueManagerToTrayCommandLine)
                {
                    _minimiseQueueManagerToTrayCommandSet = true;
                    break;
                }
            }
        }

        /* Remote Web-Based Messaging Client Helper Functions */

        /// <summary>
        /// Remote Message Service Clients - a proxy to the Local queue manager will call this.
        /// </summary>
        public static void SetRemoteDeliveryServiceRunning()
        {
            // When running in a normal non-server connected configuration, the only way to set the running state of the delivery service is to use the 
            // code that launches it. Obviously with the remote web-service processing queue we need to ask the local machine whether it was running
            // before we connect. Other than reporting that it is running, client commands should not actually request a state change. We do use it to 
            // bring the processed files into view, and load any extraneous Output views so the user can see what's going on.

            // this should only be used by remote clients that connect to the local queue manager - we don't use the windows service & clients should
            // assume the service is running once they connect.
            if (!IsLocalAddress(SystemSettings.Instance.BackgroundServiceAddress) &&
                CurrentDeliveryServiceStatus != DeliveryServiceStatus.Offline)
            {
                SetDeliveryServiceReady();
            }
        }

        /// <summary>
        /// Remote Message Service Clients - a proxy to the Local queue manager will call this.
        /// </summary>
        public static void SetRemoteDeliveryServiceStopped()
        {
            // this should only be used by remote clients that connect to the local queue manager - we don't use the windows service & clients should
            // assume the service is running once they connect.

            if (!IsLocalAddress(SystemSettings.Instance.BackgroundServiceAddress))
            {
                SetDeliveryServiceStopped();
            }
        }

        /* Private Methods */

        private static OutputScheme EncodeScheme(SchemeSubmissionOptions options)
        {
            var scheme = options.OriginalScheme;

            // The scheme counts as finalised if the scheme or any of its reports has a delivery
            // definition or an overridden one. Only when none of them do is null returned, which
            // the callers treat as a missing delivery definition.
            bool nothingFinalisedInScheme = scheme.DeliveryDefinition == null && scheme.OverriddenDeliveryDefinition == null;

            foreach (OutputReport rpt in scheme.OutputReports)
            {
                nothingFinalisedInScheme = nothingFinalisedInScheme && rpt.DeliveryDefinition == null && rpt.OverriddenDeliveryDefinition == null;
            }

            // iModel driven scheme definition - do not add a job - or if there's nothing finalised (runs on demand) - or the scheme or its reports
            // have a blank delivery definition (why would it be blank if they processed it successfully?).
            if (nothingFinalisedInScheme)
            {
                return null;
            }

            // The job gets a clone, so the overrides applied and cleared below do not change
            // options.OriginalScheme.
            OutputScheme clone = scheme.Clone() as OutputScheme;

            // Labels and scheme designs cannot be Cloned
            clone.CollationFlow = null;

            bool schemeIsGoingToPrinter = false;

            // Start printers handling
            var schemeCreatorUserId = LoggedInUserHelper.UserId;

            // Handle Outboxes
            if (clone.OutputReports != null)
            {
                foreach (OutputReport outputReport in clone.OutputReports)
                {
                    if (outputReport.OverriddenDeliveryDefinition != null)
                    {
                        // The override is applied before the target type is read, so an overridden
                        // target decides the printer handling below. Clearing it afterwards stops
                        // the override from being applied again later.
                        outputReport.ApplyOverriddenDeliveryDefinition();
                        outputReport.ClearOverriddenDeliveryDefinition();
                    }

                    if (outputReport.DeliveryDefinition != null)
                    {
                        // This flag is set only for Email targets, despite its name. Scheme-level
                        // printer or filename handling below runs only when at least one report
                        // targets Email.
                        if (outputReport.DeliveryDefinition.TargetType == TargetType.EmailAttach)
                        {
                            schemeIsGoingToPrinter = true;
                        }

                        if (outputReport.DeliveryDefinition.TargetType == TargetType.Printer)
                        {
                            // A per-report printer chosen in the options takes precedence;
                            // otherwise the printer comes from the settings of the user who is
                            // logged in now.
                            if (options.TryGetOverriddenPrinter(outputReport, out var printSettings))
                            {
                                DeliveryDefinitionManagerBC.SetPrinterAccordingToPrintSettings(outputReport.DeliveryDefinition, printSettings);
                            }
                            else
                            {
                                DeliveryDefinitionManagerBC.SetPrinterAccordingToSettings(outputReport.DeliveryDefinition, schemeCreatorUserId);
                            }
                        }
                    }
                }
            }

            // Handle scheme overrides
            if (clone.OverriddenDeliveryDefinition != null)
            {
                // Scheme overrides are applied after the reports have been processed and before
                // the scheme target type is read.
                clone.ApplyOverriddenDeliveryDefinition();
                clone.ClearOverriddenDeliveryDefinition();
            }

            if (schemeIsGoingToPrinter && clone.DeliveryDefinition != null)
            {
                switch (clone.DeliveryDefinition.TargetType)
                {
                    case TargetType.Printer:
                        if (options.TryGetSchemeOverridePrinter(out var printSettings))
                        {
                            DeliveryDefinitionManagerBC.SetPrinterAccordingToPrintSettings(clone.DeliveryDefinition, printSettings);
                        }
                        else
                        {
                            DeliveryDefinitionManagerBC.SetPrinterAccordingToSettings(clone.DeliveryDefinition, schemeCreatorUserId);
                        }
                        break;

                    case TargetType.EmailAttach:
                    case TargetType.File:
                        // not using printer settings at all
                        if (string.IsNullOrEmpty(clone.DeliveryDefinition.FileName))
                        {
                            // An empty filename for Email or PDF delivery is replaced with the
                            // fixed name "NoName" because a file name is always needed.
                            clone.DeliveryDefinition.FileName = "NoName"; // must have something - may be an issue with agent where designer-provided value doesn't contain an extension
                        }
                        break;
                }
            }

            // Copy Email Parameters from form over to the delivery data definition because they are evaluated during delivery when we cannot depend on user input 
            OutputContextHelper.CopyEmailParametersToDeliveryData(clone, options.DataSelection);

            return clone;
        }

        private static bool StartBackgroundService()
        {
            bool backgroundServiceStarted = false;

            using (ProgressHelper.BeginMonitoredUiTask(false, ReportingResourceHelper.GetResourceString("OutputSchemeDeliveryHelper_StartDeliveryService_Progress")))
            {
                if (!IsLocalAddress(SystemSettings.Instance.BackgroundServiceAddress))
                {
                    // No need to attempt to start the background service when it is hosted on another machine.
                    backgroundServiceStarted = true;
                }
                else if (IsWindowsServiceInstalled())
                {
                    using (var serviceController = new ServiceController(LormeNixBackgroundDeliveryService))
                    {
                        // Attempt to start the service.
                        bool continueProcess = true;

                        if (serviceController.Status.Equals(ServiceControllerStatus.Stopped)
                            || serviceController.Status.Equals(ServiceControllerStatus.StopPending))
                        {
                            string confirmationMessage = ReportingResourceHelper.GetResourceString("DeliveryService_Start_Confirm");

                            // The service is only started after the user confirms. On Cancel
                            // nothing is awaited and the method returns false without showing an
                            // error.
                            if (MessageBox.Show(confirmationMessage, ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"), MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                            {
                                serviceController.Start();
                            }
                            else
                            {
                                continueProcess = false;
                            }
                        }

                        // We need to wait to be sure the service has started before any actions against it.
                        if (continueProcess)
                        {
                            try
                            {
                                // Waits up to five minutes and throws
                                // System.ServiceProcess.TimeoutException if the service does not
                                // reach Running in that time; the catch below turns that into a
                                // false result and an error message.
                                serviceController.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 5, 0));

                                // Status is cached by ServiceController, so Refresh is needed
                                // before the value is read again.
                                serviceController.Refresh();
                                if (serviceController.Status == ServiceControllerStatus.Running)
                                {
                                    backgroundServiceStarted = true;
                                }
                            }
                            catch (Exception exception)
                            {
                                backgroundServiceStarted = false;
                                ExceptionHelper.Instance.ProcessException(exception);
                            }

                            if (!backgroundServiceStarted)
                            {
                                ShowError(ReportingResourceHelper.GetResourceString("DeliveryService_Start_Error"));
                            }
                        }
                    }
                }
                else // Running in application mode
                {
                    // Verify that the background service startup tray is running.
                    var processes = Process.GetProcessesByName(LormeNixBackgroundDeliveryServiceTray);
                    if (processes.Length == 0)
                    {
                        // Simulator startup or working in IPC mode where the web service is starting this application - we do not want IsBackgroundServiceRunning to return true
                        SetDeliveryServiceStopped();

                        // The tray executable is resolved next to the entry assembly, not through
                        // PathHelper, so it must be deployed beside the host executable.
                        var startInfo = new ProcessStartInfo(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "LormeNix.Reporting.BackgroundDeliveryServiceTray.exe"))
                        {
                            UseShellExecute = false,
                            CreateNoWindow = false,
                            WindowStyle = ProcessWindowStyle.Minimized,
                            RedirectStandardOutput = false
                        };

                        var startProcess = new Process { StartInfo = startInfo };
                        if (startProcess.Start())
                        {
                            // Wait to ensure that the service initialises before trying to use it.
                            backgroundServiceStarted = IsDeliveryServiceReady();
                        }
                    }
                    else if (processes.Length == 1)
                    {
                        backgroundServiceStarted = IsDeliveryServiceReady();
                    }
                }
            }

            return backgroundServiceStarted;
        }

        private static bool IsBackgroundServiceRunning(bool forceWait)
        {
            bool running = false;

            // If the socket address is not normally running locally then do not attempt to detect that as a true success - wait for the startup event instead
            if (!IsLocalAddress(SystemSettings.Instance.BackgroundServiceAddress))
            {
                if (forceWait)
                {
                    running = IsDeliveryServiceReady();
                }
                else
                {
                    running = true;
                }
            }
            else if (IsWindowsServiceInstalled())
            {
                using (var serviceController = new ServiceController(LormeNixBackgroundDeliveryService))
                {
                    running = serviceController.Status == ServiceControllerStatus.Running;
                }
            }
            else
            {
                // Running in non-service mode.

                // If the tray app is running, the service should be running. However, we need to check this on the client side.
                // Therefore, if we force a startup wait, there is no point in checking a running tray app, it will either start or fail.
                if (!forceWait)
                {
                    // When no wait was requested, a running tray process is taken as a reason to
                    // wait on the startup event, so a tray that is still starting is not reported
                    // as running until it signals.
                    forceWait = Process.GetProcessesByName(LormeNixBackgroundDeliveryServiceTray).Length > 0;
                }

                if (forceWait)
                {
                    running = IsDeliveryServiceReady();
                }
            }

            // This check also clears a faulted, closing or closed client as a side effect, so the
            // next ConfigureDeliveryService builds a new channel instead of reusing a dead one.
            if (_deliveryService != null)
            {
                if (_deliveryService.State == CommunicationState.Faulted
                    || _deliveryService.State == CommunicationState.Closing
                    || _deliveryService.State == CommunicationState.Closed)
                {
                    CloseBackgroundDeliveryServiceConnection();
                }
            }

            return running;
        }

        private static void OnProcessingQueueChanged(DeliveryServiceStatus currentStatus, bool hasFailedJobs, List<DeliveryJob> jobList)
        {
            SafeSetDeliveryServiceStatus(currentStatus, hasFailedJobs);
        }

        /// <summary>
        /// Compares and writes under the lock and fires DeliveryServiceStatusChanged only when the
        /// status or failed-jobs flag actually changes. Handlers run while the lock is held and on
        /// the calling thread, which may be a WCF callback thread.
        /// </summary>
        private static void SafeSetDeliveryServiceStatus(DeliveryServiceStatus currentStatus, bool hasFailedJobs)
        {
            lock(_deliveryServiceStatusLock)
            {
                if (_deliveryServiceStatus != currentStatus || _queueHasFailedJobs != hasFailedJobs)
                {
                    _deliveryServiceStatus = currentStatus;
                    _queueHasFailedJobs = hasFailedJobs;

                    // A handler that reads DeliveryServiceDisplayStatus re-enters the same lock on
                    // the same thread; Monitor is re-entrant, so this does not deadlock.
                    DeliveryServiceStatusChanged?.Invoke();
                }
            }
        }

        private static void OnDeliveryServiceStateChanged(CommunicationState newState)
        {
            if (newState == CommunicationState.Faulted
                || newState == CommunicationState.Closing
                || newState == CommunicationState.Closed)
            {
                CloseBackgroundDeliveryServiceConnection();
            }
        }

        /// <summary>
        /// UseSynchronizationContext is false, so callbacks are not marshalled to the UI thread.
        /// ConcurrencyMode.Multiple lets them run at the same time, so the handlers must handle
        /// thread switching themselves.
        /// </summary>
        [CallbackBehavior(IncludeExceptionDetailInFaults = true, UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
        private class DeliveryServiceCallBackHandler : IDeliveryServiceCallback
        {
            private DeliveryStatusChangedHandler _deliveryStatusChangedHandler;

            private ProcessingQueueChangedHandler _processingQueueChangedHandler;
            public DeliveryServiceCallBackHandler(DeliveryStatusChangedHandler deliveryStatusChangedHandler, ProcessingQueueChangedHandler processingQueueChangedHandler)
            {
                _deliveryStatusChangedHandler = deliveryStatusChangedHandler;
                _processingQueueChangedHandler = processingQueueChangedHandler;
            }

            #region IDeliveryServiceCallback Members

            public void OnDeliveryStatusChanged(DeliveryJob job, DeliveryStatus status)
            {
                if (_deliveryStatusChangedHandler != null)
                {
                    _deliveryStatusChangedHandler.Invoke(job, status);
                }
            }

            public void OnProcessingQueueChanged(DeliveryServiceStatus status, bool hasFailedJobs, List<DeliveryJob> jobList)
            {
                if (_processingQueueChangedHandler != null)
                {
                    _processingQueueChangedHandler.Invoke(status, hasFailedJobs, jobList);
                }
            }

            /// <summary>
            /// client keep alive is now by request only and handled natively in the DeliveryServiceClient - don't need to send messages to client because they were killed by the task manager
            /// </summary>
            public void OnKeepAlive()
            {
                // do nothing
            }

            #endregion
        }

        private static void EnsureStartupEventCreated()
        {
            if (_startupEvent == null)
            {
                // Named, manual-reset and created initially unsignalled, so it is shared with any
                // other process that opens the same name, and once Set it stays signalled for
                // every waiter until SetDeliveryServiceStopped resets it. If another process
                // already created it, that process's current state is kept.
                _startupEvent = new EventWaitHandle(false, EventResetMode.ManualReset, LormeNixBackgroundDeliveryServiceStartupEvent);
            }
        }

        private static void ShowError(string errorFormatResourceKey, params object[] args)
        {
            ShowError(string.Format(ReportingResourceHelper.GetResourceString(errorFormatResourceKey), args));
        }

        private static void ShowError(string errorMessage)
        {
            if (!HeadlessProcessingHelper.IsProcessingHeadless)
            {
                _ = MessageBox.Show(
                    errorMessage,
                    ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Hand);
            }
        }

        private static bool IsLocalAddress(string hostNameOrAddress)
        {
            foreach (var hostName in GetLocalHostAliases())
            {
                // Comparison ignores case and culture. The address must equal localhost, the
                // machine name or one of their resolved IP addresses; it is not parsed as a URI.
                if (string.Compare(hostNameOrAddress, hostName, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        private static List<string> GetLocalHostAliases()
        {
            var localHostNames = GetLocalHostNames();

            var hosts = new List<string>(localHostNames);

            foreach(var localHost in localHostNames)
            {
                try
                {
                    // A lookup that fails for one name is logged and skipped, so the remaining
                    // aliases are still compared.
                    foreach (IPAddress address in Dns.GetHostAddresses(localHost))
                    {
                        hosts.Add(address.ToString());
                    }
                }
                catch(Exception e)
                {
                    ExceptionHelper.Instance.ProcessException(e);
                }
            }

            return hosts;
        }

        private static List<string> GetLocalHostNames()
        {
            var hosts = new List<string>
            {
                "localhost"
            };

            try
            {
                string hostName = Dns.GetHostName();
                if(!string.IsNullOrWhiteSpace(hostName))
                {
                    hosts.Add(hostName);
                }
            }
            catch(Exception e)
            {
                ExceptionHelper.Instance.ProcessException(e);
            }

            return hosts;
        }

        private static bool IsWindowsServiceInstalled()
        {
            // The result, including a false from a failed lookup, is cached for the life of the
            // process, so a service installed later is not detected until restart.
            if (_isWindowsServiceInstalled == null)
            {
                try
                {
                    using (var controller = new ServiceController(LormeNixBackgroundDeliveryService))
                    {
                        // DisplayName throws when no service has this name, and the catch turns
                        // that into not installed.
                        _isWindowsServiceInstalled = !string.IsNullOrWhiteSpace(controller.DisplayName);
                    }
                }
                catch (Exception)
                {
                    _isWindowsServiceInstalled = false;
                }
            }

            return _isWindowsServiceInstalled.Value;
        }


        private static List<DeliveryJob> FilterJobs(List<DeliveryJob> jobs, Predicate<DeliveryJob> filter, string failureDebugMessage, out List<Guid> filteredIds)
        {
            filteredIds = new List<Guid>();
            var filteredList = new List<DeliveryJob>();

            // A null job list throws here; the out list always holds the same jobs in the same
            // order as the returned list.
            foreach (var job in jobs)
            {
                if (filter(job))
                {
                    filteredList.Add(job);
                    filteredIds.Add(job.Id);
                }
            }

            return filteredList;
        }

        private static bool DeleteJobFilter(DeliveryJob jobToDelete)
        {
            return jobToDelete != null;
        }

        private static bool CompleteJobDeliveryFilter(DeliveryJob jobToComplete)
        {
            return jobToComplete != null && jobToComplete.Status == DeliveryStatus.FinalDeliveryPending;
        }

        private static bool RetryJobFilter(DeliveryJob jobToRetry)
        {
            return jobToRetry != null && (jobToRetry.Status == DeliveryStatus.Failed || jobToRetry.Status == DeliveryStatus.Cancelled);
        }

    }
}
