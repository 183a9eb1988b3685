/*
 * View model for a dialog where the user reorders, moves, creates, edits and deletes output tasks
 * across public and private task galleries, then saves the result. Construction loads the visible
 * galleries into one flat list, _tasks, which holds a separator row for each gallery followed by
 * that gallery's tasks. It also builds _availableGalleries, whose order of filter entries and real
 * galleries drives both sorting and moves between galleries. Reorder commands change sequences and
 * gallery assignments only in memory and record the affected gallery ids; DoApply later rebuilds
 * each affected gallery from _tasks and submits the differences. New, edit, delete and gallery
 * management save pending changes first and then reload everything through PopulateTasks.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.BusinessEntities.Names;
using LormeNix.Reporting.BusinessEntities.QueryMappings;
using LormeNix.Reporting.BusinessEntities.SecurityLogic;
using LormeNix.Reporting.BusinessEntities.SelectionLists;
using LormeNix.Reporting.BusinessEntities.StringLookups;
using LormeNix.Reporting.BusinessEntities.Reports;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.ImageLibrary;
using LormeNix.Reporting.BusinessManagers.Names;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.BusinessManagers.StringLookups;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ViewModel.Help;
using System.Windows.Controls;
using LormeNix.Reporting.UI.Controls;
using LormeNix.Reporting.UI.Ribbons;
using LormeNix.Foundation.UI.Controls;
using Prism.Commands;
using Color = System.Drawing.Color;

#endregion

namespace LormeNix.Reporting.UI.OutputTasks
{
    public class ConfigureTaskGalleryViewModel : ValidatableViewModel
    {
        #region Fields

        /// <summary>
        /// Backing field for SelectedTask. It holds either a real task row or a separator row from
        /// _tasks.
        /// </summary>
        private OutputTaskDependencyObject _selectedTask;
        /// <summary>
        /// Filter entries first, then public galleries, then private galleries. The index of a
        /// gallery in this list sets its place when sorting and decides which gallery is "up" or
        /// "down" from another.
        /// </summary>
        private List<ReportingOutputTaskGallery> _availableGalleries;
        /// <summary>
        /// Index of the first real gallery in _availableGalleries. This equals the number of filter
        /// entries, which is 3 when public editing is allowed and 1 otherwise.
        /// </summary>
        private int _minimumRealGalleryIndex;
        /// <summary>
        /// Index in _availableGalleries where private galleries start. Every index below it and at
        /// or above _minimumRealGalleryIndex is a public gallery.
        /// </summary>
        private int _firstPrivateGalleryIndex;
        /// <summary>
        /// Read once in the constructor from the EditPublicTaskGalleries permission. When false,
        /// public galleries are not loaded at all, and only the private filter entry is offered.
        /// </summary>
        private bool _allowPublicEditing;

        /// <summary>
        /// Master list of every row, separators included, for all loaded galleries. The Tasks
        /// property may hand out a filtered copy, but all edits and saves work on this list.
        /// </summary>
        private readonly EntityCollection<OutputTaskDependencyObject> _tasks;

        /// <summary>
        /// Either one of the three filter entries or a real gallery. The choice decides which rows
        /// Tasks returns and how far tasks can move up or down.
        /// </summary>
        private ReportingOutputTaskGallery _selectedGalleryFilter;

        /// <summary>
        /// Filter entries shown alongside the real galleries. All three carry Guid.Empty and
        /// sequence -1, so the code tells them apart only by comparing instances with ==, never by
        /// id.
        /// </summary>
        private static ReportingOutputTaskGallery _galleryFilterAll;
        private static ReportingOutputTaskGallery _galleryFilterPublic;
        private static ReportingOutputTaskGallery _galleryFilterPrivate;

        /// <summary>
        /// Ids of galleries whose task lists differ from what is stored. A move adds both the
        /// source and the target gallery. The set is cleared on reload and after a successful save.
        /// </summary>
        private readonly HashSet<Guid> _modifiedCategoryIds;
        private string _cancelButtonText;

        /// <summary>
        /// Used to load the current user's private galleries.
        /// </summary>
        private readonly Guid _currentUserId;

        /// <summary>
        /// Its task galleries are refreshed after every successful save or task edit, so it must be
        /// set before any of those happen.
        /// </summary>
        private ReportingTabViewModel _parentViewModel;

        #endregion

        #region Constructors

        public ConfigureTaskGalleryViewModel()
        {
            // Permission and user are read once, so changes to them while the dialog is open are
            // not picked up.
            _currentUserId = LoggedInUserHelper.UserId;
            _allowPublicEditing = ReportingSecurityManager.CanCurrentUserExecute(ReportingPermission.EditPublicTaskGalleries);

            // Stored in static fields but recreated by every construction. Each has a resource key
            // as its name and Guid.Empty as id.
            _galleryFilterAll = new ReportingOutputTaskGallery(Guid.Empty,
                                                                        "ConfigureTaskGallery_GalleryFilter_All", string.Empty, null, true,
                                                                        true, -1, Guid.Empty);

            _galleryFilterPublic = new ReportingOutputTaskGallery(Guid.Empty,
                                                                        "ConfigureTaskGallery_GalleryFilter_AllPublic", string.Empty, null, true,
                                                                        true, -1, Guid.Empty);

            _galleryFilterPrivate = new ReportingOutputTaskGallery(Guid.Empty,
                                                                        "ConfigureTaskGallery_GalleryFilter_AllPrivate", string.Empty, null, true,
                                                                        true, -1, Guid.Empty);

            _cancelButtonText = ReportingResourceHelper.GetResourceString("ButtonText_Cancel");

            _modifiedCategoryIds = new HashSet<Guid>();

            _tasks = new EntityCollection<OutputTaskDependencyObject>();
            // Loading happens before InitialiseCommands. The SelectedTask assignment inside this
            // call is a no-op because the field is already null, and the SelectedGalleryFilter
            // setter guards its command with ?., so no null command is touched here.
            PopulateTasks();

            InitialiseCommands();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Fixed for the lifetime of the view model.
        /// </summary>
        public bool AllowPublicEditing { get { return _allowPublicEditing; } }


        /// <summary>
        /// Computed from _modifiedCategoryIds, so callers that change that set raise the
        /// "IsModified" notification themselves.
        /// </summary>
        public bool IsModified
        {
            get { return _modifiedCategoryIds.Count > 0; }
        }

        public string CancelButtonText
        {
            get { return _cancelButtonText; }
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
        /// Changing the selection re-evaluates every command whose availability depends on the
        /// selected row: edit, delete and the four move commands.
        /// </summary>
        public OutputTaskDependencyObject SelectedTask
        {
            get { return _selectedTask; }
            set
            {
                if (_selectedTask != value)
                {
                    _selectedTask = value;
                    OnPropertyChanged("SelectedTask");
                    EditTaskCommand.RaiseCanExecuteChanged();
                    DeleteTaskCommand.RaiseCanExecuteChanged();
                    MoveLeftRightCanExecuteCommandChanged();
                    MoveUpDownCanExecuteCommandChanged();
                }
            }
        }

        public EntityCollection<OutputTaskDependencyObject> Tasks
        {
            get
            {
                // A null filter or the All entry returns the master list itself. Any other filter
                // returns a new collection on each read, so editing that collection does not
                // affect _tasks, although the rows are shared.
                if(_selectedGalleryFilter == null || _selectedGalleryFilter == _galleryFilterAll)
                {
                    return _tasks;
                }

                // Separator rows go through the same tests as tasks, so a gallery's separator
                // stays visible whenever its tasks do.
                EntityCollection<OutputTaskDependencyObject> result = new EntityCollection<OutputTaskDependencyObject>();
                foreach(OutputTaskDependencyObject task in _tasks)
                {
                    if(_selectedGalleryFilter == _galleryFilterPublic)
                    {
                        if(!task.IsCategoryPrivate)
                        {
                            result.Add(task);
                        }
                    }
                    else if(_selectedGalleryFilter == _galleryFilterPrivate)
                    {
                        if(task.IsCategoryPrivate)
                        {
                            result.Add(task);
                        }
                    }
                    else if(ManagerBCHelper.HasSameIdentity(task.Gallery, _selectedGalleryFilter))
                    {
                        result.Add(task);
                    }
                }

                return result;
            }
        }

        public IList<ReportingOutputTaskGallery> AvailableGalleries { get { return _availableGalleries; } }

        public ReportingOutputTaskGallery SelectedGalleryFilter
        {
            get { return _selectedGalleryFilter; }
            set
            {
                if (_selectedGalleryFilter != value)
                {
                    _selectedGalleryFilter = value;

                    // The previous selection may not appear in the new view, so it is cleared
                    // before listeners re-read Tasks.
                    SelectedTask = null;
                    OnPropertyChanged("Tasks");

                    OnPropertyChanged("SelectedGalleryFilter");

                    // Uses ?. because DefineAvailableGalleries sets this property during
                    // construction, before InitialiseCommands has created the commands.
                    NewTaskCommand?.RaiseCanExecuteChanged();
                }
            }
        }

        public ReportingTabViewModel ParentViewModel
        {
            get { return _parentViewModel; }
            set
            {
                if (_parentViewModel != value)
                {
                    _parentViewModel = value;
                    OnPropertyChanged("ParentViewModel");
                }
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// OK, Apply and ManageGallery are created without a CanExecute callback and so are always
        /// enabled. The other commands depend on the selected task, the filter or the gallery list.
        /// </summary>
        public DelegateCommand<object> OkCommand { get; private set; }

        public DelegateCommand<object> ApplyCommand { get; private set; }

        public DelegateCommand<object> NewTaskCommand { get; private set; }

        public DelegateCommand<object> EditTaskCommand { get; private set; }

        public DelegateCommand<object> DeleteTaskCommand { get; private set; }

        public DelegateCommand<object> MoveTaskLeftCommand { get; private set; }

        public DelegateCommand<object> MoveTaskRightCommand { get; private set; }

        public DelegateCommand<object> MoveTaskUpCommand { get; private set; }

        public DelegateCommand<object> MoveTaskDownCommand { get; private set; }

        public DelegateCommand<object> ManageGalleryCommand { get; private set; }

        /// <summary>
        /// Creates the commands exposed by this view model.
        /// </summary>
        private void InitialiseCommands()
        {
            OkCommand = new DelegateCommand<object>(OnOk);
            ApplyCommand = new DelegateCommand<object>(OnApply);
            NewTaskCommand = new DelegateCommand<object>(OnNewTask, CanExecuteNewTask);
            EditTaskCommand = new DelegateCommand<object>(OnEditTask, CanExecuteEditTask);
            DeleteTaskCommand = new DelegateCommand<object>(OnDeleteTask, CanExecuteDeleteTask);
            MoveTaskLeftCommand = new DelegateCommand<object>(OnMoveTaskLeft, CanExecuteMoveTaskLeft);
            MoveTaskRightCommand = new DelegateCommand<object>(OnMoveTaskRight, CanExecuteMoveTaskRight);
            MoveTaskUpCommand = new DelegateCommand<object>(OnMoveTaskUp, CanExecuteMoveTaskUp);
            MoveTaskDownCommand = new DelegateCommand<object>(OnMoveTaskDown, CanExecuteMoveTaskDown);
            ManageGalleryCommand = new DelegateCommand<object>(OnManageGalleries);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds all state from the stored galleries and discards unsaved moves, because both
        /// the modified set and the task list are cleared first. Public galleries are added before
        /// private ones, matching their order in _availableGalleries.
        /// </summary>
        private void PopulateTasks()
        {
            _modifiedCategoryIds.Clear();
            _tasks.Clear();

            SelectedTask = null;

            IEnumerable<ReportingOutputTaskGallery> publicGalleries;
            IEnumerable<ReportingOutputTaskGallery> privateGalleries;
            // Also rebuilds _availableGalleries and resets the filter to All or Private. A
            // real-gallery filter chosen before a reload is therefore not kept.
            DefineAvailableGalleries(out publicGalleries, out privateGalleries);

            foreach (ReportingOutputTaskGallery currentGallery in publicGalleries)
            {
                PopulateGallery(currentGallery, false);
            }

            foreach (ReportingOutputTaskGallery currentGallery in privateGalleries)
            {
                PopulateGallery(currentGallery, true);
            }

            // Marks duplicate names so that invalid rows are flagged as soon as the list is shown.
            ValidateGalleries();
        }

        private void PopulateGallery(ReportingOutputTaskGallery currentGallery, bool isPrivateGallery)
        {
            // Separator row for the gallery. It has no OutputTask and a sequence of -1, so when
            // sorted it comes before the gallery's tasks, which start at 0.
            _tasks.Add(new OutputTaskDependencyObject(null, string.Empty, WrappedItemType.Separator, 0, currentGallery, string.Empty, -1, null));

            OutputTaskManagerBC outputTaskManager = ManagerBCMapper.Instance.GetManagerBC<OutputTaskManagerBC, OutputTask>();

            List<OutputTaskDependencyObject> tasksInGallery = new List<OutputTaskDependencyObject>();

            foreach (OutputTask dbTask in currentGallery.Tasks)
            {
                // Inactive tasks are always skipped. Tasks that are not allowed are skipped only
                // in private galleries; in public galleries they are still listed.
                if (dbTask.IsActive && !(!dbTask.IsAllowed && isPrivateGallery))
                {
                    WrappedItemType type = dbTask.OutputScheme == null ? WrappedItemType.Task : WrappedItemType.Scheme;
                    tasksInGallery.Add(new OutputTaskDependencyObject(dbTask.SharedImage, dbTask.Name, type, dbTask.Action, currentGallery, dbTask.UiDescription, dbTask.Sequence, dbTask));
                }
            }

            // This is a lazy query that is enumerated twice: once by the renumbering loop and once
            // by AddRange. OrderBy is stable and the renumbering keeps the order, so both passes
            // give the same sequence.
            IEnumerable<OutputTaskDependencyObject> orderedTasks = tasksInGallery.OrderBy(galleryTask => galleryTask.Sequence);

            // Closes gaps and duplicates in stored sequences. For example, stored values 3, 7, 7,
            // 10 become 0, 1, 2, 3. The gallery is not marked modified by this step alone.
            int i = 0;
            foreach (OutputTaskDependencyObject outputTaskDependency in orderedTasks)
            {
                if(outputTaskDependency.Sequence != i)
                {
                    outputTaskDependency.Sequence = i;
                }
                ++i;
            }

            _tasks.AddRange(orderedTasks);
        }

        /// <summary>
        /// Checks that task names are unique within each gallery, using ordinal, case-sensitive
        /// comparison. The first task with a given name stays valid, and later ones are flagged.
        /// For example, "Print", "Email", "Print" in one gallery flags only the second "Print".
        /// Returns false if any task is flagged.
        /// </summary>
        private bool ValidateGalleries()
        {
            bool rValue = true;
            SortedDictionary<Guid, HashSet<string>> validatedGalleries = new SortedDictionary<Guid, HashSet<string>>();

            string errorMessage = ReportingResourceHelper.GetResourceString("ConfigureTaskGallery_TaskNameUnique_ErrorFormat");
            foreach (OutputTaskDependencyObject currentTask in _tasks)
            {
                // Separator rows have no OutputTask and are ignored.
                if (currentTask.OutputTask != null)
                {
                    HashSet<string> taskNames;
                    if (validatedGalleries.TryGetValue(currentTask.GalleryId, out taskNames) == true)
                    {
                        if (taskNames.Add(currentTask.TaskName) == false)
                        {
                            currentTask.IsValid = false;
                            currentTask.ErrorMessage = string.Format(System.Globalization.CultureInfo.CurrentUICulture, errorMessage, currentTask.TaskName);
                            rValue = false;
                        }
                        else
                        {
                            currentTask.IsValid = true;
                        }
                    }
                    else
                    {
                        currentTask.IsValid = true;

                        taskNames = new HashSet<string>();
                        taskNames.Add(currentTask.TaskName);
                        validatedGalleries[currentTask.GalleryId] = taskNames;
                    }
                }
            }

            return rValue;
        }

        /// <summary>
        /// Public galleries are fetched with a null user and only when public editing is allowed;
        /// otherwise that list is empty. In both lists inactive galleries are dropped, and the rest
        /// are ordered by CompareBySequence.
        /// </summary>
        private void DefineAvailableGalleries(out IEnumerable<ReportingOutputTaskGallery> publicGalleries, out IEnumerable<ReportingOutputTaskGallery> privateGalleries)
        {
            ReportingOutputTaskGalleryManagerBC manager = ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, ReportingOutputTaskGallery>();
            List<ReportingOutputTaskGallery> sortedCategories = new List<ReportingOutputTaskGallery>();

            if (AllowPublicEditing)
            {
                IEnumerable<ReportingOutputTaskGallery> galleries = manager.GetByUser(null);
              
                foreach(var cat in galleries)
                {
                    if (cat.IsActive)
                    {
                        sortedCategories.Add(cat);
                    }
                }
                sortedCategories.Sort(ReportingOutputTaskGalleryManagerBC.CompareBySequence);
            }

            publicGalleries = sortedCategories;

            sortedCategories = new List<ReportingOutputTaskGallery>();
            IEnumerable<ReportingOutputTaskGallery> usersGalleries = manager.GetByUser(_currentUserId);
            
            foreach(var cat in usersGalleries)
            {
                if (cat.IsActive)
                {
                    sortedCategories.Add(cat);
                }
            }
            sortedCategories.Sort(ReportingOutputTaskGalleryManagerBC.CompareBySequence);

            privateGalleries  = sortedCategories;

            _availableGalleries = new List<ReportingOutputTaskGallery>();

            if (AllowPublicEditing)
            {
                _availableGalleries.Add(_galleryFilterAll);
                _availableGalleries.Add(_galleryFilterPublic);
            }
            _availableGalleries.Add(_galleryFilterPrivate);

            // Example with the permission, 2 public galleries and 3 private ones: indices 0 to 2
            // are filters, 3 and 4 are public, 5 to 7 are private, so the minimum is 3 and the
            // first private index is 5. Without the permission, both indices are 1.
            _minimumRealGalleryIndex = _availableGalleries.Count;
            _availableGalleries.AddRange(publicGalleries);

            _firstPrivateGalleryIndex = _availableGalleries.Count;
            _availableGalleries.AddRange(privateGalleries);

            // _availableGalleries is fully built before the filter is set, because the filter
            // setter causes Tasks and the command states to be re-read.
            if (AllowPublicEditing)
            {
                SelectedGalleryFilter = _galleryFilterAll;
            }
            else
            {
                SelectedGalleryFilter = _galleryFilterPrivate;
            }

            OnPropertyChanged("AvailableGalleries");
        }

        /// <summary>
        /// Turns each row that ValidateGalleries flagged into a BrokenRule carrying the task name
        /// and gallery name. Returns an empty list when all names are unique.
        /// </summary>
        private List<BrokenRule> Validation()
        {
            List<BrokenRule> rValue = new List<BrokenRule>();

            if(!ValidateGalleries())
            {
                foreach (OutputTaskDependencyObject galleryTask in _tasks)
                {
                    // Separator rows have an empty task name, so this test leaves them out.
                    if (String.IsNullOrEmpty(galleryTask.TaskName) == false && galleryTask.IsValid == false)
                    {
                        rValue.Add(new BrokenRule(galleryTask.OutputTask, "Name",
                                                  "ConfigureTaskGallery_Validation_NameNotUnique", new string[] { galleryTask.TaskName, galleryTask.CategoryName }));
                    }
                }
            }

            return rValue;
        }

        private static readonly IComparer<OutputTaskDependencyObject> _itemComparer = new OutputTaskDependencyObjectComparer();
        /// <summary>
        /// Orders rows by Sequence alone, with null placed before any row. It is used as the
        /// tie-breaker within one gallery.
        /// </summary>
        internal class OutputTaskDependencyObjectComparer : IComparer<OutputTaskDependencyObject>
        {
            public int Compare(OutputTaskDependencyObject x, OutputTaskDependencyObject y)
            {
                if (x == null)
                {
                    return y == null ? 0 : -1;
                }

                if (y == null)
                {
                    return 1;
                }

                if (x.Sequence < y.Sequence)
                {
                    return -1;
                }
                else if (x.Sequence > y.Sequence)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }

        private void SortOutputTasks()
        {
            // Primary key is the gallery's position in _availableGalleries, secondary key is the
            // sequence. For example, if gallery A is at index 3 and gallery B at index 4, the rows
            // end up as A's separator (-1), A's tasks 0, 1 and so on, then B's separator followed
            // by B's tasks.
            _tasks.Sort(Comparer<OutputTaskDependencyObject>.Create((x, y) =>
            {
                int result = _availableGalleries.IndexOf(x.Gallery).CompareTo(_availableGalleries.IndexOf(y.Gallery));
                return result != 0 ? result : _itemComparer.Compare(x, y);
            }));

            OnPropertyChanged("Tasks");
            OnPropertyChanged("TasksList");
        }

        /// <summary>
        /// Returns the first real task in the given gallery with that sequence, or null if none
        /// exists. The move-left and move-right commands use this to find the neighbour they swap
        /// with.
        /// </summary>
        private OutputTaskDependencyObject FindTaskDependencyObjectBySequence(int sequence, Guid galleryId)
        {
            foreach (OutputTaskDependencyObject galleryTask in _tasks)
            {
                if (galleryTask.OutputTask != null && galleryTask.Sequence == sequence && galleryTask.GalleryId == galleryId)
                {
                    return galleryTask;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the real task with the highest sequence in the gallery; on a tie, the earliest
        /// one in the list wins. Returns null when the gallery holds no tasks, which the up and
        /// down moves treat as "place at 0".
        /// </summary>
        private OutputTaskDependencyObject FindLastTaskInGallery(Guid galleryId)
        {
            OutputTaskDependencyObject result = null;

            bool firstTime = true;
            foreach (OutputTaskDependencyObject galleryTask in _tasks)
            {
                if (galleryTask.OutputTask != null && galleryTask.GalleryId == galleryId)
                {
                    if (firstTime)
                    {
                        firstTime = false;
                        result = galleryTask;
                        continue;
                    }
                    if (result.Sequence < galleryTask.Sequence)
                    {
                        result = galleryTask;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Shifts by one every task in the gallery whose sequence is at or above startSequence. For
        /// example, after removing the task at 2 from sequences 0 to 4, calling this with start 3
        /// and decrease changes 3 and 4 into 2 and 3.
        /// </summary>
        private void UpdateSequence(int startSequence, bool increase, Guid galleryId)
        {
            foreach (OutputTaskDependencyObject galleryTask in _tasks)
            {
                if (galleryTask.OutputTask != null && galleryTask.GalleryId == galleryId && galleryTask.Sequence >= startSequence)
                {
                    // The pre-increment or pre-decrement already writes the property, and the
                    // assignment writes the same value again, so the net change is exactly one.
                    galleryTask.Sequence = increase ? ++galleryTask.Sequence : --galleryTask.Sequence;
                }
            }
        }

        private void UpdateCancelButtonText()
        {
            // Called once something has been saved: the dialog's cancel button then reads as
            // Close, since saved changes are not undone by leaving.
            CancelButtonText = ReportingResourceHelper.GetResourceString("ButtonText_Close");
        }

        private void Close(bool isOk)
        {
            OnRequestClose(isOk);
        }

        /// <summary>
        /// If possible find the current selected gallery.
        /// If a real gallery is selected in the gallery filer then return it. Otherwise look at what the 
        /// currently selected task is from and return the gallery it found.
        /// </summary>
        private ReportingOutputTaskGallery GetSelectedGallery()
        {
            if (_selectedGalleryFilter != null && _selectedGalleryFilter != _galleryFilterAll && _selectedGalleryFilter != _galleryFilterPublic && _selectedGalleryFilter != _galleryFilterPrivate)
            {
                return _selectedGalleryFilter;
            }

            if (_selectedTask != null)
            {
                return _selectedTask.Gallery;
            }

            // With a null filter both flags are false, so the loop below finds nothing and the
            // method returns null, which disables New Task.
            bool allowPublic = (_selectedGalleryFilter == _galleryFilterAll || _selectedGalleryFilter == _galleryFilterPublic);
            bool allowPrivate = (_selectedGalleryFilter == _galleryFilterAll || _selectedGalleryFilter == _galleryFilterPrivate);

            // Separators come first for each gallery, so this returns the first gallery in list
            // order that matches the filter's visibility.
            foreach (OutputTaskDependencyObject galleryTask in _tasks)
            {
                if (galleryTask.Gallery != null)
                {
                    if((galleryTask.IsCategoryPrivate && allowPrivate) || (!galleryTask.IsCategoryPrivate && allowPublic))
                    {
                        return galleryTask.Gallery;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Saves pending changes before a task editor opens, because the edit paths end with
        /// PopulateTasks, which would otherwise discard unsaved moves. Returns false when names are
        /// not unique or the save fails; in that case the caller does not open the editor.
        /// </summary>
        private bool ApplyBeforeEdit()
        {
            if(IsModified)
            {
                if (!ValidateGalleries())
                {
                    string title = ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title");
                    MessageBox.Show(ReportingResourceHelper.GetResourceString("ConfigureTaskGalleryViewModel_CannotApply"), title, MessageBoxButton.OK, MessageBoxImage.Hand);
                    return false;
                }

                return DoApply();
            }

            return true;
        }

        /// <summary>
        /// Finds the row by entity identity, because after a reload the row objects are new. If no
        /// row matches, the selection is left as it was, which after PopulateTasks is null.
        /// </summary>
        private void SelectTask(OutputTask task)
        {
            if (task == null)
            {
                SelectedTask = null;
                return;
            }
   
            foreach (OutputTaskDependencyObject galleryTask in _tasks)
            {
                if (galleryTask.OutputTask != null && ManagerBCHelper.HasSameIdentity(galleryTask.OutputTask, task))
                {
                    SelectedTask = galleryTask;
                    return;
                }
            }
        }

        /// <summary>
        /// Gives the range of _availableGalleries indices that a task may move across under the
        /// current filter. In the earlier example, All gives 3 to 7, Public gives 3 to 4 and
        /// Private gives 5 to 7. A real-gallery filter returns false, which disables up and down.
        /// </summary>
        private bool GetMinMaxGalleryIndex(out int minIndex, out int maxIndex)
        {
            if(SelectedGalleryFilter == _galleryFilterAll)
            {
                minIndex = _minimumRealGalleryIndex;
                maxIndex = _availableGalleries.Count - 1;
            }
            else if(SelectedGalleryFilter == _galleryFilterPublic)
            {
                minIndex = _minimumRealGalleryIndex;
                maxIndex = _firstPrivateGalleryIndex - 1;
            }
            else if (SelectedGalleryFilter == _galleryFilterPrivate)
            {
                minIndex = _firstPrivateGalleryIndex;
                maxIndex = _availableGalleries.Count - 1;
            }
            else
            {
                minIndex = maxIndex = 0;
                return false;
            }

            return true;
        }

        #endregion

        #region Command Methods

        /// <summary>
        /// The dialog closes only if there was nothing to save or the save succeeded; otherwise it
        /// stays open with its changes intact.
        /// </summary>
        private void OnOk(object parameter)
        {
            if (!IsModified || DoApply())
            {
                Close(true);
            }
        }

        /// <summary>
        /// The result is ignored here; a failed save has already shown its messages inside DoApply.
        /// </summary>
        private void OnApply(object parameter)
        {
            DoApply();
        }
       
        /// <summary>
        /// Returns true if nothing was pending or the save succeeded, and false if validation or
        /// the save failed. A failure leaves _modifiedCategoryIds as it was, so the same galleries
        /// are saved again on the next attempt.
        /// </summary>
        private bool DoApply()
        {
            if (IsModified)
            {
                IList<BrokenRule> brokenRules = Validation();
                if (brokenRules == null || brokenRules.Count == 0)
                {
                    ReportingOutputTaskGalleryManagerBC manager = ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, ReportingOutputTaskGallery>();

                    Dictionary<Guid, ReportingOutputTaskGallery> editedGalleries = new Dictionary<Guid, ReportingOutputTaskGallery>();

                    // Each affected gallery starts as a clone of its stored version with an empty
                    // task list. It is then refilled from _tasks, so deleted rows and rows moved
                    // away are absent from the rebuilt gallery. Ids that the manager no longer
                    // returns are skipped.
                    foreach(Guid galleryId in _modifiedCategoryIds)
                    {
                        ReportingOutputTaskGallery category = manager.Get(galleryId);
                        if (category != null)
                        {
                            ReportingOutputTaskGallery clone = category.Clone() as ReportingOutputTaskGallery;
                            clone.GetEditableTasks().Clear();
                            editedGalleries[galleryId] = clone;
                        }
                    }

                    foreach (OutputTaskDependencyObject galleryTask in _tasks)
                    {
                        ReportingOutputTaskGallery gallery;
                        if (galleryTask.OutputTask != null && editedGalleries.TryGetValue(galleryTask.GalleryId, out gallery))
                        {
                            OutputTask task;
                            // A task still in the gallery it was loaded from is cloned. A task
                            // moved into another gallery is passed through SaveTaskAs before being
                            // added there.
                            if(ManagerBCHelper.HasSameIdentity(galleryTask.Gallery, galleryTask.OriginalGallery))
                            {
                                task = galleryTask.OutputTask.Clone() as OutputTask;
                            }
                            else
                            {
                                task = ReportingOutputTaskGalleryManagerBC.SaveTaskAs(galleryTask.OutputTask);
                            }

                            // Sequences come from the in-memory rows, so left and right swaps and
                            // cross-gallery moves are written to the stored tasks here.
                            task.Sequence = galleryTask.Sequence;
                            gallery.GetEditableTasks().Add(task);
                        }
                    }

                    var cache = EntityCacheFactory.Instance.GetCache<ReportingOutputTaskGallery>();
                    List<ChangedEntity> changes = new List<ChangedEntity>();

                    foreach (KeyValuePair<Guid, ReportingOutputTaskGallery> updatedGallery in editedGalleries)
                    {
                        ReportingOutputTaskGallery existingGallery = manager.Get(updatedGallery.Key);
                        // Tasks are sorted by sequence before the clone is diffed against the
                        // stored gallery. All galleries' changes are then submitted together in
                        // one UpdateChanges call.
                        updatedGallery.Value.GetEditableTasks().Sort(OutputTaskManagerBC.CompareBySequence);

                        changes.AddRange( ManagerBCHelper.GetChanges(existingGallery, updatedGallery.Value, cache));
                    }

                    brokenRules = manager.UpdateChanges(changes.ToArray());
                    if (brokenRules != null && brokenRules.Count > 0)
                    {
                        MessageBoxEx.ShowErrorMessages(Resource.System_Error_SavingData, brokenRules);
                    }
                    else
                    {
                        _modifiedCategoryIds.Clear();

                        OnPropertyChanged("IsModified");
                        UpdateCancelButtonText();
                        // After a successful save, the parent view model must be set because it is
                        // called here without a null check.
                        ParentViewModel.UpdateTaskGalleries();
                        return true;
                    }
                }
                else
                {
                    MessageBoxEx.ShowErrorMessages(Resource.System_Error_SavingData, brokenRules as List<BrokenRule>);
                }

            }
            else
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Galleries can only be managed once nothing is pending: if the apply fails, IsModified
        /// stays true and the dialog is not opened.
        /// </summary>
        private void OnManageGalleries(object parameter)
        {
            // For now just apply the changes rather than trying to keep the changed galleries intact
            OnApply(parameter);
            if (!IsModified)
            {
                ManageOutputTaskGalleryWindow dialog = new ManageOutputTaskGalleryWindow();
                dialog.ViewModel = new ManageOutputTaskGalleryViewModel();

                // The list is reloaded if the dialog was confirmed, or if it reports changes even
                // though it was cancelled.
                if (dialog.ShowDialog() == true || dialog.ViewModel.HasBeenModified)
                {
                    PopulateTasks();

                    OnPropertyChanged("Tasks");
                    UpdateCancelButtonText();
                    NewTaskCommand.RaiseCanExecuteChanged();
                }
            }
        }

        private bool CanExecuteNewTask(object parameter)
        {
            return GetSelectedGallery() != null;
        }

        private void OnNewTask(object parameter)
        {
            ReportingOutputTaskGallery gallery = GetSelectedGallery();
            if (gallery != null && ApplyBeforeEdit())
            {
                var window = WindowHelper.GetActiveWindow();
                var watchCursor = window.Cursor;

                window.Cursor = Cursors.Wait;

                EditOutputTaskWindow dialog = new EditOutputTaskWindow();
                // A gallery whose id is Guid.Empty is passed to the editor as null.
                EditOutputTaskViewModel viewModel = new EditOutputTaskViewModel(dialog, (gallery.Id != Guid.Empty ? gallery : null), new OutputTask(), true);

                if (dialog.ShowDialog() == true)
                {
                    // The list is rebuilt from storage after the editor saves, and the new task is
                    // then selected again by identity.
                    PopulateTasks();
                    SortOutputTasks();
                    ValidateGalleries();
                    SelectTask(viewModel.EditedTask);
                    MoveLeftRightCanExecuteCommandChanged();
                    MoveUpDownCanExecuteCommandChanged();
                    UpdateCancelButtonText();
                    ParentViewModel.UpdateTaskGalleries();
                }

                window.Cursor = watchCursor;
            }
        }

        /// <summary>
        /// Relies on CanExecuteEditTask, so SelectedTask is non-null here. ApplyBeforeEdit saves
        /// but does not reload, so the captured row still refers to the current list.
        /// </summary>
        private void OnEditTask(object parameter)
        {
            if (ApplyBeforeEdit())
            {
                OutputTaskDependencyObject selected = SelectedTask;

                var window = WindowHelper.GetActiveWindow();
                var watchCursor = window.Cursor;

                window.Cursor = Cursors.Wait;

                var galleryManager = ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, ReportingOutputTaskGallery>();
                ReportingOutputTaskGallery gallery;
                // The task is fetched again from storage using the gallery's user id, the
                // gallery's display name and the task name; the editor works on that stored copy.
                OutputTask task = galleryManager.GetTaskByName(selected.Gallery.UsersId, selected.Gallery.DisplayName, selected.TaskName, out gallery);

                if (task != null)
                {
                    EditOutputTaskWindow dialog = new EditOutputTaskWindow();
                    EditOutputTaskViewModel viewModel = new EditOutputTaskViewModel(dialog, gallery, task, false);

                    if (dialog.ShowDialog() == true)
                    {
                        task = viewModel.EditedTask;
                    }
                }
               
                // The reload runs whether or not the task was found or the dialog was confirmed.
                // The task is reselected, either as edited or as fetched.
                PopulateTasks();
                SortOutputTasks();
                ValidateGalleries();
                SelectTask(task);
                MoveLeftRightCanExecuteCommandChanged();
                MoveUpDownCanExecuteCommandChanged();
                UpdateCancelButtonText();
                ParentViewModel.UpdateTaskGalleries();

                window.Cursor = watchCursor;
            }
        }

        private bool CanExecuteEditTask(object parameter)
        {
            return SelectedTask != null;
        }

        private void OnDeleteTask(object parameter)
        {
            OutputTaskDependencyObject task = SelectedTask;

            if (MessageBox.Show(String.Format(ReportingResourceHelper.GetResourceString("OutputTask_DeleteConfirmation"), task.TaskName), ReportingResourceHelper.GetResourceString("MessageBox_Reporting_Title"),
                                MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
            {
                // Both the current and the loaded gallery are marked, because the task may have
                // been moved since loading. Each gallery then needs to be rebuilt without it.
                _tasks.Remove(task);
                _modifiedCategoryIds.Add(task.GalleryId);
                _modifiedCategoryIds.Add(task.OriginalGallery.Id);

                // There is no point waiting till next time to apply
                // since there is no more work to be done for this gallery
                if (DoApply())
                {
                    PopulateTasks();
                    SortOutputTasks();
                    ValidateGalleries();

                    SelectedTask = null;
                    MoveLeftRightCanExecuteCommandChanged();
                    MoveUpDownCanExecuteCommandChanged();
                    UpdateCancelButtonText();
                }
            }
        }

        private bool CanExecuteDeleteTask(object parameter)
        {
            if (SelectedTask != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Swaps sequences with the task just before it in the same gallery. For example, the
        /// selected task at 2 and its neighbour at 1 become 1 and 2. Nothing changes if no such
        /// neighbour exists.
        /// </summary>
        private  void OnMoveTaskLeft(object parameter)
        {
            int otherSequence = SelectedTask.Sequence - 1;
            OutputTaskDependencyObject otherTask = FindTaskDependencyObjectBySequence(otherSequence, SelectedTask.GalleryId);
            if (otherTask != null)
            {
                otherTask.Sequence = SelectedTask.Sequence;

                SelectedTask.Sequence = otherSequence;
                _modifiedCategoryIds.Add(SelectedTask.GalleryId);

                SortOutputTasks();

                MoveLeftRightCanExecuteCommandChanged();
                OnPropertyChanged("IsModified");
            }
        }
        private bool CanExecuteMoveTaskLeft(object parameter)
        {
            // Only the sequence is checked here. A separator (-1) or the first task (0) cannot
            // move left; for other tasks, the execute method still checks that a neighbour exists.
            if (SelectedTask != null && SelectedTask.Sequence > 0)

            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mirror of the move left: swaps sequences with the task at the next sequence in the same
        /// gallery. Only that one gallery is marked modified.
        /// </summary>
        private void OnMoveTaskRight(object parameter)
        {
            int otherSequence = SelectedTask.Sequence + 1;
            OutputTaskDependencyObject otherTask = FindTaskDependencyObjectBySequence(otherSequence, SelectedTask.GalleryId);
            if (otherTask != null)
            {
                otherTask.Sequence = SelectedTask.Sequence;

                SelectedTask.Sequence = otherSequence;
                _modifiedCategoryIds.Add(SelectedTask.GalleryId);

                SortOutputTasks();

                MoveLeftRightCanExecuteCommandChanged();
                OnPropertyChanged("IsModified");
            }
        }

        /// <summary>
        /// Enabled only when a task with the next sequence exists in the same gallery, so the last
        /// task in a gallery cannot move right.
        /// </summary>
        private bool CanExecuteMoveTaskRight(object parameter)
        {
            if (SelectedTask != null)
            {
                int otherSequence = SelectedTask.Sequence + 1;
                if (FindTaskDependencyObjectBySequence(otherSequence, SelectedTask.GalleryId) != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Moves the selected task to the end of the previous gallery in _availableGalleries. For
        /// example, a task at 1 in gallery index 4, which holds 0 to 3, leaves that gallery as 0 to
        /// 2. If the gallery at index 3 ends at 5, the task becomes 6 there.
        /// </summary>
        private void OnMoveTaskUp(object parameter)
        {
            int galleryIndex = _availableGalleries.IndexOf(SelectedTask.Gallery);
            int minIndex;
            int maxIndex;

            if (GetMinMaxGalleryIndex(out minIndex, out maxIndex))
            {
                if (galleryIndex > minIndex)
                {
                    _modifiedCategoryIds.Add(SelectedTask.GalleryId);

                    int otherGalleryIndex = galleryIndex - 1;

                    // Closes the gap left in the source gallery. The start value is one above the
                    // selected task's sequence, so the task itself is not shifted.
                    UpdateSequence(SelectedTask.Sequence + 1, false, SelectedTask.GalleryId);

                    ReportingOutputTaskGallery newGallery = _availableGalleries[otherGalleryIndex];
                    OutputTaskDependencyObject lastTask = FindLastTaskInGallery(newGallery.Id);

                    if (lastTask != null)
                    {
                        SelectedTask.Sequence = lastTask.Sequence + 1;
                    }
                    else
                    {
                        SelectedTask.Sequence = 0;
                    }

                    SelectedTask.Gallery = newGallery;
                    // Adds the target gallery's id, since the Gallery property has just changed.
                    // Together with the earlier add, both galleries are now marked.
                    _modifiedCategoryIds.Add(SelectedTask.GalleryId);

                    SortOutputTasks();
                    // Revalidated because the moved task's name may now clash with a name in the
                    // target gallery.
                    ValidateGalleries();

                    MoveLeftRightCanExecuteCommandChanged();
                    MoveUpDownCanExecuteCommandChanged();
                    OnPropertyChanged("IsModified");
                }
            }
        }

        private bool CanExecuteMoveTaskUp(object parameter)
        {
            int minIndex;
            int maxIndex;

            // IndexOf returns -1 for a gallery that is not in the list, which is never above the
            // minimum.
            return (SelectedTask != null && GetMinMaxGalleryIndex(out minIndex, out maxIndex) && _availableGalleries.IndexOf(SelectedTask.Gallery) > minIndex);
        }

        /// <summary>
        /// Mirror of OnMoveTaskUp: closes the gap in the source gallery and appends the task to the
        /// end of the next gallery in _availableGalleries. The target index is computed before the
        /// bound check but is only used after it.
        /// </summary>
        private void OnMoveTaskDown(object parameter)
        {
            int galleryIndex = _availableGalleries.IndexOf(SelectedTask.Gallery);
            int otherGalleryIndex = galleryIndex + 1;

            int minIndex;
            int maxIndex;

            if (GetMinMaxGalleryIndex(out minIndex, out maxIndex))
            {
                if (galleryIndex < maxIndex)
                {
                    _modifiedCategoryIds.Add(SelectedTask.GalleryId);

                    UpdateSequence(SelectedTask.Sequence + 1, false, SelectedTask.GalleryId);

                    ReportingOutputTaskGallery newGallery = _availableGalleries[otherGalleryIndex];
                    OutputTaskDependencyObject lastTask = FindLastTaskInGallery(newGallery.Id);
                    if (lastTask != null)
                    {
                        SelectedTask.Sequence = lastTask.Sequence + 1;
                    }
                    else
                    {
                        SelectedTask.Sequence = 0;
                    }

                    SelectedTask.Gallery = newGallery;
                    _modifiedCategoryIds.Add(SelectedTask.GalleryId);

                    SortOutputTasks();
                    ValidateGalleries();

                    MoveLeftRightCanExecuteCommandChanged();
                    MoveUpDownCanExecuteCommandChanged();
                    OnPropertyChanged("IsModified");
                }
            }
        }

        private bool CanExecuteMoveTaskDown(object parameter)
        {
            int minIndex;
            int maxIndex;

            // With the Public filter, the maximum is the index of the last public gallery, so a
            // task cannot move down into the private galleries.
            return (SelectedTask != null && GetMinMaxGalleryIndex(out minIndex, out maxIndex) && _availableGalleries.IndexOf(SelectedTask.Gallery) < maxIndex);
        }

        /// <summary>
        /// Must be called after any change to the selection or to sequences, because the left and
        /// right availability depends on neighbouring sequences. It dereferences the commands, so
        /// it needs InitialiseCommands to have run.
        /// </summary>
        private void MoveLeftRightCanExecuteCommandChanged()
        {
            MoveTaskRightCommand.RaiseCanExecuteChanged();
            MoveTaskLeftCommand.RaiseCanExecuteChanged();
        }
        /// <summary>
        /// Must be called after the selection, the filter or a task's gallery changes, because up
        /// and down availability depends on gallery indices.
        /// </summary>
        private void MoveUpDownCanExecuteCommandChanged()
        {
            MoveTaskUpCommand.RaiseCanExecuteChanged();
            MoveTaskDownCommand.RaiseCanExecuteChanged();
        }
        #endregion
    }
}
