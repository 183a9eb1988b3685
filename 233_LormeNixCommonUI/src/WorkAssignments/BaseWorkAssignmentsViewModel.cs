using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessLogic.WorkAssignments;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessManagers.WorkAssignments;
using LormeNix.Common.Resources;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.SoftLocking.Entity;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace LormeNix.Common.UI.WorkAssignments
{
    /// <summary>
    /// Base for work assignment dialogs. Keeps a soft lock on the shown assignment, keyed by this
    /// shell's own id, and keeps the user pick lists containing anyone referenced by it.
    /// </summary>
    public abstract class BaseWorkAssignmentsViewModel : DeletableBaseViewModel
    {
        #region Class Members
        /// <summary>Unique identifier for this shell used for soft locking</summary>
        private readonly Guid _shellId = Guid.NewGuid();
        /// <summary>Window initialization arguments.</summary>
        protected WorkAssignmentViewModelInitializeArguments _initializeArguments;
        /// <summary>Soft lock on the entity.</summary>
        protected EntityLock _entityLock;
        /// <summary>Event aggregator for this view. This can be used to publish events to the rest of the system.</summary>
        private readonly IEventAggregator _eventAggregator;
        /// <summary>Service used to manage all the common dialog windows in the application.</summary>
        private readonly ICommonDialogService _commonDialogService;
        /// <summary> List of all available work assignment type items </summary>
        private readonly List<ApplicationSelectionListItem> _availableTypes;
        /// <summary> List of all available work assignment priority items </summary>
        private readonly List<ApplicationSelectionListItem> _availablePriorities;
        /// <summary> List of all available work assignment status items </summary>
        private readonly List<ApplicationSelectionListItem> _availableStatuses;
        /// <summary>Command for the open link button </summary>
        private readonly DelegateCommand _openLinkCommand;
        /// <summary>Command used to handle the closing event for a view.</summary>
        private readonly DelegateCommand<CancelEventArgs> _closingCommand;
        /// <summary> List of available users to assign to work assignments </summary>
        private readonly List<UserDetail> _availableUsers;
        /// <summary> List of users who are active to assign to work assignments </summary>
        private readonly List<UserDetail> _activeUsers;
        /// <summary> Work assignment associated with this view model </summary>
        private WorkAssignment _workAssignment;
        #endregion

        #region Abstract Properties
        public abstract string WindowTitle { get; }
        #endregion

        #region Constructors
        public BaseWorkAssignmentsViewModel(SavableViewModelDependencies dependencies, IEventAggregator eventAggregator, ICommonDialogService commonDialogService, 
            WorkAssignmentViewModelInitializeArguments initializeArguments, bool includeBlankUser) : base(dependencies)
        {
            _eventAggregator = eventAggregator;
            _commonDialogService = commonDialogService;
            _initializeArguments = initializeArguments;

            // Inserts default "Blank Space" element into collection of users if parameter is set
            _availableUsers = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<List<UserDetail>, UserDetailBC>(
                UserDetailBC.CustomFunction.GetUserDetailListForUsersInFacility, initializeArguments.FacilityId).ToList();

            // The blank user has Guid.Empty as its id. Save and notify code treats Guid.Empty the
            // same as no assignee.
            if (includeBlankUser)
            {
                _availableUsers.Insert(0, new UserDetail(Guid.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, true));
            }

            // Sorting after the insert moves the blank entry to wherever an empty last name sorts,
            // rather than keeping it first.
            _availableUsers = _availableUsers.OrderBy(u => u.LastName).ToList();
            // The active list is a separate copy, so users added to one list later must be added
            // to the other explicitly.
            _activeUsers = _availableUsers.Where(x => x.IsActive).ToList();

            // Get the ASLIs for the available types (filters out the discussion types since they are reserved for use with discussions)
            _availableTypes = new List<ApplicationSelectionListItem>(
                ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.AssignmentType, true).Where(
                asli => asli.Id != WorkAssignment.TypeDiscussion));

            // Get the ASLIs for the available priorities
            _availablePriorities = new List<ApplicationSelectionListItem>(
                ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.AssignmentPriority, true));

            // Get the ASLIs for the available statuses
            _availableStatuses = new List<ApplicationSelectionListItem>(
                ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(ApplicationSelectionListCategoryType.AssignmentStatus, true));

            _openLinkCommand = new DelegateCommand(OpenLink);
            _closingCommand = new DelegateCommand<CancelEventArgs>(Closing);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// The shell Id of the window which spawned this view.
        /// </summary>
        public Guid OwnerShellId
        {
            get { return _initializeArguments.OwnerShellId; }
        }
        /// <summary>
        /// The common dialog service which is used to access the various common dialogs in the program.
        /// </summary>
        public ICommonDialogService CommonDialogService
        {
            get { return _commonDialogService; }
        }
        /// <summary>
        /// The work assignment associated with this shell.
        /// </summary>
        public WorkAssignment WorkAssignment
        {
            get { return _workAssignment; }
            set
            {
                if (_workAssignment != value)
                {
                    _workAssignment = value;

                    // Don't bother to check anything if the Work Assignment hasn't actually been changed.
                    if (null == _entityLock || _workAssignment == null || _entityLock.LockedEntityId != _workAssignment.Id)
                    {
                        Unlock();
                        if (_workAssignment != null)
                        {
                            // Setting through the property also attaches the LockResult handler on
                            // the first lock.
                            EntityLock = LockHelper.LockEntity(_workAssignment.Id, _shellId.ToString());
                        }
                    }

                    if (_workAssignment != null)
                    {
                        // Make sure that if someone was previously assigned to this work assignment and they are no longer in the list of available users then we
                        // forcibly add them.  This does cause a problem where the person will not be removed if the person becomes inactive.
                        if (WorkAssignment.AssignedToId.HasValue &&
                            WorkAssignment.AssignedToId != Guid.Empty)
                        {
                            var user = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<UserDetail, UserDetailBC>(
                                UserDetailBC.CustomFunction.GetUserDetailForUser, WorkAssignment.AssignedToId);
                            AddUserToAvailableList(user);
                            AddUserToActiveUserList(user);
                        }
                        if (WorkAssignment.AssignedFromId.HasValue &&
                            WorkAssignment.AssignedFromId != Guid.Empty)
                        {
                            var user = TransactionManager.DefaultInstance.ExecuteMethodInNonEntityBC<UserDetail, UserDetailBC>(
                                UserDetailBC.CustomFunction.GetUserDetailForUser, WorkAssignment.AssignedFromId);
                            AddUserToAvailableList(user);
                            AddUserToActiveUserList(user);
                        }
                    }

                    OnPropertyChanged(() => WorkAssignment);
                    // Delete availability depends on the current assignment, so it is re-queried.
                    _deleteCommand.RaiseCanExecuteChanged();
                }
            }
        }
        /// <summary>
        /// The entity lock for the model.
        /// </summary>
        public EntityLock EntityLock
        {
            get { return _entityLock; }
            private set
            {
                EntityLock origEntityLock = _entityLock;
                _entityLock = value;
                // The handler is attached only on a null-to-lock transition. Every other change,
                // including clearing, notifies subclasses directly instead.
                if ((origEntityLock == null) && (_entityLock != null))
                {
                    ((Notifiable)_entityLock).PropertyChanged += OnEntityLockPropertyChanged;
                }
                else
                {
                    // This also runs when the lock is set to null during Unlock, so
                    // EntityLockChanged implementations must handle a null lock.
                    EntityLockChanged();
                }

                // Titles show lock information, so they are refreshed on every lock change.
                OnPropertyChanged(() => WindowTitle);
                OnPropertyChanged("EntityLock");
            }
        }
        /// <summary>
        /// The list of available users that can have a work assignment associated to them.
        /// </summary>
        public IEnumerable<UserDetail> AvailableUsers
        {
            get
            {
                return _availableUsers;
            }
        }
        /// <summary>
        /// The list of active users that can have a work assignment associated to them.
        /// </summary>
        public IEnumerable<UserDetail> ActiveUsers
        {
            get { return _activeUsers; }
        }
        /// <summary>
        /// The list of available types the work assignment can be created under.
        /// </summary>
        public IEnumerable<ApplicationSelectionListItem> AvailableTypes
        {
            get { return _availableTypes; }
        }
        /// <summary>
        /// The list of available priorities the work assignment can be created under.
        /// </summary>
        public IEnumerable<ApplicationSelectionListItem> AvailablePriorities
        {
            get { return _availablePriorities; }
        }
        /// <summary>
        /// The list of available statuses the work assignment can be created under.
        /// </summary>
        public IEnumerable<ApplicationSelectionListItem> AvailableStatuses
        {
            get { return _availableStatuses; }
        }
        /// <summary>
        /// The command used to open a link to the associated object.
        /// </summary>
        public ICommand OpenLinkCommand
        {
            get { return _openLinkCommand; }
        }
        /// <summary>
        /// Command triggered when the view is closing.
        /// </summary>
        public ICommand ClosingCommand
        {
            get { return _closingCommand; }
        }
        /// <summary>
        /// Returns whether or not the work assignment associated object is already archived (Archived Submittal, Archived Bolt project, etc.)
        /// </summary>
        public bool IsAssociatedObjectArchived
        {
            get { return _initializeArguments.IsAssociatedObjectArchived; }
        }
        #endregion

        #region Class Functions
        /// <summary>
        /// Adds a user to the list of available users if they aren't currently in it.
        /// </summary>
        /// <param name="user">The user to add to the available user list.</param>
        protected void AddUserToAvailableList(UserDetail user)
        {
            // Duplicates are detected by UserId, not by reference, because user lookups return new
            // instances.
            if (user != null && !_availableUsers.Any(x => x.UserId == user.UserId))
            {
                _availableUsers.Add(user);
            }
        }
        /// <summary>
        /// Adds a user to the list of active users if they aren't currently in it.
        /// </summary>
        /// <param name="user">The user to add to the active user list.</param>
        protected void AddUserToActiveUserList(UserDetail user)
        {
            if (user != null && !_activeUsers.Any(x => x.UserId == user.UserId))
            {
                _activeUsers.Add(user);
            }
        }
        /// <summary>
        /// Whether the user who opened the dialog holds the work assignments permission; without it
        /// the assignments are shown but neither saved nor deleted.
        /// </summary>
        public bool HasAssignmentsPermission
        {
            get { return _initializeArguments.HasAssignmentsPermission; }
        }
        public override bool Save(out ResultInfo resultInfo)
        {
            if (!HasAssignmentsPermission)
            {
                resultInfo = ResultInfo.ValidResult;
                LormeNix.Foundation.UI.Controls.MessageBoxEx.ShowInformationMessage(string.Format(LormeNix.Infrastructure.Resources.Resource.SecurityException_UpdateEntity, typeof(WorkAssignment).Name));
                return false;
            }

            return base.Save(out resultInfo);
        }
        protected override bool CanDelete()
        {
            return HasAssignmentsPermission && base.CanDelete();
        }
        /// <see cref="SavableViewModel.GetModel()"/>
		protected override object GetModel()
		{
			return _workAssignment;
		}
        /// <see cref="ViewModel.PostSave"/>
		protected override void PostSave(ResultInfo resultInfo)
		{
            // Send out notification to the assignee notifying them that they've been assigned work.
            if (!resultInfo.HasError &&
                _workAssignment?.DatabaseId != null)
            {
                List<Guid> usersIdsToNotify = new List<Guid>();
                var workAssignmentManagerBC = (WorkAssignmentManagerBC)ManagerBCMapper.Instance.GetManagerBC<WorkAssignmentManagerBC, WorkAssignment>();
                // Only the assignee is notified. Null and Guid.Empty both mean nobody is assigned.
                if (_workAssignment.AssignedToId != null &&
                    _workAssignment.AssignedToId != Guid.Empty)
                {
                    usersIdsToNotify.Add(_workAssignment.AssignedToId.Value);
                }

                // Update the notification table for this work assignment
                if (usersIdsToNotify.Any())
                {
                    // Rows are inserted before messages are sent, so a recipient reacting to the
                    // message can already find its notification.
                    workAssignmentManagerBC.InsertWorkAssignmentNotifications(_workAssignment.DatabaseId.Value, usersIdsToNotify);

                    // Send notification to all the users that have received a new work assignment notification
                    foreach (var userId in usersIdsToNotify)
                    {
                        var wan = new WorkAssignmentNotification(userId, _workAssignment.DatabaseId.Value) { WorkAssignment = _workAssignment };
                        LogonAPI.Instance.SendMessage(wan, userId);
                    }
                }
			}
		    // The base is called last, after notifications, whether or not the save failed.
		    base.PostSave(resultInfo);
		}
        /// <summary>
        /// Handles the view closing; keeps the view open if the user chooses not to discard the changes.
        /// </summary>
        protected virtual void Closing(CancelEventArgs e)
        {
            // CancelChanges returning true means the user chose to keep editing. The lock is
            // released only when the window really closes.
            if (CancelChanges())
            {
                // Cancel the window closing
                e.Cancel = true;
            }
            else
            {
                Unlock();
            }
        }
        /// <see cref="ViewModel.OnRequestClose"/>
        protected override void OnRequestClose(RequestCloseEventArgs e)
        {
            // Unlock if the dialog is closing
            Unlock();

            // Continue normal operation
            base.OnRequestClose(e);
        }

        /// <summary>
        /// Triggers when the entity lock property ahs changed
        /// </summary>
        protected abstract void EntityLockChanged();
        private void OnEntityLockPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "LockResult")
            {
                EntityLockChanged();
            }
        }
        /// <summary>
        /// The handler is detached before unlocking, so lock result changes raised during release
        /// do not reach EntityLockChanged.
        /// </summary>
        private void Unlock()
        {
            if (_entityLock != null)
            {
                ((Notifiable)_entityLock).PropertyChanged -= OnEntityLockPropertyChanged;
                LockHelper.UnlockEntity(_entityLock);
                EntityLock = null;
            }
        }
        /// <summary>
        /// Opens a link to the associated object for this work assignment.  
        /// </summary>
        protected void OpenLink()
        {
            // Requires an associated object id. Item1 of the result is used as the module key of
            // the entity to open.
            var objectInfo = TransactionManager.DefaultInstance.ExecuteCustomFunction
                <Tuple<Guid, string , byte, string, string, bool>, WorkAssignment>(WorkAssignmentBC.CustomFunction.GetAssociatedObjectIdAndReferenceInfoByDatabaseId,
                new object[] {_workAssignment.AssociatedObjectDbId, _workAssignment.AssociatedObjectType });
            _eventAggregator.GetEvent<OpenEntityEvent>().Publish(new OpenEntityEventArgs(
                new KeyValuePair<Guid, long>(objectInfo.Item1, _workAssignment.AssociatedObjectDbId.Value),
                _workAssignment.AssociatedObjectType.ToString(), Guid.Empty, default(bool?), false));
        }
        #endregion
    }
}
