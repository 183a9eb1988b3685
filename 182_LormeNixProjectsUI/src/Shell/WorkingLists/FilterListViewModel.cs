/*
 * Runs the query of one of the user's chosen navigational filters and exposes the results as a
 * DataTable for a working list. The filter list is loaded at construction with the default filter
 * preselected. Changing the selection reruns the query and starts or stops a DispatcherTimer that
 * repeats it at the filter's refresh rate in minutes. Selecting a result row publishes a
 * SelectedItemChangedEvent for the related order transaction, a preview window follows the
 * selected row while it is open, and a selected project row can be copied. Cleanup saves which
 * filter is the default, stops the timer and unsubscribes from the controller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.FilterConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Events;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.LogonComponent;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Projects.UI.Services;
using Prism.Commands;
using Prism.Events;

namespace LormeNix.Projects.UI.Shell.WorkingLists
{
    public sealed class FilterListViewModel : EmptyViewModel, ICleanupable
    {
        #region Fields
        private readonly IProjectsController _controller;
        private readonly ICommonDialogService _commonDialogService;
        private readonly IEventAggregator _eventAggregator;
        private readonly Guid _userId;
        private readonly Infrastructure.Entity.BaseEntity _user;
        private readonly DispatcherTimer _timer;
        private readonly DelegateCommand _modifyNavigationFiltersCommand;
        private readonly DelegateCommand _refreshCommand;
        private readonly DelegateCommand _copyProjectCommand;
        private readonly DelegateCommand<DataRow> _selectResultItemCommand;
        private readonly DelegateCommand<long?> _displayPreviewImageCommand;
        private readonly SaveAsService _saveAsService;
        private readonly EnhancedObservableCollection<UserSelectedNavigationalFilter> _filters = new EnhancedObservableCollection<UserSelectedNavigationalFilter>();
        private UserSelectedNavigationalFilter _selectedNavigationalFilter;
        /// <summary>
        /// Null while no preview window is open; its Closed handler resets it.
        /// </summary>
        private IImageWindow _imageWindow;
        private DataRowView _selectedRow;
        private DataTable _dataTable;
        #endregion

        #region Constructors
        public FilterListViewModel(IProjectsController controller, IEventAggregator eventAggregator, ICommonDialogService commonDialogService, SaveAsService saveAsService)
        {
            _controller = controller;
            _eventAggregator = eventAggregator;
            _commonDialogService = commonDialogService;
            _saveAsService = saveAsService;
            _userId = ((ISimpleLogonAPI)LogonAPI.Instance).CurrentlyLoggedInUserId;
            _user = ManagerBCMapper.Instance.GetManagerBC<Infrastructure.LogonComponent.BusinessManagers.UserManagerBC, Infrastructure.SecurityFramework.Entity.User>().Get(_userId);
            _timer = new DispatcherTimer();
            _timer.Tick += Timer_Tick;

            // Commands and timer must exist before PopulateNavigationalFilters runs, since setting
            // SelectedNavigationalFilter calls _refreshCommand.RaiseCanExecuteChanged and may
            // start the timer.
            _selectResultItemCommand = new DelegateCommand<DataRow>(SelectResultItem);
            _modifyNavigationFiltersCommand = new DelegateCommand(ModifyNavigationFilters);
            _refreshCommand = new DelegateCommand(UpdateResults, () => _selectedNavigationalFilter != null);
            _displayPreviewImageCommand = new DelegateCommand<long?>(DisplayPreviewImage);
            _copyProjectCommand = new DelegateCommand(CopyProject, CanCopyProject);

            PopulateNavigationalFilters();
            _controller.SelectedObjectChanged += OnSelectedItemChanged;
        }

        #endregion

        #region Properties
        public ICommand SelectResultItemCommand => _selectResultItemCommand;

        public ICommand ModifyNavigationFiltersCommand => _modifyNavigationFiltersCommand;

        public ICommand RefreshCommand => _refreshCommand;

        public ICommand DisplayPreviewImageCommand => _displayPreviewImageCommand;

        public ICommand CopyProjectCommand => _copyProjectCommand;

        public ObservableCollection<UserSelectedNavigationalFilter> Filters => _filters;

        public DataTable DataTable
        {
            get { return _dataTable; }
            private set { Set(ref _dataTable, value); }
        }

        public UserSelectedNavigationalFilter SelectedNavigationalFilter
        {
            get { return _selectedNavigationalFilter; }
            set
            {
                // Set returns true only when the value differs, so reassigning the same filter
                // neither reruns the query nor touches the timer.
                if (Set(ref _selectedNavigationalFilter, value))
                {
                    ChangeSelectedNavigationalFilter();
                    _refreshCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public DataRowView SelectedRow
        {
            get { return _selectedRow; }
            set
            {
                // The preview follows the row only while the window is open; the structure id
                // comes from the column whose property metadata id matches the structure property.
                if (Set(ref _selectedRow, value) && _imageWindow != null && _selectedRow != null)
                {
                    var idDataColumn = _dataTable.Columns.Cast<DataColumn>()
                        .FirstOrDefault(dc => DataTableUtilities.GetPropertyMetadata(dc).Id == Common.BusinessEntities.Metadata.StructureBusinessPropertyModelId);
                    if (idDataColumn != null)
                    {
                        DisplayPreviewImage(_selectedRow.Row.Field<long?>(idDataColumn));
                    }
                }
                // Raised on every assignment, since copy availability depends on the selected
                // row's entity type.
                _copyProjectCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion

        #region ICleanupable methods
        public void Cleanup()
        {
            CloseImageWindow();

            var changedFilters = new System.Collections.Generic.List<Infrastructure.Entity.ChangedEntity>();
            var filterManager = ManagerBCMapper.Instance.GetManagerBC<UserSelectedNavigationalFilterManagerBC, UserSelectedNavigationalFilter>();

            // Visits the previous defaults and the selected filter: if A was default and B is
            // selected, A is saved as not default and B as default; with no selection every
            // default is cleared.
            foreach (var userSelectedNavigationalFilter in _filters.Where(x => x.DefaultItem || x == _selectedNavigationalFilter))
            {
                userSelectedNavigationalFilter.DefaultItem = (userSelectedNavigationalFilter == _selectedNavigationalFilter);
                changedFilters.AddRange(filterManager.GetChanges(userSelectedNavigationalFilter));
            }

            filterManager.UpdateChanges(changedFilters, null);

            // After cleanup this instance no longer refreshes or reacts to selection changes.
            _timer.Stop();
            _timer.Tick -= Timer_Tick;
            _controller.SelectedObjectChanged -= OnSelectedItemChanged;
        }
        #endregion

        #region Private methods
        private void ChangeSelectedNavigationalFilter()
        {
            UpdateResults();

            // A null filter rate compares unequal to None, so it passes here and the interval
            // falls back to the query model's rate.
            if (_selectedNavigationalFilter != null && _selectedNavigationalFilter.QueryModel.RefreshRate != RefreshRate.None)
            {
                if (!(_selectedNavigationalFilter?.RefreshRate == RefreshRate.None))
                {
                    var interval = (int)(_selectedNavigationalFilter?.RefreshRate ?? _selectedNavigationalFilter.QueryModel.RefreshRate);
                    // The enum's integer value is used as whole minutes: TimeSpan(0, interval, 0)
                    // is hours, minutes, seconds.
                    _timer.Interval = new System.TimeSpan(0, interval, 0);
                    if (!_timer.IsEnabled)
                    {
                        _timer.Start();
                    }
                    return;
                }
            }

            // Every other case, including no selected filter, stops a running timer.
            if (_timer.IsEnabled)
            {
                _timer.Stop();
            }
        }

        private void SelectResultItem(DataRow selectedRow)
        {
            if (selectedRow == null || _selectedNavigationalFilter == null) return;

            CloseImageWindow();

            var entityKey = DataTableUtilities.GetEntityKey(selectedRow);
            // Navigation goes ahead only when the controller's ExecuteShellSave(false) returns
            // true.
            if (entityKey != null && _controller.ExecuteShellSave(false))
            {
                //First determine if the object is an OrderTransaction...
                var orderTransactionKey = entityKey.UniqueId;
                var orderTransactionId = entityKey.Id;
                OrderTransaction orderTransaction = null;
                // An OrderTransaction row supplies its own keys; other entity types are looked up
                // to their order transaction keys, which may be null.
                var keys = entityKey.TypeName == typeof(OrderTransaction).Name ? new KeyValuePair<Guid, long>(orderTransactionKey, orderTransactionId) : OrderTransactionManagerBC.GetOrderTransactionIdByEntity(entityKey.Id, entityKey.TypeName);
                if (keys != null)
                {
                    orderTransaction = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC, OrderTransaction>()
                        .GetShallowOrderTransactionIfNotFromCache(keys.Value.Key, keys.Value.Value);
                }

                // When no transaction was loaded, the row's unique id is sent as the payload
                // instead.
                var eventArgs = new SelectedItemChangedEventArgs(this, orderTransaction ?? (object)orderTransactionKey, _controller.ShellId, orderTransactionKey, orderTransactionId, entityKey.TypeName, typeof(ProjectsModule).FullName);

                _eventAggregator.GetEvent<SelectedItemChangedEvent>().Publish(eventArgs);
            }
        }

        private void ModifyNavigationFilters()
        {
            var nfcResult = _commonDialogService.ShowNavigationalFiltersDialog(_user);
            // The result is a nullable bool; only true reloads the list.
            if (nfcResult == true)
            {
                PopulateNavigationalFilters();
            }
        }

        private void PopulateNavigationalFilters()
        {
            var chosenFilters = ManagerBCMapper.Instance.GetManagerBC<UserSelectedNavigationalFilterManagerBC, UserSelectedNavigationalFilter>()
                .GetChosenFiltersForUser(_user)
                .OrderBy(x => x.QueryModelId == UserSelectedNavigationalFilter.MultiFamilyDefaultQueryId ? -1 : x.ItemOrder);

            _filters.Reset(chosenFilters);
            // With no default filter the selection stays null, which gives an empty DataTable and
            // stops the timer.
            SelectedNavigationalFilter = _filters.FirstOrDefault(x => x.DefaultItem);
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Exceptions from a timed refresh are discarded, so the timer keeps ticking.
                UpdateResults();
            }
            catch (Exception)
            {
            }
        }

        private void OnSelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.ShellId == _controller.ShellId)
            {
                // An event from this shell with no selected entity id reruns the query.
                if (!e.SelectedEntityId.HasValue)
                {
                    Timer_Tick(null, null);
                }
            }
        }

        private void CopyProject()
        {
            // The command runs only when CanCopyProject is true, so the row belongs to a Project.
            var row = _selectedRow.Row;

            var entityKey = DataTableUtilities.GetEntityKey(row);
            var project = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>().Get(entityKey.UniqueId, entityKey.Id);

            _saveAsService.CopyProject(project);
        }

        private bool CanCopyProject()
        {
            return _selectedRow?.Row == null ? false : DataTableUtilities.GetEntityKey(_selectedRow.Row).TypeName == typeof(Project).Name;
        }

        private void UpdateResults()
        {
            // The rows are about to be replaced, so an open preview is closed first.
            CloseImageWindow();

            if (_selectedNavigationalFilter != null)
            {
                try
                {
                    // Any parse or search failure shows a bad-query message and leaves the
                    // previous DataTable in place.
                    var outputXml = MetadataParser.ParseXML(_selectedNavigationalFilter.QueryModel.Content, _selectedNavigationalFilter.QueryModel.BusinessObjectMetadata, true, out var parseXmlOutParameters, true, null, false, true, _selectedNavigationalFilter.QueryModel.IncludeHistory);
                    DataTable = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>()
                        .ExecuteSearchAndProcessResults(outputXml, parseXmlOutParameters);
                }
                catch
                {
                    MessageBoxEx.ShowInformationMessage(Common.Resources.Resource.MetaDataParser_BadQuery);
                }
            }
            else
            {
                DataTable = new DataTable();
            }
        }

        private void DisplayPreviewImage(long? structureDbId)
        {
            // Created lazily; the Closed handler clears the field so the next call opens a fresh
            // window.
            if (_imageWindow == null)
            {
                _imageWindow = _commonDialogService.CreateImageWindow();
                _imageWindow.Closed += (sender, args) => { _imageWindow = null; };
                _imageWindow.Show();
            }

            _imageWindow.StructureDbId = structureDbId;
        }

        private void CloseImageWindow()
        {
            if (_imageWindow != null)
            {
                // The Closed handler set in DisplayPreviewImage is what clears _imageWindow.
                _imageWindow.Close();
            }
        }
        #endregion
    }
}
