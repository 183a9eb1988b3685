/*
 * Builds its XAML content and then marks itself as a dialog through WindowHelper; this window adds
 * no event handlers or state.
 */
namespace LormeNix.Reporting.View.FrameImage
{
    using System.Windows;
    using System.Windows.Controls;
    using CollectionViews;
    using Helper;
    using ModelObjects.MemberTextStyle;
    using ViewModel.FrameImage;

    /// <summary>
    /// Interaction logic for MemberTextStylesWindow.xaml
    /// </summary>
    public partial class MemberTextStylesWindow : BaseWindow
    {
        public MemberTextStylesWindow()
        {
            InitializeComponent();
            // Follows InitializeComponent so that the helper sees the completed window.
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
