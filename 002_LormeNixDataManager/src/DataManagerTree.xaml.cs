/*
 * Hosts the navigation tree and selects its first item once the control loads, and again whenever
 * a different view model is assigned through ViewModel.
 */
namespace LormeNix.DataManager
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class DataManagerTree : UserControl, IDataManagerTree
    {
        public DataManagerTree()
        {
            this.InitializeComponent();

            this.Loaded += this.DataManagerTreeLoaded;
        }

        private void DataManagerTreeLoaded(object sender, RoutedEventArgs e)
        {
            // Select the defaulted item in the list.
            TreeViewItem item = this._organizationTree.ItemContainerGenerator.ContainerFromIndex(0) as TreeViewItem;
            // ContainerFromIndex returns null while no item containers exist yet, and then nothing
            // is selected.
            if (item != null)
            {
                item.IsSelected = true;
            }
        }

        public DataManagerTreeViewModel ViewModel
        {
            get
            {
                return this.DataContext as DataManagerTreeViewModel;
            }

            set
            {
                // Assigning the same model does nothing. A different model replaces the
                // DataContext and reruns the first-item selection.
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                    DataManagerTreeLoaded(this, new RoutedEventArgs());
                }
            }
        }
    }
}
