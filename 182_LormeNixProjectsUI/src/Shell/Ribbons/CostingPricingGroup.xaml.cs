/*
 * Code-behind for the CostingPricingGroup ribbon group; Unity injects its view model through
 * ViewModel, which stores it as the DataContext and reads it back with an as-cast that yields null
 * for any other DataContext.
 */
using Unity;

namespace LormeNix.Projects.UI.Shell.Ribbons
{
    public partial class CostingPricingGroup
    {
        public CostingPricingGroup()
        {
            InitializeComponent();
        }

        [Dependency]
        public CostingPricingGroupViewModel ViewModel
        {
            get
            {
                return this.DataContext as CostingPricingGroupViewModel;
            }
            set
            {
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }
    }
}
