/*
 * Code-behind for a XAML pricing tab that receives its view model through Unity property injection
 * and keeps it in DataContext.
 */
using LormeNix.Common.UI.Resources;
using LormeNix.Projects.UI.Items;
using Unity;

namespace LormeNix.Projects.UI.Items
{
    /// <summary>
    /// Interaction logic for ItemPricingTab.xaml
    /// </summary>
    public partial class ItemPricingTab
    {
        [Dependency]
        public ItemPricingTabViewModel ViewModel
        {
            get
            {
                // The cast throws if DataContext holds another type, and returns null when
                // DataContext is unset.
                return (ItemPricingTabViewModel)DataContext;
            }
            set
            {
                // Assigns only when the instance differs from the current DataContext.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        public ItemPricingTab()
        {
            InitializeComponent();
        }
    }
}
