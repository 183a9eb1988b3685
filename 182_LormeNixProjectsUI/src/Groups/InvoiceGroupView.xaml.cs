using System.Windows.Controls;
using LormeNix.Foundation.UI.Behaviors;
using Unity;

namespace LormeNix.Projects.UI.Groups
{
    /// <summary>
    /// The invoice group's screen: its items in the groups control, sorted by the view model's
    /// rule when the assigned items grid is sorted.
    /// </summary>
    public partial class InvoiceGroupView : UserControl
    {
        public InvoiceGroupView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unity sets this after construction; the view model is the view's data context.
        /// </summary>
        [Dependency]
        public InvoiceGroupViewModel ViewModel
        {
            get { return DataContext as InvoiceGroupViewModel; }
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                    // Set only when a different view model arrives, as the supplier group view does.
                    GridControlBehavior.SetEndSortingAction(_invoiceGroupsUC.AssignedGroupItemsGrid, value.OnAssignedItemsGridColumnSorted);
                }
            }
        }
    }
}
