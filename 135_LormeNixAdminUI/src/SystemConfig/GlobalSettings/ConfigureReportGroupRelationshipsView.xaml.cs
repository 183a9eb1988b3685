using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Admin.UI.SystemConfig.GlobalSettings
{
    public partial class ConfigureReportGroupRelationshipsView : UserControl
    {
        public ConfigureReportGroupRelationshipsView()
        {
            InitializeComponent();
            // Loaded is raised again each time the control re-enters the visual tree, so the
            // refresh below runs on every return to this view.
            Loaded += ConfigureReportGroupRelationshipsView_Loaded;
        }

        /// <summary>
        /// Trigger re-selection of the selected node in the treeview when the
        /// view is loaded, since the tabs are swapped between via visibility.
        /// Clear the HasChanges flag since a different tab/node selection may
        /// have triggered an edit flag that would be incorrectly applied here.
        /// </summary>
        void ConfigureReportGroupRelationshipsView_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.RefreshNode();
            // Must follow RefreshNode, because re-selecting a node can cause edits to be flagged
            // that this reset clears.
            ViewModel.HasChanges = false;
        }

        /// <summary>
        /// Need to utilize Unity Injection here to have the InitializeComponent finish
        /// it's work.
        /// </summary>
        [Dependency]
        public ConfigureReportGroupRelationshipsViewModel ViewModel
        {
            // Throws an invalid cast exception if the DataContext is set to any other type.
            get { return (ConfigureReportGroupRelationshipsViewModel)DataContext; }
            set
            {
                // Skips reassignment when the instance is unchanged, so the DataContext change
                // notification is not raised again.
                if (value != DataContext)
                    DataContext = value;
            }
        }
    }
}
