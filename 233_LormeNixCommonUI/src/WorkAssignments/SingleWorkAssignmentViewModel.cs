/*
 * Drives the dialog for creating or editing one work assignment. The constructor picks the mode:
 * with a database id it loads that record and keeps its clone, otherwise it builds a new entity
 * for the logged-in user and the associated object. The window title depends on the mode and the
 * entity lock, so each lock change and each save raises its change notification. When an edit lock
 * is gained, the record is reloaded, and the dialog closes if the record no longer exists. Cancel
 * closes the dialog only if the Closing handler does not cancel.
 */
#region using

using LormeNix.Common.BusinessEntities.WorkAssignments;
using LormeNix.Common.BusinessLogic.WorkAssignments;
using LormeNix.Common.BusinessManagers.WorkAssignments;
using LormeNix.Common.Resources;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;

using Prism.Commands;
using Prism.Events;

using System.ComponentModel;
using System.Windows.Input;

#endregion

namespace LormeNix.Common.UI.WorkAssignments
{
    public class SingleWorkAssignmentViewModel : BaseWorkAssignmentsViewModel
    {
        #region constructors

        public SingleWorkAssignmentViewModel(SavableViewModelDependencies dependencies, IEventAggregator eventAggregator, ICommonDialogService commonDialogService, WorkAssignmentViewModelInitializeArguments initializeArguments)
            : base(dependencies, eventAggregator, commonDialogService, initializeArguments, false)
        {
            _cancelCommand = new DelegateCommand(Cancel);

            if (initializeArguments.WorkAssignmentId.HasValue) // for edit
            {
                Mode = Foundation.UI.ViewModel.Mode.Edit;

                var dbResults = ManagerBCMapper.Instance.GetManagerBC<WorkAssignmentManagerBC, BusinessEntities.WorkAssignments.WorkAssignment>().GetWorkAssignmentByDatabaseId(initializeArguments.WorkAssignmentId.Value);

                // If no record is found, WorkAssignment is not assigned here and keeps whatever
                // the base constructor left.
                if (dbResults != null)
                {
                    WorkAssignment = dbResults.Clone() as BusinessEntities.WorkAssignments.WorkAssignment;
                }
            }
            else // for new
            {
                Mode = Foundation.UI.ViewModel.Mode.AddNew;

                WorkAssignment = WorkAssignmentBC.CreateEntity(LogonAPI.Instance.CurrentlyLoggedInUserId, initializeArguments.AssociatedObjectDbId, initializeArguments.AssociatedObjectType);
            }
        }

        #endregion

        #region properties

        public override string WindowTitle
        {
            get
            {
                // Example: a new entity locked without an edit lock gives the new-header text,
                // then five spaces, then the lock message filled with EntityLock.LockInfo.
                string value = Mode == Foundation.UI.ViewModel.Mode.AddNew ? Resource.WorkAssignment_NewHeader : Resource.WorkAssignment_EditHeader;

                if (_entityLock != null && !_entityLock.IsEditLock)
                {
                    value += "     " + string.Format(Resource.WorkAssignment_LockMessage, EntityLock.LockInfo);
                }

                return value;
            }
        }

        #endregion

        #region commands

        public ICommand CancelCommand
        {
            get
            {
                return _cancelCommand;
            }
        }

        #endregion

        #region public methods

        public override void DiscardChanges()
        {
            // In AddNew mode the base discard is skipped, so unsaved input on a new entity is left
            // as is.
            if (Mode != Foundation.UI.ViewModel.Mode.AddNew)
            {
                base.DiscardChanges();
            }
        }

        #endregion

        #region protected methods

        protected override void EntityLockChanged()
        {
            if (_entityLock != null && _entityLock.IsEditLock)
            {
                // The record is reloaded so editing starts from the current stored version.
                // DatabaseId.Value throws if the entity has no database id yet.
                var dbResults = ManagerBCMapper.Instance.GetManagerBC<WorkAssignmentManagerBC, BusinessEntities.WorkAssignments.WorkAssignment>().GetWorkAssignmentByDatabaseId(WorkAssignment.DatabaseId.Value);

                if (dbResults != null)
                {
                    WorkAssignment = dbResults.Clone() as BusinessEntities.WorkAssignments.WorkAssignment;
                }
                else
                {
                    MessageBoxService.ShowInformationMessage(Resource.WorkAssignment_HasBeenDeleted, null);
                    OnRequestClose();
                }
            }

            // This is raised in every case, because the lock suffix in the title depends on the
            // lock state.
            OnPropertyChanged(() => WindowTitle);
        }

        protected override void PostSave(Foundation.Validation.ResultInfo resultInfo)
        {
            base.PostSave(resultInfo);
            OnPropertyChanged(() => WindowTitle);
        }

        #endregion

        #region private methods

        private void Cancel()
        {
            // Closing, from the base class, may set Cancel. OnRequestClose runs only when Cancel
            // stays false.
            var e = new CancelEventArgs();
            Closing(e);

            if (!e.Cancel)
            {
                OnRequestClose();
            }
        }

        #endregion

        #region fields

        private readonly DelegateCommand _cancelCommand;

        #endregion
    }
}
