/*
 * Code-behind for a WPF control whose view model Unity injects via the ViewModel property, which
 * keeps it in DataContext for the XAML bindings.
 */
using System.Diagnostics.CodeAnalysis;
using Unity;
using System.Windows.Controls;

namespace LormeNix.Projects.UI.Sets
{
    public partial class AggregateSetsOverview : UserControl
    {
        public AggregateSetsOverview()
        {
            InitializeComponent();
        }

        [Dependency]
        public AggregateSetsOverviewViewModel ViewModel
        {
            get
            {
                return (AggregateSetsOverviewViewModel)DataContext;
            }
            set
            {
                // Assigns only on a reference change, so setting the same view model again does
                // not reset DataContext.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }
}
