/*
 * Shows navigation nodes in a list, filtered by the text in a text box and sorted by a comparer.
 * Setting ViewModel makes it the DataContext and builds a new CollectionViewSource over the
 * selection service's nodes. PropertyChanged then tells bindings to use it. Clicking the filter
 * button reapplies the filter, picks the first shown node if none is selected, and syncs the list
 * box selection.
 */
using LormeNix.Foundation.UI.Controls;
using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
using LormeNix.Management.Projects.UI.Filter;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace LormeNix.Management.Projects.UI.Shell.Navigation
{
    /// <summary>
    /// Interaction logic for ProjectNavigationView.xaml
    /// </summary>
    public partial class ProjectNavigationView : UserControl, INotifyPropertyChanged
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of <see cref="ProjectNavigationView"/>
        /// </summary>
        public ProjectNavigationView()
        {
            InitializeComponent();
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// View Model 
        /// </summary>
        [Unity.Dependency]
        public ProjectNavigationViewModel ViewModel
        {
            get
            {
                return this.DataContext as ProjectNavigationViewModel;
            }
            set
            {
                // Assigning the same view model again skips rebuilding the filter.
                if (DataContext != value)
                {
                    DataContext = value;
                    // The filter is rebuilt after the DataContext changes, so it reads the new
                    // view model's selection service.
                    InitializeFilter();
                }
            }
        }

        public CollectionViewSource FilteredNodes { get; private set; }

        #endregion Properties

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Private Methods

        /// <summary>
        /// Initialize the filter.
        /// </summary>
        private void InitializeFilter()
        {
            
            FilteredNodes = new CollectionViewSource();
            FilteredNodes.Source= ViewModel.SelectionService.StructureNavigationNodes;
            FilteredNodes.Filter += FilteredNodes_Filter;
            // A custom sort can only be set when the default view is a ListCollectionView; for
            // other views no sort is applied.
            if(FilteredNodes.View is ListCollectionView listCollectionView)
            {
                listCollectionView.CustomSort = new NavigationNodeComparer(ViewModel.SelectionService);
            }
           
            // FilteredNodes has a plain setter, so this event is what lets bindings switch to the
            // new instance.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FilteredNodes)));
        }

       

        private void FilterButton_Click(object sender, RoutedEventArgs e)
        {
            // Refresh runs FilteredNodes_Filter again for every item using the current text box
            // contents.
            FilteredNodes?.View.Refresh();
            if (ViewModel.SelectionService.SelectedNavigationNode == null)
            {
                // If no item passes the filter, FirstOrDefault gives null and the selection stays
                // empty.
                ViewModel.SelectionService.SelectedNavigationNode = _navigationListBox.ItemsSource.Cast<INavigationNode>().FirstOrDefault();
            }
            _navigationListBox.SelectedItem = ViewModel?.SelectionService.SelectedNavigationNode; 
        }

        private void FilteredNodes_Filter(object sender, FilterEventArgs e)
        {
            try
            {
                // The wait cursor is set and cleared again within each per-item call.
                Mouse.OverrideCursor = Cursors.Wait;
                var filterText = _filterTextBox.Text;
                if (!string.IsNullOrEmpty(filterText))
                {
                    e.Accepted = false;
                    if (e.Item is INavigationNode navigationNode)
                    {
                        var lable = ViewModel.SelectionService.GetLabel(navigationNode);
                        // The match ignores case and finds substrings: filter "Ab" accepts label
                        // "Cabin". A null label rejects the node.
                        e.Accepted = lable?.ToLower().Contains(filterText.ToLower()) ?? false;
                    }
                }
                else
                {
                    // An empty filter text accepts every item.
                    e.Accepted = true;
                }

            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion Private Methods
    }
}
