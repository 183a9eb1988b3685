using LormeNix.Reporting.ReportEngine.Helpers;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// A PageItem to display a drawn ScalingPanel for the outermost measured 'draw' range, enclosing
    /// all DrawnItems and retained even though not displayed itself.
    /// </summary>
	public class PageScalingPanel : PageRectangle
    {
        /// <summary>
        /// Uses the rectangle's corner handling unchanged; only the test element name differs.
        /// </summary>
        internal PageScalingPanel(ReportItem sourceItem)
            :
            base(sourceItem)
        {
        }

        public override void WriteTestData(ITestOutputSummaryWriter resultWriter, bool isRootItem)
        {
            WriteTestData(resultWriter, isRootItem, "ScalingPanelItem");
        }
    }
}
