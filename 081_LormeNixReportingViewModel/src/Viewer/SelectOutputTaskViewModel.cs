/*
 * Backs a dialog that lists the active output tasks from task galleries, lets the user pick one to
 * perform, and adds, edits or deletes tasks. The constructor records the current user and the
 * public-editing permission, picks the mode, then calls BuildTaskDependancyObjects. That method
 * loads public and user galleries through the gallery manager, flattens their active tasks into
 * wrapper objects and restores the previous selection by task id. The commands are nested classes
 * that reach back into the view model. Add and Edit write the private selection field before
 * rebuilding, so the rebuilt list selects the saved task. Delete removes the task from a cloned
 * gallery, saves it, rebuilds and raises entity notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.SecurityLogic;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View;
using LormeNix.Reporting.View.Viewer;
using LormeNix.Reporting.ViewModel.Commands;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// Exposes the task list, the current selection, button captions and lazily created commands
    /// for binding.
    /// </summary>
    public class SelectOutputTaskViewModel : BaseViewModel
    {
        #region fields

        /// <summary>
        /// Replaced by a new collection on each rebuild rather than filled in place, so the view
        /// sees a single TasksList change.
        /// </summary>
        private EntityCollection<OutputTaskDependencyObject> _tasksList;

        /// <summary>
        /// AddCmd and EditCmd assign this field directly, without notification, to tell the next
        /// rebuild which task id to reselect.
        /// </summary>
        private OutputTaskDependencyObject _selectedOutputTaskDependencyObject;

        /// <summary>
        /// Captured once in the constructor and used on every rebuild to fetch this user's own
        /// galleries.
        /// </summary>
        private Guid _currentUserId;

        private bool _allowMultipleSelection = true;

        /// <summary>
        /// Set only in the constructor; it decides whether galleries fetched with a null user id
        /// are included in the list.
        /// </summary>
        private bool _showPublicGalleries;

        /// <summary>
        /// Lets the user edit or delete tasks in galleries whose UsersId is null; private galleries
        /// need no permission.
        /// </summary>
        private bool _allowPublicEditing;

        /// <summary>
        /// Reset to null on every rebuild, so any category filter is cleared whenever the list is
        /// reloaded.
        /// </summary>
        private string _filterCategory;
        private string _performButtonText;
        private string _cancelButtonText;

        private ICommand _performTaskCommand;

        private ICommand _manageTaskCommand;

        private ICommand _addCommand;

        private ICommand _editCommand;

        private ICommand _deleteCommand;

        #endregion fields

        #region properties

        public EntityCollection<OutputTaskDependencyObject> TasksList
        {
            get
            {
                return _tasksList;
            }
            set
            {
                if (!ReferenceEquals(_tasksList, value))
                {
                    _tasksList = value;
                    OnNonEntityPropertyChanged("TasksList");
                }
            }
        }

        public OutputTaskDependencyObject SelectedOutputTaskDependencyObject
        {
            get
            {
                return _selectedOutputTaskDependencyObject;
            }
            set
            {
                if (!ReferenceEquals(_selectedOutputTaskDependencyObject, value))
                {
                    _selectedOutputTaskDependencyObject = value;
                    OnNonEntityPropertyChanged("SelectedOutputTaskDependencyObject");
                }
            }
        }

        public bool AllowMultipleSelection
        {
            get
            {
                return _allowMultipleSelection;
            }
            set
            {
                if (_allowMultipleSelection != value)
                {
                    _allowMultipleSelection = value;
                    OnPropertyChanged("AllowMultipleSelection");
                }
            }
        }

        public string PerformButtonText
        {
            get
            {
                return _performButtonText;
            }
            set
            {
                if (_performButtonText != value)
                {
                    _performButtonText = value;
                    OnPropertyChanged("PerformButtonText");
                }
            }
        }

        public string CancelButtonText
        {
            get
            {
                return _cancelButtonText;
            }
            set
            {
                if (_cancelButtonText != value)
                {
                    _cancelButtonText = value;
                    OnPropertyChanged("CancelButtonText");
                }
            }
        }

        /// <summary>
        /// Read-only because the rebuild reads it and it is fixed by the constructor's mode choice.
        /// </summary>
        public bool ShowPublicGalleries
        {
            get
            {
                return _showPublicGalleries;
            }
        }

        public string FilterCategory
        {
            get
            {
                return _filterCategory;
            }
            set
            {
                if (_filterCategory != value)
                {
                    _filterCategory = value;
                    OnPropertyChanged("FilterCategory");
                }
            }
        }

        public bool AllowPublicEditing
        {
            get
            {
                return _allowPublicEditing;
            }
        }

        /// <summary>
        /// Created on first access and cached, so every binding receives the same command instance.
        /// </summary>
        public ICommand PerformTaskCommand
        {
            get
            {
                if (_performTaskCommand == null)
                {
                    _performTaskCommand = new PerformTaskCmd(this);
                }
                return _performTaskCommand;
            }
        }

        public ICommand ManageTaskCommand
        {
            get
            {
                if (_manageTaskCommand == null)
                {
                    _manageTaskCommand = new ManageTaskCmd(this);
                }
                return _manageTaskCommand;
            }
        }

        public ICommand AddCommand
        {
            get
            {
                if (_addCommand == null)
                {
                    _addCommand = new AddCmd(this);
                }
                return _addCommand;
            }
        }

        public ICommand EditCommand
        {
            get
            {
                if (_editCommand == null)
                {
                    _editCommand = new EditCmd(this);
                }
                return _editCommand;
            }
        }

        public ICommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                {
                    _deleteCommand = new DeleteCmd(this);
                }
                return _deleteCommand;
            }
        }

        #endregion properties

        #region constructor

        /// <summary>
        /// In manager mode, public galleries appear only for users allowed to manage national
        /// reference data, and the buttons read Edit and Close. Otherwise public galleries are
        /// always shown, and the buttons read Perform and Cancel.
        /// </summary>
        public SelectOutputTaskViewModel(bool managerMode)
        {
            _currentUserId = LoggedInUserHelper.UserId;
            _allowPublicEditing = ReportingSecurityManager.CanCurrentUserExecute(ReportingPermission.CanManageNationalReferenceData);

            if (managerMode)
            {
                _showPublicGalleries = _allowPublicEditing;
                PerformButtonText = ReportingResourceHelper.GetResourceString("OutputTask_SelectOutputTask_Edit");
                CancelButtonText = ReportingResourceHelper.GetResourceString("OutputTask_SelectOutputTask_Close");
            }
            else
            {
                _showPublicGalleries = true;
                // These captions are written to the backing fields directly, so no PropertyChanged
                // is raised for them, unlike the manager branch.
                _performButtonText = ReportingResourceHelper.GetResourceString("OutputTask_SelectOutputTask_Perform");
                _cancelButtonText = ReportingResourceHelper.GetResourceString("OutputTask_SelectOutputTask_Cancel");
            }

            // Must exist before the build call, which clears this collection before filling a new
            // one.
            _tasksList = new EntityCollection<OutputTaskDependencyObject>();
            BuildTaskDependancyObjects();
        }

        /// <summary>
        /// Rebuilds the whole list from the gallery manager and keeps the selected task, matched by
        /// id, when it still exists. It runs at construction and again after each successful add,
        /// edit or delete.
        /// </summary>
        private void BuildTaskDependancyObjects()
        {
            var newTasksList = new EntityCollection<OutputTaskDependencyObject>();

            var managerBC = ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, ReportingOutputTaskGallery>();
            var galleries = new List<ReportingOutputTaskGallery>();
            if (ShowPublicGalleries)
            {
                // A null user id fetches the public galleries. They are added first, but the sort
                // below sets the final order.
                galleries.AddRange(managerBC.GetByUser(null));
            }
            galleries.AddRange(managerBC.GetByUser(_currentUserId));
            // Galleries are ordered by user and then sequence; tasks keep that gallery order
            // because each gallery's tasks are appended in turn.
            galleries.Sort(ReportingOutputTaskGalleryManagerBC.CompareByUserAndSequence);

            // The selection is read before the clear, because a bound view may null it then.
            var previousSelection = _selectedOutputTaskDependencyObject;
            _tasksList.Clear();
            foreach (var g in galleries)
            {
                AddTasksForGallery(g, newTasksList);
            }

            OutputTaskDependencyObject selected = null;
            // Wrappers are new objects on each rebuild, so the match uses OutputTask.Id. If task
            // 42 was selected and is still active, the new wrapper for 42 is selected; if it was
            // deleted or made inactive, the selection becomes null.
            if (previousSelection != null)
            {
                foreach (var t in newTasksList)
                {
                    if (previousSelection.OutputTask.Id == t.OutputTask.Id)
                    {
                        selected = t;
                        break;
                    }
                }
            }

            // The new list is published before the selection, so the selected wrapper is already
            // an item of TasksList when the view receives it.
            FilterCategory = null;
            TasksList = newTasksList;
            SelectedOutputTaskDependencyObject = selected;
        }

        /// <summary>
        /// Appends only the gallery's active tasks, sorted by their own sequence. For example,
        /// tasks with sequences 3 (inactive), 2 and 1 are appended as 1, 2.
        /// </summary>
        private static void AddTasksForGallery(ReportingOutputTaskGallery gallery, EntityCollection<OutputTaskDependencyObject> tasksList)
        {
            // A gallery with no tasks adds nothing; each gallery's block is sorted separately and
            // appended in gallery order.
            if (gallery.Tasks.Any())
            {
                var taskDependancyObjects = new List<OutputTaskDependencyObject>();
                foreach (var task in gallery.Tasks)
                {
                    if (task.IsActive)
                    {
                        taskDependancyObjects.Add(CreateTaskWrapper(gallery, task));
                    }
                }
                taskDependancyObjects.Sort(OutputTaskDependencyObject.CompareBySequence);
                tasksList.AddRange(taskDependancyObjects);
            }
        }

        #endregion constructor

        #region methods

        private static OutputTaskDependencyObject CreateTaskWrapper(ReportingOutputTaskGallery gallery, OutputTask task)
        {
            // A task with no output scheme is wrapped as a report; any scheme id makes it a scheme
            // item.
            var type = task.OutputSchemeId == null ? WrappedItemType.Report : WrappedItemType.Scheme;
            return new OutputTaskDependencyObject(task.SharedImage, task.Name, type, task.Action, gallery, task.UiDescription, task.Sequence, task);
        }

        #endregion methods

        #region commands

        internal class PerformTaskCmd : BaseCommand<SelectOutputTaskViewModel>
        {
            public PerformTaskCmd(SelectOutputTaskViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Perform is enabled only while a task is selected.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                return ViewModel.SelectedOutputTaskDependencyObject != null;
            }

            public override void Execute(object parameter)
            {
                // Closes with a true result; the chosen task remains available through
                // SelectedOutputTaskDependencyObject.
                ViewModel.Close(true);
            }
        }

        internal class ManageTaskCmd : BaseCommand<SelectOutputTaskViewModel>
        {
            public ManageTaskCmd(SelectOutputTaskViewModel viewModel)
                : base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                MessageBox.Show("Sorry the Manage Tasks command has not yet been implemented.");
            }
        }

        internal class AddCmd : BaseCommand<SelectOutputTaskViewModel>
        {
            public AddCmd(SelectOutputTaskViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Opens the configuration dialog for a blank task. The dialog starts in the gallery
            /// from GetParentGallery, and the true flag passed here differs from the false passed
            /// by EditCmd.
            /// </summary>
            public override void Execute(object parameter)
            {
                var newTask = new OutputTask();
                var parentGalleryId = GetParentGallery();
                var dlg = new OutputTaskConfigurationWindow();
                var vm = new OutputTaskConfigurationViewModel(parentGalleryId, newTask, true);
                dlg.DataContext = vm;

                if (dlg.ShowDialog() == true)
                {
                    // The field is set without notification, so that BuildTaskDependancyObjects
                    // reads it as the previous selection and selects the new task's wrapper in the
                    // rebuilt list.
                    ViewModel._selectedOutputTaskDependencyObject = CreateTaskWrapper(vm.SelectedGallery, vm.EditedTask);
                    ViewModel.BuildTaskDependancyObjects();
                }
            }

            /// <summary>
            /// Prefers the selected task's gallery, then the first listed task that has a gallery,
            /// and returns null when the list is empty.
            /// </summary>
            private ReportingOutputTaskGallery GetParentGallery()
            {
                ReportingOutputTaskGallery gallery = null;

                if (ViewModel.SelectedOutputTaskDependencyObject != null)
                {
                    gallery = ViewModel.SelectedOutputTaskDependencyObject.Gallery;
                }
                else
                {
                    foreach (var portalTask in ViewModel.TasksList)
                    {
                        if (portalTask.Gallery != null)
                        {
                            gallery = portalTask.Gallery;
                            break;
                        }
                    }
                }
                return gallery;
            }
        }

        internal class EditCmd : BaseCommand<SelectOutputTaskViewModel>
        {
            public EditCmd(SelectOutputTaskViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// A gallery with a non-null UsersId belongs to a user and is always editable; a public
            /// gallery needs AllowPublicEditing; no selection disables the command.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                if (ViewModel.SelectedOutputTaskDependencyObject != null)
                {
                    if (ViewModel.SelectedOutputTaskDependencyObject.Gallery.UsersId != null)
                    {
                        return true;
                    }
                    return ViewModel.AllowPublicEditing;
                }
                return false;
            }

            public override void Execute(object parameter)
            {
                var origin = ViewModel.SelectedOutputTaskDependencyObject;
                var gallery = origin.Gallery;
                var editedTask = origin.OutputTask;

                var dlg = new OutputTaskConfigurationWindow();
                // Passes the selected task and its current gallery; the dialog reports back
                // through SelectedGallery and EditedTask, which may name a different gallery.
                var vm = new OutputTaskConfigurationViewModel(gallery, editedTask, false);
                dlg.DataContext = vm;

                if (dlg.ShowDialog() == true)
                {
                    // Seeds the rebuild with the edited task so that it stays selected after
                    // reloading.
                    ViewModel._selectedOutputTaskDependencyObject = CreateTaskWrapper(vm.SelectedGallery, vm.EditedTask);
                    ViewModel.BuildTaskDependancyObjects();
                }
            }
        }

        internal class DeleteCmd : BaseCommand<SelectOutputTaskViewModel>
        {
            public DeleteCmd(SelectOutputTaskViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Uses the same rule as EditCmd: user galleries always allow deletion, and public ones
            /// need the permission.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                if (ViewModel.SelectedOutputTaskDependencyObject != null)
                {
                    if (ViewModel.SelectedOutputTaskDependencyObject.Gallery.UsersId != null)
                    {
                        return true;
                    }
                    return ViewModel.AllowPublicEditing;
                }
                return false;
            }

            public override void Execute(object parameter)
            {
                var current = ViewModel.SelectedOutputTaskDependencyObject;
                var title = ReportingResourceHelper.GetResourceString("OutputTask_Delete_Confirm");
                // The confirmation defaults to No, so the task is removed only after an explicit
                // Yes.
                var confirm = MessageBox.Show(string.Format(title, current.OutputTask.Name), "Delete Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No);
                if (confirm == MessageBoxResult.Yes)
                {
                    // The task is removed from a clone of the gallery, and that clone is what gets
                    // passed to Update.
                    var gallery = current.Gallery.Clone() as ReportingOutputTaskGallery;
                    int index;
                    // If the task is not found in the cloned gallery, the method ends without
                    // saving or showing anything.
                    if (ReportingOutputTaskGalleryManagerBC.TryFindIndexOfTask(gallery, current.OutputTask, out index))
                    {
                        gallery.GetEditableTasks().RemoveAt(index);
                        List<BrokenRule> brokenRules = ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, ReportingOutputTaskGallery>().Update(gallery);

                        // Update signals success by returning null or an empty list of broken
                        // rules.
                        if (brokenRules == null || brokenRules.Count < 1)
                        {
                            // After the rebuild, the deleted id is no longer found, so the
                            // selection is cleared before other listeners are told of the deletion
                            // and of the updated gallery.
                            ViewModel.BuildTaskDependancyObjects();

                            BusinessManagers.ReportingUpdateManager.OnReportingEntityDeleted(this, typeof(OutputTask), current.OutputTask.Id);
                            BusinessManagers.ReportingUpdateManager.OnReportingEntityUpdated(this, gallery);
                        }
                        else
                        {
                            // On failure, the list is not rebuilt and the broken rules are shown
                            // in a dialog.
                            BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, "MessageBox_Reporting_Title");
                        }
                    }
                }
            }
        }

        #endregion
    }
}
