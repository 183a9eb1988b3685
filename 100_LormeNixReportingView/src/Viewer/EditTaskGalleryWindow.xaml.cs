/*
 * Dialog window that builds its markup with InitializeComponent and then hands itself to
 * WindowHelper.MakeDialogWindow, adding nothing else.
 */
using System.Windows;
using LormeNix.Reporting.Helper;

namespace LormeNix.Reporting.View.Viewer
{
    /// <summary>
    /// Interaction logic for EditTaskGalleryWindow.xaml
    /// </summary>
    public partial class EditTaskGalleryWindow : BaseWindow
    {
        public EditTaskGalleryWindow()
        {
            InitializeComponent();
            WindowHelper.MakeDialogWindow( this );
        }
    }
}
