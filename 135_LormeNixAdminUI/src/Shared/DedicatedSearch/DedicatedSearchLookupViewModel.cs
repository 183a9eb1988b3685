/*
 * Backs a dedicated-search lookup for one entity type: it holds the query, the result table and
 * the selected row, and reports selection changes to a callback. SetQuery stores the query and
 * callback, and InitializeDataSource runs the query into DataSource. Assigning a different
 * SelectedRow loads the entity named by the row's Id column and passes it, or an empty list, to
 * the callback. SearchCommand opens a modal search window whose picked result flows back into
 * SelectedRow. RefreshDataSourceCommand reruns the query and restores the selection while a flag
 * keeps the callback silent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Input;
using LormeNix.Administration.BusinessManagers.DataManagementTools;
using LormeNix.Admin.UI.Services;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using Prism.Commands;

namespace LormeNix.Admin.UI.Shared.DedicatedSearch
{
    public class DedicatedSearchLookupViewModel<TEntity> : ObservableObject, IDedicatedSearchLookupViewModel where TEntity : BaseEntity
    {
        private readonly DedicatedSearchService _searchService;
        private readonly DelegateCommand _searchCommand;
        private readonly DelegateCommand _refreshDataSourceCommand;
        /// <summary>
        /// Receives the entities for the current selection. When null, selection changes notify no
        /// one.
        /// </summary>
        private Action<IEnumerable<TEntity>> _searchHandlerCallback;

        private DedicatedSearchQuery _query;

        private string _header;
        private ICreateNewAndEditCompanyCommandsContainer _companyCommands;

        private DataTable _dataSource;
        private DataRowView _selectedRow;
        private bool _refreshDataSourceOnRowSelect;

        /// <summary>
        /// True only inside RefreshDataSourceAndRestoreSelectedRow; CallSearchResultHandler does
        /// nothing while it is set.
        /// </summary>
        private bool _refreshingDataSource;

        public DedicatedSearchLookupViewModel(DedicatedSearchService searchService)
        {
            _searchService = searchService;
            _searchCommand = new DelegateCommand(Search);
            _refreshDataSourceCommand = new DelegateCommand(RefreshDataSourceAndRestoreSelectedRow);
        }

        public string Header
        {
            get { return _header; }
            set { Set(ref _header, value, nameof(Header)); }
        }

        public ICommand SearchCommand
        {
            get { return _searchCommand; }
        }

        public ICommand RefreshDataSourceCommand
        {
            get { return _refreshDataSourceCommand; }
        }

        public DataTable DataSource
        {
            get { return _dataSource; }
            private set
            {
                SetObject(ref _dataSource, value, nameof(DataSource));
            }
        }

        public DataRowView SelectedRow
        {
            get { return _selectedRow; }
            set
            {
                // The callback runs only when SetObject reports a change, so assigning the same
                // row view again sends no notification.
                if (SetObject(ref _selectedRow, value, nameof(SelectedRow)))
                {
                    CallSearchResultHandler();
                }
            }
        }

        public ICreateNewAndEditCompanyCommandsContainer CompanyCommands
        {
            get { return _companyCommands; }
            set { SetObject(ref _companyCommands, value, nameof(CompanyCommands)); }
        }

        /// <summary>
        /// Determines if DataSource should be refreshed when SelectRow is called. If true, DataSource will be refreshed every time SelectedRow
        /// is no longer up to date with the target entity. This property is false by default.
        /// </summary>
        public bool RefreshDataSourceOnRowSelect
        {
            get { return _refreshDataSourceOnRowSelect; }
            set { _refreshDataSourceOnRowSelect = value; }
        }

        /// <summary>
        /// Guid.Empty clears the selection. The table is queried and searched again only when there
        /// is no selected row, the selected row holds another id, or RefreshDataSourceOnRowSelect
        /// is set. Otherwise the current row stays. An id that is not in the refreshed table leaves
        /// SelectedRow null.
        /// </summary>
        public void SelectRow(Guid entityId)
        {
            if (entityId == Guid.Empty)
            {
                SelectedRow = null;
            }
            else if (SelectedRow == null ||
                     !Equals(GetRowId(SelectedRow), entityId) ||
                     RefreshDataSourceOnRowSelect)
            {
                // Refresh datasource to make sure the selected row exists
                RefreshDataSource();
                SelectedRow = GetRow(entityId);
            }
        }

        public void SetQuery(DedicatedSearchQuery query, Action<IEnumerable<TEntity>> searchHandlerCallback)
        {
            // A null query gives a null header, which is how ClearQuery blanks the title.
            Header = query?.Title;
            _query = query;
            _searchHandlerCallback = searchHandlerCallback;
        }

        public void ClearQuery()
        {
            // Clears the header, query and callback, then the table. SelectedRow is left
            // unchanged.
            SetQuery(null, null);
            DataSource = null;
        }

        public void InitializeDataSource()
        {
            RefreshDataSource();
        }

        private void Search()
        {
            // The service builds the dialog's view model from the current query, the callback and
            // the company commands.
            DedicatedSearchViewModel<TEntity> searchViewModel = _searchService.CreateDedicatedSearchViewModel(_query, _searchHandlerCallback, CompanyCommands);

            // Refresh the datasource when dedicated search is opened, in case new entities have been
            // created since the last search.
            DataSource = searchViewModel.ObjectSource;

            // A new view model is created per search, so each dialog gets its own handler, which
            // maps the picked entity back to a row of DataSource.
            searchViewModel.ResultDataSelected += ViewModel_ResultDataSelected;


            var window = new DedicatedSearchWindow
            {
                ViewModel = searchViewModel,
                Owner = WindowHelper.GetActiveWindow()
            };

            // Blocks until the window closes.
            window.ShowDialog();
        }

        private void RefreshDataSourceAndRestoreSelectedRow()
        {
            // Set first so that the SelectedRow assignment made through SelectRow below does not
            // fire the callback.
            _refreshingDataSource = true;

            // Save IDs of selected items
            Guid? selectedRowId = null;
            if (_selectedRow != null)
            {
                // The id is read before RefreshDataSource replaces the table that the current row
                // view belongs to.
                selectedRowId = GetRowId(_selectedRow);
            }

            RefreshDataSource();

            // Select rows that were selected before refreshing data
            if (selectedRowId != null)
            {
                // The id is restored through SelectRow, whose own checks decide whether the row is
                // looked up again.
                SelectRow(selectedRowId.Value);
            }

            _refreshingDataSource = false;
        }

        private void RefreshDataSource()
        {
            // Without a query, DataSource keeps its current table.
            if (_query != null)
            {
                DataSource = _query.Execute();
            }
        }

        private void ViewModel_ResultDataSelected(object sender, SelectedResultEventArgs e)
        {
            // Anything other than an IEnumerable<TEntity> is ignored. Only the first entity is
            // used, and an empty sequence clears the selection.
            var selectedEntities = e.SelectedObjects as IEnumerable<TEntity>;
            if (selectedEntities != null)
            {
                TEntity selectedEntity = selectedEntities.FirstOrDefault();
                SelectedRow = selectedEntity != null ? GetRow(selectedEntity.Id) : null;
            }
        }

        /// <summary>
        /// A linear scan of DefaultView, so only rows visible through the view's current sort and
        /// filter can match. Returns null when none matches.
        /// </summary>
        private DataRowView GetRow(Guid rowId)
        {
            foreach (DataRowView row in DataSource.DefaultView)
            {
                if (GetRowId(row) == rowId)
                {
                    return row;
                }
            }
            return null;
        }

        private void CallSearchResultHandler()
        {
            if (_searchHandlerCallback != null && !_refreshingDataSource)
            {
                List<TEntity> selectedEntities;
                if (SelectedRow != null)
                {
                    Guid selectedId = GetRowId(SelectedRow);
                    // retrieves the selected entity by its id.
                    selectedEntities = SearchManagerBC.RetrieveSelectedObjects<TEntity>(new List<object>() { selectedId });
                }
                else
                {
                    // A cleared selection sends an empty list, so the callback sees the
                    // deselection.
                    selectedEntities = new List<TEntity>();
                }

                _searchHandlerCallback(selectedEntities);
            }
        }

        private Guid GetRowId(DataRowView rowView)
        {
            // The "Id" column must hold a Guid. A DBNull or any other type makes the unboxing cast
            // throw InvalidCastException.
            return (Guid) rowView["Id"];
        }
    }
}
