using LormeNix.Foundation.UI.Attributes;
using LormeNix.Foundation.UI.Controls;
using System.Windows;
using System.Windows.Controls;
using Unity;

namespace LormeNix.Materials.View
{
    [FusionInjection("Materials Rounding / Wastage", 2)]
    public partial class CostConsumptionView : TabItem
    {
        /// <summary>
        /// The view model is injected by Unity and held as the DataContext, so bindings and this
        /// property always agree.
        /// </summary>
        [Dependency]
        public CostConsumptionViewModel ViewModel
        {
            get
            {
                return (CostConsumptionViewModel)DataContext;
            }
            set
            {
                // Skips the reassignment when the same model is set again, avoiding needless
                // binding refresh.
                if (value == DataContext)
                {
                    return;
                }
                DataContext = value;
            }
        }

        public CostConsumptionView()
        {
            InitializeComponent();
            Loaded += OnViewLoaded;
        }

        /// <summary>
        /// Wireup the model on this view load.
        /// We wait for the view to load before wiring up the model because we want all view elements to be initialized when model is wired.
        /// </summary>
        private void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            // With no injected model there is nothing to initialise.
            if (ViewModel == null)
            {
                return;
            }

            ViewModel.InitModel(this);
        }

        private void OnTextBoxMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // select all text in a textbox when the text box is double-clicked on.
            AlmedexTextBox textbox = sender as AlmedexTextBox;
            if (textbox != null)
            {
                textbox.SelectAll();
                // Marking the event handled keeps the double-click from also doing its default
                // word selection after SelectAll.
                e.Handled = true;
            }
        }

        private void OnPreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The mouse and key previews for the product type combo box are passed to a shared
            // helper with the view model, which decides whether the change may proceed.
            if (ViewModel == null)
            {
                return;
            }

            MaterialManagementUIHelpers.ProcessPreviewMouseLeftButtonDown(e, ViewModel);
        }

        private void OnPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }

            MaterialManagementUIHelpers.ProcessPreviewKeyDown(e, ViewModel);
        }
    }
}
