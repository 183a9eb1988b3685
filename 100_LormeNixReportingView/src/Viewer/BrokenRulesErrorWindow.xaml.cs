/*
 * Code-behind for a window derived from BaseWindow that loads its XAML content and then passes
 * itself to WindowHelper.MakeDialogWindow, adding nothing else here.
 */
using System.Windows;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for BrokenRulesErrorWindow.xaml
    /// </summary>
    public partial class BrokenRulesErrorWindow : BaseWindow
    {
        #region Constructors
        
        public BrokenRulesErrorWindow()
        {
            InitializeComponent();

            WindowHelper.MakeDialogWindow(this);
        }

        #endregion

    }
}
