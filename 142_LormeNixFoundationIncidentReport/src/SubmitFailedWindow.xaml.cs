/*
 * Dialog shown after an incident report fails to send, bound through DataContext and optionally
 * owned by a native window handle. Its hyperlink handler opens the link target through the shell.
 */
using LormeNix.Foundation.IncidentReportClient.Properties;
using LormeNix.Foundation.Utilities.Files;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Navigation;

namespace LormeNix.Foundation.IncidentReportClient
{
    /// <summary>
    /// Interaction logic for SubmitFailedWindow.xaml
    /// </summary>
    public sealed partial class SubmitFailedWindow : Window
    {
        /// <summary>
        /// The caller assigns this after construction, so bindings created by InitializeComponent
        /// pick up the view model when DataContext changes.
        /// </summary>
        public SubmitFailedWindowViewModel ViewModel
        {
            get
            {
                return (SubmitFailedWindowViewModel)DataContext;
            }
            set
            {
                DataContext = value;
            }
        }

        public SubmitFailedWindow(IntPtr ownerWindowHandle)
        {
            InitializeComponent();

            // put dialog window into main window's process
            if (ownerWindowHandle != IntPtr.Zero)
            {
                var windowInteropHelper = new WindowInteropHelper(this)
                {
                    Owner = ownerWindowHandle
                };
            }
        }

        private void Hyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Process.Start opens the URI with its associated program, and marking the event
            // handled stops WPF from navigating any further.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
