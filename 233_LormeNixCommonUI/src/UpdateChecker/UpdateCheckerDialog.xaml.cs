using System;
using System.ComponentModel;
using System.Diagnostics;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Interop;

namespace LormeNix.Common.UI.UpdateChecker
{
	/// <summary>
	/// Interaction logic for UpdateCheckerDialog.xaml
	/// </summary>
	public partial class UpdateCheckerDialog : Window
	{
        #region Constructors.

        public UpdateCheckerDialog(IntPtr ownerWindowHandle)
        {
            InitializeComponent();

			// A zero handle leaves the dialog unowned. The owner is a Win32 handle, so it is set
			// through interop rather than Window.Owner.
			if (IntPtr.Zero != ownerWindowHandle)
			{
                WindowInteropHelper helper = new WindowInteropHelper(this);
                helper.Owner = ownerWindowHandle;
			}
        }

        #endregion

        #region Event Handlers.

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            // This marks the event handled so the hyperlink does not also attempt its own
            // navigation.
            e.Handled = true;
        }

        /// <summary>
        /// A click anywhere in the row, such as on a label or a combo box, checks the row's first
        /// radio button only.
        /// </summary>
        private void StackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Finds and activates the relevant option button.

            foreach (var child in (sender as StackPanel).Children)
            {
                RadioButton button = child as RadioButton;
                if (null != button)
                {
                    button.IsChecked = true;
                    break;
                }
            }
        }

        #endregion

        #region Overrides.

        /// <summary>
        /// Overrides internal OnClosing() method to cancel closing of the window
        /// while the view model is disabled.
        /// </summary>
        /// <param name="e">Event args for the event.</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Call the base class version.

            base.OnClosing(e);

            // Cancel closure of window as necessary.

            UpdateCheckerViewModel viewModel = DataContext as UpdateCheckerViewModel;
            // This runs after base.OnClosing, so it overrides any Closing handler that left Cancel
            // false. It blocks both user and programmatic closes.
            if (null != viewModel && !viewModel.IsEnabled)
                e.Cancel = true;
        }

        #endregion
    }
}
