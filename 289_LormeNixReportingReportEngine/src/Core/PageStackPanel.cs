/*
 * Represents a stack panel on a laid-out page as a rectangle item with no extra state. Its test
 * output is written through the rectangle's shared writer under the StackPanelItem element.
 */
using LormeNix.Reporting.ReportEngine.Helpers;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The PageItem to display a StackPanel.
    /// </summary>
	public class PageStackPanel : PageRectangle
    {
        internal PageStackPanel(ReportItem sourceItem)
            :
            base(sourceItem)
        {
        }

        public override void WriteTestData(ITestOutputSummaryWriter resultWriter, bool isRootItem)
        {
            WriteTestData(resultWriter, isRootItem, "StackPanelItem");
        }
    }
}
