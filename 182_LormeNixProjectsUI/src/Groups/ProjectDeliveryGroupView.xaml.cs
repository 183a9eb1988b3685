/*
 * Hosts a delivery-group editor: Unity injects the view model through the ViewModel property,
 * which becomes the DataContext and gets sort notifications from the assigned-items grid, and
 * loading the overview puts focus in the reference text box.
 */
using LormeNix.Foundation.UI.Behaviors;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Projects.UI.Groups
{
    public partial class ProjectDeliveryGroupView : UserControl
    {
        public ProjectDeliveryGroupView()
        {
            InitializeComponent();
        }

        [Dependency]
        public ProjectDeliveryGroupViewModel ViewModel
        {
            // Returns null until a view model of this type is the DataContext.
            get { return DataContext as ProjectDeliveryGroupViewModel; }
            set { SetupCallback(value); }
        }

        private void SetupCallback(ProjectDeliveryGroupViewModel viewModel)
        {
            this.DataContext = viewModel;
            // The lambda captures this view model, so each finished sort on the grid calls the
            // instance passed here.
            GridControlBehavior.SetEndSortingAction(_deliveryGroupsUC.AssignedGroupItemsGrid, (s, e) => viewModel.OnAssignedItemsGridColumnSorted());
        }

        private void _groupOverview_Loaded(object sender, RoutedEventArgs e)
        {
            _referenceTextBox.Focus();
        }
    }
}
