/*
 * Code-behind for a WPF dialog window derived from BaseWindow. Its only logic is the constructor,
 * which builds the XAML-defined content and then passes the window to
 * WindowHelper.MakeDialogWindow.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using DevExpress.Data.Internal;
using LormeNix.Common.UI;
using LormeNix.Common.UI.FrameMemberImage;
using LormeNix.Common.UI.MemberImage.Interfaces;
using LormeNix.Common.UI.MemberImage.ViewModels;
using LormeNix.Common.UI.ViewModels;
using LormeNix.Common.UI.ViewModels.FrameImage;
using LormeNix.Foundation.Core.Helpers;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.DesignerModel.BasePages;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.Types;
using LormeNix.Reporting.View.FrameImage;
using LormeNix.Reporting.View.Helpers;
using LormeNix.Reporting.ViewModels;
using LormeNix.Reporting.ViewModels.FrameImage;
using System.Windows;
using System.Windows.Controls;

namespace LormeNix.Reporting.View.MemberImage
{
    /// <summary>
    /// Interaction logic for MemberDiagramStyleWindow.xaml
    /// </summary>
    public partial class MemberDiagramStyleWindow : BaseWindow
    {
        /// <summary>
        /// Configures the window once, at construction.
        /// </summary>
        public MemberDiagramStyleWindow()
        {
            // Must run first, because it loads the XAML and creates the named elements.
            InitializeComponent();
            // Runs after InitializeComponent, so the helper receives a window whose XAML content
            // and properties are already set.
            WindowHelper.MakeDialogWindow(this);
        }
    }
}
