/*
 * Backs a notifications dialog for one user with three lists: audit notifications, work assignment
 * notifications and discussion notifications, the last two split from one fetch by
 * WorkAssignment.IsDiscussion. GetNewNotificationWrappers fetches records not already listed,
 * marks them realized through the managers, fills in display fields and appends them. It runs at
 * construction, on refresh and whenever the application-wide notification count changes. Users
 * tick ShouldDelete on rows; acknowledging or closing asks for confirmation, deletes the ticked
 * notifications, publishes a count-changed event and, unless closing, drops the rows locally.
 * Opening a row publishes an OpenEntityEvent for the object behind it.
 */
using DevExpress.Mvvm;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.Auditing;
using LormeNix.Administration.BusinessManagers.UserManagement;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessManagers.WorkAssignments;
using LormeNix.Common.SecurityLogic;
using LormeNix.Common.UI.Events;
using LormeNix.Fusion.Model;
using static LormeNix.Foundation.UI.Controls.MessageBoxEx;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.AuditTracking.Configuration;
using LormeNix.Infrastructure.BusinessEntities.AuditTracking;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI.Converters;

namespace LormeNix.Dashboard.UI.Dialogs
{
    public sealed class NotificationsViewModel : EmptyViewModel
    {
        /// <summary>
        /// Used only by RealizeAuditNotificationWrappers, to find the business object type of
        /// history records that carry no OwnerType.
        /// </summary>
        private readonly IAuditConfigurationManager _configurationManager;

        /// <summary>
        /// Used only to publish OpenEntityEvent from OpenProject.
        /// </summary>
        private readonly Prism.Events.IEventAggregator _eventAggregator;
        /// <summary>
        /// Only exposed through OwnerShellId; nothing in this class reads it otherwise.
        /// </summary>
        private readonly Guid _ownerShellId;

        /// <summary>
        /// Serves the employee lookup and every audit notification call: fetch, realize, delete and
        /// associated object id lookup.
        /// </summary>
        private readonly EmployeeManagerBC _embc;
        /// <summary>
        /// Serves every work assignment and discussion notification call: fetch, realize, delete
        /// and associated object info lookup.
        /// </summary>
        private readonly WorkAssignmentManagerBC _wambc;

        /// <summary>
        /// Keys the work assignment queries and every delete call, while audit records are queried
        /// by _employee.Id instead.
        /// </summary>
        private readonly Guid _userId;
        private readonly Employee _employee;

        /// <summary>
        /// Holds only wrappers whose HistoryRecord is not null; the rest are filtered out before
        /// adding.
        /// </summary>
        private readonly ObservableCollection<AuditNotificationWrapper> _auditNotifications;
        private readonly DelegateCommand _checkAllAuditsCommand;
        private readonly DelegateCommand _uncheckAllAuditsCommand;

        private readonly ObservableCollection<WorkAssignmentNotificationWrapper> _workAssignmentNotifications;
        private readonly DelegateCommand _checkAllAssignmentsCommand;
        private readonly DelegateCommand _uncheckAllAssignmentsCommand;

        /// <summary>
        /// Filled from the same fetch as _workAssignmentNotifications, so a WorkAssignment_Id can
        /// appear in at most one of the two lists.
        /// </summary>
        private readonly ObservableCollection<WorkAssignmentNotificationWrapper> _discussionNotifications;
        private readonly DelegateCommand _checkAllDiscussionsCommand;
        private readonly DelegateCommand _uncheckAllDiscussionsCommand;

        /// <summary>
        /// Takes the clicked row as its parameter; enabled per row by CanOpenProject.
        /// </summary>
        private readonly DelegateCommand<NotificationWrapper> _openProjectWindowCommand;
        private readonly DelegateCommand _acknowledgeSelectedNotificationsCommand;
        private readonly DelegateCommand _closeCommand;
        private readonly DelegateCommand _refreshCommand;

        /// <summary>
        /// Holds the assignment type items minus the one whose Id is WorkAssignment.TypeDiscussion,
        /// since discussions get their own tab.
        /// </summary>
        private readonly List<ApplicationSelectionListItem> _availableWorkAssignmentTypes;
        private readonly List<ApplicationSelectionListItem> _availableWorkAssignmentPriorities;
        private readonly List<ApplicationSelectionListItem> _availableWorkAssignmentStatuses;

        // need to do this because we want to select a specific tab; once we get collections created we can do this.
        // do this after auditNotifications instantiated!!!
        private int _selectedIndex;

        /// <summary>
        /// Read once at construction, so a later change to the system setting is not seen by an
        /// open dialog.
        /// </summary>
        private readonly bool _areStructureJobNumbersEnabled;

        /// <summary>
        /// True only while ProcessSelectedNotifications runs, so NotificationCountChanged skips
        /// reloading during a delete.
        /// </summary>
        private bool _processingSelectedNotifications;

        /// <summary>
        /// The order matters: _employee and the three collections must exist before
        /// GetNewNotificationWrappers runs, and tab selection reads the counts that first load
        /// produces.
        /// </summary>
        public NotificationsViewModel(Prism.Events.IEventAggregator eventAggregator, IAuditConfigurationManager configurationManager, Guid ownerShellId, Guid userId)
        {
            _eventAggregator = eventAggregator;
            _configurationManager = configurationManager;
            _ownerShellId = ownerShellId;
            _userId = userId;

            _embc = ManagerBCMapper.Instance.GetManagerBC<EmployeeManagerBC, Employee>();
            _wambc = ManagerBCMapper.Instance.GetManagerBC<WorkAssignmentManagerBC, WorkAssignment>();
            // Stays subscribed until CloseClicked closes the window; a cancelled close leaves the
            // subscription in place.
            ApplicationModel.Instance.NotificationCountChanged += NotificationCountChanged;

            // Resolved once; its Id drives every later audit fetch.
            _employee = _embc.GetEmployeeByUserId(_userId);

            // The check and uncheck commands for each tab are enabled only while that tab has
            // rows.
            _checkAllAuditsCommand = new DelegateCommand(() => SetShouldDeleteAudits(true), () => _auditNotifications.Any());
            _uncheckAllAuditsCommand = new DelegateCommand(() => SetShouldDeleteAudits(false), () => _auditNotifications.Any());

            _checkAllAssignmentsCommand = new DelegateCommand(() => SetShouldDeleteAssignments(true), () => _workAssignmentNotifications.Any());
            _uncheckAllAssignmentsCommand = new DelegateCommand(() => SetShouldDeleteAssignments(false), () => _workAssignmentNotifications.Any());

            _checkAllDiscussionsCommand = new DelegateCommand(() => SetShouldDeleteDiscussions(true), () => _discussionNotifications.Any());
            _uncheckAllDiscussionsCommand = new DelegateCommand(() => SetShouldDeleteDiscussions(false), () => _discussionNotifications.Any());

            _openProjectWindowCommand = new DelegateCommand<NotificationWrapper>(OpenProject, CanOpenProject);
            _acknowledgeSelectedNotificationsCommand = new DelegateCommand(AcknowledgeSelectedNotifications, CanAcknowledgeSelectedNotifications);
            _closeCommand = new DelegateCommand(CloseClicked);
            _refreshCommand = new DelegateCommand(RefreshNotifications);

            _areStructureJobNumbersEnabled = ApplicationModel.SystemSetting.EnableEngineeringJobFile;

            _processingSelectedNotifications = false;

            // Both arguments are passed through as given; the discussion type is filtered out
            // afterwards.
            _availableWorkAssignmentTypes = new List<ApplicationSelectionListItem>(
                ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.AssignmentType, true)
                    .Where(asli => asli.Id != WorkAssignment.TypeDiscussion));

            _availableWorkAssignmentPriorities = new List<ApplicationSelectionListItem>(
                ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.AssignmentPriority, true));

            _availableWorkAssignmentStatuses = new List<ApplicationSelectionListItem>(
                ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.AssignmentStatus, true));

            _auditNotifications = new ObservableCollection<AuditNotificationWrapper>();
            _workAssignmentNotifications = new ObservableCollection<WorkAssignmentNotificationWrapper>();
            _discussionNotifications = new ObservableCollection<WorkAssignmentNotificationWrapper>();

            // The collections are empty here, so every fetched record counts as new and is
            // realized.
            GetNewNotificationWrappers();

            // select the appropriate tab
            if (_auditNotifications.Any())
            {
                // Tab indexes are 0 for audits, 1 for assignments and 2 for discussions; the first
                // non-empty tab wins. Example: no audits, no assignments and 3 discussions select
                // tab 2.
                SelectedIndex = 0;
            }
            else if (_workAssignmentNotifications.Any())
            {
                SelectedIndex = 1;
            }
            else if (_discussionNotifications.Any())
            {
                SelectedIndex = 2;
            }
            else
            {
                // With all three lists empty the audit tab is shown.
                SelectedIndex = 0;
            }
        }

        public Guid OwnerShellId => _ownerShellId;

        public IEnumerable<AuditNotificationWrapper> AuditNotifications => _auditNotifications;
        public ICommand CheckAllAuditsCommand => _checkAllAuditsCommand;
        public ICommand UncheckAllAuditsCommand => _uncheckAllAuditsCommand;

        public IEnumerable<WorkAssignmentNotificationWrapper> WorkAssignmentNotifications => _workAssignmentNotifications;
        public ICommand CheckAllAssignmentsCommand => _checkAllAssignmentsCommand;
        public ICommand UncheckAllAssignmentsCommand => _uncheckAllAssignmentsCommand;

        public IEnumerable<WorkAssignmentNotificationWrapper> DiscussionNotifications => _discussionNotifications;
        public ICommand CheckAllDiscussionsCommand => _checkAllDiscussionsCommand;
        public ICommand UncheckAllDiscussionsCommand => _uncheckAllDiscussionsCommand;

        public ICommand RefreshCommand => _refreshCommand;

        public ICommand CloseCommand => _closeCommand;
        public ICommand AcknowledgeSelectedNotificationsCommand => _acknowledgeSelectedNotificationsCommand;
        public ICommand OpenProjectWindowCommand => _openProjectWindowCommand;

        /// <summary>
        /// The count is the single format argument; these headers only update when
        /// UpdateUIProperties raises their change notifications.
        /// </summary>
        public string AuditTabHeader => string.Format(LormeNix.Dashboard.UI.Properties.Resources.Notifications_AuditTabHeader, _auditNotifications.Count);
        public string AssignmentTabHeader => string.Format(LormeNix.Dashboard.UI.Properties.Resources.Notifications_AssignmentTabHeader, _workAssignmentNotifications.Count);
        public string DiscussionTabHeader => string.Format(LormeNix.Dashboard.UI.Properties.Resources.Notifications_DiscussionTabHeader, _discussionNotifications.Count);

        public IEnumerable<ApplicationSelectionListItem> AvailableWorkAssignmentTypes => _availableWorkAssignmentTypes;
        public IEnumerable<ApplicationSelectionListItem> AvailableWorkAssignmentPriorities => _availableWorkAssignmentPriorities;
        public IEnumerable<ApplicationSelectionListItem> AvailableWorkAssignmentStatuses => _availableWorkAssignmentStatuses;

        /// <summary>
        /// Bound to the selected tab; set once in the constructor and afterwards by the view.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set { Set(ref _selectedIndex, value); }
        }

        public bool AreStructureJobNumbersEnabled => _areStructureJobNumbersEnabled;

        // manage the counts on tabs when notifications are updated
        private void NotificationCountChanged(object sender, EventArgs e)
        {
            // exit if we're processing selected notifications -- 
            if (_processingSelectedNotifications)
            {
                return;
            }

            // A reload only appends records not already listed; it never removes rows, so rows
            // acknowledged elsewhere stay until this dialog deletes or closes.
            RefreshNotifications();
        }

        /// <summary>
        /// Enables acknowledge when at least one row in any tab is ticked; the view learns of
        /// changes when UpdateUIProperties raises CanExecuteChanged.
        /// </summary>
        private bool CanAcknowledgeSelectedNotifications()
        {
            return _auditNotifications.Any(x => x.ShouldDelete) ||
                   _workAssignmentNotifications.Any(x => x.ShouldDelete) ||
                   _discussionNotifications.Any(x => x.ShouldDelete);
        }

        private void AcknowledgeSelectedNotifications()
        {
            ProcessSelectedNotifications(false);
        }

        /// <summary>
        /// Returns the dialog result, or ResultValue.None when nothing is ticked and no dialog is
        /// shown, which CloseClicked treats as permission to close. Example: 2 audits and 1
        /// discussion ticked give a count of 3 in the message; when closing, No closes without
        /// deleting and Cancel keeps the window open.
        /// </summary>
        private ResultValue ProcessSelectedNotifications(bool isClosingWindow)
        {
            _processingSelectedNotifications = true;

            var result = ResultValue.None;

            // These are deferred queries over the live collections; each is enumerated again for
            // counting, deleting and removing rows.
            var audits = _auditNotifications.Where(x => x.ShouldDelete);
            var assignments = _workAssignmentNotifications.Where(x => x.ShouldDelete);
            var discussions = _discussionNotifications.Where(x => x.ShouldDelete);

            var totalSelectedCount = audits.Count() + assignments.Count() + discussions.Count();

            if (totalSelectedCount > 0)
            {
                if (isClosingWindow)
                {
                    result = MessageBoxEx.ShowQuestionMessage(
                        string.Format(LormeNix.Dashboard.UI.Properties.Resources.Notifications_AcknowledgeNotificationsBeforeClosing, totalSelectedCount),
                        MessageBoxExButton.YesNoCancel);
                }
                else
                {
                    result = MessageBoxEx.ShowQuestionMessage(
                        string.Format(LormeNix.Dashboard.UI.Properties.Resources.Notifications_AcknowledgeNotifications, totalSelectedCount),
                        MessageBoxExButton.YesNo);
                }
            }

            // Only Yes deletes; No and Cancel leave every row and its tick as it was.
            if (result == ResultValue.Yes && totalSelectedCount > 0)
            {
                // delete em
                _embc.DeleteManyAuditNotifications(
                    audits.Select(x => x.AuditNotification).Select(x => x.AuditHistoryRecordsId),
                    _userId);

                // Assignment rows are passed false as the last argument and discussion rows true,
                // matching the tab split made in GetNewNotificationWrappers.
                _wambc.DeleteManyWorkAssignmentNotifications(
                    assignments.Select(x => x.WorkAssignmentNotification).Select(x => x.WorkAssignment_Id),
                    _userId,
                    false);

                _wambc.DeleteManyWorkAssignmentNotifications(
                    discussions.Select(x => x.WorkAssignmentNotification).Select(x => x.WorkAssignment_Id),
                    _userId,
                    true);

                // this should notify any other windows we have open, we will still need to
                // update our own UI items
                ApplicationModel.Instance.PublishNotificationCountChangedEvent();

                // When closing, the lists are left untouched because the window is about to go
                // away.
                if (!isClosingWindow)
                {
                    // remove items from the list
                    foreach (var item in audits.ToList())
                    {
                        _auditNotifications.Remove(item);
                    }

                    foreach (var item in assignments.ToList())
                    {
                        _workAssignmentNotifications.Remove(item);
                    }

                    foreach (var item in discussions.ToList())
                    {
                        _discussionNotifications.Remove(item);
                    }

                    // update UI
                    UpdateUIProperties();
                }
            }

            // Cleared so that later count changes from elsewhere reload the lists again.
            _processingSelectedNotifications = false;
            return result;
        }

        /// <summary>
        /// Raises change notifications for each list and its count header, then rechecks whether
        /// acknowledge is enabled; call it after any change to the collections.
        /// </summary>
        private void UpdateUIProperties()
        {
            OnPropertyChanged(() => AuditNotifications);
            OnPropertyChanged(() => AuditTabHeader);

            OnPropertyChanged(() => WorkAssignmentNotifications);
            OnPropertyChanged(() => AssignmentTabHeader);

            OnPropertyChanged(() => DiscussionNotifications);
            OnPropertyChanged(() => DiscussionTabHeader);

            _acknowledgeSelectedNotificationsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Closes on Yes, No or None (nothing ticked), but not on Cancel, and unsubscribes first so
        /// a closed dialog no longer reloads on count changes.
        /// </summary>
        private void CloseClicked()
        {
            if (ProcessSelectedNotifications(true) != ResultValue.Cancel)
            {
                // unsubscribe from event
                ApplicationModel.Instance.NotificationCountChanged -= NotificationCountChanged;

                OnRequestClose();
            }
        }

        private void RefreshNotifications()
        {
            // Shares the same append-only reload used at construction and by
            // NotificationCountChanged.
            GetNewNotificationWrappers();
        }

        /// <summary>
        /// Audit rows need both an associated id and a type; assignment and discussion rows need an
        /// id and an associated type other than None. Any other argument, including null, gives
        /// false.
        /// </summary>
        private bool CanOpenProject(NotificationWrapper notificationWrapper)
        {
            var retVal = false;

            if (notificationWrapper is AuditNotificationWrapper audit)
            {
                retVal = audit.AssociatedObjectId.HasValue && audit.AssociatedObjectType.HasValue;
            }
            else if (notificationWrapper is WorkAssignmentNotificationWrapper assignment)
            {
                retVal = assignment.AssociatedObjectId.HasValue && assignment.WorkAssignmentNotification.WorkAssignment.AssociatedObjectType != WorkAssignmentAssociatedObjectType.None;
            }

            return retVal;
        }

        /// <summary>
        /// Repeats the CanOpenProject checks and publishes only when an associated id was found;
        /// the event carries the id with its database id, the type name as text and Guid.Empty.
        /// </summary>
        private void OpenProject(NotificationWrapper notificationWrapper)
        {
            Guid? associatedObjectId = null;
            long databaseId = 0;
            string associatedObjectTypeString = "";

            if (notificationWrapper is AuditNotificationWrapper audit)
            {
                if (audit.AssociatedObjectId.HasValue && audit.AssociatedObjectType.HasValue)
                {
                    associatedObjectId = audit.AssociatedObjectId.Value;
                    databaseId = audit.AuditNotification.HistoryRecord.ChangedEntityDbId;
                    associatedObjectTypeString = audit.AssociatedObjectType.Value.ToString();
                }
            }
            else if (notificationWrapper is WorkAssignmentNotificationWrapper assignment)
            {
                var type = assignment.WorkAssignmentNotification.WorkAssignment.AssociatedObjectType;

                if (type != WorkAssignmentAssociatedObjectType.None)
                {
                    associatedObjectId = assignment.AssociatedObjectId;
                    // For assignments the database id comes from the work assignment itself, while
                    // for audits it comes from the history record's ChangedEntityDbId.
                    databaseId = assignment.WorkAssignmentNotification.WorkAssignment.AssociatedObjectDbId.Value;
                    associatedObjectTypeString = type.ToString();
                }
            }

            if (associatedObjectId.HasValue)
            {
                _eventAggregator.GetEvent<OpenEntityEvent>().Publish(new OpenEntityEventArgs(
                    new KeyValuePair<Guid, long>(associatedObjectId.Value, databaseId), associatedObjectTypeString, Guid.Empty));
            }
        }

        /// <summary>
        /// Each of the three Set methods ticks or unticks every row of one tab; none of them raises
        /// CanExecuteChanged for acknowledge.
        /// </summary>
        private void SetShouldDeleteAudits(bool value)
        {
            foreach (var audit in _auditNotifications)
            {
                audit.ShouldDelete = value;
            }
        }

        private void SetShouldDeleteAssignments(bool value)
        {
            foreach (var assign in _workAssignmentNotifications)
            {
                assign.ShouldDelete = value;
            }
        }

        private void SetShouldDeleteDiscussions(bool value)
        {
            foreach (var discuss in _discussionNotifications)
            {
                discuss.ShouldDelete = value;
            }
        }

        /// <summary>
        /// Skips records whose AuditHistoryRecordsId or WorkAssignment_Id is already listed. A work
        /// assignment is checked against both the assignment and discussion lists, since either may
        /// hold it. All new records are realized through the managers, even audits without a
        /// HistoryRecord that are never shown. Display fields are filled in before the rows are
        /// added, so bound rows appear complete.
        /// </summary>
        private void GetNewNotificationWrappers()
        {
            // audited notifications that arent in our list
            var auditWrappers = _embc.GetUserAuditHistoryRecordsByEmployeesId(_employee.Id)
                                .Where(a => _auditNotifications.Any(x => x.AuditNotification.AuditHistoryRecordsId == a.AuditHistoryRecordsId) == false)
                                .Select(x => new AuditNotificationWrapper(x))
                                .ToList();

            // workassignment notifications for the currently logged in user that arent in our list
            var assignmentWrappers = _wambc.GetWorkAssignmentNotificationsByUsersId(_userId)
                                           .Where(w => _workAssignmentNotifications.Any(x => x.WorkAssignmentNotification.WorkAssignment_Id == w.WorkAssignment_Id) == false
                                                    && _discussionNotifications.Any(x => x.WorkAssignmentNotification.WorkAssignment_Id == w.WorkAssignment_Id) == false)
                                           .Select(x => new WorkAssignmentNotificationWrapper(x))
                                           .ToList();

            // realize our notification = sends updates to table with realized dates
            _embc.RealizeAuditNotifications(auditWrappers.Select(x => x.AuditNotification));
            // Both realize calls receive the full new batches before any filtering for display.
            _wambc.RealizeWorkAssignmentNotifications(assignmentWrappers.Select(x => x.WorkAssignmentNotification));

            // Fills in display values and associated object ids on the new wrappers before they
            // are added.
            RealizeAuditNotificationWrappers(auditWrappers);
            RealizeWorkAssignmentNotificationWrappers(assignmentWrappers);

            // add new notifications to observables
            _auditNotifications.AddRange(auditWrappers.Where(a => a.AuditNotification.HistoryRecord != null)); // weed out val recs

            // Each new wrapper lands in exactly one of the two lists, according to IsDiscussion.
            _workAssignmentNotifications.AddRange(assignmentWrappers.Where(w => !w.WorkAssignmentNotification.WorkAssignment.IsDiscussion));
            _discussionNotifications.AddRange(assignmentWrappers.Where(w => w.WorkAssignmentNotification.WorkAssignment.IsDiscussion));

            // update UI items
            UpdateUIProperties();
        }

        /// <summary>
        /// Fetches the audit configurations once per batch. A wrapper without a HistoryRecord gets
        /// empty texts and null id and type. Otherwise old and new values are formatted, the owner
        /// type is resolved, and the associated id is looked up only when a type was found, so an
        /// unknown type leaves the row not openable.
        /// </summary>
        private void RealizeAuditNotificationWrappers(IEnumerable<AuditNotificationWrapper> auditWrappers)
        {
            var auditConfigurations = _configurationManager.GetConfigurations();
            foreach (var wrapper in auditWrappers)
            {
                if (wrapper.AuditNotification.HistoryRecord == null)
                {
                    wrapper.AuditHistoryOldValue = string.Empty;
                    wrapper.AuditHistoryNewValue = string.Empty;
                    wrapper.AssociatedObjectId = null;
                    wrapper.AssociatedObjectType = null;
                    continue;
                }

                wrapper.AuditHistoryOldValue = AuditHistoryValueConverter.FormatAuditValue(wrapper.AuditNotification.HistoryRecord.OldValue);
                wrapper.AuditHistoryNewValue = AuditHistoryValueConverter.FormatAuditValue(wrapper.AuditNotification.HistoryRecord.NewValue);

                wrapper.AssociatedObjectType = GetHistoryRecordOwnerType(wrapper.AuditNotification.HistoryRecord, auditConfigurations);
                wrapper.AssociatedObjectId = wrapper.AssociatedObjectType.HasValue
                                                                    ? _embc.GetAuditNotificationAssociatedObjectIdByDatabaseId(
                                                                                        wrapper.AuditNotification.HistoryRecord.ChangedEntityDbId,
                                                                                        wrapper.AssociatedObjectType.Value)
                                                                    : default(Guid?);
            }
        }

        /// <summary>
        /// Records with an OwnerType have it converted through int to the pricing owner type and
        /// then mapped. Otherwise the type comes from the audit configuration whose Id matches the
        /// record's AuditTrackingConfigurationId. With no match the result is null.
        /// </summary>
        private BusinessObjectType? GetHistoryRecordOwnerType(HistoryRecord historyRecord, IEnumerable<AuditConfigurationInfo> auditConfigurations)
        {
            BusinessObjectType? retVal = null;

            // event-based records will store the pricing owner type
            if (historyRecord.OwnerType.HasValue)
            {
                retVal = BusinessObjectIdMapper.ToBusinessObjectType((ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.PricingOwnerType)(int)historyRecord.OwnerType.Value);
            }
            else
            {
                // otherwise we need to look up the type from the audit configuration referenced by the history record
                var configInfo = auditConfigurations.FirstOrDefault(aci => aci.Configuration.Id == historyRecord.AuditTrackingConfigurationId);

                if (configInfo != null)
                {
                    retVal = BusinessObjectIdMapper.ToBusinessObjectType(configInfo.Configuration.BusinessObjectId);
                }
            }

            return retVal;
        }

        /// <summary>
        /// A wrapper whose associated type is None, or whose database id is missing, gets a null id
        /// and empty reference texts. Otherwise one lookup returns a tuple: Item1 is the id and
        /// Item2 the reference text. Item3 is read as a JobNumberType, and Item4 and Item5 fill the
        /// job fields.
        /// </summary>
        private void RealizeWorkAssignmentNotificationWrappers(IEnumerable<WorkAssignmentNotificationWrapper> workAssignmentWrappers)
        {
            foreach (var wrapper in workAssignmentWrappers)
            {
                var type = wrapper.WorkAssignmentNotification.WorkAssignment.AssociatedObjectType;

                if (type == WorkAssignmentAssociatedObjectType.None || wrapper.WorkAssignmentNotification.WorkAssignment.AssociatedObjectDbId == null)
                {
                    wrapper.AssociatedObjectId = null;
                    wrapper.AssociatedObjectReference = string.Empty;

                    wrapper.AssociatedOTReference = string.Empty;
                    wrapper.AssociatedStructureJobNumber = string.Empty;

                    continue;
                }

                var associatedObjectInfo = _wambc.GetWorkAssignmentAssociatedObjectIdAndReferenceInfoByDatabaseId(
                                                            wrapper.WorkAssignmentNotification.WorkAssignment.AssociatedObjectDbId.Value, type);

                wrapper.AssociatedObjectId = associatedObjectInfo.Item1;
                // Example: a type text T and an Item2 of R give the reference "T R".
                wrapper.AssociatedObjectReference = $"{WorkAssignment.ConvertAssociatedObjectTypeToString(type)} {associatedObjectInfo.Item2}";
                // Types other than the three cases here leave AssociatedOTReference and
                // AssociatedStructureJobNumber unset in this method.
                switch (type)
                {
                    case WorkAssignmentAssociatedObjectType.OrderByCalendar:
                        // nothing else to set
                        wrapper.AssociatedOTReference = string.Empty;
                        wrapper.AssociatedStructureJobNumber = string.Empty;
                        break;
                    case WorkAssignmentAssociatedObjectType.OrderByTruss:
                        // order by truss
                        wrapper.AssociatedOTReference = associatedObjectInfo.Item2;
                        wrapper.AssociatedStructureJobNumber = string.Empty;
                        break;
                    case WorkAssignmentAssociatedObjectType.Job:
                        // engineering = structure job number will be checked for validitiy by source
                        if (EnumHelper.IsValid((JobNumberType)associatedObjectInfo.Item3, true) && (JobNumberType)associatedObjectInfo.Item3 != JobNumberType.None)
                        {
                            wrapper.AssociatedOTReference = associatedObjectInfo.Item5;
                            wrapper.AssociatedStructureJobNumber = associatedObjectInfo.Item4;
                        }
                        else
                        {
                            // legacy
                            wrapper.AssociatedOTReference = associatedObjectInfo.Item5;
                            wrapper.AssociatedStructureJobNumber = string.Empty;
                        }

                        break;
                }
            }
        }
    }
}
