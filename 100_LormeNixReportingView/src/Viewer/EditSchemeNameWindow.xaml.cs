/*
 * Dialog window whose constructor only loads its markup with InitializeComponent, then passes
 * itself to WindowHelper.MakeDialogWindow.
 */
using System.Windows;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for EditSchemeNameWindow.xaml
    /// </summary>
    public partial class EditSchemeNameWindow : BaseWindow
    {
        public EditSchemeNameWindow()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow( this );
        }
    }
}
