/*
 * A ribbon backstage that the host window drives through the IReportingBackstage calls.
 * BackstageOpening selects and fills the Info tab, with a preview image, when a document is open;
 * otherwise it shows the Recent tab and disables Info. BackstageClosing clears that image. Every
 * tab selection change, and closing too, goes through BackstageHelper to update help.
 */
using System.Windows;
using System.Windows.Controls;

using ActiproSoftware.Windows.Controls.Ribbon.Controls;

using Button = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
using Image = System.Windows.Controls.Image;
using Path = System.IO.Path;
using Separator = ActiproSoftware.Windows.Controls.Ribbon.Controls.Separator;

using LormeNix.Common.UI.Behaviors;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Helper.HeadlessProcessing;

namespace LormeNix.Reporting.View.Viewer
{
	/// <summary>
	/// Interaction logic for ViewerBackstage.xaml
	/// </summary>
	public partial class ViewerBackstage : Backstage, IReportingBackstage
	{
		public ViewerBackstage()
		{
			InitializeComponent();
		   
			// When processing headless, the recent schemes and reports menus get no managers and
			// stay unset.
			if (!HeadlessProcessingHelper.IsProcessingHeadless)
			{
				_schemeRecentDocumentMenuControl.Manager = ReportingRecentDocumentManager.ViewerSchemesInstance.Manager;
				_reportRecentDocumentMenuControl.Manager = ReportingRecentDocumentManager.ViewerReportsInstance.Manager;
			}
			
			RibbonBackstageMenuFixBehavior.SetApply(this, true);
		}

		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			base.OnSelectionChanged(e);

			BackstageHelper.ProcessTabSelectionChangeHelpUpdate(this, e);
		}

#region IReportingBackstage Members

		public void BackstageOpening(bool documentOpen, ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow parentWindow)
		{
			if (documentOpen)
			{
				SelectedItem = _infoBackstageTab;
				_infoBackstageTab.IsEnabled = true;

				BackstageHelper.GeneratePreviewImage(parentWindow, _previewImage);
				BackstageHelper.RefreshTextOnTab(_infoBackstageTab);
			}
			else
			{
				SelectedItem = _recentBackstageTab;
				// The Recent tab is selected first, so the tab being disabled is never the
				// selected one.
				_infoBackstageTab.IsEnabled = false;
			}
		}

		public void BackstageClosing()
		{
			_previewImage.Source = null;

			// Null replaces the selection-change arguments, because closing raises no selection
			// event.
			BackstageHelper.ProcessTabSelectionChangeHelpUpdate(this, null);
		}

#endregion
	}
}
