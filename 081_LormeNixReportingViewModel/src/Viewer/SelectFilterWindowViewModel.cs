/*
 * Backs a modal dialog where filters are moved between an available list and included and excluded
 * lists, given an optional configured value, and then committed. One constructor works on a
 * collation flow node and takes available filters from a context manager for the node's required
 * context type. The other, for the block filter editor, takes available filters directly and sets
 * _editingBlockFilters. Selected filters are cloned on entry, and any filter whose Id is already
 * selected is left out of the available list. In node mode, CommitChanges rebuilds the node's
 * FilterModifier from the two selected lists or removes it when both are empty; in block mode it
 * only closes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessLogic.DataCollation;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.Controls;
using static LormeNix.Reporting.Controls.HelpProvider;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;


namespace LormeNix.Reporting.ViewModel.Viewer
{
    public class SelectFilterWindowViewModel : BaseViewModel<CollationFlowNode>
    {
        #region Local data 

        /// <summary>
        /// All three lists hold DisplayFilter wrappers, and the move commands pass the same
        /// instances between them.
        /// </summary>
        private EntityCollection<DisplayFilter> _availableFilters;
        private EntityCollection<DisplayFilter> _selectedIncludedFilters;
        private EntityCollection<DisplayFilter> _selectedExcludedFilters;
        private DisplayFilter _currentAvailableFilter;
        private DisplayFilter _currentSelectedIncludedFilter;
        private DisplayFilter _currentSelectedExcludedFilter;
        /// <summary>
        /// Stays null when the block-editor constructor is used, so no context query happens in
        /// that mode.
        /// </summary>
        private IContextManager _currentContextManager;
        /// <summary>
        /// Set only by the block-editor constructor; it stops CommitChanges from writing to the
        /// entity.
        /// </summary>
        private readonly bool _editingBlockFilters;

        #endregion

        #region Constructors 

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="flowNode">The node under configuration.</param>
        /// <param name="selectedIncludedFilters">A collection of the filters already selected that should result in inclusion of matching data</param>
        /// <param name="selectedExcludedFilters">A collection of the filters already selected that should result in exclusion of matching data</param>
        public SelectFilterWindowViewModel(CollationFlowNode flowNode,
                                           IEnumerable<DisplayFilter> selectedIncludedFilters,
                                           IEnumerable<DisplayFilter> selectedExcludedFilters,
                                           IContextManager contextManager,
                                           EditMode mode) :
            base(flowNode, mode)
        {
            _currentContextManager = contextManager;

            InitialiseData(selectedIncludedFilters, selectedExcludedFilters);
            InitialiseCommands();
        }

        /// <summary>
        /// Constructor for use by the block filter editor.
        /// </summary>
        /// <param name="selectedIncludedFilters">A list of configured filters that should include matching data in the output.</param>
        /// <param name="selectedExcludedFilters">A list of configured filters that should exclude matching data in the output.</param>
        /// <param name="availableFilters">A list of filters available for editing.</param>
        /// <param name="mode">The edit mode.</param>
        public SelectFilterWindowViewModel(IEnumerable<DisplayFilter> selectedIncludedFilters,
                                           IEnumerable<DisplayFilter> selectedExcludedFilters,
                                           IEnumerable<DataFilter> availableFilters,
                                           EditMode mode) :
            base(new CollationFlowNode(), mode)
        {
            // A new, empty CollationFlowNode is passed to the base only so there is an entity;
            // nothing is committed to it in this mode.
            _editingBlockFilters = true;

            InitialiseData(selectedIncludedFilters, selectedExcludedFilters, availableFilters);
            InitialiseCommands();
        }

        #endregion

        #region Properties 

        /// <summary>
        /// Each read wraps the backing collection in a new read-only view that tracks it rather
        /// than copying it, so it reflects moves made by the commands.
        /// </summary>
        public IReadOnlyList<DisplayFilter> AvailableFilters => new ReadOnlyObservableCollection<DisplayFilter>(_availableFilters);

        public IReadOnlyList<DisplayFilter> SelectedIncludedFilters => new ReadOnlyObservableCollection<DisplayFilter>(_selectedIncludedFilters);

        public IReadOnlyList<DisplayFilter> SelectedExcludedFilters => new ReadOnlyObservableCollection<DisplayFilter>(_selectedExcludedFilters);

        public DisplayFilter CurrentAvailableFilter
        {
            get
            {
                return _currentAvailableFilter;
            }
            set
            {
                if (ReferenceEquals(_currentAvailableFilter, value) == false)
                {
                    _currentAvailableFilter = value;
                    OnNonEntityPropertyChanged("CurrentAvailableFilter");
                }
            }
        }

        public DisplayFilter CurrentSelectedIncludedFilter
        {
            get { return _currentSelectedIncludedFilter; }
            set
            {
                if (ReferenceEquals(_currentSelectedIncludedFilter, value) == false)
                {
                    _currentSelectedIncludedFilter = value;
                    OnNonEntityPropertyChanged("CurrentSelectedIncludedFilter");
                }
            }
        }

        public DisplayFilter CurrentSelectedExcludedFilter
        {
            get { return _currentSelectedExcludedFilter; }
            set
            {
                if (ReferenceEquals(_currentSelectedExcludedFilter, value) == false)
                {
                    _currentSelectedExcludedFilter = value;
                    OnNonEntityPropertyChanged("CurrentSelectedExcludedFilter");
                }
            }
        }

        #endregion

        #region Commands 

        public ICommand OKCommand { get; private set; }

        public ICommand CancelCommand { get; private set; }

        public ICommand MoveToAvailableListCommand { get; private set; }

        public ICommand MoveToSelectedListCommand { get; private set; }

        public ICommand ConfigureCommand { get; private set; }

        #endregion

        #region ViewModelBase implementation 

        /// <summary>
        /// Allow closure without confirmation because this is the model for a modal dialog.
        /// </summary>
        /// <returns>true</returns>
        public override bool CanClose(bool closeResult)
        {
            //
            // It is the creator's responsibility to manage the use of the returned collections.
            //
            return true;
        }

        #endregion

        private void InitialiseData(IEnumerable<DisplayFilter> selectedIncludedFilters,
                                    IEnumerable<DisplayFilter> selectedExcludedFilters)
        {
            InitialiseData(selectedIncludedFilters, selectedExcludedFilters, null);
        }

        private void InitialiseData(IEnumerable<DisplayFilter> selectedIncludedFilters,
                                    IEnumerable<DisplayFilter> selectedExcludedFilters,
                                    IEnumerable<DataFilter> availableFilters)
        {
            // Holds the Ids of all incoming selections, used below to keep those filters out of
            // the available list.
            var selectedIds = new HashSet<System.Guid>();

            // clone filters for potential editing on this window
            _selectedIncludedFilters = new EntityCollection<DisplayFilter>();
            _selectedExcludedFilters = new EntityCollection<DisplayFilter>();

            foreach (var selectedIncludedFilter in selectedIncludedFilters)
            {
                // The clone goes into the list, while the Id is read from the incoming filter.
                _selectedIncludedFilters.Add(selectedIncludedFilter.Clone() as DisplayFilter);
                selectedIds.Add(selectedIncludedFilter.Filter.Id);
            }

            foreach (var selectedExcludedFilter in selectedExcludedFilters)
            {
                _selectedExcludedFilters.Add(selectedExcludedFilter.Clone() as DisplayFilter);
                selectedIds.Add(selectedExcludedFilter.Filter.Id);
            }

            // Defaults to Scheme, and is replaced only when the entity is a ContextBasedNode.
            var contextType = DataContextType.Scheme;

            _availableFilters = new EntityCollection<DisplayFilter>();

            if (_currentContextManager != null)
            {
                if (Entity is ContextBasedNode contextBasedNode)
                    contextType = contextBasedNode.RequiredContextType;


                // get the available filters from the context manager at runtime and clone

                IEnumerable<DataFilter> filters = _currentContextManager.QueryFilters(contextType);

                foreach (var filter in filters)
                {
                    // For example, if Ids A and B are already selected and the context manager
                    // returns A and C, only C is added, wrapped with an empty configured value.
                    if (!selectedIds.Contains(filter.Id))
                        _availableFilters.Add(new DisplayFilter(filter, string.Empty));
                }
            }
            
            // if applicable, add available filters from the designer meta-data

            if (availableFilters != null)
            {
                // The two sources never combine: the node constructor passes null here, and the
                // block constructor leaves the context manager null.
                foreach (var filter in availableFilters)
                {
                    if (!selectedIds.Contains(filter.Id))
                        _availableFilters.Add(new DisplayFilter(filter, string.Empty));
                }
            }
        }

        private void InitialiseCommands()
        {
            // OK and Cancel have no CanExecute check, so they are always enabled.
            OKCommand = new DelegateCommand(CommitChanges);
            CancelCommand = new DelegateCommand(OnCancel);
            MoveToAvailableListCommand = new DelegateCommand(MoveToAvailableList, CanMoveToAvailableList);
            MoveToSelectedListCommand = new DelegateCommand(MoveToSelectedList, CanMoveToSelectedList);
            ConfigureCommand = new DelegateCommand(ConfigureFilter, CanConfigureFilter);
        }

        public void CommitChanges(object parameter)
        {
            // When there are errors, OK does nothing and the dialog stays open.
            if (!HasErrors)
            {
                if (!_editingBlockFilters)
                {
                    FilterModifier modifier;
                    // The result of TryGetModifier is ignored; modifier is null when the node has
                    // none.
                    CollationFlowNodeBC.TryGetModifier(Entity, out modifier);

                    // Counts the included and excluded filters together, so a single filter in
                    // either list is enough to keep or create the modifier.
                    if (this.SelectedIncludedFilters.Count + this.SelectedExcludedFilters.Count > 0)
                    {
                        if (modifier == null)
                        {
                            modifier = new FilterModifier();
                            CollationFlowNodeBC.AddModifier(Entity, modifier);
                        }

                        // All three collections are cleared and rebuilt, so filters moved back to
                        // the available list drop out of the modifier.
                        modifier.ConfiguredValues.Clear();
                        modifier.IncludeFilterIds.Clear();
                        modifier.ExcludeFilterIds.Clear();

                        foreach (var filter in this.SelectedIncludedFilters)
                        {
                            var filterId = filter.Filter.Id;

                            // Each filter's Id is stored with its configured value and also in the
                            // include or exclude list, which records its direction.
                            modifier.ConfiguredValues.Add(filterId, filter.ConfiguredValue);
                            modifier.IncludeFilterIds.Add(filterId);
                        }

                        foreach (var filter in this.SelectedExcludedFilters)
                        {
                            var filterId = filter.Filter.Id;

                            modifier.ConfiguredValues.Add(filterId, filter.ConfiguredValue);
                            modifier.ExcludeFilterIds.Add(filterId);
                        }
                    }
                    else if (modifier != null)
                    {
                        // No filters selected. Remove modifier to avoid adding a default instance in the definition stream.
                        CollationFlowNodeBC.RemoveModifier(Entity, typeof(FilterModifier));
                    }
                }

                // Reached in both modes once there are no errors; in block mode the caller reads
                // the selected lists after this close.
                Close(true);
            }
        }

        public void OnCancel(object parameter)
        {
            Close(false);
        }

        public bool CanMoveToAvailableList(object parameter)
        {
            // Only the parameter's type is checked here; the list the filter comes from is worked
            // out when the command runs.
            return (parameter is DisplayFilter);
        }

        public void MoveToAvailableList(object parameter)
        {
            var selectedFilter = parameter as DisplayFilter;

            if (selectedFilter != null)
            {
                // The configured value is cleared when the filter goes back, matching the empty
                // value given to new available filters.
                selectedFilter.ConfiguredValue = string.Empty;
                _availableFilters.Add(selectedFilter);
                // The filter is removed from both selected lists because only one of them holds it
                // and the command doesn't say which.
                _selectedIncludedFilters.Remove(selectedFilter);
                _selectedExcludedFilters.Remove(selectedFilter);
            }
        }

        public bool CanMoveToSelectedList(object parameter)
        {
            // Checks the current available filter, while the command's parameter only names the
            // target list.
            return this.CurrentAvailableFilter != null;
        }

        public void MoveToSelectedList(object parameter)
        {
            // The parameter names the target list: "Included" or "Excluded" decides where the
            // current available filter is added, and it is then removed from the available list.
            var targetList = parameter as string;

            if (targetList != null)
            {
                switch (targetList)
                {
                    case "Included":
                        _selectedIncludedFilters.Add(_currentAvailableFilter);
                        break;
                    case "Excluded":
                        _selectedExcludedFilters.Add(_currentAvailableFilter);
                        break;
                }
                _availableFilters.Remove(_currentAvailableFilter);
            }
        }

        public bool CanConfigureFilter(object parameter)
        {
            // Uses the same list-name convention as MoveToSelectedList, checking that list's
            // current filter instead of the available one.
            var targetList = parameter as string;

            if (targetList != null)
            {
                DisplayFilter selectedFilter = null;

                switch (targetList)
                {
                    case "Included":
                        selectedFilter = this.CurrentSelectedIncludedFilter;
                        break;
                    case "Excluded":
                        selectedFilter = this.CurrentSelectedExcludedFilter;
                        break;
                }

                // True only when a filter is current in the named list and its Filter reports
                // IsConfigurable; an unknown list name or no current filter gives false.
                if (selectedFilter != null)
                    return selectedFilter.Filter.IsConfigurable;
            }

            return false;
        }

        public void ConfigureFilter(object parameter)
        {
            var targetList = parameter as string;

            if (targetList != null)
            {
                DisplayFilter selectedFilter = null;

                switch (targetList)
                {
                    case "Included":
                        selectedFilter = this.CurrentSelectedIncludedFilter;
                        break;
                    case "Excluded":
                        selectedFilter = this.CurrentSelectedExcludedFilter;
                        break;
                }

                if (selectedFilter != null)
                {
                    // The help topic is overridden only while the configuration editor is open and
                    // is released when the using block ends.
                    using (var overridding = new TopicOverride(@"Shared\ExternalWindows\ConfigureFilterWindow.htm"))
                    {
                        // The editor is owned by the active window and starts from the current
                        // value; its result replaces that value, and a null result becomes an
                        // empty string.
                        selectedFilter.ConfiguredValue = selectedFilter.Filter.EditConfiguration(WindowHelper.GetActiveWindow(), selectedFilter.ConfiguredValue);
                        if (selectedFilter.ConfiguredValue == null)
                            selectedFilter.ConfiguredValue = string.Empty;
                    }
                }
            }
        }
    }
}
