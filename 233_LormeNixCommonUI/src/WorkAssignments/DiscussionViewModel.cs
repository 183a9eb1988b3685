using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Common.BusinessLogic.WorkAssignments;
using LormeNix.Common.BusinessManagers.WorkAssignments;
using LormeNix.Common.Resources;
using LormeNix.Common.UI.Events;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Threading;
using System.Windows.Input;

namespace LormeNix.Common.UI.WorkAssignments
{
    /// <summary>
    /// Dialog for a record's discussion thread. It always edits a fresh unsaved entry, and the
    /// thread shows previously saved entries.
    /// </summary>
    public class DiscussionViewModel : BaseWorkAssignmentsViewModel
    {
        #region Class Members
        /// <summary> Collection of work assignment discussion threads </summary>
        private ObservableCollection<WorkAssignment> _discussionThreadItems;
        /// <summary>Command used to search/register a user to be a new assignee </summary>
        private readonly DelegateCommand _searchAssignedToUsersCommand;
        /// <summary>Command for the Cancel button </summary>
        private readonly DelegateCommand _cancelCommand;
        /// <summary>Command for the open link button and close </summary>
        private readonly DelegateCommand _openLinkAndCloseDialogCommand;
        #endregion
        
        #region Constructors
        public DiscussionViewModel(SavableViewModelDependencies dependencies, IEventAggregator eventAggregator, ICommonDialogService commonDialogService, 
            WorkAssignmentViewModelInitializeArguments initializeArguments) : base(dependencies, eventAggregator, commonDialogService, initializeArguments, true)
        {
            // The entry is created before the thread is loaded, and the commands are created
            // afterwards. Setting WorkAssignment here already acquires a lock.
            CreateNewAssignment();
            RefreshDiscussionThread();
            _searchAssignedToUsersCommand = new DelegateCommand(() => SearchAssignedToUsers());
            _cancelCommand = new DelegateCommand(Cancel);
            _openLinkAndCloseDialogCommand = new DelegateCommand(OpenLinkAndCloseDialog);
        }
        #endregion
        
        #region Properties
        public override string WindowTitle
        {
            get
            {
                string windowTitle = string.Format(Resource.WorkAssignment_DiscussionHeader, WorkAssignment.ConvertAssociatedObjectTypeToString(_initializeArguments.AssociatedObjectType),
                    _initializeArguments.AssociatedObjectName);

                // A lock that is not an edit lock means another session holds the record, so the
                // holder's details are appended to the title.
                if (null != _entityLock && !_entityLock.IsEditLock)
                {
                    windowTitle = windowTitle + "     " + string.Format(Resource.WorkAssignment_DiscussionItemLockMessage, EntityLock.LockInfo);
                }
                return windowTitle;
            }
        }
        /// <summary>
        /// The command to cancel this view.
        /// </summary>
        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }
        /// <summary>
        /// The command to search for users that can be assigned work assignments.
        /// </summary>
        public ICommand SearchAssignedToUsersCommand
        {
            get { return _searchAssignedToUsersCommand; }
        }
        /// <summary>
        /// The command used to open a link to the associated object and close the dialog.
        /// </summary>
        public ICommand OpenLinkAndCloseDialogCommand
        {
            get { return _openLinkAndCloseDialogCommand; }
        }
        /// <summary>
        /// The items that exist in the current discussion thread.
        /// </summary>
        public ObservableCollection<WorkAssignment> DiscussionThreadItems
        {
            get { return _discussionThreadItems; }
            private set
            {
                SetObject(ref _discussionThreadItems, value, "DiscussionThreadItems");
                OnPropertyChanged(() => HasAnyDiscussionThreadItems);
            }
        }
        /// <summary>
        /// Whether or not there are any current items in the discussion thread.
        /// </summary>
        public bool HasAnyDiscussionThreadItems
        {
            // False if the thread was never loaded, which happens when AssociatedObjectDbId is
            // null.
            get { return _discussionThreadItems != null && _discussionThreadItems.Any(); }
        }
        /// <summary>
        /// Simple way to access as well as return the type and name of the object this discussion is being held on.
        /// </summary>
        public string AssociatedObjectTypeAndName
        {
            get { return WorkAssignment.ConvertAssociatedObjectTypeToString(_initializeArguments.AssociatedObjectType) + " " + _initializeArguments.AssociatedObjectName; }
        }
        #endregion

        #region Class Functions
        /// <see cref="SavableViewModel.DiscardChanges()"/>
		public override void DiscardChanges()
		{
			// NOTE: DO NOT OVERRIDE THIS METHOD!!!!!  You may be tempted to create a new WorkAssignment, however, don't do it.
            // We need to preserve the old AssignedToUser as was created during OnWindowInitialize.  Otherwise, the user who created
            // the Work Assignment gets removed from the Available Users list
		}
        /// <summary>
        /// Triggers when the entity lock property ahs changed
        /// </summary>
        /// <see cref="ViewModel.EntityLockChanged"/>
		protected override void EntityLockChanged()
		{
            // Reloads only when an edit lock is held and the record exists in the database.
            // DatabaseId.Value throws for a new unsaved entry.
            if (null != _entityLock && _entityLock.IsEditLock && WorkAssignment.DatabaseId.HasValue)
            {
                var tmpWorkAssignment = ManagerBCMapper.Instance.GetManagerBC<WorkAssignmentManagerBC, WorkAssignment>().GetWorkAssignmentByDatabaseId(WorkAssignment.DatabaseId.Value);
                if (tmpWorkAssignment != null)
                {
                    // A clone is used so that edits do not alter the manager's returned instance.
                    WorkAssignment = tmpWorkAssignment.Clone() as WorkAssignment;
                }
                else
                {
                    MessageBoxService.ShowInformationMessage(Resource.WorkAssignment_DiscussionItemHasBeenDeleted);
                    // A record deleted elsewhere cannot be edited, so the dialog closes.
                    OnRequestClose();
                }
            }
            OnPropertyChanged(() => WindowTitle);
		}
        /// <see cref="SavableViewModel.DoSave()"/>
		protected override ResultInfo DoSave()
		{
		    // An entry with empty text is treated as a successful no-op. PostSave then still
		    // resets the form.
		    if (!HasChanges || FlowDocumentXmlHandler.IsContentEmpty(WorkAssignment.Detail))
            {
                // Save not required.
                return ResultInfo.ValidResult;
            }

            // If the assigned to user is invalid, correct the problem before saving and re-assigning to the task
            if (WorkAssignment.AssignedToId == null ||
                WorkAssignment.AssignedToId == Guid.Empty)
            {
                // Clears out the assignedTo to mark as empty, but taking care that the ASLI is set to Complete if task is empty.
                WorkAssignment.AssignedToId = null;
                // With no assignee, nobody would be notified, so the entry is stored as already
                // completed.
                WorkAssignment.StatusId = WorkAssignment.StatusCompleted;
            }

            // Save the shell and any associated changes.
		    return base.DoSave();
        }
        /// <see cref="SavableViewModel.PostSave"/>
		protected override void PostSave(ResultInfo resultInfo)
		{
            // The base runs first so notifications use the just-saved assignment before it is
            // replaced below.
            base.PostSave(resultInfo);

            // Create a new work assignment and refresh the discussion thread
            CreateNewAssignment();
            RefreshDiscussionThread();

            // Refresh the window title in case the status changed to locked
            OnPropertyChanged(() => WindowTitle);
		}
        /// <summary>
        /// Creates a new, empty, work assignment.
        /// </summary>
        private void CreateNewAssignment()
        {
            // Each post is a new record, so the mode returns to AddNew after every save.
            Mode = Foundation.UI.ViewModel.Mode.AddNew;
            WorkAssignment = WorkAssignmentBC.CreateEntity(
                LogonAPI.Instance.CurrentlyLoggedInUserId,
                _initializeArguments.AssociatedObjectDbId, _initializeArguments.AssociatedObjectType);

            // The discussion type is excluded from the normal type list but is forced here.
            WorkAssignment.TypeId = WorkAssignment.TypeDiscussion;
            WorkAssignment.Name = string.Format(Resource.WorkAssignment_DiscussionItemName,
                WorkAssignment.ConvertAssociatedObjectTypeToString(_initializeArguments.AssociatedObjectType), _initializeArguments.AssociatedObjectName);
        }
        /// <summary>
        /// Refreshes the discussion thread with the items from the database.
        /// </summary>
        private void RefreshDiscussionThread()
        {
            if (_initializeArguments.AssociatedObjectDbId != null)
            {
                // Newest entries come first. If there is no associated object id, the collection
                // is left unset.
                DiscussionThreadItems = new ObservableCollection<WorkAssignment>((from ass in ManagerBCMapper.Instance.GetManagerBC<WorkAssignmentManagerBC, WorkAssignment>()
                                                                                  .GetDiscussionWorkAssignmentsByBusinessObjectId(_initializeArguments.AssociatedObjectDbId.Value, _initializeArguments.AssociatedObjectType)
                                                                                  orderby ass.CreatedDate descending
                                                                                  select ass));
            }
        }
        /// <summary>
        /// Search the users available to work assignments.
        /// </summary>
        private void SearchAssignedToUsers()
        {
            var id = CommonDialogService.ShowSearchUsersWorkAssignmentsDialog();
            if (id != null)
            {
                AddUserToAvailableList(id);
                // The user is added to the available list first, so the combo box can display the
                // chosen id.
                WorkAssignment.AssignedToId = id.UserId;
            }
        }
        /// <summary>
        /// Cancel this view.
        /// </summary>
        private void Cancel()
        {
            var cancelEventArgs = new CancelEventArgs();
            // The base Closing is called so that a discard prompt, or the unlock, happens exactly
            // as it would on window close.
            base.Closing(cancelEventArgs);
            if (!cancelEventArgs.Cancel)
            {
                OnRequestClose();
            }
        }
        /// <summary>
        /// Open link to the associated object and close the dialog.
        /// </summary>
        private void OpenLinkAndCloseDialog()
        {
            base.OpenLink();
            // The dialog closes half a second after publishing the open event, rather than at
            // once.
            Thread.Sleep(500);
            OnRequestClose();
        }
        #endregion
    }
}
