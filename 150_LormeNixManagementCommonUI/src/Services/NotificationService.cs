/*
 * Shows a user's pending audit and work-assignment notifications as pop-up dialogs by polling the
 * employee manager on a DispatcherTimer. NotificationService keeps two sets of notification ids
 * the user has already seen or been shown, and passes them to each poll so old items are filtered
 * out. Start seeds those sets from the server and arms the timer; each tick stops the timer,
 * fetches, shows dialogs, and then re-arms it. ShellService is a Unity-backed dialog service that
 * opens the options, password reset and map windows, shows exit messages, and pushes changed user
 * settings into open project shells and their status bars.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Collections.Generic;
using DevExpress.Mvvm.Native;
using Unity;
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Common.UI.Converters;
using LormeNix.Common.BusinessManagers.WorkAssignments;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Management.Common.UI.Dialogs;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Fusion.Model;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Foundation.UI.Helpers;

namespace LormeNix.Management.Common.UI.Services
{
    /// <summary>
    /// Polling notifier. Call Start with a user id and rate to begin, and Stop or Dispose to end.
    /// Each shown notification's id is added to a seen set before its dialog is queued, so later
    /// polls skip it until it is removed again.
    /// </summary>
    public sealed class NotificationService : INotificationService, IDisposable
    {
        #region Fields (4)

        /// <summary>
        /// Used to read notification ids and notifications for the user, and to delete audit
        /// notifications the user disables.
        /// </summary>
        private readonly IEmployeeManagerBC _employeeManagerBC;
        /// <summary>
        /// Set only by Start when it accepts its arguments. Every poll and every audit deletion
        /// reads it.
        /// </summary>
        private Guid _userId;
        //user has seen notification and does not want to see it again on each polling.
        private readonly HashSet<Guid> _seenAuditNotificationIds = new HashSet<Guid>();
        /// <summary>
        /// Holds ids of work-assignment notifications and, through the mark and remove methods,
        /// discussion notification ids as well. Both kinds are filtered by this single long-keyed
        /// set.
        /// </summary>
        private readonly HashSet<long> _seenAssignmentNotificationIds = new HashSet<long>();
        /// <summary>
        /// DispatcherTimer raises Tick on the dispatcher thread it was created on, so the fetch and
        /// the dialog queuing in Timer_Tick run there.
        /// </summary>
        private readonly DispatcherTimer _refreshTimer = new DispatcherTimer();
        /// <summary>
        /// Used only to delete a single work-assignment or discussion notification when the user
        /// ticks the disable box.
        /// </summary>
        private readonly IWorkAssignmentManagerBC _workAssignmentManagerBC;
        #endregion Fields

        #region Constructors (1)

        public NotificationService(IEmployeeManagerBC employeeManagerBC, IWorkAssignmentManagerBC workAssignmentManagerBC)
        {
            this._employeeManagerBC = employeeManagerBC;
            this._workAssignmentManagerBC = workAssignmentManagerBC;
            // The timer begins disabled, so nothing polls until Start is called with a positive
            // rate and a non-empty user.
            this._refreshTimer.IsEnabled = false;
        }

        #endregion Constructors

        #region Methods (7)
        // Public Methods (4) 

        public void Dispose()
        {
            if (_refreshTimer != null)
            {
                // Stop disables the timer and detaches the Tick handler, so no further polls run
                // after disposal.
                Stop();
            }
        }

        /// <summary>
        /// Adding an id keeps the next poll from showing that notification. HashSet.Add ignores
        /// duplicates, so marking an id twice is harmless. Every sequence is enumerated, so all
        /// three arguments must be non-null, even if they are empty.
        /// </summary>
        public void MarkNotificationsAsSeen(IEnumerable<Guid> auditNotificationIds, IEnumerable<long> workAssignmentNotificationIds, IEnumerable<long> discussionNotificationIds)
        {
            foreach (var auditNotificationId in auditNotificationIds)
            {
                _seenAuditNotificationIds.Add(auditNotificationId);
            }

            foreach (var assignmentNotificationId in workAssignmentNotificationIds)
            {
                _seenAssignmentNotificationIds.Add(assignmentNotificationId);
            }

            foreach (var discussionNotificationId in discussionNotificationIds)
            {
                // Discussion ids go into the assignment set, matching the way assignment
                // notifications are filtered by WorkAssignment_Id in Timer_Tick.
                _seenAssignmentNotificationIds.Add(discussionNotificationId);
            }
        }

        /// <summary>
        /// The reverse of MarkNotificationsAsSeen. Once an id is dropped, a later poll may show
        /// that notification again if the server still returns it. Removing an id that is not in
        /// the set does nothing.
        /// </summary>
        public void RemoveNotifications(IEnumerable<Guid> auditNotificationIds, IEnumerable<long> workAssignmentNotificationIds, IEnumerable<long> discussionNotificationIds)
        {
            foreach (var auditNotificationId in auditNotificationIds)
            {
                _seenAuditNotificationIds.Remove(auditNotificationId);
            }

            foreach (var assignmentNotificationId in workAssignmentNotificationIds)
            {
                _seenAssignmentNotificationIds.Remove(assignmentNotificationId);
            }

            foreach (var discussionNotificationId in discussionNotificationIds)
            {
                _seenAssignmentNotificationIds.Remove(discussionNotificationId);
            }
        }

        public void Start(Guid userId, TimeSpan refreshRate)
        {
            // Stopping first detaches any earlier Tick handler, so calling Start twice never
            // leaves two handlers on the timer. If the arguments are rejected, the service simply
            // stays stopped.
            Stop();

            // A zero or negative rate, or an empty user id, leaves the service stopped. For
            // example, a rate of TimeSpan.Zero leaves it stopped.
            if (refreshRate.TotalMilliseconds > 0 && userId != Guid.Empty)
            {
                _userId = userId;
                // Seeding must happen before the timer starts. Notifications that already exist
                // for the user are then treated as seen, so the first tick does not pop up dialogs
                // for them.
                FillExistingNotifications();
                StartTimer(refreshRate);
            }
        }

        public void Stop()
        {
            // Stop and StartTimer are kept in pairs. Removing the handler here prevents
            // StartTimer's += from stacking a second subscription. Removing a handler that is not
            // attached is a no-op for C# events.
            _refreshTimer.IsEnabled = false;
            _refreshTimer.Tick -= Timer_Tick;
            _refreshTimer.Stop();
        }
        // Private Methods (3) 

        private void StartTimer(TimeSpan refreshRate)
        {
            // The interval is set before the timer is enabled, so the first tick fires one full
            // interval after StartTimer.
            _refreshTimer.Interval = refreshRate;
            _refreshTimer.IsEnabled = true;
            _refreshTimer.Tick += Timer_Tick;
            _refreshTimer.Start();
        }

        private void FillExistingNotifications()
        {
            // The sets are cleared first, so ids from a previous user or session do not carry over
            // into this one.
            _seenAuditNotificationIds.Clear();
            _seenAssignmentNotificationIds.Clear();

            IEnumerable<Guid> existingAuditNotifications;
            IEnumerable<long> existingWorkAssignmentNotifications;

            // The out sequences are enumerated directly, so this relies on the manager always
            // assigning both of them.
            _employeeManagerBC.GetNotificationIdsByUserId(_userId, out existingAuditNotifications, out existingWorkAssignmentNotifications);

            existingAuditNotifications.ForEach(x => _seenAuditNotificationIds.Add(x));
            existingWorkAssignmentNotifications.ForEach(x => _seenAssignmentNotificationIds.Add(x));
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // The timer is halted for the length of the fetch and the dialog queuing, so a
                // slow call cannot start an overlapping tick.
                Stop();

                IEnumerable<AuditNotification> notifications;
                IEnumerable<WorkAssignmentNotification> assignmentNotifications;

                // The seen sets are sent with the request. The loops below still filter against
                // them, so any item that comes back already seen is skipped on the client side
                // too.
                _employeeManagerBC.GetNotificationsByUserId(_userId, _seenAuditNotificationIds, _seenAssignmentNotificationIds, out notifications, out assignmentNotifications);

                // Audit notifications are shown oldest first by the history record's EventTime.
                // Each handler adds its id to the seen set, so a duplicate in the same batch is
                // skipped by the Where check.
                foreach (var notification in notifications.OrderBy(x => x.HistoryRecord.EventTime).Where(x => !_seenAuditNotificationIds.Contains(x.AuditHistoryRecordsId)))
                {
                    HandleAuditNotification(notification);
                }

                // Assignment notifications are ordered by the assignment's CreatedDate and keyed
                // by WorkAssignment_Id, so each assignment produces at most one dialog per poll.
                foreach (var assignmentNotification in assignmentNotifications.OrderBy(x => x.WorkAssignment.CreatedDate).Where(x => !_seenAssignmentNotificationIds.Contains(x.WorkAssignment_Id)))
                {
                    HandleWorkAssignmentNotification(assignmentNotification);
                }
            }
            catch
            {
            }
            finally
            {
                // The next interval comes from the system setting, not from the rate given to
                // Start. For example, a setting of 5 gives a 5-minute interval. A setting of 0
                // leaves the timer stopped after this tick. Because the value is a byte, the
                // interval can be at most 255 minutes.
                byte notificationPollingRate = ApplicationModel.SystemSetting.NotificationPollingRateInMinutes;
                if (notificationPollingRate > 0)
                {
                    StartTimer(TimeSpan.FromMinutes(notificationPollingRate));
                }
            }
        }

        public void HandleAuditNotification(AuditNotification auditNotification)
        {
            // The id is recorded before the dialog is queued, so a poll that runs while the dialog
            // is still pending will not queue it a second time.
            _seenAuditNotificationIds.Add(auditNotification.AuditHistoryRecordsId);

            // The dialog work is handed to DispatcherHelper.RunMethodAsync, and the history record
            // is passed in as the lambda's argument.
            DispatcherHelper.RunMethodAsync(record =>
            {
                DateTime evenTimeLocal = record.EventTime.ToLocalTime();

                string bodyMessage;
                // A description that contains the reference marker gets the long format. For
                // example, "Status changed - Ref 1234" gives description "Status changed " and
                // refNumber "1234". Only the first two pieces of the split are used.
                if (record.Description.Contains("- Ref "))
                {   
                    string description = "", refNumber = "";
                    var descriptionSplitList = record.Description.Split(new[] { "- Ref " }, StringSplitOptions.None);
                    description = descriptionSplitList[0];
                    refNumber = descriptionSplitList[1];
                    bodyMessage = string.Format(Properties.Resources.Notification_Audit_ChangeDetailMessageLong, refNumber, description, record.UserName, evenTimeLocal.ToShortDateString(), evenTimeLocal.ToShortTimeString());
                }
                else
                {
                    bodyMessage = string.Format(Properties.Resources.Notification_Audit_ChangeDetailMessageShort, record.Description, record.UserName, evenTimeLocal.ToShortDateString(), evenTimeLocal.ToShortTimeString());
                }

                // An old/new values section is appended when either value is non-empty. Each value
                // goes through the audit value converter before it is formatted.
                if (!string.IsNullOrEmpty(record.OldValue) || !string.IsNullOrEmpty(record.NewValue))
                {
                    bodyMessage += string.Format(Properties.Resources.Notification_Audit_ValuesDetailMessageNew,
                        Converters.AuditHistoryValueConverter.FormatAuditValue(record.OldValue), Converters.AuditHistoryValueConverter.FormatAuditValue(record.NewValue));
                }

                // The disable check box starts ticked, so simply confirming the dialog deletes the
                // notification unless the user unticks it.
                OkDisableAlertDialog dialog = new OkDisableAlertDialog(Properties.Resources.Notification_Audit_HeaderMessage, bodyMessage)
                {
                    CheckBoxContent = Properties.Resources.Notification_CheckboxContent,
                    IsAlertDisabled = true
                };

                dialog.ShowDialog();

                //If exit (x) button is pressed, Result is MessageResult.Cancel
                if (dialog.IsAlertDisabled && dialog.Result == 0)
                {
                    // The notification is deleted on the server for this user, and record.Id is
                    // dropped from the seen set.
                    _employeeManagerBC.DeleteSingleAuditNotification(record.Id, _userId);
                    _seenAuditNotificationIds.Remove(record.Id);
                }

                // The count-changed event is published after every dialog, whether or not anything
                // was deleted.
                ApplicationModel.Instance.PublishNotificationCountChangedEvent();
            }, auditNotification.HistoryRecord);
        }

        public void HandleWorkAssignmentNotification(WorkAssignmentNotification notification)
        {
            // The assignment id is recorded right away, so a poll that runs before the dialog
            // appears does not queue it again.
            _seenAssignmentNotificationIds.Add(notification.WorkAssignment_Id);

            DispatcherHelper.RunMethodAsync(assignmentNotification =>
            {
                var workAssignment = assignmentNotification.WorkAssignment;
                var sourceMessageBody = GetAssignmentMessage(workAssignment);
                // The rich-text Detail is reduced to trimmed plain text. If nothing remains, the
                // assignment Name is shown instead.
                var message = LormeNix.Common.BusinessEntities.FilterConfiguration.FlowDocumentXmlHandler.ParsePlainTextFromRichText(workAssignment.Detail).Trim();
                if (message.Length == 0)
                {
                    message = workAssignment.Name;
                }

                // Text longer than 250 characters is cut down. For example, a 300-character detail
                // keeps its first 250 characters, which are then wrapped in the truncation
                // resource format.
                if (message.Length > 250)
                {
                    message = string.Format(Properties.Resources.Notification_TruncatedLongMessageDetail, message.Substring(0, 250));
                }

                var dialog = new OkDisableAlertDialog(sourceMessageBody, message)
                {
                    CheckBoxContent = Properties.Resources.Notification_CheckboxContent,
                    IsAlertDisabled = true
                };

                dialog.ShowDialog();

                //If exit (x) button is pressed, Result is MessageResult.Cancel
                if (dialog.IsAlertDisabled && dialog.Result == 0)
                {
                    // The logged-in user's id comes from LogonAPI rather than _userId.
                    // IsDiscussion is passed along so the manager knows which kind of notification
                    // to delete.
                    _workAssignmentManagerBC.DeleteSingleWorkAssignmentNotification(assignmentNotification.WorkAssignment_Id, LogonAPI.Instance.CurrentlyLoggedInUserId, workAssignment.IsDiscussion);
                    _seenAssignmentNotificationIds.Remove(assignmentNotification.WorkAssignment_Id);
                }

                ApplicationModel.Instance.PublishNotificationCountChangedEvent();

            }, notification);
        }

        /// <summary>
        /// Builds the dialog header from the sender's display name and, where one can be resolved,
        /// the associated object's type and reference. The header and NoRef formats each come in a
        /// discussion version and an assignment version.
        /// </summary>
        private static string GetAssignmentMessage(WorkAssignment assignment)
        {
            var sourceMessageBody = string.Empty;
            var associatedObject = string.Empty;
            //the UserIdToFirstNameLastNameConverter is a OneWayConverter so the conversion to a string is fine, we need this to be synchronous for the following string methods to work properly
            var senderName = ((OneWayToTargetValueConverter)new UserIdToFirstNameLastNameConverter()).Convert(assignment.CreatedById, typeof(string), null, System.Globalization.CultureInfo.InvariantCulture);
            // Only ShopOrder, Design and Job look up a reference, and only when
            // AssociatedObjectDbId has a value. Any other type leaves associatedObject empty,
            // which selects the NoRef header.
            switch (assignment.AssociatedObjectType)
            {
                case WorkAssignmentAssociatedObjectType.ShopOrder:
                    if (assignment.AssociatedObjectDbId != null)
                    {
                        var shopOrderDetails = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<WorkAssignmentManagerBC, WorkAssignment>().GetWorkAssignmentAssociatedObjectIdAndReferenceInfoByDatabaseId(
                            assignment.AssociatedObjectDbId.Value, assignment.AssociatedObjectType);
                        
                        // Item2 of the lookup result supplies the reference. For example, type
                        // text "Shop Order" with reference "SO-7" becomes "Shop Order SO-7".
                        associatedObject = string.Format("{0} {1}", WorkAssignment.ConvertAssociatedObjectTypeToString(assignment.AssociatedObjectType), shopOrderDetails.Item2);
                    }

                    break;
                case WorkAssignmentAssociatedObjectType.Design:
                    if (assignment.AssociatedObjectDbId != null)
                    {
                        var designDetails = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<WorkAssignmentManagerBC, WorkAssignment>().GetWorkAssignmentAssociatedObjectIdAndReferenceInfoByDatabaseId(
                            assignment.AssociatedObjectDbId.Value, assignment.AssociatedObjectType);

                        // Design uses the same lookup and the same "type reference" format as
                        // ShopOrder.
                        associatedObject = string.Format("{0} {1}", WorkAssignment.ConvertAssociatedObjectTypeToString(assignment.AssociatedObjectType), designDetails.Item2);
                    }

                    break;

                case WorkAssignmentAssociatedObjectType.Job:
                    if (assignment.AssociatedObjectDbId != null)
                    {
                        var jobDetails = LormeNix.Infrastructure.ManagerBC.ManagerBCMapper.Instance.GetManagerBC<WorkAssignmentManagerBC, WorkAssignment>().GetWorkAssignmentAssociatedObjectIdAndReferenceInfoByDatabaseId(
                            assignment.AssociatedObjectDbId.Value, assignment.AssociatedObjectType);
                        // Item3 is only treated as a JobNumberType after EnumHelper.IsValid
                        // accepts it. Invalid values, and other job number types, fall through to
                        // the parent-reference format.
                        if (LormeNix.Foundation.Utilities.EnumHelper.IsValid(jobDetails.Item3, true) && (JobNumberType)jobDetails.Item3 == JobNumberType.SalesOrderNumber)
                        {
                            //Job only uses JobReference so the JobReference is the Sales Order Number.
                            associatedObject = string.Format("{0} {1}", WorkAssignment.ConvertAssociatedObjectTypeToString(assignment.AssociatedObjectType), jobDetails.Item4);
                        }
                        else
                        {
                            // Any other job is described with its own reference (Item2) together
                            // with its parent shop order's reference (Item5), using the resource
                            // format.
                            associatedObject = string.Format(Properties.Resources.NotificationAssignment_Header_ReferenceWithParent,
                                    WorkAssignment.ConvertAssociatedObjectTypeToString(assignment.AssociatedObjectType), jobDetails.Item2,
                                    WorkAssignment.ConvertAssociatedObjectTypeToString(WorkAssignmentAssociatedObjectType.ShopOrder), jobDetails.Item5);
                        }
                    }

                    break;
            }

            //No association found, generate the message appropriately
            if (string.IsNullOrEmpty(associatedObject))
            {
                // With no association, the header formats receive only the sender's name.
                sourceMessageBody = string.Format(assignment.IsDiscussion ? Properties.Resources.Notification_Discussion_HeaderMessageNoRef : Properties.Resources.Notification_Assignment_HeaderMessageNoRef, senderName);
            }
            else
            {
                sourceMessageBody = string.Format(assignment.IsDiscussion ? Properties.Resources.Notification_Discussion_HeaderMessage : Properties.Resources.Notification_Assignment_HeaderMessage, senderName, associatedObject);
            }

            return sourceMessageBody;
        }

        #endregion Methods
    }

    /// <summary>
    /// A DialogService that resolves windows and view models from the Unity container. It also
    /// applies changed user settings to the active project shell, to its associated quick-search
    /// windows and to its status bars.
    /// </summary>
    public sealed class ShellService : LormeNix.Common.UI.Services.DialogService
    {
        #region Fields (1)

        /// <summary>
        /// Supplies the options window, the password reset view and the map view model, each built
        /// with its dependencies.
        /// </summary>
        private readonly Unity.IUnityContainer _container;

        #endregion Fields

        #region Constructors (1)

        public ShellService(Unity.IUnityContainer container)
        {
            _container = container;
        }

        #endregion Constructors

        #region Methods (7)

        // Public Methods (7) 

        public void ShowOptionsDialog(LormeNix.Foundation.UI.Interfaces.IShellView shellView)
        {
            var optionsWindow = _container.Resolve<LormeNix.Management.Common.UI.ApplicationMenu.OptionsWindow>();
            // The view model is initialized before Owner is set and ShowDialog is called, so it is
            // ready before the modal window appears.
            optionsWindow.ViewModel.Initialize(shellView);
            // The owner is looked up by the shell's id, so the modal options window sits over the
            // shell that requested it.
            optionsWindow.Owner = LormeNix.Foundation.UI.WindowHelper.GetOwnerWindowByShellId(shellView.ShellId);

            optionsWindow.ShowDialog();
        }

        public void DisplayAppExitMessage(string message)
        {
            // A null, empty or whitespace-only message shows nothing.
            if (string.IsNullOrWhiteSpace(message))
                return;

            try
            {
                //Create the FlowDocument being displayed...this will check for an empty message by looking at the document
                FlowDocument flowDoc = (FlowDocument)System.Windows.Markup.XamlReader.Parse(message);
                TextRange textRange = new TextRange(flowDoc.ContentStart, flowDoc.ContentEnd);
                // Markup that parses but contains only whitespace text shows no message box.
                if (!string.IsNullOrEmpty(textRange.Text.Trim()))
                {
                    // The message box is owned by the active window, or by the application's main
                    // window when no active window is found.
                    Window ownerWindow = FindActiveWindow() ?? Application.Current.MainWindow;
                    Foundation.UI.Controls.RichTextMessageBox.ShowInformationMessage(message, ownerWindow);
                }
            }
            catch (System.Windows.Markup.XamlParseException)
            {
                // Text that is not valid XAML is shown as plain text in a standard information box
                // with an OK button.
                if (!string.IsNullOrEmpty(message.Trim()))
                {
                    Foundation.UI.Controls.MessageBoxEx.ShowInformationMessage(message, Foundation.UI.Controls.MessageBoxEx.MessageBoxExButton.OK, null);
                }
            }
        }

        public void ShowPasswordResetDialog(LormeNix.Infrastructure.SecurityFramework.Entity.User user)
        {
            // DialogServices won't work for this situation as we need a View to DataBind, so Unity is used. 
            var passwordResetView = _container.Resolve<LormeNix.Management.Common.UI.Dialogs.PasswordResetView>(new Unity.Resolution.ParameterOverride("user", user));
            // The dialog is owned by whichever window FindActiveWindow returns.
            passwordResetView.Owner = FindActiveWindow();

            passwordResetView.ShowDialog();
        }

        public void ProjectShellTypeChanged(DependencyObject shell, LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationUserSettings userSettings)
        {
            // Anything that is not a shell view is ignored.
            LormeNix.Foundation.UI.Interfaces.IShellView shellView = shell as Foundation.UI.Interfaces.IShellView;
            if( shellView == null)
            {         
                return;
            }

            // The registered ProjectShell is the default target. If the shell passed in is itself
            // a project shell of either kind, compared case-insensitively, it is used instead.
            Foundation.UI.Interfaces.IShellView projectShell = Foundation.UI.ShellManager.GetShell(LormeNix.Common.UI.ShellNames.ProjectShell);
            if (shellView.ShellName.Equals(LormeNix.Common.UI.ShellNames.ProjectShell, StringComparison.CurrentCultureIgnoreCase))
            {
                projectShell = shellView;
            }
            else if (shellView.ShellName.Equals(LormeNix.Common.UI.ShellNames.ProjectSimpleShell, StringComparison.CurrentCultureIgnoreCase))
            {
                projectShell = shellView;
            }

            // The method stops here when the passed shell is not a project shell and no
            // ProjectShell is registered.
            if (projectShell == null)
            {
                return;
            }

            //Update the Statusbar
            Prism.Regions.IRegionManager regionMgr = Prism.Regions.RegionManager.GetRegionManager(projectShell as DependencyObject);
            if (regionMgr != null)
            {
                // Every view in every region of the chosen shell is checked. Each StatusBar found
                // gets the new settings, and its shell launchers are refreshed.
                foreach (Prism.Regions.IRegion region in regionMgr.Regions)
                {
                    foreach (object view in region.Views)
                    {
                        if (view is LormeNix.Common.UI.StatusBars.StatusBar)
                        {
                            var statusBarVm = ((LormeNix.Common.UI.StatusBars.StatusBar)view).ViewModel;
                            statusBarVm.Settings = userSettings;
                            statusBarVm.ShellLaunchers.Refresh();
                        }
                    }
                }
            }
        }

        public void ProjectWindowModeChanged(DependencyObject shell, LormeNix.Common.BusinessEntities.SystemConfiguration.ApplicationUserSettings userSettings)
        {
            LormeNix.Foundation.UI.Interfaces.IShellView shellView = shell as Foundation.UI.Interfaces.IShellView;
            if( shellView == null)
            {
                return;
            }

            // Picks the same target as ProjectShellTypeChanged: the passed shell if it is a
            // project shell of either kind, and otherwise the registered ProjectShell.
            Foundation.UI.Interfaces.IShellView projectShell = Foundation.UI.ShellManager.GetShell(LormeNix.Common.UI.ShellNames.ProjectShell);
            if (shellView.ShellName.Equals(LormeNix.Common.UI.ShellNames.ProjectShell, StringComparison.CurrentCultureIgnoreCase))
            {
                projectShell = shellView;
            }
            else if (shellView.ShellName.Equals(LormeNix.Common.UI.ShellNames.ProjectSimpleShell, StringComparison.CurrentCultureIgnoreCase))
            {
                projectShell = shellView;
            }

            if (projectShell == null)
            {
                return;
            }


            // In single-window mode, every other project shell of either kind is closed. Shells
            // are compared by ShellId, so the chosen shell stays open.
            if(userSettings.SingleProjectWindow)
            {
                foreach(Window wind in Application.Current.Windows)
                {
                    Foundation.UI.Interfaces.IShellView thisShell = wind as Foundation.UI.Interfaces.IShellView;
                    if((thisShell != null) && thisShell.ShellId != projectShell.ShellId)
                    {
                        if (thisShell.ShellName.Equals(LormeNix.Common.UI.ShellNames.ProjectShell, StringComparison.CurrentCultureIgnoreCase) ||
                            thisShell.ShellName.Equals(LormeNix.Common.UI.ShellNames.ProjectSimpleShell, StringComparison.CurrentCultureIgnoreCase))
                        {
                            thisShell.Close();
                        }
                    }
                }
            }

            //There may be some associated shells that also need updated.
            //We make the assumption that the associated shell always get the id the same way and thus get it below
            //This looks at all visible windows, looking for one that is an associated view and then the assoicated shell,
            //which matches to another shell by natural primary key.
            foreach (Window wind in Application.Current.Windows)
            {
                Foundation.UI.Interfaces.IAssociatedShellView thisShell = wind as Foundation.UI.Interfaces.IAssociatedShellView;
                // Windows are linked to the chosen shell through AssociatedShellId. Of those, only
                // quick-search windows receive the new settings.
                if((thisShell != null) && (thisShell.AssociatedShellId == projectShell.ShellId))
                {
                    LormeNix.Common.UI.FilterConfiguration.QuickSearchWindow qsWindow = thisShell as LormeNix.Common.UI.FilterConfiguration.QuickSearchWindow;
                    if(qsWindow != null )
                    {
                        qsWindow.ViewModel.UserSettings = userSettings;
                    }
                }
            }

            //Update the Statusbar
            Prism.Regions.IRegionManager regionMgr = Prism.Regions.RegionManager.GetRegionManager(projectShell as DependencyObject);
            if (regionMgr != null)
            {
                foreach (Prism.Regions.IRegion region in regionMgr.Regions)
                {
                    foreach (object view in region.Views)
                    {
                        if (view is LormeNix.Common.UI.StatusBars.StatusBar)
                        {
                            var statusBarVm = ((LormeNix.Common.UI.StatusBars.StatusBar)view).ViewModel;
                            statusBarVm.Settings = userSettings;
                            
                            // In single-window mode the status bar is initialized with the shell
                            // name that matches ProjectShellVersion. A version that is neither
                            // Simple nor Version2021 leaves it uninitialized. Multi-window mode
                            // passes null.
                            if(userSettings.SingleProjectWindow)
                            {
                                if( userSettings.ProjectShellVersion == LormeNix.Common.BusinessEntities.SystemConfiguration.ProjectShellVersion.Simple )
                                {
                                    statusBarVm.Initialize(LormeNix.Common.UI.ShellNames.ProjectSimpleShell);
                                }
                                else if(userSettings.ProjectShellVersion == LormeNix.Common.BusinessEntities.SystemConfiguration.ProjectShellVersion.Version2021)
                                {
                                    statusBarVm.Initialize(LormeNix.Common.UI.ShellNames.ProjectShell);
                                }
                            }
                            else
                            {
                                statusBarVm.Initialize(null);
                            }
                        }
                    }
                }
            }
        }

        public void SetHelpSource(DependencyObject target)
        {
            // Attaches the application's help link resource to the given element.
            Foundation.OnlineHelpClient.HelpProvider.SetHelpLink(target, Fusion.Resources.Resource.HelpSource_Link);
        }

        public void ShowMapWindow(LormeNix.Common.BusinessEntities.FilterConfiguration.QueryPacket queryPacket, LormeNix.Common.BusinessEntities.BusinessObjectMetadata businessObjectContext,
            IEnumerable<LormeNix.Common.BusinessManagers.FilterConfiguration.EntityKey> selectedEntities = null, string windowTitle = null)
        {
            // The view comes from the resolved view model rather than being resolved separately.
            var viewModel = _container.Resolve<LormeNix.Management.Common.UI.Maps.MapWindowViewModel>();
            var view = viewModel.View;

            // A null or empty title keeps the view's own title.
            if(!string.IsNullOrEmpty(windowTitle))
            {
                view.Title = windowTitle;
            }

            // The selection may be null, since that is the parameter's default. It is assigned
            // together with the query and the context before the window is shown.
            viewModel.SelectedItems = selectedEntities;
            viewModel.MapEntities = queryPacket;
            viewModel.ContextLevel = businessObjectContext;

            // Show, unlike ShowDialog, does not block, so several map windows can be open at the
            // same time.
            view.Show();
        }

        #endregion Methods
    }
}
