/*
 * Code-behind for the command-line help window. The parameterless constructor passes false, and
 * after the XAML loads the flag picks WindowHelper.MakeMainWindow or MakeDialogWindow, so one
 * window can be set up either way.
 */
using System.Windows;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for CommandLineHelpWindow.xaml
    /// </summary>
    public partial class CommandLineHelpWindow : Window
    {
        #region Constructors

        public CommandLineHelpWindow()
            : this(false)
        {
        }

        public CommandLineHelpWindow(bool asMainWindow)
        {
            InitializeComponent();

            if (asMainWindow)
            {
                WindowHelper.MakeMainWindow(this);
            }
            else
            {
                WindowHelper.MakeDialogWindow(this);
            }
        }

        #endregion
    }
}
