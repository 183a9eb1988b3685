/*
 * Shows a list of work assignments, either one user's or those attached to one business object,
 * and edits the selected one through the inherited WorkAssignment property. RefreshInternal
 * reloads the list after CancelChanges has settled pending edits. It serves the data-source
 * change, the refresh command and the PastDays and IncludeCreatedOrFrom setters. Selecting an item
 * reloads it from the work assignment manager and edits a clone, and the selection is set back if
 * the user keeps pending edits. The past-days and include settings are read from user settings at
 * construction and written back on Closing.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.LogonComponent.BusinessManagers;
using Prism.Commands;
using Prism.Events;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Common.BusinessManagers.WorkAssignments;
using LormeNix.Common.Resources;
using LormeNix.Common.UI.Converters;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;

namespace LormeNix.Common.UI.WorkAssignments
{
    public class MultipleWorkAssignmentsViewModel : BaseWorkAssignmentsViewModel
    {
        /// <summary>
        /// Must not be null: the constructor reads it at once and Closing writes to it.
        /// </summary>
        private readonly ApplicationUserSettings _userSettings;
        
        bool _isAssignmentsByUser;
        string _userName;
        int _pastDays;
        bool _isIncludeCreatedOrFromChecked;
        /// <summary>
        /// True only while PostSave removes a completed assignment. It lets the
        /// SelectedWorkAssignment setter skip CancelChanges for edits that were just saved.
        /// </summary>
        bool _postSavingRemoval;

        public MultipleWorkAssignmentsViewModel(SavableViewModelDependencies dependencies
                    , IEventAggregator eventAggregator
                    , ICommonDialogService commonDialogService
                    , WorkAssignmentViewModelInitializeArguments initializeArguments
                    , ApplicationUserSettings userSettings)
                            : base(dependencies
                                    , eventAggregator
                                    , commonDialogService
                                    , initializeArguments
                                    , false)
        {
            _userSettings = userSettings;
            Mode = LormeNix.Foundation.UI.ViewModel.Mode.Edit;
            _refreshAvailableWorkAssignmentsCommand = new DelegateCommand(() =>
            {
                RefreshInternal();
            });

            // Read before ChangeDataSource, because its first refresh queries the manager with
            // these values.
            _isIncludeCreatedOrFromChecked = _userSettings.WorkAssignmentIncludeCreatedOrFrom;
            _pastDays = _userSettings.WorkAssignmentPastDays;
            ChangeDataSource(initializeArguments);
        }
        public override string WindowTitle
        {
            get
            {
                string title = Resource.WorkAssignment_Header +
                                ((_isAssignmentsByUser)? _userName :
                                    WorkAssignment.ConvertAssociatedObjectTypeToString(_initializeArguments.AssociatedObjectType) + " " + _initializeArguments.AssociatedObjectName);
                // A lock that exists but is not an edit lock appends EntityLock.LockInfo after
                // five spaces.
                if (_entityLock != null && !_entityLock.IsEditLock)
                {
                    title += "     " + string.Format(Resource.WorkAssignment_LockMessage, EntityLock.LockInfo);
                }
                return title;
            }
        }

        public bool IsAssignmentsByUser
        {
            get
            {
                return _isAssignmentsByUser;
            }
            set
            {
                Set(ref _isAssignmentsByUser, value, () => IsAssignmentsByUser);
            }
        }   
        public int PastDays
        {
            get
            {
                return _pastDays;
            }
            set
            {
                // The field changes only inside RefreshInternal. When CancelChanges stops the
                // refresh, the old value stays and no change is raised; IncludeCreatedOrFrom
                // follows the same rule.
                if (_pastDays != value)
                {
                    if (RefreshInternal(null, value))
                    {
                        OnPropertyChanged(()=>PastDays);
                    }                    
                }                
            }
        }
        public bool IncludeCreatedOrFrom
        {
            get
            {
                return _isIncludeCreatedOrFromChecked;
            }
            set
            {
                if(_isIncludeCreatedOrFromChecked != value)
                {
                  if( RefreshInternal(null, null, value))
                    {
                        OnPropertyChanged(()=>IncludeCreatedOrFrom);
                    }   
                }                
            }
        }
        public string IncludeCreatedOrFromText
        {
            get
            {
                // Uses _userName, which is set in ChangeDataSource; that method raises the change
                // for this text.
                return Resource.WorkAssignment_Include + " " + _userName;
            }
        }
        ObservableCollection<WorkAssignment> _workAssignments;
        public ObservableCollection<WorkAssignment> WorkAssignments
        {
            get { return _workAssignments; }
            private set { SetObject(ref _workAssignments, value, () => WorkAssignments); }
        }

        WorkAssignment _selectedWorkAssignment;
        public WorkAssignment SelectedWorkAssignment
        {
            get
            {
                return _selectedWorkAssignment;
            }
            set
            {
                WorkAssignment oldAssignment = _selectedWorkAssignment;
                if (Set(ref _selectedWorkAssignment, value, () => SelectedWorkAssignment))
                {
                    // Runs only when the value really changed. Outside a post-save removal,
                    // CancelChanges decides whether the switch may go ahead, and a false result
                    // lets the new item load.
                    if (!_postSavingRemoval && !CancelChanges())
                    {
                        if (_selectedWorkAssignment != null)
                        {
                            // The item is reloaded by DatabaseId and edited as a clone, so the
                            // list entry keeps its own values.
                            WorkAssignment assignment = ManagerBCMapper.Instance.GetManagerBC<WorkAssignmentManagerBC, WorkAssignment>().GetWorkAssignmentByDatabaseId(_selectedWorkAssignment.DatabaseId.Value );
                            if (assignment != null)
                            {
                                WorkAssignment = assignment.Clone() as WorkAssignment;
                                // A completed previous selection leaves the list once the user
                                // moves to another item.
                                if (oldAssignment != null && oldAssignment.StatusId == WorkAssignment.StatusCompleted)
                                {
                                    _workAssignments.Remove(oldAssignment);
                                }
                            }
                            else
                            {
                                MessageBoxService.ShowInformationMessage(Resource.WorkAssignment_HasBeenDeleted, null);
                                // An item that no longer exists is dropped from the list without
                                // deleting its notification.
                                RemoveSelectedWorkAssignment(false);                                
                            }                           
                        }
                        else
                        {
                            WorkAssignment = null;
                        }                        
                    }
                    else
                    {               
                        if (_postSavingRemoval)
                        {
                            WorkAssignment = null;
                        }
                        else
                        { 
                            // CancelChanges kept the edits, so the selection returns to the old
                            // item. The revert is posted at ApplicationIdle on the current
                            // thread's dispatcher so it runs after the present selection change
                            // finishes. It writes the field directly so this setter does not run
                            // again.
                            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(()=> 
                            {
                                _selectedWorkAssignment = oldAssignment;
                                OnPropertyChanged(() => SelectedWorkAssignment);
                            }), DispatcherPriority.ApplicationIdle);                            
                        }                          
                    }                    
                }                
            }
        }  
        readonly DelegateCommand _refreshAvailableWorkAssignmentsCommand;
        public ICommand RefreshAvailableWorkAssignmentsCommand
        {
            get
            {
                return _refreshAvailableWorkAssignmentsCommand;
            }
        }
        
        public void ChangeDataSource(WorkAssignmentViewModelInitializeArguments initializeArguments)
        {
            if (RefreshInternal(initializeArguments))
            {
                // Listing by user depends only on GetByUserId. Without it, the logged-in user is
                // loaded, and that user's name is shown in IncludeCreatedOrFromText.
                IsAssignmentsByUser = _initializeArguments.GetByUserId.HasValue;
                Guid userId = (_initializeArguments.GetByUserId.HasValue) ? _initializeArguments.GetByUserId.Value : ((ISimpleLogonAPI)LogonAPI.Instance).CurrentlyLoggedInUserId;
                var currentUser = ManagerBCMapper.Instance.GetManagerBC<UserManagerBC, LormeNix.Infrastructure.SecurityFramework.Entity.User>().Get(userId);
                _userName = new LastNameCommaFirstNameConverter().Convert(new object[] { currentUser.FirstName, currentUser.LastName }, typeof(string), null, null) as string;
                OnPropertyChanged(()=> IncludeCreatedOrFromText);
                OnPropertyChanged(() => WindowTitle);
            }
        }
       
        protected override void EntityLockChanged()
        {
            // Gaining an edit lock reloads the edited item so editing starts from stored data;
            // WorkAssignment must be set here because its DatabaseId is read. The title is
            // refreshed in every case because its lock text depends on the lock.
            if (_entityLock != null && _entityLock.IsEditLock)
            {
                WorkAssignment assignment = ManagerBCMapper.Instance.GetManagerBC<WorkAssignmentManagerBC, WorkAssignment>().GetWorkAssignmentByDatabaseId(this.WorkAssignment.DatabaseId.Value);
                if (assignment != null)
                {
                    WorkAssignment = assignment.Clone() as WorkAssignment;
                }
                else
                {
                    MessageBoxService.ShowInformationMessage(Resource.WorkAssignment_HasBeenDeleted, null);
                    RemoveSelectedWorkAssignment(false);
                }              
            }
            OnPropertyChanged(() => WindowTitle);
        }
      
        protected override void PostSave(LormeNix.Foundation.Validation.ResultInfo resultInfo)
        {
            if (!resultInfo.HasError)
            {
                DateTime compareUpdateDate;
                // The cut-off decides whether a just-completed assignment still belongs in the
                // list. With 7 past days it is today minus 7, so an item updated today stays. With
                // 0 it is tomorrow, so any completed item updated up to today is removed.
                if (_pastDays != 0)
                {
                    compareUpdateDate = DateTime.Today.AddDays(-_pastDays);
                }
                else
                {
                    compareUpdateDate = DateTime.Today.AddDays(1);
                }
                if(_selectedWorkAssignment.StatusId == WorkAssignment.StatusCompleted)
                {
                    if(_selectedWorkAssignment.UpdatedDate.Value < compareUpdateDate)
                    {
                        // This removal runs before base.PostSave clears HasChanges. Without the
                        // flag, the selection change would prompt about edits that were just
                        // saved.
                        _postSavingRemoval = true;
                        RemoveSelectedWorkAssignment(false);
                        _postSavingRemoval = false;
                    }
                }                     
            }
            base.PostSave(resultInfo);
        }
 
        protected override bool CanDelete()
        {
            bool allow = false;
            // Deletion needs a selected item and an EntityLock whose IsLocked is true before the
            // base rules are asked.
            if (_selectedWorkAssignment != null && EntityLock != null && EntityLock.IsLocked)
            { 
                allow = base.CanDelete();
            }
            return allow;
        }     
        protected override void PostDelete(LormeNix.Foundation.Validation.ResultInfo resultInfo)
        {
            if (!resultInfo.HasError)
            {
                // After a successful delete, the item's notification is deleted too and the item
                // leaves the list.
                RemoveSelectedWorkAssignment(true);              
            }
            base.PostDelete(resultInfo);
        }

        protected override void Closing(System.ComponentModel.CancelEventArgs e)
        {
            _userSettings.WorkAssignmentIncludeCreatedOrFrom = _isIncludeCreatedOrFromChecked;
            _userSettings.WorkAssignmentPastDays = _pastDays;
            base.Closing(e);
        }



        private bool RefreshInternal(WorkAssignmentViewModelInitializeArguments initializeArguments = null, int? pastDays= null, bool? isIncludeCreatedOrFromChecked = null)
        {
            bool refreshed = false;
            // Returns false and changes nothing when CancelChanges returns true. Null arguments
            // keep the current values, so callers pass only what changes.
            if (!CancelChanges())
            {
                _initializeArguments = (initializeArguments != null) ? initializeArguments : _initializeArguments;
                _pastDays = (pastDays.HasValue) ? pastDays.Value : _pastDays;
                // Zero past days is sent to the manager as -1; the stored value stays 0.
                var pastDaysForInternalUsage = (_pastDays == 0) ? -1 : _pastDays;
                _isIncludeCreatedOrFromChecked = (isIncludeCreatedOrFromChecked.HasValue) ? isIncludeCreatedOrFromChecked.Value : _isIncludeCreatedOrFromChecked;
 
                // A user id takes precedence over an associated object id. With neither, the
                // existing list is kept.
                if (_initializeArguments.GetByUserId.HasValue)
                {
                    WorkAssignments = new ObservableCollection<WorkAssignment>(ManagerBCMapper.Instance.GetManagerBC<WorkAssignmentManagerBC, WorkAssignment>().GetWorkAssignmentsByUserId(_initializeArguments.GetByUserId.Value, _isIncludeCreatedOrFromChecked, pastDaysForInternalUsage));
                }
                else if(_initializeArguments.AssociatedObjectDbId.HasValue)
                {
                    WorkAssignments = new ObservableCollection<WorkAssignment>(ManagerBCMapper.Instance.GetManagerBC<WorkAssignmentManagerBC, WorkAssignment>().
                        GetWorkAssignmentsByBusinessObjectId(_initializeArguments.AssociatedObjectDbId.Value, pastDaysForInternalUsage, _initializeArguments.AssociatedObjectType));
                }
                // Goes through the SelectedWorkAssignment setter, which loads and clones the first
                // item.
                SelectedWorkAssignment = _workAssignments.FirstOrDefault();
                refreshed = true;
            }
            return refreshed;
        }

        /// <summary>
        /// With deleteNotificationFromDB set, the notification is deleted using the item's
        /// DatabaseId, AssignedToId and IsDiscussion. The next selection is the item before the
        /// removed one, otherwise the first item. Removing index 2 of four selects index 1,
        /// removing index 0 selects the new first item, and an emptied list selects null.
        /// </summary>
        private void RemoveSelectedWorkAssignment(bool deleteNotificationFromDB)
        {
            if(_selectedWorkAssignment != null)
            {
                if(deleteNotificationFromDB)
                {
                    ManagerBCMapper.Instance.GetManagerBC<WorkAssignmentManagerBC, WorkAssignment>().DeleteSingleWorkAssignmentNotification(_selectedWorkAssignment.DatabaseId.Value, _selectedWorkAssignment.AssignedToId.Value,_selectedWorkAssignment.IsDiscussion); 
                }
                int itemIndex = _workAssignments.IndexOf(_selectedWorkAssignment);
                _workAssignments.Remove(_selectedWorkAssignment);
                SelectedWorkAssignment = (itemIndex > 0) ? _workAssignments[itemIndex - 1] : _workAssignments.FirstOrDefault();
                // Set after the selection, so the edited object ends as a clone of the new item,
                // or null, even when the setter cleared it during post-save removal.
                WorkAssignment = SelectedWorkAssignment != null ? (WorkAssignment)SelectedWorkAssignment.Clone() : null;
            }
        }
    }
}
