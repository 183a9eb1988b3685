/*
 * Backs a processing-queue window: it connects to a delivery service, keeps a local copy of its
 * job list and exposes the ribbon commands that act on that queue. The constructor connects
 * through TryConfigureDeliveryServiceConnection, which registers two callbacks: per-job status
 * changes are posted to the view dispatcher before they touch the list, while whole-queue changes
 * replace DeliveryJobs directly. Both callbacks restart a keep-alive timer, so a keep-alive
 * message is sent only after 570 seconds without traffic from the service. The view learns of
 * every change through QueueStatusChanged, and each command's can-execute check reads the service
 * status, the selected jobs and ownership by user id, machine name or permission.
 */
#region Using preprocessor declaration

using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.BusinessEntities.SecurityLogic;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using System.Threading;
using System.Windows;
using LormeNix.Foundation.UI.Dialogs; // AboutDialog
using System.Drawing;
using System.Windows.Documents;
using LormeNix.Reporting.Services.DeliveryService;
using LormeNix.Reporting.Services.DeliveryServiceCallback;
using System.Globalization;
using LormeNix.Reporting.Helper.Output;
using LormeNix.Reporting.Helper;
using System.IO;

#endregion Using preprocessor declaration

namespace LormeNix.Reporting.ViewModel.Viewer
{
    public class ShowProcessingQueueViewModel : BaseViewModel
    {
        #region CONSTANTS

        /// <summary>
        /// Default interval for keep alive message sent to <see cref="DeliveryService"/> - 9.5 minutes
        /// </summary>
        private const int _keepAliveMessageInterval = 570 * 1000;

        #endregion CONSTANTS

        #region PRIVATE MEMBERS

        /// <summary>
        /// Read once at construction. Retry, complete and delete compare it with
        /// job.SubmitEnvironment.UserId to decide which selected jobs the user owns.
        /// </summary>
        private Guid _userId;

        /// <summary>
        /// Read once at construction, so a permission change takes effect only in a new instance.
        /// When true, delete skips the per-job ownership check.
        /// </summary>
        private bool _canUserDeleteOthersJobs;

        /// <summary>
        /// Used only by the complete-delivery checks: a job pending final delivery can be completed
        /// only on the machine that submitted it.
        /// </summary>
        private String _machineName;

        /// <summary>
        /// Processing queue returned from <see cref="DeliveryService"/>,
        /// updated with actual statuses from delivery worker threads.
        /// </summary>
        private List<DeliveryJob> _deliveryJobs;

        /// <summary>
        /// Assigned from outside through SelectedDeliveryJobs and may be null or empty. Every
        /// can-execute check and action tests for that first.
        /// </summary>
        private List<DeliveryJob> _selectedDeliveryJobs;

        /// <summary>
        /// When null, per-job status updates and queued refreshes are silently dropped, because
        /// nothing marshals them to the UI thread.
        /// </summary>
        private Dispatcher _viewDispatcher;

        /// <summary>
        /// Callback from <see cref="DeliveryService"/>. For fast job status update
        /// </summary>
        private Action<DeliveryJob, DeliveryStatus> _updateJobStatusAction;

        /// <summary>
        /// Callback from <see cref="DeliveryService"/>. For full queue refresh if job status changes are missed
        /// </summary>
        private Action _refreshQueueAction;

        /// <summary>
        /// <see cref="DeliveryService"/> successfully connected.
        /// </summary>
        private bool _initSuccess;

        /// <summary>
        /// Timer for periodic keep alive message to <see cref="DeliveryService"/>
        /// </summary>
        private Timer _keepAliveTimer;

        /// <summary>
        /// Backing field for StatusBarInfoText; null or empty means a blank status bar.
        /// </summary>
        private string _statusBarInfoText;

        /// <summary>
        /// Auto hide status text set by UpdateStatusBarInfoText
        /// </summary>
        private DispatcherTimer _statusBarTimer;

        /// <summary>
        /// Timeout in seconds when statusbar returns to blank text.
        /// If value is 0 status bar text is always unhidden.
        /// </summary>
        private int _statusBarTimerTimeout = 10;

        #endregion PRIVATE MEMBERS

        static ShowProcessingQueueViewModel()
        {
            _fyiCopyright = new List<String>();
            _fyiCopyright.Add(ReportingResourceHelper.GetResourceString("About_FyiCopyrightLine1"));
            _fyiCopyright.Add(ReportingResourceHelper.GetResourceString("About_FyiCopyrightLine2"));
        }

        #region Constructor
        /// <param name="viewDispatcher">View's dispatcher for updating jobs in queue (several worker threads in delivery service actually).</param>
        public ShowProcessingQueueViewModel(Dispatcher viewDispatcher)
        {
            // Must be set before the connection attempt below, because service callbacks can
            // arrive as soon as they are registered and need this dispatcher.
            _viewDispatcher = viewDispatcher;

            // The dispatcher's BeginInvoke takes a Delegate, and a method group cannot be passed
            // there directly. So each method is stored once as a typed Action and reused for every
            // post.
            _updateJobStatusAction = UpdateJobStatus;
            _refreshQueueAction = RefreshQueue;

            _userId = LoggedInUserHelper.UserId;
            _canUserDeleteOthersJobs = ReportingSecurityManager.CanCurrentUserExecute(ReportingPermission.EditOthersProcessingQueueItem);
            _machineName = Environment.MachineName;

            _initSuccess = false;
            // Created with infinite due time and period, so it never fires until
            // ResetKeepAliveTimer arms it. It must exist before the next line, because a
            // successful connection calls ResetKeepAliveTimer on it.
            _keepAliveTimer = new Timer(new TimerCallback(OnKeepAliveTick), null, Timeout.Infinite, Timeout.Infinite);

            // On failure InitSuccess stays false and the job list stays null; the reconnect
            // command can retry later.
            _initSuccess = TryConfigureDeliveryServiceConnection();

            #region Setup all ribbon commands here

            // Each command pairs an action with a can-execute check. The checks read the live
            // service status, and that status changes on OnDeliveryServiceStatusChanged.
            PauseQueueCommand = new DelegateCommand(PauseQueue, CanPauseQueue);
            StartQueueCommand = new DelegateCommand(StartQueue, CanStartQueue);
            ReconnectQueueCommand = new DelegateCommand(ReconnectQueue, CanReconnectQueue);

            AboutCommand = new DelegateCommand(ShowAboutWindow);
            HelpCommand = new DelegateCommand(ShowHelp);

            RetryJobsCommand = new DelegateCommand(RetryJobs, CanRetryJobs);
            CompleteDeliveryJobsCommand = new DelegateCommand(CompleteDeliveryJobs, CanCompleteDeliveryJobs);
            DeleteJobsCommand = new DelegateCommand(DeleteJobs, CanDeleteJobs);

            #endregion Setup all ribbon commands here
            // These handlers are attached to static events, so they fire for this instance
            // whenever the helpers raise them, including events from other machines, which the
            // handlers filter out.
            OutputSchemeDeliveryHelper.DeliveryServiceStatusChanged += OnDeliveryServiceStatusChanged;
            QueueManager.OnExecutePostProcessingCommand += OnRunPostProcessingCommand;
            QueueManager.OnExecuteStagingAreaCommand += ExecuteStagingAreaCommand;
        }
        #endregion Constructor

        #region events

        /// <summary>
        /// isPaused is true when the background service is unavailable or paused. changedJob is the
        /// job whose status was just updated, or null after a whole-queue change or an explicit
        /// status request.
        /// </summary>
        public delegate void QueueStatusChangedHandler(bool isPaused, IList<DeliveryJob> deliveryJobs, DeliveryJob changedJob);

        public event QueueStatusChangedHandler QueueStatusChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Window caption
        /// </summary>
        public String Title { get { return ReportingResourceHelper.GetResourceString("ProcessingQueue_Title"); } }

        /// <summary>
        /// Processing queue
        /// </summary>
        public List<DeliveryJob> DeliveryJobs
        {
            get { return _deliveryJobs; }
            // Replacing the list goes through the base class's UpdateProperty, unlike the direct
            // field writes in TryConfigureDeliveryServiceConnection.
            private set { UpdateProperty("DeliveryJobs", ref _deliveryJobs, value); }
        }

        /// <summary>
        /// Selected delivery jobs in grid.
        /// Required for operations (retry, complete, delete), 
        /// where only selected jobs must be processed (not whole queue).
        /// </summary>
        public List<DeliveryJob> SelectedDeliveryJobs
        {
            get { return _selectedDeliveryJobs; }
            set { UpdateProperty("SelectedDeliveryJobs", ref _selectedDeliveryJobs, value); }
        }

        /// <summary>
        /// Dispatcher for WPF C/R with delivery service
        /// </summary>
        public Dispatcher ViewDispatcher
        {
            get { return _viewDispatcher; }
            private set { _viewDispatcher = value; }
        }

        /// <summary>
        /// Check if <see cref="DeliveryService"/> is initialized properly
        /// </summary>
        public bool InitSuccess { get { return _initSuccess; } }

        /// <summary>
        /// Current status of <see cref="DeliveryService"/> to setup properly ribbon commands state
        /// </summary>
        public DeliveryServiceStatus CurrentDeliveryServiceStatus { get { return OutputSchemeDeliveryHelper.DeliveryServiceDisplayStatus; } }

        /// <summary>
        /// Besides notifying the view, a change to non-empty text arms a one-shot auto-clear: after
        /// _statusBarTimerTimeout seconds (10 by default) StatusBarTimer_Tick sets the text back to
        /// empty.
        /// </summary>
        public string StatusBarInfoText
        {
            get { return _statusBarInfoText; }
            set
            {
                // Assigning the same text again does nothing, so it neither raises a change nor
                // restarts the clear timer.
                if (_statusBarInfoText != value)
                {
                    _statusBarInfoText = value;
                    OnPropertyChanged("StatusBarInfoText");

                    // Empty text, as written by the tick, never re-arms the timer. A timeout of 0
                    // disables auto-clear, and the text then stays until replaced.
                    if (!string.IsNullOrEmpty(value) && _statusBarTimerTimeout != 0)
                    {
                        if (_statusBarTimer == null)
                        {
                            // Created lazily on the first non-empty text. A DispatcherTimer
                            // belongs to the dispatcher of the thread that creates it, so the
                            // setter is expected to run on the UI thread.
                            _statusBarTimer = new DispatcherTimer();
                            _statusBarTimer.Tick += new EventHandler(StatusBarTimer_Tick);
                            _statusBarTimer.Interval = new TimeSpan(0, 0, _statusBarTimerTimeout);
                            _statusBarTimer.IsEnabled = true;
                        }
                        else
                        {
                            // The existing timer is reused: its interval is set again and it is
                            // enabled for another countdown.
                            _statusBarTimer.Interval = new TimeSpan(0, 0, _statusBarTimerTimeout);
                            _statusBarTimer.IsEnabled = true;
                        }
                    }
                }
            }
        }
        #endregion Properties

        #region WPF Commands

        public ICommand PauseQueueCommand { get; private set; }

        public ICommand StartQueueCommand { get; private set; }

        public ICommand ReconnectQueueCommand { get; private set; }

        public ICommand AboutCommand { get; private set; }

        public ICommand HelpCommand { get; private set; }

        public ICommand RetryJobsCommand { get; private set; }

        public ICommand CompleteDeliveryJobsCommand { get; private set; }

        public ICommand DeleteJobsCommand { get; private set; }

        #endregion WPF Commands

        /// <summary>
        /// Lets the view pull the current paused flag and job list at any time. It raises
        /// QueueStatusChanged with no changed job.
        /// </summary>
        public void RequestQueueStatus()
        {
            RaiseQueueStatusChanged(null);
        }

        #region PRIVATE METHODS AND SIMPLE HANDLERS

        /// <summary>
        /// Registers the job-status and queue-changed callbacks with the helper. On success it
        /// marks the remote service running, loads the queue and arms the keep-alive timer, then
        /// returns true; on failure it changes nothing and returns false.
        /// </summary>
        private bool TryConfigureDeliveryServiceConnection()
        {
            if (OutputSchemeDeliveryHelper.ConfigureDeliveryService(
                DeliveryStatusChangedHandler,
                ProcessingQueueChangedHandler,
                true))
            {
                OutputSchemeDeliveryHelper.SetRemoteDeliveryServiceRunning();
                // Writes the field directly, bypassing the property, so no change notification is
                // raised here. ReconnectQueue raises "DeliveryJobs" itself afterwards.
                _deliveryJobs = OutputSchemeDeliveryHelper.GetProcessingQueue();
                ResetKeepAliveTimer();

                return true;
            }
            else
            {
                return false;
            }
        }

        private void ResetKeepAliveTimer()
        {
            // Each call restarts the countdown. Example: a callback at time T moves the next
            // keep-alive to T + 570 s, and then every 570 s while no traffic arrives.
            _keepAliveTimer.Change(_keepAliveMessageInterval, _keepAliveMessageInterval);
        }

        /// <summary>
        /// Called on a service worker thread. BeginInvoke queues UpdateJobStatus on the UI thread
        /// and returns at once, so the service is not blocked by UI work.
        /// </summary>
        private void UpdateJobStatusDispatcher(DeliveryJob job, DeliveryStatus status)
        {
            if (_viewDispatcher != null)
            {
                _viewDispatcher.BeginInvoke(DispatcherPriority.Normal, _updateJobStatusAction, job, status);
            }
        }

        /// <summary>
        /// Directly changes the data grid cell contents.
        /// </summary>
        private void UpdateJobStatus(DeliveryJob job, DeliveryStatus status)
        {
            // The status bar is updated first. The job is then found by Id in the local list, and
            // its status and error message are copied into that instance so the bound row changes
            // in place. If the job is not in the list, only the event is raised, carrying the
            // incoming job.
            UpdateStatusBarInfoText(job, status);

            DeliveryJob foundJob = FindJobInQueue(job);
            if (foundJob != null)
            {
                foundJob.SafeSetStatus(status);
                foundJob.ErrorMessage = job.ErrorMessage;
            }

            RaiseQueueStatusChanged(job);
        }

        /// <summary>
        /// Maintain status bar properties on the current UI thread
        /// </summary>
        private void UpdateStatusBarInfoText(DeliveryJob job, DeliveryStatus status)
        {
            string text;
            string additionalText = null;

            // Only Delivering, Completed and Failed produce text. Every other status yields null,
            // which leaves the current status bar text as it is.
            switch (status)
            {
                case DeliveryStatus.NotStarted:
                case DeliveryStatus.Waiting:
                case DeliveryStatus.Cancelled:
                    text = null;
                    break; 

                case DeliveryStatus.Delivering:
                    text = ReportingResourceHelper.GetResourceString("StatusBar_Job_Started");
                    break;

                case DeliveryStatus.Completed:
                    text = ReportingResourceHelper.GetResourceString("StatusBar_Job_Finished");
                    break;

                case DeliveryStatus.Failed:
                    text = ReportingResourceHelper.GetResourceString("StatusBar_Job_Failed");
                    // Only a failure adds detail: the job's error message is appended after the
                    // formatted line.
                    additionalText = job.ErrorMessage;
                    break; 

                default:
                    text = null; 
                    break;
            }
        
            // Example: a Failed job of scheme "A" with error "E" shows the failed resource text
            // formatted with "A", followed by " - E". Each assignment restarts the auto-clear
            // timer.
            if (text != null)
            {
                // The resource text is used as a format string with the scheme name as its only
                // argument.
                StatusBarInfoText = string.Format(text, job.Scheme.Name);

                if (!string.IsNullOrWhiteSpace(additionalText))
                    StatusBarInfoText += " - " + additionalText;
            }    
        }

        /// <summary>
        /// Search <see cref="DeliveryJob"/>, which currently in <see cref="DeliveryJobs"/>
        /// </summary>
        /// <param name="job">Delivery job to take unique Id</param>
        /// <returns></returns>
        private DeliveryJob FindJobInQueue(DeliveryJob job)
        {
            // A linear search by Id that returns the first match. It returns null when the list is
            // null or no job has that Id.
            DeliveryJob result = null;
            if (_deliveryJobs != null)
            {
                foreach (DeliveryJob foundJob in _deliveryJobs)
                {
                    if (foundJob.Id == job.Id)
                    {
                        result = foundJob;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Rebuilds whole queue in <see cref="ShowProcessingQueueViewModel"/>. Just in case.
        /// </summary>
        private void RefreshQueueDispatcher()
        {
            // Posts RefreshQueue to the UI thread without waiting; with no dispatcher the refresh
            // is skipped.
            if (_viewDispatcher != null)
            {
                _viewDispatcher.BeginInvoke(DispatcherPriority.Normal, _refreshQueueAction);
            }
        }

        /// <summary>
        /// Rebuilds whole queue in <see cref="ShowProcessingQueueViewModel"/>. Just in case.
        /// </summary>
        private void RefreshQueue()
        {
            // Fetches a fresh queue and assigns it through the property, so bindings see the new
            // list instance before the event is raised.
            DeliveryJobs = OutputSchemeDeliveryHelper.GetProcessingQueue();
            RaiseQueueStatusChanged(null);
        }

        /// <summary>
        /// Notifies view to refresh ribbon commands state and the queue
        /// </summary>
        private void RaiseQueueStatusChanged(DeliveryJob changedJob)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null invocation.
            QueueStatusChangedHandler handler = QueueStatusChanged;
            if (handler != null)
            {
                // The queue counts as paused both when the background service is unavailable and
                // when its status is Paused.
                bool isPaused = OutputSchemeDeliveryHelper.IsBackgroundServiceAvailable() == false ||
                    OutputSchemeDeliveryHelper.CurrentDeliveryServiceStatus == DeliveryServiceStatus.Paused;
                handler(isPaused, DeliveryJobs, changedJob);
            }
        }

        /// <summary>
        /// Tick of interval timer to send keep alive message to <see cref="DeliveryService"/>
        /// This prevents <see cref="DeliveryService"/> from pausing
        /// </summary>
        private void OnKeepAliveTick(Object state)
        {
            // System.Threading.Timer calls this on a thread-pool thread, not the UI thread.
            OutputSchemeDeliveryHelper.KeepAlive();
        }

        private void StatusBarTimer_Tick(object sender, EventArgs e)
        {
            // Disabling first makes the auto-clear fire once. Writing empty text then does not
            // re-arm it, because the setter ignores empty values.
            _statusBarTimer.IsEnabled = false;
            StatusBarInfoText = string.Empty;
        }
        #endregion PRIVATE METHODS AND SIMPLE HANDLERS

        #region Callbacks from DeliveryService

        /// <summary>
        /// Callback from <see cref="DeliveryService"/> about changes in queue.
        /// Prevents sending Keep Alive message and updates view with new processing queue.
        /// </summary>
        private void ProcessingQueueChangedHandler(DeliveryServiceStatus status, Boolean hasFailedJobs, List<DeliveryJob> jobList)
        {
            // Any traffic from the service restarts the keep-alive countdown.
            ResetKeepAliveTimer();
            // The list sent with the callback replaces the local copy as a whole, and
            // QueueStatusChanged reports no single changed job.
            DeliveryJobs = jobList;
            RaiseQueueStatusChanged(null);
        }

        /// <summary>
        /// Callback from <see cref="DeliveryService"/> about changes in status of one of the jobs.
        /// Prevents sending Keep Alive message and updates view with new status and job parameters.
        /// </summary>
        private void DeliveryStatusChangedHandler(DeliveryJob job, DeliveryStatus status)
        {
            // Restarts the keep-alive countdown, then posts the status change to the UI thread.
            ResetKeepAliveTimer();
            UpdateJobStatusDispatcher(job, status);
        }

        private bool OnRunPostProcessingCommand(PostProcessCommandInfo commandInfo)
        {
            // Commands raised on another machine return false untouched. For this machine the
            // method returns true once the run has been attempted, whether it succeeded or not.
            if (commandInfo.CallerMachineName == Environment.MachineName)
            {
                Exception ex;
                if (!OutputSchemeDeliveryHelper.TryRunPostProcessingCommand(commandInfo, out ex))
                {
                    string title = ReportingResourceHelper.GetResourceString("Fusion_Reporting_Title");
                    string message;

                    // If the command resolves to a path, the message names that file without its
                    // extension and the output file, plus the exception message on a new line when
                    // there is one. Otherwise a generic cannot-resolve message is shown.
                    if (OutputSchemeDeliveryHelper.TryResolvePostProcessCommand(commandInfo, out string ppcPath, out string ppcArgs))
                    {
                        string fileName = Path.GetFileNameWithoutExtension(ppcPath);

                        string messageFormat = ReportingResourceHelper.GetResourceString("MessageBox_Error_CannotOpenProcessedFile");

                        StringBuilder messageBuilder = new StringBuilder();
                        messageBuilder.AppendFormat(CultureInfo.CurrentCulture, messageFormat, fileName, commandInfo.OutputFileToProcess);

                        if (ex != null)
                        {
                            messageBuilder.AppendLine();
                            messageBuilder.Append(ex.Message);
                        }

                        message = messageBuilder.ToString();
                    }
                    else
                    {
                        message = ReportingResourceHelper.GetResourceString("MessageBox_Error_CannotResolvePostProcessingCommand");
                    }

                    // MessageBox.Show blocks the calling thread until the user closes the box.
                    MessageBox.Show(message, title, MessageBoxButton.OK);
                }
                return true;
            }
            return false;
        }

        private void ExecuteStagingAreaCommand(StagingAreaCommandInfo commandInfo)
        {
            // Commands from other machines are ignored, and their Attempted flag is left as it
            // was.
            if (commandInfo.CallerMachineName != Environment.MachineName)
            {
                return;
            }

            // Attempted is set before the switch, so it is true even for a command type that
            // reaches the empty default case.
            commandInfo.Attempted = true;
            switch (commandInfo.CommandType)
            {
                default:
                    break;

                case StagingAreaCommandType.CompareFolder:
                    Services.DeliveryService.Helper.StagingAreaHelper.TryReadStagingTestFile(commandInfo);
                    break;

                case StagingAreaCommandType.QueryFilePaths:
                    Services.DeliveryService.Helper.StagingAreaHelper.QueryFilePaths(commandInfo);
                    break;

                case StagingAreaCommandType.CopyFile:
                    Services.DeliveryService.Helper.StagingAreaHelper.CopyFile(commandInfo);
                    break;

                case StagingAreaCommandType.CopyFolder:
                    Services.DeliveryService.Helper.StagingAreaHelper.CopyFolder(commandInfo);
                    break;
            }
        }
        #endregion Callbacks from DeliveryService

        #region Callbacks from ribbon

        #region Queue Controls Group

        /// <summary>
        /// Handler of <see cref="DeliveryService"/> status changes.
        /// Refreshes ribbon commands state and notifies view.
        /// </summary>
        private void OnDeliveryServiceStatusChanged()  
        {
            // When the service goes out of process, the keep-alive timer is stopped and the remote
            // service is marked stopped. A later reconnect re-arms the timer through
            // TryConfigureDeliveryServiceConnection.
            if (OutputSchemeDeliveryHelper.CurrentDeliveryServiceStatus == DeliveryServiceStatus.OutOfProcess)
            {
                _keepAliveTimer.Change(Timeout.Infinite, Timeout.Infinite);
                OutputSchemeDeliveryHelper.SetRemoteDeliveryServiceStopped();
            }
            // Requerying is posted at background priority to the UI thread so WPF re-evaluates
            // every command's CanExecute against the new status. With no dispatcher it is skipped.
            _viewDispatcher?.BeginInvoke(DispatcherPriority.Background, (ThreadStart)(() => CommandManager.InvalidateRequerySuggested()));
            OnPropertyChanged("CurrentDeliveryServiceStatus");
            RaiseQueueStatusChanged(null);
        } 

        #region Pause queue

        private bool CanPauseQueue(Object parameter)
        {
            DeliveryServiceStatus status = OutputSchemeDeliveryHelper.CurrentDeliveryServiceStatus;
            // Pause is allowed in any status except OutOfProcess and Paused.
            return status != DeliveryServiceStatus.OutOfProcess && status != DeliveryServiceStatus.Paused;
        }

        private void PauseQueue(Object parameter)
        {
            OutputSchemeDeliveryHelper.PauseProcessingQueue();
        }

        #endregion Pause queue

        #region Start queue

        private bool CanStartQueue(Object parameter)
        {
            DeliveryServiceStatus status = OutputSchemeDeliveryHelper.CurrentDeliveryServiceStatus;
            // Start is allowed only from Paused.
            return status == DeliveryServiceStatus.Paused;
        }

        private void StartQueue(Object parameter)
        {
            OutputSchemeDeliveryHelper.StartProcessingQueue();
        }

        #endregion Start queue

        #region Reconnect queue

        private bool CanReconnectQueue(Object parameter)
        {
            // Reconnect is allowed only while the service is out of process.
            return OutputSchemeDeliveryHelper.CurrentDeliveryServiceStatus == DeliveryServiceStatus.OutOfProcess;
        }

        private void ReconnectQueue(Object parameter)
        {
            // The status is checked again because it may have changed between the can-execute
            // check and the call.
            if (OutputSchemeDeliveryHelper.CurrentDeliveryServiceStatus == DeliveryServiceStatus.OutOfProcess)
            {
                // A failed attempt sets InitSuccess back to false. The notifications that follow
                // are raised in either case.
                _initSuccess = TryConfigureDeliveryServiceConnection();
                OnPropertyChanged("InitSuccess");
                // Needed because TryConfigureDeliveryServiceConnection writes _deliveryJobs
                // directly and raises no notification itself.
                OnPropertyChanged("DeliveryJobs");
                RaiseQueueStatusChanged(null);
            }
        }

        #endregion Reconnect queue

        #endregion Queue Controls Group

        #region Help Group

        private void ShowAboutWindow(Object parameter)
        {
            Window activeWindow = WindowHelper.GetActiveWindow();

            // ProductLogo may be null, because DrawingImageFromResource returns null when the
            // image cannot be loaded.
            AboutDialog view = new AboutDialog(new AboutDialogViewModel
            {
                AppName = ReportingResourceHelper.GetResourceString("AboutWindow_Title_QueueManager"),
                ProductLogo = DrawingImageFromResource("pack://application:,,,/LormeNix.Reporting.View;component/Images/logo_AboutReportsQueueManager_545x87.png"),
                YearOfFirstPublication = ReportingResourceHelper.YearOfFirstPublication,
                YearOfLastRevision = ReportingResourceHelper.YearOfLastRevision,
                ThirdPartyCopyrights = _fyiCopyright,
                Version = Infrastructure.ProductInfo.LormeNixProductInformation.Instance.SuiteVersion.ToString()
            });
            // The dialog is owned by the active window and then shown modally.
            view.Owner = activeWindow;
            HelpProvider.SetHelpTopic(view, _aboutWindowHelpTopic);
            view.ShowDialog();
        }

        /// <summary>
        /// Filled once by the static constructor and shared by every instance.
        /// </summary>
        private static List<String> _fyiCopyright;

        private const string _aboutWindowHelpTopic = @"Viewer\QueueManager\AboutReportsQueueManagerWindow.htm";

        /// <summary>
        /// Construct Drawing.Image from resource url represented by <param name="resourceUrl"></param>
        /// </summary>
        /// <param name="resourceUrl">
        /// Example: "pack://application:,,,/LormeNix.Core;component/Resources/en-US-logo.png"
        /// </param>
        /// <returns></returns>
        private static System.Drawing.Image DrawingImageFromResource(string resourceUrl)
        {
            // Any exception, whether from the URI, the resource lookup or image decoding, is
            // swallowed and yields null.
            try
            {
                return System.Drawing.Image.FromStream(
                    Application.GetResourceStream(new Uri(resourceUrl)).Stream);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Activates standard help file
        /// </summary>
        /// <param name="parameter"></param>
        private void ShowHelp(Object parameter)
        {
            // Opens the queue manager's initial help topic; the command parameter is ignored.
            HelpProvider.ShowTopic(ReportingResourceHelper.QueueManagerInitialHelpTopic);
        }

        #endregion Help Group

        #region Ownership Jobs Management

        #region Retry job(s)

        private bool CanRetryJobs(object parameter)
        {
            // Retry is enabled only when the service is reachable and every selected job is the
            // user's own and Failed or Cancelled. Example: three selected jobs, one of them
            // Completed, gives false.
            if (OutputSchemeDeliveryHelper.CurrentDeliveryServiceStatus != DeliveryServiceStatus.OutOfProcess
                && !CollectionHelper.IsNullOrEmpty(SelectedDeliveryJobs))
            {
                bool retryEnabled = true;
                foreach (DeliveryJob job in SelectedDeliveryJobs)
                {
                    // The &= accumulation checks every job without stopping early, and a single
                    // mismatch makes the result false.
                    retryEnabled &= (job.SubmitEnvironment.UserId == _userId &&
                                    (job.Status == DeliveryStatus.Failed || job.Status == DeliveryStatus.Cancelled));
                }
                return retryEnabled;
            }
            return false;
        }

        private void RetryJobs(object parameter)
        {
            // The action filters the selection again, so only the user's own Failed or Cancelled
            // jobs are retried even if the selection changed after CanExecute. When none qualify,
            // no call is made.
            if (SelectedDeliveryJobs != null)
            {
                List<DeliveryJob> jobs = new List<DeliveryJob>();
                foreach (DeliveryJob job in SelectedDeliveryJobs)
                {
                    if (job.SubmitEnvironment.UserId == _userId)
                    {
                        if (job.Status == DeliveryStatus.Failed ||
                            job.Status == DeliveryStatus.Cancelled)
                        {
                            jobs.Add(job);
                        }
                    }
                }
                if (jobs.Count > 0)
                {
                    OutputSchemeDeliveryHelper.RetryJobs(jobs);
                }
            }
        }

        #endregion Retry job(s)

        #region Complete Delivery

        private bool CanCompleteDeliveryJobs(object parameter)
        {
            // Complete is enabled only when every selected job is FinalDeliveryPending and was
            // submitted by this user from this machine.
            if (OutputSchemeDeliveryHelper.CurrentDeliveryServiceStatus != DeliveryServiceStatus.OutOfProcess
                && !CollectionHelper.IsNullOrEmpty(SelectedDeliveryJobs))
            {
                bool completeDeliveryEnabled = true;
                foreach (DeliveryJob job in SelectedDeliveryJobs)
                {
                    completeDeliveryEnabled &= (job.Status == DeliveryStatus.FinalDeliveryPending &&
                        job.SubmitEnvironment.UserId == _userId &&
                        job.SubmitEnvironment.MachineName == _machineName);
                }


                return completeDeliveryEnabled;
            }
            return false;
        }

        private void CompleteDeliveryJobs(object parameter)
        {
            if (SelectedDeliveryJobs != null)
            {
                List<DeliveryJob> jobs = new List<DeliveryJob>();
                foreach (DeliveryJob job in SelectedDeliveryJobs)
                {
                    // The same three conditions as the can-execute check, applied per job. Jobs
                    // that fail them are left out, and an empty result sends nothing.
                    if (job.Status == DeliveryStatus.FinalDeliveryPending &&
                        job.SubmitEnvironment.UserId == _userId &&
                        job.SubmitEnvironment.MachineName == _machineName)
                    {
                        jobs.Add(job);
                    }
                }
                if (jobs.Count > 0)
                {
                    OutputSchemeDeliveryHelper.CompleteDeliveryJobs(jobs);
                }
            }
        }

        #endregion Complete Delivery

        #region Job Delete

        private bool CanDeleteJobs(object parameter)
        {
            if (OutputSchemeDeliveryHelper.CurrentDeliveryServiceStatus != DeliveryServiceStatus.OutOfProcess
                && !CollectionHelper.IsNullOrEmpty(SelectedDeliveryJobs))
            {
                // The permission to edit others' items overrides ownership, so any non-empty
                // selection can be deleted.
                if (_canUserDeleteOthersJobs)
                {
                    return true;
                }

                Boolean deleteEnabled = true;
                foreach (DeliveryJob job in SelectedDeliveryJobs)
                {
                    // Without that permission, a single job from another user disables delete for
                    // the whole selection.
                    deleteEnabled &= (job.SubmitEnvironment.UserId == _userId);
                }

                return deleteEnabled;
            }
            return false;
        }

        private void DeleteJobs(object parameter)
        {
            if (SelectedDeliveryJobs != null)
            {
                List<DeliveryJob> jobs = new List<DeliveryJob>();
                foreach (DeliveryJob job in SelectedDeliveryJobs)
                {
                    // Filters again at execution: with the permission every selected job is sent,
                    // and without it only the user's own jobs are sent.
                    if (_canUserDeleteOthersJobs || job.SubmitEnvironment.UserId == _userId)
                    {
                        jobs.Add(job);
                    }
                }
                if (jobs.Count > 0)
                {
                    OutputSchemeDeliveryHelper.DeleteJobs(jobs);
                }
            }
        }
        #endregion Job Delete

        #endregion Ownership Jobs Management

        #endregion Callbacks from ribbon
    }
}
