/*
 * Loads the labor cost calculations view and adds the calculationCategoryGroupStyle resource as
 * the grouping style of its calculations grid.
 */
using System.Windows.Controls;

namespace LormeNix.Projects.UI.Items
{
    /// <summary>
    /// Interaction logic for ItemLaborCostCalculations.xaml
    /// </summary>
    public partial class ItemLaborCostCalculations : UserControl
    {
        public ItemLaborCostCalculations()
        {
            InitializeComponent();
            GroupStyle groupStyle = (GroupStyle) FindResource("calculationCategoryGroupStyle");
            _laborCostCalculationsDataGrid.GroupStyle.Add(groupStyle);
        }
    }
}
