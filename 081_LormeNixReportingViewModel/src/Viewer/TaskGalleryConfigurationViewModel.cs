/*
 * Lets the user keep two ordered lists of task galleries: shared ones with no owning user, and the
 * current user's own. The constructor loads copies from the gallery manager, drops inactive
 * entries, sorts them by sequence and renumbers them from zero. Nested command classes each hold
 * the view model and a private/public flag, and they change only these in-memory lists. Removed
 * galleries are parked in deleted lists, and nothing is written until OkCmd calls CommitChanges.
 * Every list change is followed by renumbering and a property-changed event, because the bound
 * views are rebuilt from the lists each time they are read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.SecurityLogic;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessLogic.SelectionLists;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.SecurityLogic;
using LormeNix.Reporting.BusinessManagers.SelectionLists;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.Viewer;
using BUSINESSENTITIES = LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.View;
using LormeNix.Reporting.ViewModel.Commands;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// Provide a nice view model class for Task Gallery configuration.
    /// </summary>
    public class TaskGalleryConfigurationViewModel : BaseViewModel
    {
        #region Private Data Members

        /// <summary>
        /// Each command field stays null until its property is first read, then holds the same
        /// instance for the life of the view model.
        /// </summary>
        private ICommand _okCommand;
        private ICommand _addTaskGalleryCommand;
        private ICommand _editPublicTaskGalleryCommand;
        private ICommand _deletePublicTaskGalleryCommand;
        private ICommand _movePublicGalleryUpCommand;
        private ICommand _movePublicGalleryDownCommand;
        private ICommand _editPrivateTaskGalleryCommand;
        private ICommand _deletePrivateTaskGalleryCommand;
        private ICommand _movePrivateGalleryUpCommand;
        private ICommand _movePrivateGalleryDownCommand;

        /// <summary>
        /// These three values are read once in the constructor, so permission or user changes made
        /// while the window is open are not seen.
        /// </summary>
        private bool _isLormeNixUser;
        private bool _allowPublicEditing;
        private Guid _currentUserId;
        /// <summary>
        /// Starts as the Cancel resource string; UpdateCancelButtonText switches it to the Close
        /// string after the first add, edit or delete.
        /// </summary>
        private string _cancelButtonText;

        /// <summary>
        /// Working copies of the public galleries, in display order. After any renumbering, each
        /// item's Sequence equals its list index.
        /// </summary>
        private List<BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery> _publicGalleries;
        /// <summary>
        /// Stays null until the first public removal; CommitChanges checks for null before
        /// deleting.
        /// </summary>
        private List<BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery> _deletedPublicGalleries;
        /// <summary>
        /// Bound to the public list's selection. RemoveGallery clears it, and the add, edit and
        /// move paths set it.
        /// </summary>
        private BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery _selectedPublicGallery;

        /// <summary>
        /// Working copies of the current user's galleries, kept in the same index-equals-Sequence
        /// order as the public list.
        /// </summary>
        private List<BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery> _privateGalleries;
        /// <summary>
        /// Stays null until the first private removal, like its public counterpart.
        /// </summary>
        private List<BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery> _deletedPrivateGalleries;
        private BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery _selectedPrivateGallery;

        #endregion


        #region Constructor

        /// <summary>
        /// Creates and initializes a new instance of the <see cref="TaskGalleryConfigurationViewModel"/> class.
        /// </summary>
        public TaskGalleryConfigurationViewModel()
        {
            // Security values are captured before loading so the commands' CanExecute checks can
            // use them straight away.
            _isLormeNixUser = SecurityContext.Instance.IsLormeNixUser;
            _currentUserId = LoggedInUserHelper.UserId;
            _allowPublicEditing = ReportingSecurityManager.CanCurrentUserExecute(ReportingPermission.AdministerReportingOutput);

            var taskGalleryManager = ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery>();
            var allGalleries = new ListCollectionView(taskGalleryManager.GetAllItems());

            // A null user id asks the manager for public galleries, and the current user's id asks
            // for that user's private ones; both results are cloned so edits stay local until
            // commit.
            _publicGalleries = CloneGalleries(taskGalleryManager.GetByUser(null));
            _privateGalleries = CloneGalleries(taskGalleryManager.GetByUser(_currentUserId));
            
            // The index moves forward only when an item is kept, because RemoveAt shifts the next
            // item into the current slot. For example, with [active, inactive, inactive, active],
            // index 1 is removed twice before the index reaches the last item.
            int index = 0;
            while (index < _publicGalleries.Count)
            {
              if (_publicGalleries[index].IsActive == false)
                _publicGalleries.RemoveAt(index);
              else
                index++;
            }
            index = 0;
            while (index < _privateGalleries.Count)
            {
              if (_privateGalleries[index].IsActive == false)
                _privateGalleries.RemoveAt(index);
              else
                index++;
            }

            // Sorting first and renumbering afterwards turns stored sequences with gaps into a
            // dense range: stored values 3, 7, 9 become 0, 1, 2 in the same order.
            _publicGalleries.Sort(BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery.CompareSequence);
            _privateGalleries.Sort(BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery.CompareSequence);

            ResequencePrivateGalleries();
            ResequencePublicGalleries();

            // The dialog opens with Cancel, because nothing has been changed yet.
            _cancelButtonText = ReportingResourceHelper.GetResourceString("ButtonText_Cancel");
        }

        #endregion


        #region Public Properties

        public bool IsLormeNixUser
        {
            get { return _isLormeNixUser; }
        }

        public bool AllowPublicEditing
        {
            get { return _allowPublicEditing; }
        }

        public ListCollectionView PublicGalleries
        {
            get
            {
                // A new view is built on every read and sorted by Sequence. Since Sequence mirrors
                // list position, an item's index in the view equals its index in the backing list,
                // and the move commands rely on this. Raising "PublicGalleries" makes bindings
                // fetch a fresh view.
                return new ListCollectionView(_publicGalleries)
                {
                    SortDescriptions = { new SortDescription("Sequence", ListSortDirection.Ascending) }
                };
            }
        }

        public ListCollectionView PrivateGalleries
        {
            get
            {
                // Built the same way as PublicGalleries, so view indexes match the private backing
                // list.
                return new ListCollectionView(_privateGalleries)
                {
                    SortDescriptions = { new SortDescription("Sequence", ListSortDirection.Ascending) }
                };
            }
        }

        public BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery SelectedPublicGallery
        {
            get
            {
                return _selectedPublicGallery;
            }
            set
            {
                // The change event is raised only when a different reference is assigned, so
                // reassigning the current item does nothing.
                if (_selectedPublicGallery != value)
                {
                    _selectedPublicGallery = value;
                    OnPropertyChanged("SelectedPublicGallery");
                }
            }
        }

        public BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery SelectedPrivateGallery
        {
            get
            {
                return _selectedPrivateGallery;
            }
            set
            {
                if (_selectedPrivateGallery != value)
                {
                    // Same rule as the public setter: the event fires only on a new reference.
                    _selectedPrivateGallery = value;
                    OnPropertyChanged("SelectedPrivateGallery");
                }
            }
        }
        
        public string CancelButtonText
        {
            get { return _cancelButtonText; }
        }

        #endregion


        #region Commands

        public ICommand OkCommand
        {
            get
            {
                // Created on first access and reused afterwards, so bindings always see the same
                // command object.
                if (_okCommand == null)
                {
                    _okCommand = new OkCmd(this);
                }
                return _okCommand;
            }
        }

        public ICommand AddTaskGalleryCommand
        {
            get
            {
                if (_addTaskGalleryCommand == null)
                {
                    _addTaskGalleryCommand = new AddTaskGalleryCmd(this);
                }
                return _addTaskGalleryCommand;
            }
        }

        public ICommand EditPublicTaskGalleryCommand
        {
            get
            {
                if (_editPublicTaskGalleryCommand == null)
                {
                    // The false flag makes the edit command use the public list and selection; the
                    // private property below passes true.
                    _editPublicTaskGalleryCommand = new EditTaskGalleryCmd(this, false);
                }
                return _editPublicTaskGalleryCommand;
            }
        }

        public ICommand EditPrivateTaskGalleryCommand
        {
            get
            {
                if (_editPrivateTaskGalleryCommand == null)
                {
                    _editPrivateTaskGalleryCommand = new EditTaskGalleryCmd(this, true);
                }
                return _editPrivateTaskGalleryCommand;
            }
        }

        public ICommand DeletePublicTaskGalleryCommand
        {
            get
            {
                if (_deletePublicTaskGalleryCommand == null)
                {
                    // Public and private delete commands share one class and differ only in this
                    // flag.
                    _deletePublicTaskGalleryCommand = new DeleteTaskGalleryCmd(this, false);
                }
                return _deletePublicTaskGalleryCommand;
            }
        }

        public ICommand DeletePrivateTaskGalleryCommand
        {
            get
            {
                if (_deletePrivateTaskGalleryCommand == null)
                {
                    _deletePrivateTaskGalleryCommand = new DeleteTaskGalleryCmd(this, true);
                }
                return _deletePrivateTaskGalleryCommand;
            }
        }

        public ICommand MovePublicGalleryUpCommand
        {
            get
            {
                if (_movePublicGalleryUpCommand == null)
                {
                    // Move commands read the selection and list for the side named by the flag.
                    _movePublicGalleryUpCommand = new MoveGalleryUpCmd(this, false);
                }
                return _movePublicGalleryUpCommand;
            }
        }

        public ICommand MovePrivateGalleryUpCommand
        {
            get
            {
                if (_movePrivateGalleryUpCommand == null)
                {
                    _movePrivateGalleryUpCommand = new MoveGalleryUpCmd(this, true);
                }
                return _movePrivateGalleryUpCommand;
            }
        }

        public ICommand MovePublicGalleryDownCommand
        {
            get
            {
                if (_movePublicGalleryDownCommand == null)
                {
                    _movePublicGalleryDownCommand = new MoveGalleryDownCmd(this, false);
                }
                return _movePublicGalleryDownCommand;
            }
        }

        public ICommand MovePrivateGalleryDownCommand
        {
            get
            {
                if (_movePrivateGalleryDownCommand == null)
                {
                    _movePrivateGalleryDownCommand = new MoveGalleryDownCmd(this, true);
                }
                return _movePrivateGalleryDownCommand;
            }
        }
        #endregion

        #region private methods to keep the text in sync

        private void UpdateCancelButtonText()
        {
          // Called after each successful add, edit or delete. The event is raised only the first
          // time, when the text actually changes.
          string newText = ReportingResourceHelper.GetResourceString("ButtonText_Close");
          if (_cancelButtonText != newText)
          {
            _cancelButtonText = newText;
            OnPropertyChanged("CancelButtonText");
          }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Re-reads the gallery from the manager by id and adds a clone to whichever list
        /// IsPrivateGallery picks, then selects it. An id the manager cannot find leaves both lists
        /// unchanged.
        /// </summary>
        private void AddGalleryById(Guid guid)
        {
            BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery gallery = ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery>().Get(guid) as BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery;
            if (gallery != null)
            {
                BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery cloneGallery = gallery.Clone() as BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery;
                // The list is chosen from the fetched gallery itself, not from which button was
                // pressed.
                if (ReportingOutputTaskGalleryBC.IsPrivateGallery(cloneGallery))
                {
                    _privateGalleries.Add(cloneGallery);
                    SelectedPrivateGallery = cloneGallery;
                    OnPropertyChanged("PrivateGalleries");
                }
                else
                {
                    // The item is appended. AddTaskGalleryCmd gave it a Sequence equal to the old
                    // count, which keeps index and Sequence aligned as long as the stored value is
                    // unchanged.
                    _publicGalleries.Add(cloneGallery);
                    SelectedPublicGallery = cloneGallery;
                    OnPropertyChanged("PublicGalleries");
                }
            }
        }

        /// <summary>
        /// Replaces the list entry that held originalGallery with a fresh clone of the manager's
        /// copy for galleryId. If the original is no longer in its list, neither list changes.
        /// </summary>
        private void UpdateGalleryValues(BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery originalGallery, Guid galleryId)
        {
            BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery updatedGallery = ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery>().Get(galleryId).Clone() as BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery;
            if (ReportingOutputTaskGalleryBC.IsPrivateGallery(originalGallery))
            {
                if (_privateGalleries.Contains(originalGallery))
                {
                    int index = _privateGalleries.IndexOf(originalGallery);
                    // Replacing in place keeps the gallery's position in the list.
                    _privateGalleries[index] = updatedGallery;
                    OnPropertyChanged("PrivateGalleries");
                    // Selection is set after the list event so that it points at the new object in
                    // the rebuilt view.
                    SelectedPrivateGallery = updatedGallery;
                }
            }
            else
            {
                if (_publicGalleries.Contains(originalGallery))
                {
                    int index = _publicGalleries.IndexOf(originalGallery);
                    _publicGalleries[index] = updatedGallery;
                    OnPropertyChanged("PublicGalleries");
                    SelectedPublicGallery = updatedGallery;
                }
            }
        }
        
        /// <summary>
        /// Takes the gallery out of its list, closes the gap in sequence numbers, clears the
        /// selection and records the gallery for deletion at commit. A gallery not found in its
        /// list is ignored and is not recorded.
        /// </summary>
        private void RemoveGallery(BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery galleryToRemove)
        {
            if (ReportingOutputTaskGalleryBC.IsPrivateGallery(galleryToRemove))
            {
                if (_privateGalleries.Contains(galleryToRemove))
                {
                    _privateGalleries.Remove(galleryToRemove);
                    // Renumbering keeps the sequence dense: removing the middle of 0, 1, 2 leaves
                    // the other two as 0, 1.
                    ResequencePrivateGalleries();
                    OnPropertyChanged("PrivateGalleries");
                    SelectedPrivateGallery = null;

                    // The deleted list is created on first use; CommitChanges treats null and
                    // empty the same.
                    if (_deletedPrivateGalleries == null)
                    {
                        _deletedPrivateGalleries = new List<BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery>();
                    }
                    _deletedPrivateGalleries.Add(galleryToRemove);
                }
            }
            else
            {
                if (_publicGalleries.Contains(galleryToRemove))
                {
                    _publicGalleries.Remove(galleryToRemove);
                    ResequencePublicGalleries();
                    OnPropertyChanged("PublicGalleries");
                    SelectedPublicGallery = null;

                    if (_deletedPublicGalleries == null)
                    {
                        _deletedPublicGalleries = new List<BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery>();
                    }
                    _deletedPublicGalleries.Add(galleryToRemove);
                }
            }
        }

        /// <summary>
        /// Sets each private gallery's Sequence to its list index (0, 1, 2, …). Callers run this
        /// after any insert, remove or reorder so the Sequence-sorted view keeps list order.
        /// </summary>
        private void ResequencePrivateGalleries()
        {
            int newSequence = 0;
            foreach (BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery gallery in _privateGalleries)
            {
                gallery.Sequence = newSequence++;
            }
        }

        /// <summary>
        /// Public counterpart of ResequencePrivateGalleries, with the same numbering rule.
        /// </summary>
        private void ResequencePublicGalleries()
        {
            int newSequence = 0;
            foreach (BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery gallery in _publicGalleries)
            {
                gallery.Sequence = newSequence++;
            }
        }

        private void SwapPrivateSequence(int leftSequence, int rightSequence)
        {
            // Reversing the two-element range that starts at leftSequence swaps that item with the
            // one after it. For example, [A, B, C] with leftSequence 1 becomes [A, C, B], and
            // renumbering then gives A=0, C=1, B=2.
            _privateGalleries.Reverse(leftSequence, 2);
            ResequencePrivateGalleries();
            OnPropertyChanged("PrivateGalleries");
        }

        private void SwapPublicSequence(int leftSequence, int rightSequence)
        {
            // Same two-item swap on the public list, followed by renumbering and a view refresh.
            _publicGalleries.Reverse(leftSequence, 2);
            ResequencePublicGalleries();
            OnPropertyChanged("PublicGalleries");
        }

        /// <summary>
        /// Commits this change to the database.
        /// </summary>
        private void CommitChanges()
        {
            // Writes every kept gallery, then the deletions, and finally raises one change
            // notification per gallery id, so listeners hear about each gallery once.
            ReportingOutputTaskGalleryManagerBC taskGalleryManager = ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery>();
            Dictionary<Guid, ReportingEntityUpdateType> savedEntityIds = new Dictionary<Guid, ReportingEntityUpdateType>();

            // commit any insert/update operations.
            foreach (BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery gallery in _publicGalleries)
            {
                // Whether a gallery is Added or Updated is decided before Update runs: a gallery
                // the manager cannot find by id is reported as Added.
                savedEntityIds[gallery.Id] = taskGalleryManager.Get(gallery.Id) == null ? ReportingEntityUpdateType.Added : ReportingEntityUpdateType.Updated;
                // Galleries that were only reordered are written too, because each one in the list
                // goes through Update.
                taskGalleryManager.Update(gallery);
            }

            foreach (BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery gallery in _privateGalleries)
            {
                savedEntityIds[gallery.Id] = taskGalleryManager.Get(gallery.Id) == null ? ReportingEntityUpdateType.Added : ReportingEntityUpdateType.Updated;
                taskGalleryManager.Update(gallery);
            }

            // commit any delete operations.
            if (_deletedPublicGalleries != null && _deletedPublicGalleries.Count > 0)
            {
                // Deletions run after the updates, and writing Deleted replaces any earlier Added
                // or Updated entry for the same id.
                foreach (BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery gallery in _deletedPublicGalleries)
                {
                    taskGalleryManager.Delete(gallery);
                    savedEntityIds[gallery.Id] = ReportingEntityUpdateType.Deleted;
                }
            }
            if (_deletedPrivateGalleries != null && _deletedPrivateGalleries.Count > 0)
            {
                foreach (BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery gallery in _deletedPrivateGalleries)
                {
                    taskGalleryManager.Delete(gallery);
                    savedEntityIds[gallery.Id] = ReportingEntityUpdateType.Deleted;
                }
            }

            // notify of any changes.
            foreach (KeyValuePair<Guid, ReportingEntityUpdateType> changedEntity in savedEntityIds)
            {
                // Dictionary keys make each id appear once, even when it was both updated and
                // deleted.
                ReportingUpdateManager.OnReportingEntityChanged(changedEntity.Value, this, typeof(BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery), changedEntity.Key);
            }
        }

        /// <summary>
        /// Command parameters choose the list: only the exact string "Private" (ordinal,
        /// case-sensitive) means private; null, other types and any other text mean public.
        /// </summary>
        internal bool IsForPrivateGallery(object parameter)
        {
            string parameterValue = parameter as string;
            return (parameterValue != null) && (string.CompareOrdinal(parameterValue, "Private") == 0);
        }

        /// <summary>
        /// Clones the galleries.
        /// </summary>
        /// <param name="galleries">The galleries.</param>
        private List<BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery> CloneGalleries(IEnumerable<BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery> galleries)
        {
            var clonedGalleries = new List<BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery>();
            // A null source gives an empty list, so the constructor's loops and sort still work.
            if (galleries != null)
            {
                foreach (BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery gallery in galleries)
                {
                    // Clones are stored, so changes made in the dialog stay off the manager's
                    // instances until CommitChanges writes them.
                    clonedGalleries.Add(gallery.Clone() as BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery);
                }
            }
            return clonedGalleries;
        }
        #endregion

        #region Private command classes

        internal class OkCmd : BaseCommand<TaskGalleryConfigurationViewModel>
        {
            public OkCmd(TaskGalleryConfigurationViewModel viewModel)
                : base(viewModel)
            {
            }

            public override void Execute(object parameter)
            {
                // Changes are saved before the window closes with a true result.
                ViewModel.CommitChanges();
                ViewModel.Close(true);
            }
        }

        internal class AddTaskGalleryCmd : BaseCommand<TaskGalleryConfigurationViewModel>
        {
            public AddTaskGalleryCmd(TaskGalleryConfigurationViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// The add command takes its target list from the command parameter and not from a
            /// fixed flag.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                // public galleries may only be modified by users with permissions; private galleries can always be added.
                if (ViewModel.IsForPrivateGallery(parameter))
                {
                    return true;
                }
                return ViewModel.AllowPublicEditing;
            }

            public override void Execute(object parameter)
            {
                var gallery = new BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery();
                if (ViewModel.IsForPrivateGallery(parameter))
                {
                    // A private gallery is owned by the current user, and its Sequence is set to
                    // the current count so it lands at the end; for 3 existing galleries it gets
                    // 3.
                    gallery.UsersId = LoggedInUserHelper.UserId;
                    gallery.Sequence = ViewModel.PrivateGalleries.Count;
                }
                else
                {
                    // A null UsersId marks the gallery as public, matching GetByUser(null) in the
                    // constructor.
                    gallery.UsersId = null;
                    gallery.Sequence = ViewModel.PublicGalleries.Count;
                }

                // The edit dialog runs modally; only a true result goes on to the manager check.
                EditTaskGalleryViewModel editTaskGalleryVM = new EditTaskGalleryViewModel(gallery, EditMode.AddNew);
                EditTaskGalleryWindow editTaskGalleryVW = new EditTaskGalleryWindow { DataContext = editTaskGalleryVM };
                bool? dialogResult = editTaskGalleryVW.ShowDialog();
                if (dialogResult.GetValueOrDefault(false))
                {
                    // The gallery is added only if the manager now holds its id, so a dialog that
                    // returned true without storing it leaves the lists unchanged.
                    if( ManagerBCMapper.Instance.GetManagerBC<ReportingOutputTaskGalleryManagerBC, BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery>().Get(editTaskGalleryVM.Entity.Id) != null )
                    {
                        ViewModel.AddGalleryById(editTaskGalleryVM.Entity.Id);
                        ViewModel.UpdateCancelButtonText();
                    }
                }
            }
        }

        internal class EditTaskGalleryCmd : BaseCommand<TaskGalleryConfigurationViewModel>
        {
            private bool _privateGalleryCommand;

            /// <summary>
            /// True makes this command act on the private list and selection, false on the public
            /// ones.
            /// </summary>
            public EditTaskGalleryCmd(TaskGalleryConfigurationViewModel viewModel, bool privateGalleryCommand)
                : base(viewModel)
            {
                _privateGalleryCommand = privateGalleryCommand;
            }

            /// <summary>
            /// Public galleries need AllowPublicEditing. Either list then needs a selected gallery
            /// that is user defined, unless the user is a LormeNix user.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                // you can only edit public galleries if you have permission to and you own the gallery; private galleries only need that you own the gallery
                if (!_privateGalleryCommand && (!ViewModel.AllowPublicEditing))
                {
                    return false;
                }

                // The gallery is taken from the selection on the side chosen by the flag; nothing
                // selected means the command is disabled.
                BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery gallery = _privateGalleryCommand ? ViewModel.SelectedPrivateGallery : ViewModel.SelectedPublicGallery;
                if (gallery != null)
                {
                    if (gallery.IsUserDefined || ViewModel.IsLormeNixUser)
                    {
                        return true;
                    }
                }
                return false;
            }

            public override void Execute(object parameter)
            {
                // Execute repeats the CanExecute checks for selection and IsUserDefined or
                // LormeNix user, but not the public-permission check.
                BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery gallery = _privateGalleryCommand ? ViewModel.SelectedPrivateGallery : ViewModel.SelectedPublicGallery;
                if (gallery != null)
                {
                    if (gallery.IsUserDefined || ViewModel.IsLormeNixUser)
                    {
                        // The id is read before the dialog opens, and UpdateGalleryValues uses it
                        // to look up the saved version.
                        Guid currentGalleryId = gallery.Id;
                        var editTaskGalleryViewModel = new EditTaskGalleryViewModel(gallery, EditMode.Edit);
                        var editTaskGalleryWindow = new EditTaskGalleryWindow { DataContext = editTaskGalleryViewModel };
                        bool? dialogResult = editTaskGalleryWindow.ShowDialog();
                        if (dialogResult.GetValueOrDefault(false))
                        {
                            // The original object is passed so its list slot can be found and
                            // swapped for the refreshed copy.
                            ViewModel.UpdateGalleryValues(gallery, currentGalleryId);
                            ViewModel.UpdateCancelButtonText();
                        }
                     }
                 }
            }
        }

        internal class DeleteTaskGalleryCmd : BaseCommand<TaskGalleryConfigurationViewModel>
        {
            private bool _privateGalleryCommand;

            public DeleteTaskGalleryCmd(TaskGalleryConfigurationViewModel viewModel, bool privateGalleryCommand)
                : base(viewModel)
            {
                _privateGalleryCommand = privateGalleryCommand;
            }

            public override bool CanExecute(object parameter)
            {
                // you can only delete public galleries if you have permission to and you own the gallery; private galleries only need that you own the gallery
                if (!_privateGalleryCommand && (!ViewModel.AllowPublicEditing))
                {
                    return false;
                }

                BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery gallery = _privateGalleryCommand ? ViewModel.SelectedPrivateGallery : ViewModel.SelectedPublicGallery;
                if (gallery != null)
                {
                    if (gallery.IsUserDefined || ViewModel.IsLormeNixUser)
                    {
                        // Deletion is enabled only for galleries with no tasks; a null Tasks
                        // collection counts as empty.
                        if ((gallery.Tasks == null)
                            || (gallery.Tasks.Any() == false))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }

            public override void Execute(object parameter)
            {
                // Execute checks only selection and ownership; the no-tasks and public-permission
                // rules come from CanExecute.
                BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery gallery = _privateGalleryCommand ? ViewModel.SelectedPrivateGallery : ViewModel.SelectedPublicGallery;
                if (gallery != null)
                {
                    if (gallery.IsUserDefined || ViewModel.IsLormeNixUser)
                    {
                        ViewModel.RemoveGallery(gallery);
                        ViewModel.UpdateCancelButtonText();
                    }
                }
            }
        }

        internal class MoveGalleryUpCmd : BaseCommand<TaskGalleryConfigurationViewModel>
        {
            private bool _privateGalleryCommand;

            public MoveGalleryUpCmd(TaskGalleryConfigurationViewModel viewModel, bool privateGalleryCommand)
                : base(viewModel)
            {
                _privateGalleryCommand = privateGalleryCommand;
            }

            public override bool CanExecute(object parameter)
            {
                if (_privateGalleryCommand)
                {
                    if (ViewModel.SelectedPrivateGallery != null)
                    {
                        // IndexOf is taken on the view, whose order matches the list. The first
                        // item (index 0) cannot move up, and an item not in the view gives -1,
                        // which also disables the command.
                        return (ViewModel.PrivateGalleries.IndexOf(ViewModel.SelectedPrivateGallery) > 0);
                    }
                }
                else
                {
                    // you can only edit public galleries if you have permission to.
                    if (ViewModel.AllowPublicEditing)
                    {
                        if (ViewModel.SelectedPublicGallery != null)
                        {
                            return (ViewModel.PublicGalleries.IndexOf(ViewModel.SelectedPublicGallery) > 0);
                        }
                    }
                }
                return false;
            }

            public override void Execute(object parameter)
            {
                if (_privateGalleryCommand)
                {
                    BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery selectedGallery = ViewModel.SelectedPrivateGallery;
                    int index = ViewModel.PrivateGalleries.IndexOf(selectedGallery);
                    // For a selection at index 2, items 1 and 2 are swapped, moving it to index 1.
                    ViewModel.SwapPrivateSequence(index - 1, index);
                    // The list event rebuilds the bound view. If that cleared the selection, this
                    // puts the moved gallery back; if it did not, the setter raises nothing.
                    ViewModel.SelectedPrivateGallery = selectedGallery;            
                }
                else
                {
                    BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery selectedGallery = ViewModel.SelectedPublicGallery;
                    int index = ViewModel.PublicGalleries.IndexOf(selectedGallery);
                    ViewModel.SwapPublicSequence(index - 1, index);
                    ViewModel.SelectedPublicGallery = selectedGallery;
                }
            }
        }

        internal class MoveGalleryDownCmd : BaseCommand<TaskGalleryConfigurationViewModel>
        {
            private bool _privateGalleryCommand;

            public MoveGalleryDownCmd(TaskGalleryConfigurationViewModel viewModel, bool privateGalleryCommand)
                : base(viewModel)
            {
                _privateGalleryCommand = privateGalleryCommand;
            }

            public override bool CanExecute(object parameter)
            {
                if (_privateGalleryCommand)
                {
                    if (ViewModel.SelectedPrivateGallery != null)
                    {
                        // The last item, at index Count - 1, cannot move further down.
                        int maxIndex = ViewModel.PrivateGalleries.Count - 1;
                        return (ViewModel.PrivateGalleries.IndexOf(ViewModel.SelectedPrivateGallery) < maxIndex);
                    }
                }
                else
                {
                    // you can only edit public galleries if you have permission to.
                    if (ViewModel.AllowPublicEditing)
                    {
                        if (ViewModel.SelectedPublicGallery != null)
                        {
                            int maxIndex = ViewModel.PublicGalleries.Count - 1;
                            return (ViewModel.PublicGalleries.IndexOf(ViewModel.SelectedPublicGallery) < maxIndex);
                        }
                    }
                }
                return false;
            }

            public override void Execute(object parameter)
            {
                if (_privateGalleryCommand)
                {
                    BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery selectedGallery = ViewModel.SelectedPrivateGallery;
                    int index = ViewModel.PrivateGalleries.IndexOf(selectedGallery);
                    // For a selection at index 1, items 1 and 2 are swapped, moving it to index 2.
                    ViewModel.SwapPrivateSequence(index, index + 1);
                    ViewModel.SelectedPrivateGallery = selectedGallery;
                }
                else
                {
                    BUSINESSENTITIES::SelectionLists.ReportingOutputTaskGallery selectedGallery = ViewModel.SelectedPublicGallery;
                    int index = ViewModel.PublicGalleries.IndexOf(selectedGallery);
                    ViewModel.SwapPublicSequence(index, index + 1);
                    // The selection is restored after the swap, as in MoveGalleryUpCmd.
                    ViewModel.SelectedPublicGallery = selectedGallery;
                }
            }
        }

        #endregion
    }
}
