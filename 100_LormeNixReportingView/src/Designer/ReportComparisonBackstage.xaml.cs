using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.Helper;
using ApsxImage = ActiproSoftware.Windows.Controls.Ribbon.Controls.Image;
using ApsControlAssist = ActiproSoftware.Windows.Controls.ControlAssist;
using ApsxTextBlock = ActiproSoftware.Windows.Controls.Ribbon.Controls.TextBlock;
using ApsxButton = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
using ApsxSeparator = ActiproSoftware.Windows.Controls.Ribbon.Controls.Separator;
using WinLabel = System.Windows.Controls.Label;
using APSControls = ActiproSoftware.Windows.Controls.Ribbon.Controls;
using LormeNix.Reporting.SystemHelper;
using System.Windows.Controls.Primitives;
using LormeNix.Common.UI.Behaviors;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// A user control that implements a header that harmonizes with the
    /// Actipro Ribbon 'Backstage' control (https://www.actiprosoftware.com/products/controls/wpf/ribbon)
    /// </summary>
    public partial class ReportComparisonBackstage : APSControls.Backstage, IReportingBackstage
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportComparisonBackstage"/> class.
        /// </summary>
        public ReportComparisonBackstage()
        {
            InitializeComponent();

            // Sets an attached behaviour on the backstage menu; the behaviour is defined
            // elsewhere.
            RibbonBackstageMenuFixBehavior.SetApply(this, true);
        }

        #endregion Constructors

        #region Methods

        // --------------------------------------------------------------------------------------------------------------
        /// <summary>
        /// Raises the <see cref="ItemsControl.SelectionChanged" /> event.
        /// </summary>
        /// <param name="e">SelectionChangedEventArgs containing event data.</param>
        // --------------------------------------------------------------------------------------------------------------
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // The base class updates the selection before the help context is changed to match the
            // new tab.
            base.OnSelectionChanged(e);

            BackstageHelper.ProcessTabSelectionChangeHelpUpdate(this, e);
        }

        /// <summary>
        /// Called each time the backstage opens. It forces the Info tab, snapshots the parent
        /// window into the preview image, and refreshes the tab text. The documentOpen flag is not
        /// used here.
        /// </summary>
        public void BackstageOpening(bool documentOpen, ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow parentWindow)
        {
            // Make sure we visit the Info pane of the Backstage (even if it is the last one visited)
            SelectedItem = _infoBackstageTab;

            // The preview is taken fresh on each opening, so it shows the window as it looks at
            // that moment.
            BackstageHelper.GeneratePreviewImage(parentWindow, _previewImage);

            BackstageHelper.RefreshTextOnTab(_infoBackstageTab);
        }

        public void BackstageClosing()
        {
            // The preview is cleared on close so the image is not kept while the backstage is
            // hidden.
            _previewImage.Source = null;
            BackstageHelper.ProcessTabSelectionChangeHelpUpdate(this, null); // when close or apply, select common object view - reset it at this point
        }
        #endregion
    }
}
