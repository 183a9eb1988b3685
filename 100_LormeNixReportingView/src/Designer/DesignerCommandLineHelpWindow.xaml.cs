/*
 * Code-behind for a window that a constructor flag sets up through either the helper's main-window
 * routine or its dialog routine; the parameterless constructor passes false, which selects the
 * dialog setup.
 */
using System.Windows;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for DesignerCommandLineHelpWindow.xaml
    /// </summary>
    public partial class DesignerCommandLineHelpWindow : Window
    {
        public DesignerCommandLineHelpWindow()
            : this(false)
        {

        }

        public DesignerCommandLineHelpWindow(bool asMainWindow)
        {
            InitializeComponent();
            if (asMainWindow)
            {
                Helper.WindowHelper.MakeMainWindow(this);
            }
            else
            {
                Helper.WindowHelper.MakeDialogWindow(this);
            }
        }
    }
}
