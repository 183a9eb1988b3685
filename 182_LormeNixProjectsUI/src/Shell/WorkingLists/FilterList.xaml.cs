/*
 * Shows a navigational filter's results in a grid whose columns are rebuilt each time the grid's
 * items source changes. Before each rebuild, the layout of the previously shown filter is cached
 * by filter id through the customization control service attached to this control. After the
 * rebuild, the cached layout of the view model's selected filter is loaded. The public persist and
 * restore methods let other code do the same for the selected filter.
 */
using System.Windows.Controls;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Behaviors;
using LormeNix.Common.UI.Helpers;
using LormeNix.Common.UI.Interfaces;
using System.Data;
using LormeNix.Common.UI.Services;
using Unity;

namespace LormeNix.Projects.UI.Shell.WorkingLists
{
    /// <summary>
    /// Interaction logic for FilterList.xaml
    /// </summary>
    public partial class FilterList : UserControl, ICustomizationControlPersister
    {
        /// <summary>
        /// Supplied through the constructor, null by default, and used to build each visible grid
        /// column.
        /// </summary>
        private readonly QueryPropertiesTemplateHelper _helper;

        // The filter whose layout the grid currently shows.
        private UserSelectedNavigationalFilter _displayedFilter;

        public FilterList(QueryPropertiesTemplateHelper helper = null)
        {
            _helper = helper;
            InitializeComponent();
        }

        /// <summary>
        /// Marked for Unity property injection, so the container can set the DataContext when it
        /// builds this control.
        /// </summary>
        [Dependency]
        public FilterListViewModel ViewModel
        {
            get { return (FilterListViewModel)DataContext; }
            set
            {
                if(value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        /// <summary>
        /// Runs only when the new items source is non-null and treats it as a DataTable. Columns
        /// whose metadata has Hide set are skipped. DateTime columns get an Equals auto-filter and
        /// all other columns get Contains. For example, a date column and a name column produce one
        /// Equals column and one Contains column.
        /// </summary>
        private void UpdateFilterResults(object sender, DevExpress.Xpf.Grid.ItemsSourceChangedEventArgs e)
        {
            if(_resultGrid.ItemsSource != null)
            {
                // The old filter's layout is cached before Columns.Clear, while its columns still
                // exist to be captured.
                PersistCustomizationControlsByEntity(_displayedFilter);

                // Column changes are batched between BeginDataUpdate and EndDataUpdate.
                _resultGrid.BeginDataUpdate();
                _resultGrid.Columns.Clear();

                foreach(DataColumn column in (_resultGrid.ItemsSource as DataTable).Columns)
                {
                    var metadata = DataTableUtilities.GetPropertyMetadata(column);
                    if(!metadata.Hide)
                    {
                        var gridColumn = _helper.CreateColumn(metadata, column);
                        if(column.DataType == typeof(System.DateTime))
                        {
                            gridColumn.AutoFilterCondition = DevExpress.Xpf.Grid.AutoFilterCondition.Equals;
                        }
                        else
                        {
                            gridColumn.AutoFilterCondition = DevExpress.Xpf.Grid.AutoFilterCondition.Contains;
                        }
                        gridColumn.Visible = true;
                        _resultGrid.Columns.Add(gridColumn);
                    }
                }

                _resultGrid.EndDataUpdate();

                // Restores using the view model's selected filter, which is then recorded as the
                // filter whose layout is cached on the next rebind.
                RestoreCustomizationControlsByEntity();
                _displayedFilter = ViewModel.SelectedNavigationalFilter;
            }
        }

        public void PersistCustomizationControlsByEntity()
        {
            PersistCustomizationControlsByEntity(ViewModel.SelectedNavigationalFilter);
        }

        /// <summary>
        /// Caches only when a service is attached and the filter is non-null with a non-empty id.
        /// Filters without an id keep no layout.
        /// </summary>
        private void PersistCustomizationControlsByEntity(UserSelectedNavigationalFilter selectedFilter)
        {
            var customizationControlService = CustomizationBehavior.GetCustomizationControlService(this);

            if(customizationControlService != null && selectedFilter != null && selectedFilter.Id != System.Guid.Empty)
            {
                customizationControlService.CacheCustomizationControlSettings(selectedFilter.Id, _resultGrid);
            }
        }

        /// <summary>
        /// Loads the layout only under the same conditions used for caching, but always for the
        /// view model's currently selected filter.
        /// </summary>
        public void RestoreCustomizationControlsByEntity()
        {
            var customizationControlService = CustomizationBehavior.GetCustomizationControlService(this);

            if(customizationControlService != null && ViewModel.SelectedNavigationalFilter != null && ViewModel.SelectedNavigationalFilter.Id != System.Guid.Empty)
            {
                customizationControlService.LoadCustomizationControlSettings(ViewModel.SelectedNavigationalFilter.Id, _resultGrid);
            }
        }
    }
}
