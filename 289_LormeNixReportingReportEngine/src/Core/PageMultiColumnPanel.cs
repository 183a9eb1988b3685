/*
 * Represents a multi-column panel on a laid-out page as a rectangle item. It adds one stored
 * bottom-of-page value and writes its test output under the MultiColumnPanelItem element through
 * the rectangle's shared writer.
 */
using LormeNix.Reporting.ReportEngine.Helpers;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The PageItem to display a MultiColumnPanel.
    /// </summary>
	public class PageMultiColumnPanel : PageRectangle
    {
        private float _originalBottomOfPage;

        internal PageMultiColumnPanel(ReportItem sourceItem)
            :
            base(sourceItem)
        {
        }

		/// <summary>
		/// Stored exactly as given, with no checks; this class never reads it itself.
		/// </summary>
		public float OriginalBottomOfPage
		{
			get { return _originalBottomOfPage; }
			set { _originalBottomOfPage = value; }
		}

        public override void WriteTestData(ITestOutputSummaryWriter resultWriter, bool isRootItem)
        {
            WriteTestData(resultWriter, isRootItem, "MultiColumnPanelItem");
        }
    }
}
