/*
 * Manages a user's list of navigational filters in an editable window. The constructor loads the
 * user's saved chosen filters, leaving out the multi-family default query, and sorts them by
 * ItemOrder. It also fills any missing refresh rate from the filter's query model. The available
 * list is built from the user's navigational query models that are not already chosen. Add and
 * Remove move entries between the two collections; New, Edit and Delete go through the query
 * builder service and the query model manager. DoSave renumbers and flags the chosen list, then
 * sends every change in one UpdateChanges call.
 */
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources;
using Prism.Commands;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace LormeNix.Common.UI.Shared.FilterConfiguration
{
    /// <summary>
    /// Class NavigationalFiltersViewModel.
    /// </summary>
    /// <seealso cref="LormeNix.Common.UI.ViewModel.SavableBaseViewModel" />
    public class NavigationalFiltersViewModel : SavableBaseViewModel
    {
        #region fields

        private readonly IQueryBuilderService _queryBuilderService;

        private readonly ObservableCollection<QueryModel> _availableFilters;
        /// <summary>
        /// Items are kept in the order shown to the user, and DoSave turns that order into
        /// ItemOrder values.
        /// </summary>
        private readonly ObservableCollection<UserSelectedNavigationalFilter> _chosenFilters = new ObservableCollection<UserSelectedNavigationalFilter>();
        /// <summary>
        /// A snapshot of the filters loaded in the constructor that is never changed afterwards.
        /// DoSave uses it to find removed filters, and AddFilter uses it to reuse an existing
        /// entity when a filter is added back.
        /// </summary>
        private readonly List<UserSelectedNavigationalFilter> _initialNavFilters = new List<UserSelectedNavigationalFilter>();

        private readonly DelegateCommand _refreshRateChangeCommand;
        private readonly DelegateCommand _availableFiltersSelectionChangeCommand;
        private readonly DelegateCommand _defaultFilterChangeCommand;
        private readonly DelegateCommand<IList> _addFilterCommand;
        private readonly DelegateCommand<IList> _removeFilterCommand;
        private readonly DelegateCommand _cancelCommand;
        private readonly DelegateCommand _newFilterCommand;
        private readonly DelegateCommand<IList> _editFilterCommand;
        private readonly DelegateCommand<System.Collections.IList> _deleteFiltersCommand;
        private readonly string _windowTitle;
        private readonly Guid _userId;
        private readonly BaseEntity _user;

        private UserSelectedNavigationalFilter _selectedNavigationalFilter;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NavigationalFiltersViewModel"/> class.
        /// </summary>
        /// <param name="queryBuilderService">The query builder service.</param>
        /// <param name="user">The user.</param>
        /// <param name="dependencies">The dependencies.</param>
        public NavigationalFiltersViewModel(IQueryBuilderService queryBuilderService, BaseEntity user, SavableViewModelDependencies dependencies) : base(dependencies)
        {
            _queryBuilderService = queryBuilderService;
            _user = user;

            _userId = _user.Id;

            _refreshRateChangeCommand = new DelegateCommand(ChangeRefreshRate);
            _availableFiltersSelectionChangeCommand = new DelegateCommand(ChangeSelectedAvailableFilters);
            _defaultFilterChangeCommand = new DelegateCommand(ChangeDefaultFilter);
            _addFilterCommand = new DelegateCommand<IList>(AddFilter);
            _removeFilterCommand = new DelegateCommand<IList>(RemoveFilter);
            _cancelCommand = new DelegateCommand(OnRequestClose);
            _newFilterCommand = new DelegateCommand(NewFilter, CanAddFilter);
            _editFilterCommand = new DelegateCommand<IList>(EditFilter, CanEditFilter);
            _deleteFiltersCommand = new DelegateCommand<IList>(DeleteFilters, CanDeleteFilters);

            _windowTitle = Resource.NavigationalFilter_WindowTitle;

            // The multi-family default query is filtered out here and from the available list, so
            // it never shows in either list. Because it is never in the snapshot, DoSave never
            // marks it Removed.
            IEnumerable<UserSelectedNavigationalFilter> chosenNavigationalFilters = ManagerBCMapper.Instance.GetManagerBC<UserSelectedNavigationalFilterManagerBC, UserSelectedNavigationalFilter>()
                .GetChosenFiltersForUser(_user).Where(x => x.QueryModelId != UserSelectedNavigationalFilter.MultiFamilyDefaultQueryId);

            // Sorting by ItemOrder restores the saved order; for example, stored orders 2, 0, 1
            // are shown as 0, 1, 2.
            foreach (UserSelectedNavigationalFilter navFilter in chosenNavigationalFilters.OrderBy(x => x.ItemOrder))
            {
                if (!navFilter.RefreshRate.HasValue)
                {
                    navFilter.RefreshRate = navFilter.QueryModel.RefreshRate;
                }

                _chosenFilters.Add(navFilter);
                _initialNavFilters.Add(navFilter);
            }

            // The filter flagged DefaultItem is preselected, or else the first one returned by the
            // manager, and null if there are none. This reads the unsorted sequence, so the
            // fallback is not necessarily the one with the lowest ItemOrder.
            SelectedNavigationalFilter = chosenNavigationalFilters.FirstOrDefault(x => x.DefaultItem) ?? chosenNavigationalFilters.FirstOrDefault();

            // A query model is available only if no chosen filter refers to it by QueryModelId.
            _availableFilters = new ObservableCollection<QueryModel>(ManagerBCMapper.Instance.GetManagerBC<QueryModelManagerBC, QueryModel>().GetModelsByUser(_userId, FilterType.Navigational).Where(x =>
                !_chosenFilters.Any(f => f.QueryModelId == x.Id) && x.Id != UserSelectedNavigationalFilter.MultiFamilyDefaultQueryId));
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the available filters.
        /// </summary>
        public ObservableCollection<QueryModel> AvailableFilters => _availableFilters;

        /// <summary>
        /// Gets the chosen filters.
        /// </summary>
        public ObservableCollection<UserSelectedNavigationalFilter> ChosenFilters => _chosenFilters;

        /// <summary>
        /// Gets or sets the selected navigational filter.
        /// </summary>
        public UserSelectedNavigationalFilter SelectedNavigationalFilter
        {
            get { return _selectedNavigationalFilter; }
            set
            {
                Set(ref _selectedNavigationalFilter, value, "SelectedNavigationalFilter");
            }
        }

        public ICommand RefreshRateChangeCommand => _refreshRateChangeCommand;

        public ICommand AvailableFiltersSelectionChangeCommand => _availableFiltersSelectionChangeCommand;

        public ICommand DefaultFilterChangeCommand => _defaultFilterChangeCommand;

        public ICommand AddFilterCommand => _addFilterCommand;

        public ICommand RemoveFilterCommand => _removeFilterCommand;

        public ICommand CancelCommand => _cancelCommand;

        /// <summary>
        /// Gets the new filter command.
        /// </summary>
        public ICommand NewFilterCommand => _newFilterCommand;

        /// <summary>
        /// Gets the edit filter command.
        /// </summary>
        public ICommand EditFilterCommand => _editFilterCommand;

        /// <summary>
        /// Gets the delete filter command.
        /// </summary>
        public ICommand DeleteFiltersCommand => _deleteFiltersCommand;

        /// <summary>
        /// Gets the Window Title.
        /// </summary>
        public string WindowTitle => _windowTitle;

        #endregion

        #region methods

        /// <summary>
        /// No validation rules apply here, so null is returned instead of a list of broken rules.
        /// </summary>
        public override IList<Foundation.Validation.BrokenRule> Validate() => null;

        public virtual string GetModelDisplayName() => "NavigationalFiltersViewModel";

        /// <summary>Does the save.</summary>
        /// <returns></returns>
        protected override Foundation.Validation.ResultInfo DoSave()
        {
            // Positions are renumbered from zero in the current list order. For example, with
            // chosen A, B, C and B selected, the ItemOrder values become 0, 1, 2 and DefaultItem
            // becomes false, true, false. ReferenceEquals means only the exact selected instance
            // is flagged.
            int i = 0;
            List<ChangedEntity> changes = new List<ChangedEntity>();
            foreach (UserSelectedNavigationalFilter x in _chosenFilters)
            {
                x.ItemOrder = i++;
                x.DefaultItem = ReferenceEquals(_selectedNavigationalFilter, x);
                changes.AddRange(ManagerBCMapper.Instance.GetManagerBC<UserSelectedNavigationalFilterManagerBC, UserSelectedNavigationalFilter>().GetChanges(x));
            }

            // Every snapshot entry that Contains no longer finds in the chosen list is sent as
            // Removed. Newly added entries are not in the snapshot, so they reach the manager only
            // through GetChanges.
            changes.AddRange(_initialNavFilters.Where(x => !_chosenFilters.Contains(x)).Select(x => new ChangedEntity(x, ChangedStatus.Removed)));

            ManagerBCMapper.Instance.GetManagerBC<UserSelectedNavigationalFilterManagerBC, UserSelectedNavigationalFilter>().UpdateChanges(changes);
            return Foundation.Validation.ResultInfo.ValidResult;
        }

        /// <summary>
        /// Edit and delete decide whether they can run from the selected items passed as their
        /// parameter, so they are asked to check again whenever that selection changes.
        /// </summary>
        private void ChangeSelectedAvailableFilters()
        {
            _editFilterCommand.RaiseCanExecuteChanged();
            _deleteFiltersCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// HasChanges is set only when the selection differs from the filter currently flagged
        /// DefaultItem. That flag changes only in DoSave, so selecting the original default again
        /// does not clear HasChanges.
        /// </summary>
        private void ChangeDefaultFilter()
        {
            if (_selectedNavigationalFilter != null)
            {
                if (_chosenFilters.FirstOrDefault(x => x.DefaultItem) != _selectedNavigationalFilter)
                {
                    HasChanges = true;
                }
            }
        }

        private void ChangeRefreshRate()
        {
            HasChanges = true;
        }

        /// <summary>
        /// The selected items are copied with ToList before the loop, because removing a model from
        /// the available list can change the selection list bound to it. Items that are not
        /// QueryModel are skipped.
        /// </summary>
        private void AddFilter(IList filters)
        {
            if (filters != null)
            {
                foreach (QueryModel filter in filters.OfType<QueryModel>().ToList())
                {
                    HasChanges = true;

                    // A filter that was chosen at load time gets its snapshot entity back, so
                    // DoSave does not report it as Removed. Any other filter gets a new entity
                    // with a new Guid and the model's refresh rate; its order and default flag are
                    // overwritten in DoSave anyway.
                    UserSelectedNavigationalFilter unf = _initialNavFilters.FirstOrDefault(x => x.QueryModelId == filter.Id) ??
                        new UserSelectedNavigationalFilter(Guid.NewGuid(), _userId, filter.Id, filter.RefreshRate, false, 0, null)
                        {
                        QueryModel = filter
                    };

                    _chosenFilters.Add(unf);
                    _availableFilters.Remove(filter);
                }
            }
        }

        private void RemoveFilter(IList filters)
        {
            if (filters != null)
            {
                // The selection is copied before the loop for the same reason as in AddFilter.
                foreach (UserSelectedNavigationalFilter unf in filters.OfType<UserSelectedNavigationalFilter>().ToList())
                {
                    HasChanges = true;

                    // The model is appended to the end of the available list. The entity's refresh
                    // rate, order and default flag are then reset, so it starts clean if AddFilter
                    // reuses it from the snapshot.
                    _availableFilters.Add(unf.QueryModel);
                    unf.RefreshRate = unf.QueryModel.RefreshRate;
                    unf.ItemOrder = 0;
                    unf.DefaultItem = false;
                    _chosenFilters.Remove(unf);
                }
            }
        }
        #endregion

        #region Commands Handlers

        /// <summary>
        /// Either system or user permission is enough to create a filter.
        /// </summary>
        private bool CanAddFilter() => _queryBuilderService.HasSystemPermission() || _queryBuilderService.HasUserPermission();
        private void NewFilter()
        {
            QueryModel newFilter = _queryBuilderService.AddNewQuery(FilterType.Navigational);

            // When the service returns null, nothing is added.
            if (newFilter != null)
            {
                _availableFilters.Add(newFilter);
            }
        }

        /// <summary>
        /// Editing is allowed only when exactly one item is selected and the service grants
        /// permission for that model.
        /// </summary>
        private bool CanEditFilter(IList filters) => filters != null && filters.Count == 1 && _queryBuilderService.HasPermission(filters[0] as QueryModel);

        private void EditFilter(IList filters)
        {
            if (filters != null && filters.Count == 1)
            {
                QueryModel selectedFilter = filters[0] as QueryModel;
                // The lists are not refreshed here after the edit.
                _queryBuilderService.EditQueryModel(selectedFilter);
            }
        }

        /// <summary>
        /// Public filters need system permission and private ones need user permission, so a mixed
        /// selection needs both. For example, one public and one private filter with only user
        /// permission gives false. An empty selection gives true.
        /// </summary>
        private bool CanDeleteFilters(IList filters)
        {
            if (filters != null)
            {
                if ((filters.OfType<QueryModel>().Any(x => x.IsPublic) && !_queryBuilderService.HasSystemPermission()) ||
                    (filters.OfType<QueryModel>().Any(x => !x.IsPublic) && !_queryBuilderService.HasUserPermission()))
                {
                    return false;
                }

                return true;
            }
            return false;
        }

        private void DeleteFilters(IList filters)
        {
            // The stronger public-filter warning is shown if any selected filter is public.
            if (MessageBox.Show(filters.OfType<QueryModel>().Any(x => x.IsPublic) ? Resource.NavigationalFilter_DeletePublicFilterConfirmation : Resource.NavigationalFilter_DeleteConfirmation,
                Resource.MessageBox_Warning, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                var queryModelManagerBc = ManagerBCMapper.Instance.GetManagerBC<QueryModelManagerBC, QueryModel>();
                // The loop runs from the last index. If removing a model from the available list
                // also shrinks the bound selection, the indices still left to visit keep pointing
                // at the right items.
                for (int i = filters.Count - 1; i >= 0; i--)
                {
                    var filter = (QueryModel)filters[i];
                    var brokenRules = queryModelManagerBc.DeleteQueryModelUse(filter, FilterType.Navigational);
                    // A filter is removed from the list only when deletion returned no broken
                    // rules. Otherwise it stays in place without any message.
                    if (brokenRules == null || !brokenRules.Any())
                    {
                        _availableFilters.Remove(filter);
                    }
                }
            }
        }
        #endregion
    }
}
