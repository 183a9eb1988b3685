/*
 * Dialog window whose code-behind does two things in order: InitializeComponent loads the markup,
 * then WindowHelper.MakeDialogWindow receives the window.
 */
using System.Windows;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for SelectProcessingCommandWindow.xaml
    /// </summary> 
    public partial class SelectProcessingCommandWindow : BaseWindow
    {
        public SelectProcessingCommandWindow()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow( this );
        }
    }
}
