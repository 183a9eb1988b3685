using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LormeNix.Management.Projects.UI.Shell.PricingDetails
{
    /// <summary>
    /// The delivery settings of the pricing details view. Its markup is not among the part's files: this view
    /// shows the structure's delivery cost method (chosen from the view model's DeliveryCostMethods; a change runs
    /// DeliveryCostChangedCommand) and the delivery cost the view model displays.
    /// </summary>
    public class SimpleDeliveryCostV2UC : UserControl
    {
        private readonly ComboBox _deliveryCostMethodComboBox;

        public SimpleDeliveryCostV2UC()
        {
            var panel = new StackPanel { Orientation = Orientation.Vertical };

            _deliveryCostMethodComboBox = new ComboBox { Name = "_deliveryCostMethodComboBox", MinWidth = 150, Margin = new Thickness(2) };
            _deliveryCostMethodComboBox.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(PricingDetailsViewModel.DeliveryCostMethods)));
            _deliveryCostMethodComboBox.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedItemProperty,
                new Binding(nameof(PricingDetailsViewModel.Calculation) + ".DeliveryCostMethod") { Mode = BindingMode.TwoWay });
            _deliveryCostMethodComboBox.SelectionChanged += OnDeliveryCostMethodChanged;
            panel.Children.Add(_deliveryCostMethodComboBox);

            var cost = new TextBlock { Name = "_displayDeliveryCostTextBlock", Margin = new Thickness(2) };
            cost.SetBinding(TextBlock.TextProperty, new Binding(nameof(PricingDetailsViewModel.DisplayDeliveryCost)) { StringFormat = "n2" });
            panel.Children.Add(cost);

            Content = panel;
        }

        private void OnDeliveryCostMethodChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a choice the user makes (the bound calculation already holds it) recalculates.
            if (DataContext is PricingDetailsViewModel viewModel && e.AddedItems.Count > 0 && e.RemovedItems.Count > 0 &&
                viewModel.DeliveryCostChangedCommand.CanExecute(null))
            {
                viewModel.DeliveryCostChangedCommand.Execute(null);
            }
        }
    }
}
