/*
 * Code-behind for the material costing view. Unity sets the view model through the `ViewModel`
 * property, which stores it as the `DataContext`. On `Loaded`, the view model is initialised with
 * this view. Tunnelling mouse and key previews are passed to shared helpers together with the view
 * model.
 */
using System.Windows.Input;
using LormeNix.Foundation.UI.Attributes;
using LormeNix.Materials.View;
using Unity;

namespace LormeNix.Materials.View
{
    /// <summary>
    /// MaterialCostSchemesView.xaml
    /// </summary>
    [FusionInjection("Material Costing", 1)]
    public partial class MaterialCostSchemesView
    {
        /// <summary>
        /// Override DataContext assignment. The view model is injected through the DependencyAttribute.
        /// </summary>
        [Dependency]
        public MaterialCostSchemesViewModel ViewModel
        {
            get
            {
                // A null `DataContext` returns null; a `DataContext` of any other type throws
                // `InvalidCastException`.
                return (MaterialCostSchemesViewModel)DataContext;
            }
            set
            {
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        /// <summary>
        /// init the code behind.
        /// </summary>
        public MaterialCostSchemesView()
        {
            InitializeComponent();
            Loaded += OnViewLoaded;
        }

        private void OnViewLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Runs after injection, so `ViewModel` is expected to be set; a null view model throws
            // here.
            ViewModel.InitModel(this);
        }

        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Preview events tunnel, so the helper sees the click before child controls handle it.
            MaterialManagementUIHelpers.ProcessPreviewMouseLeftButtonDown(e, ViewModel);
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            MaterialManagementUIHelpers.ProcessPreviewKeyDown(e, ViewModel);
        }
    }
}
