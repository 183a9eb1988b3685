/*
 * Code-behind for a window that builds its content from XAML and then turns itself into a dialog
 * through WindowHelper.
 */
namespace LormeNix.Reporting.View.FrameImage
{
    using System.Windows;
    using System.Windows.Controls;

    using LormeNix.Reporting.Helper;
    using LormeNix.Reporting.Model.ModelObjects;
    using LormeNix.Reporting.View.CollectionViews;
    using LormeNix.Reporting.ViewModel.FrameImage;

    /// <summary>
    /// Interaction logic for MemberTextStyleWindow.xaml
    /// </summary>
    public partial class MemberTextStyleWindow : BaseWindow
    {
        public MemberTextStyleWindow()
        {
            InitializeComponent();
            // Kept after InitializeComponent so that the dialog setup applies to the finished
            // window rather than an empty one.
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
