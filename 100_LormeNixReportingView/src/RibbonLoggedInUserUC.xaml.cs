/*
 * Shows the current user's full name in a ribbon text block. For users the security context marks
 * as LormeNix users, it also tags the block and attaches a screen tip whose header and description
 * come from the resource strings.
 */
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.UI;
using LormeNix.Reporting.BusinessLogic;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.View
{
    /// <summary>
    /// Interaction logic for RibbonLoggedInUserUC.xaml
    /// </summary>
    public partial class RibbonLoggedInUserUC : UserControl
    {
        Thickness _textMargin;
        public RibbonLoggedInUserUC()
        {
            this.InitializeComponent();
            // The name is read once, at construction, so a later change of user does not update
            // this text.
            this._loggedInUserTextBlock.Text = LoggedInUserHelper.FullName;
            if (SecurityContext.Instance.IsLormeNixUser)
            {
                // The tag and screen tip are set only for LormeNix users; other users get no
                // tooltip.
                this._loggedInUserTextBlock.Tag = "LormeNixUser";
                ScreenTipService.SetScreenTipHeader(this._loggedInUserTextBlock, ReportingResourceHelper.GetResourceString("LoggedInUser_LormeNixUserModeHeader"));
                ScreenTipService.SetScreenTipDescription(this._loggedInUserTextBlock, ReportingResourceHelper.GetResourceString("LoggedInUser_LormeNixUserModeDescription"));
            }
        }

        /// <summary>
        /// The setter only stores the value and raises no change notification.
        /// </summary>
        public Thickness TextMargin
        {
            get { return this._textMargin; }
            set { this._textMargin = value; }
        }
    }
}
