/*
 * Lets the user choose and order the sorts applied to a collation flow node. The constructor fills
 * a selected list from Clone() results of the incoming sorts, and an available list from the sorts
 * the context manager returns for the node's required context type, minus any whose Id is already
 * selected. The nested command classes move items between the two lists, reorder the selected
 * list, toggle sort direction and edit configuration, and UpdateSequence renumbers the selected
 * list after moves. In this file only OKCmd writes to the node: it stores the selected list in a
 * SortModifier, or removes that modifier when the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessLogic.DataCollation;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.View;
using LormeNix.Reporting.ViewModel.Commands;
using ResourceKeys = LormeNix.Reporting.View.ResourceKeys;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// A ViewModel class to preview/configure Sort.
    /// </summary>
    public class SelectSortWindowViewModel : BaseViewModel<CollationFlowNode>
    {
        #region Members

        private ICommand _okCommand;
        private ICommand _cancelCommand;
        private ICommand _moveLeftCommand;
        private ICommand _moveRightCommand;
        private ICommand _configureCommand;
        private ICommand _moveUpCommand;
        private ICommand _moveDownCommand;
        private ICommand _toggleSortOrderCommand;

        /// <summary>
        /// Sorts not yet chosen; each one carries the reset state of sequence 0, empty configured
        /// value and Ascending.
        /// </summary>
        private EntityCollection<DisplaySort> _availableSorts;
        /// <summary>
        /// Chosen sorts; their order in this list is the sort sequence that OKCmd saves.
        /// </summary>
        private EntityCollection<DisplaySort> _selectedSorts;
        private DisplaySort _currentAvailableSort;
        private DisplaySort _currentSelectedSort;
        private IContextManager _currentContextManager;

        /// <summary>
        /// Maps each sort order to its display text from ResourceKeys; exposed unchanged through
        /// SortOrders for binding.
        /// </summary>
        private readonly Dictionary<DataSortOrder, string> _sortOrders;

        #endregion Members

        #region Constructor

        /// <summary>
        /// Constructor for SelectSortWindowViewModel.
        /// </summary>
        /// <param name="flowNode"></param>
        /// <param name="selectedSorts"></param>
        /// <param name="contextManager"></param>
        /// <param name="mode"></param>
        public SelectSortWindowViewModel(CollationFlowNode flowNode, IEnumerable<DisplaySort> selectedSorts, IContextManager contextManager, EditMode mode)
            : base(flowNode, mode)
        {
            // Must be assigned before InitializeData, which queries this context manager for the
            // full list of sorts.
            this._currentContextManager = contextManager;
            this._sortOrders = ResourceKeys.GetSortOrderTextMapping();
            InitializeData(selectedSorts);
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets the available data sorts which are not added in the ObservableCollection.
        /// </summary>
        public IReadOnlyList<DisplaySort> AvailableSorts
        {
            // Each get builds a new read-only wrapper over the same underlying collection, so
            // change notifications from the list still reach the view.
            get { return new ReadOnlyObservableCollection<DisplaySort>(this._availableSorts); }
        }

        /// <summary>
        /// Gets the data sorts added in the ObservableCollection of Data sort.
        /// </summary>
        public IList<DisplaySort> SelectedSorts
        {
            // Typed as IList, but the wrapper is read-only, so Add or Remove through this property
            // throw NotSupportedException; the commands change _selectedSorts directly.
            get { return new ReadOnlyObservableCollection<DisplaySort>(this._selectedSorts); }
        }

        /// <summary>
        /// Gets or sets the CurrentAvailableSort.
        /// </summary>
        public DisplaySort CurrentAvailableSort
        {
            get
            { return this._currentAvailableSort; }
            set
            {
                // Raises a change notification only when a different value is assigned.
                if (_currentAvailableSort != value)
                {
                    this._currentAvailableSort = value;
                    OnNonEntityPropertyChanged("CurrentAvailableSort");
                }
            }
        }

        /// <summary>
        /// Gets or sets the CurrentSelectedSort.
        /// </summary>
        public DisplaySort CurrentSelectedSort
        {
            get
            { return this._currentSelectedSort; }
            set
            {
                if (_currentSelectedSort != value)
                {
                    this._currentSelectedSort = value;
                    OnNonEntityPropertyChanged("CurrentSelectedSort");
                }
            }
        }

        public IContextManager CurrentContextManager
        {
            get { return _currentContextManager; }
        }

        public Dictionary<DataSortOrder, string> SortOrders
        {
            get
            {
                return _sortOrders;
            }
        }

        #endregion Properties

        #region Commands

        /// <summary>
        /// Gets the OK command.
        /// </summary>
        public ICommand OKCommand
        {
            get
            {
                // Created on first access and cached, so every binding gets the same command
                // instance; the other command getters follow the same pattern.
                if (this._okCommand == null)
                    this._okCommand = new OKCmd(this);
                return this._okCommand;
            }
        }

        /// <summary>
        /// Gets the Cancel command.
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                if (this._cancelCommand == null)
                    this._cancelCommand = new CancelCmd(this);
                return this._cancelCommand;
            }
        }

        /// <summary>
        /// Gets the move command to move the data sorts from selected to available.
        /// </summary>
        public ICommand MoveLeftCommand
        {
            get
            {
                if (this._moveLeftCommand == null)
                    this._moveLeftCommand = new MoveLeftCmd(this);
                return this._moveLeftCommand;
            }
        }

        /// <summary>
        /// Gets the move command to move the data sorts from available to selected.
        /// </summary>
        public ICommand MoveRightCommand
        {
            get
            {
                if (this._moveRightCommand == null)
                    this._moveRightCommand = new MoveRightCmd(this);
                return this._moveRightCommand;
            }
        }

        /// <summary>
        /// Gets the move command to move up the position of data sorts ObservableCollection.
        /// </summary>
        public ICommand MoveUpCommand
        {
            get
            {
                if (this._moveUpCommand == null)
                    this._moveUpCommand = new MoveUpCmd(this);
                return this._moveUpCommand;
            }
        }

        /// <summary>
        /// Gets the move command to move down the position of the data sorts ObservableCollection.
        /// </summary>
        public ICommand MoveDownCommand
        {
            get
            {
                if (this._moveDownCommand == null)
                    this._moveDownCommand = new MoveDownCmd(this);
                return this._moveDownCommand;
            }
        }

        /// <summary>
        /// Gets the configuration command to edit the configuration of the selected sort.
        /// </summary>
        public ICommand ConfigureCommand
        {
            get
            {
                if (this._configureCommand == null)
                    this._configureCommand = new ConfigureCmd(this);
                return this._configureCommand;
            }
        }

        /// <summary>
        /// Gets the ToggleSortOrder command to toggle the sort order of the column
        /// which has been selected.
        /// </summary>
        public ICommand ToggleSortOrderCommand
        {
            get
            {
                if (_toggleSortOrderCommand == null)
                {
                    _toggleSortOrderCommand = new ToggleSortOrderCmd(this);
                }
                return _toggleSortOrderCommand;
            }
        }

        #endregion Commands

        #region Methods

        #region Public Methods

        /// <summary>
        /// Overriden method which always allows the window to close.
        /// </summary>
        /// <param name="closeResult"></param>
        /// <returns></returns>
        public override bool CanClose(bool closeResult)
        {
            // Returns true whatever closeResult is, so both OK and Cancel close the window without
            // further checks.
            return true;
        }

        #endregion Public Methods

        #region Private methods

        /// <summary>
        /// Initates the SortViewModel
        /// </summary>
        /// <param name="selectedSorts"></param>
        private void InitializeData(IEnumerable<DisplaySort> selectedSorts)
        {
            // selectedSorts must not be null, because the foreach below enumerates it directly.
            this._selectedSorts = new EntityCollection<DisplaySort>();
            foreach (var selectedSort in selectedSorts)
            {
                // Incoming sequence numbers are kept as given; they are recalculated only after a
                // move.
                this._selectedSorts.Add(selectedSort.Clone() as DisplaySort);
            }
            this._availableSorts = new EntityCollection<DisplaySort>();
            // Nodes that are not ContextBasedNode fall back to the Report context type.
            DataContextType requiredContextType = (Entity is ContextBasedNode) ? (Entity as ContextBasedNode).RequiredContextType : DataContextType.Report;
            var allSorts = _currentContextManager.QuerySorts(requiredContextType).ToList();
            var selectedSortIds = this._selectedSorts.ToList().ConvertAll(displaySort => displaySort.Sort.Id);
            // Filters by Id: if the query returns sorts A, B and C and B is already selected, only
            // A and C become available.
            foreach (DataSort sort in allSorts.FindAll(sort => !selectedSortIds.Contains(sort.Id)))
            {
                // New available entries get the same defaults that MoveLeftCmd restores.
                this._availableSorts.Add(new DisplaySort(sort, 0, string.Empty, DataSortOrder.Ascending));
            }
        }

        /// <summary>
        /// Updates the Sequence of the each DataSorts
        /// </summary>
        private void UpdateSequence()
        {
            // Numbering starts at 1 and follows list order, so three selected items get 1, 2 and
            // 3.
            int i = 1;
            foreach (DisplaySort sortItem in this._selectedSorts)
            {
                sortItem.Sequence = i++;
            }

            // Gives views bound to the current item a notification after renumbering, even though
            // the current item itself has not changed.
            OnNonEntityPropertyChanged("CurrentSelectedSort");
        }

        #endregion Private methods

        #endregion Methods

        #region Command Classes

        internal class OKCmd : BaseCommand<SelectSortWindowViewModel>
        {
            public OKCmd(SelectSortWindowViewModel viewModel)
                : base(viewModel)
            { }

            public override void Execute(object parameter)
            {
                // When the view model has errors, nothing is saved and the window stays open.
                if (!ViewModel.HasErrors)
                {
                    SortModifier sortModifier;
                    // A null result afterwards means the node has no SortModifier yet.
                    CollationFlowNodeBC.TryGetModifier(ViewModel.Entity, out sortModifier);
                    if (ViewModel.SelectedSorts.Count > 0)
                    {
                        // The modifier is created only when there is something to store.
                        if (sortModifier == null)
                        {
                            sortModifier = new SortModifier();
                            CollationFlowNodeBC.AddModifier(ViewModel.Entity, sortModifier);
                        }
                        // All three maps are cleared before refilling so they hold exactly the
                        // current selection, each keyed by sort Id.
                        sortModifier.ConfiguredValues.Clear();
                        sortModifier.Sequences.Clear();
                        sortModifier.SortOrders.Clear();
                        foreach (DisplaySort displaySort in ViewModel.SelectedSorts)
                        {
                            var sortId = displaySort.Sort.Id;
                            sortModifier.ConfiguredValues.Add(sortId, displaySort.ConfiguredValue);
                            sortModifier.Sequences.Add(sortId, displaySort.Sequence);
                            sortModifier.SortOrders.Add(sortId, displaySort.SortOrder);
                        }
                    }
                    else if (sortModifier != null)
                    {
                        CollationFlowNodeBC.RemoveModifier(ViewModel.Entity, typeof(SortModifier));
                    }
                    ViewModel.Close(true);
                }
            }
        }

        internal class CancelCmd : BaseCommand<SelectSortWindowViewModel>
        {
            public CancelCmd(SelectSortWindowViewModel viewModel)
                : base(viewModel)
            { }

            public override void Execute(object parameter)
            {
                // Closes with false and leaves the node untouched; the working lists are discarded
                // with the view model.
                ViewModel.Close(false);
            }
        }

        internal class MoveLeftCmd : BaseCommand<SelectSortWindowViewModel>
        {
            public MoveLeftCmd(SelectSortWindowViewModel viewModel)
                : base(viewModel)
            { }

            public override bool CanExecute(object parameter)
            {
                // Disabled until an item in the selected list is current.
                return ViewModel.CurrentSelectedSort != null;
            }

            public override void Execute(object parameter)
            {
                // Resets the item to the defaults of an available entry before moving it back.
                ViewModel._currentSelectedSort.Sequence = 0;
                ViewModel._currentSelectedSort.SortOrder = DataSortOrder.Ascending;
                ViewModel._currentSelectedSort.ConfiguredValue = string.Empty;
                ViewModel._availableSorts.Add(ViewModel._currentSelectedSort);
                // Removing the item leaves a gap in the numbering; UpdateSequence closes it, so
                // removing the second of 1, 2, 3 leaves 1, 2.
                ViewModel._selectedSorts.Remove(ViewModel._currentSelectedSort);
                ViewModel.UpdateSequence();
            }
        }

        internal class MoveRightCmd : BaseCommand<SelectSortWindowViewModel>
        {
            public MoveRightCmd(SelectSortWindowViewModel viewModel)
                : base(viewModel)
            { }

            public override bool CanExecute(object parameter)
            {
                return ViewModel.CurrentAvailableSort != null;
            }

            public override void Execute(object parameter)
            {
                // Appends at the end with the next number: with two items selected, the new one
                // gets 3. This matches what UpdateSequence would assign, so no renumbering is
                // needed.
                ViewModel._currentAvailableSort.Sequence = ViewModel._selectedSorts.Count + 1;
                ViewModel._selectedSorts.Add(ViewModel._currentAvailableSort);
                // Assigned through the property so the view's selection follows the moved item.
                ViewModel.CurrentSelectedSort = ViewModel._currentAvailableSort;
                ViewModel._availableSorts.Remove(ViewModel._currentAvailableSort);
            }
        }

        internal class MoveUpCmd : BaseCommand<SelectSortWindowViewModel>
        {
            public MoveUpCmd(SelectSortWindowViewModel viewModel)
                : base(viewModel)
            { }

            public override bool CanExecute(object parameter)
            {
                // Disabled when nothing is current or the current item is already first.
                return ViewModel.CurrentSelectedSort != null && ViewModel.SelectedSorts.IndexOf(ViewModel.CurrentSelectedSort) > 0;
            }

            public override void Execute(object parameter)
            {
                int index = ViewModel._selectedSorts.IndexOf(ViewModel._currentSelectedSort);
                // Swaps the item with its upper neighbour, then renumbers: moving index 2 to 1
                // gives the moved item sequence 2.
                ViewModel._selectedSorts.Move(index, index - 1);
                ViewModel.UpdateSequence();
            }
        }

        internal class MoveDownCmd : BaseCommand<SelectSortWindowViewModel>
        {
            public MoveDownCmd(SelectSortWindowViewModel viewModel)
                : base(viewModel)
            { }

            public override bool CanExecute(object parameter)
            {
                // Disabled when nothing is current or the current item is already last.
                return ViewModel.CurrentSelectedSort != null && ViewModel.SelectedSorts.IndexOf(ViewModel.CurrentSelectedSort) < ViewModel.SelectedSorts.Count - 1;
            }

            public override void Execute(object parameter)
            {
                int index = ViewModel._selectedSorts.IndexOf(ViewModel._currentSelectedSort);
                ViewModel._selectedSorts.Move(index, index + 1);
                ViewModel.UpdateSequence();
            }
        }

        internal class ConfigureCmd : BaseCommand<SelectSortWindowViewModel>
        {
            public ConfigureCmd(SelectSortWindowViewModel viewModel)
                : base(viewModel)
            { }

            public override bool CanExecute(object parameter)
            {
                // Enabled only for a current item whose Sort reports IsConfigurable.
                return ViewModel.CurrentSelectedSort != null && ViewModel.CurrentSelectedSort.Sort.IsConfigurable;
            }

            public override void Execute(object parameter)
            {
                // The using block keeps the help topic override in effect only while the
                // configuration editor is open.
                using (new HelpProvider.TopicOverride(@"Shared\ExternalWindows\ConfigureSortWindow.htm"))
                {
                    // Passes the active window and the existing value to the editor, then stores
                    // whatever it returns as the new configured value.
                    ViewModel.CurrentSelectedSort.ConfiguredValue = ViewModel.CurrentSelectedSort.Sort.EditConfiguration(WindowHelper.GetActiveWindow(), ViewModel.CurrentSelectedSort.ConfiguredValue);
                }
            }
        }

        /// <summary>
        /// This class forms a command to toggle the
        /// SortOrder of the selected column
        /// </summary>
        internal class ToggleSortOrderCmd : BaseCommand<SelectSortWindowViewModel>
        {
            public ToggleSortOrderCmd(SelectSortWindowViewModel viewModel)
                : base(viewModel)
            {
            }

            /// <summary>
            /// Acts on the row passed as the command parameter, not on CurrentSelectedSort, so any
            /// row the view passes in can be toggled.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                return parameter is DisplaySort;
            }

            public override void Execute(object parameter)
            {
                DisplaySort sortItem = parameter as DisplaySort;

                // Any order other than Ascending becomes Ascending.
                if (sortItem.SortOrder == DataSortOrder.Ascending)
                    sortItem.SortOrder = DataSortOrder.Descending;
                else
                    sortItem.SortOrder = DataSortOrder.Ascending;
            }
        }

        #endregion Command Classes
    }
}
