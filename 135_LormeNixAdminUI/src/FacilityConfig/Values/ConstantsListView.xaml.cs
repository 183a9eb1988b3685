/*
 * A tab view whose view model, injected by Unity after construction, is stored as its DataContext
 * so the XAML bindings read from it.
 */
using DevExpress.Xpf.Grid;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Attributes;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Admin.UI.FacilityConfig.Values
{
    /// <summary>
    /// Interaction logic for ConstantsListView.xaml
    /// </summary>
    [FusionInjection("FacilitySetValues")]
    public partial class ConstantsListView : TabItem
    {
        public ConstantsListView()
        {
            InitializeComponent();
        }

        [Unity.Dependency]
        public ConstantsListViewModel ViewModel
        {
            // Throws if DataContext holds another type; returns null while it is unset.
            get { return (ConstantsListViewModel)DataContext; }
            set
            {
                // Compares by reference, so only a different instance replaces the DataContext.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }
    }
}
