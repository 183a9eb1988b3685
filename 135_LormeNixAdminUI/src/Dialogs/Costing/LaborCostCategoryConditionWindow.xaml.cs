/*
 * A WPF window whose view model is injected by Unity and kept in DataContext, so the XAML bindings
 * resolve against it.
 */
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Admin.UI.Dialogs.Costing {
    /// <summary>
    /// Interaction logic for LaborCostCategoryConditionWindow.xaml
    /// </summary>
    public partial class LaborCostCategoryConditionWindow : Window {
        public LaborCostCategoryConditionWindow() {
            InitializeComponent();
        }

        /// <summary>
        /// Unity sets this property after construction when the window is resolved through the
        /// container.
        /// </summary>
        [Dependency]
        public LaborCostCategoryConditionViewModel ViewModel {
            // Yields null when DataContext is unset or holds another type.
            get { return DataContext as LaborCostCategoryConditionViewModel; }
            set {
                if (DataContext != value) {
                    DataContext = value;
                }
            }
        }
    }
}
