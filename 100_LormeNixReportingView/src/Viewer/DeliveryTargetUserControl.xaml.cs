/*
 * Keeps a check box's IsChecked in step with a boolean carried in its Tag, and runs a text box's
 * command whenever its text changes. The constructor wires TargetUpdated, Loaded and Unloaded.
 * Unloading detaches the Tag listener and the unload handler itself. Because Loaded stays
 * attached, every later load puts both back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for DeliveryTargetUserControl.xaml
    /// </summary>
    public partial class DeliveryTargetUserControl
        : BaseUserControl
    {
        #region constructors 

        public DeliveryTargetUserControl()
        {
            InitializeComponent();
            _inheritTargetCheckBox.TargetUpdated += InheritTargetCheckBox_TargetUpdated;

            Unloaded += DeliveryTargetUserControl_Unloaded;
            Loaded += DeliveryTargetUserControl_Loaded;
        }

        #endregion

        #region event handlers 

        private void InheritTargetCheckBox_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            // Only a value transferred into this check box's Tag counts, so TargetUpdated events
            // from other bindings that bubble up to it are ignored.
            if (e.OriginalSource == _inheritTargetCheckBox && e.Property == Control.TagProperty)
            {
                // A Tag that is null or not a bool leaves IsChecked as it was; for example, a Tag
                // of true checks the box.
                bool? isChecked = _inheritTargetCheckBox.Tag as bool?;
                if (isChecked.HasValue)
                {
                    _inheritTargetCheckBox.IsChecked = isChecked.Value;                    
                }
            }
        }

        private void DeliveryTargetUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps exactly one subscription, so the first load after the
            // constructor's wiring, or any repeated load, never doubles a handler.
            _inheritTargetCheckBox.TargetUpdated -= InheritTargetCheckBox_TargetUpdated;
            _inheritTargetCheckBox.TargetUpdated += InheritTargetCheckBox_TargetUpdated;
            Unloaded -= DeliveryTargetUserControl_Unloaded;
            Unloaded += DeliveryTargetUserControl_Unloaded;
        }

        private void DeliveryTargetUserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Both handlers are detached on unload so the control is not kept alive by its own
            // subscriptions; a reloaded control resubscribes when it is loaded again.
            Unloaded -= DeliveryTargetUserControl_Unloaded;
            _inheritTargetCheckBox.TargetUpdated -= InheritTargetCheckBox_TargetUpdated;
        }

        private void OnEmailFieldTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            ActiproSoftware.Windows.Controls.Ribbon.Controls.TextBox textBox = sender as ActiproSoftware.Windows.Controls.Ribbon.Controls.TextBox;
            // The command runs on every text change, and only when CanExecute agrees for the same
            // CommandParameter.
            if (textBox != null && textBox.Command != null && textBox.Command.CanExecute(textBox.CommandParameter))
            {
                textBox.Command.Execute(textBox.CommandParameter);
            }
        }

        #endregion
    }
}
