/*
 * Code-behind for a BaseWindow dialog: the constructor loads the XAML, then passes the window to
 * WindowHelper.MakeDialogWindow.
 */
using LormeNix.Common.UI.FrameMemberImage;
using LormeNix.Common.UI.MemberImage.Interfaces;
using LormeNix.Reporting.Helper;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Reporting.View.MemberImage
{
    /// <summary>
    /// Interaction logic for MemberImageConfigurationWindow.xaml
    /// </summary>
    public partial class MemberImageConfigurationWindow : BaseWindow
    {
        public MemberImageConfigurationWindow()
        {
            // Loads the XAML before the helper call below sees the window.
            InitializeComponent();
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
