using System.Windows.Controls;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// View for a circular and floating Cancel/Restore prompt that appears during manual date movement
    /// </summary>
    public partial class CancelRestoreButtonsUserControl : UserControl
    {
        public CancelRestoreButtonsUserControl()
        {
            // Loads the XAML-defined Cancel/Restore buttons; the view has no other logic.
            InitializeComponent();
        }
    }
}
