/*
 * Code-behind for the SMTP settings control; its constructor only loads the XAML-defined layout
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace LormeNix.Foundation.UI.Controls
{
    /// <summary>
    /// Interaction logic for SMTPSettingsUserControl.xaml
    /// </summary>
    public partial class SMTPSettingsUserControl : UserControl
    {
        public SMTPSettingsUserControl()
        {
            InitializeComponent();
        }
    }
}
