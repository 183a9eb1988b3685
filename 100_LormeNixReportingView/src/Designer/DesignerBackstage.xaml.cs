using System.Windows;
using System.Windows.Controls;
using LormeNix.Common.UI.Behaviors;
using LormeNix.Foundation.Validation;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Resources;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for DesignerBackstage.xaml
    /// </summary>
    public partial class DesignerBackstage : ActiproSoftware.Windows.Controls.Ribbon.Controls.Backstage, IReportingBackstage
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DesignerBackstage"/> class.
        /// </summary>
        public DesignerBackstage()
        {
            this.InitializeComponent();

            // The recent-document controls are created by InitializeComponent, so their managers
            // can only be assigned after it; reports and blocks keep separate recent lists.
            this._blockRecentDocumentMenuControl.Manager = ReportingRecentDocumentManager.DesignerBlocksInstance.Manager;
            this._reportRecentDocumentMenuControl.Manager = ReportingRecentDocumentManager.DesignerReportsInstance.Manager;
            RibbonBackstageMenuFixBehavior.SetApply(this, true);

        }

        #endregion

        #region Overrides

        /// <summary>
        /// Called when the <see cref="P:ActiproSoftware.Windows.Controls.Ribbon.Controls.Backstage.SelectedItem" /> property changes.
        /// </summary>
        /// <param name="e">An <see cref="T:System.Windows.RoutedEventArgs" /> that contains the event data.</param>
        protected override void OnSelectionChanged(System.Windows.Controls.SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // The base call runs first so SelectedItem already holds the new tab when help is
            // updated.
            BackstageHelper.ProcessTabSelectionChangeHelpUpdate(this, e);
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// An event handler that may be called by the parent window when the backstage is starting to open.
        /// </summary>
        /// <param name="documentOpen">whether a report or block are open</param>
        /// <param name="parentWindow">The designer main window.</param>
        public void BackstageOpening(bool documentOpen, ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow parentWindow)
        {
            if (documentOpen)
            {
                // The info tab is selected before the preview is built and its text refreshed, so
                // the page shown is the one being filled in.
                SelectedItem = _infoBackstageTab;
                BackstageHelper.GeneratePreviewImage(parentWindow, _previewImage);
                BackstageHelper.RefreshTextOnTab(_infoBackstageTab);
            }
            else
                SelectedItem = _recentBackstageTab;
        }

        /// <summary>
        /// A parameterless event handler that may be called by the parent window when the backstage is about to close.
        /// </summary>
        public void BackstageClosing()
        {
            // Dropping the image source on close means the next opening never shows a preview of
            // an earlier document; BackstageOpening always generates a fresh image.
            this._previewImage.Source = null;

            // Passing null as the event args lets the help helper treat closing like leaving the
            // current tab, so help tied to the tab that was open does not outlast the backstage.
            BackstageHelper.ProcessTabSelectionChangeHelpUpdate(this, null);

        }

        #endregion

    }
}
