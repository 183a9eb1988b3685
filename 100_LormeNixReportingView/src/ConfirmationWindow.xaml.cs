/*
 * Confirmation window that loads its XAML and is then turned into a dialog through WindowHelper,
 * keeping BaseWindow's close handling.
 */
using System.Windows;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View
{
    /// <summary>
    /// Interaction logic for ConfirmationWindow.xaml
    /// </summary>
    public partial class ConfirmationWindow : BaseWindow
    {
        public ConfirmationWindow()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
