using System.Windows;

namespace LormeNix.Infrastructure.AuditTracking.UI
{
    /// <summary>
    /// Asks the user the reason for an audited change; OK closes it with the reason given.
    /// </summary>
    public partial class RequiredReasonDialog : Window
    {
        public RequiredReasonDialog()
        {
            InitializeComponent();
        }

        /// <summary>The reason the user entered.</summary>
        public string Reason => _reasonTextBox.Text;

        private void OkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
