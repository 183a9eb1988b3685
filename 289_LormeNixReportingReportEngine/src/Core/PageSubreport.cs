/*
 * Represents a subreport on a laid-out page as a rectangle item. Its test output is written by the
 * rectangle's shared writer under the SubreportItem element.
 */
using LormeNix.Reporting.ReportEngine.Helpers;

namespace LormeNix.Reporting.ReportEngine.Core
{
	public class PageSubreport : PageRectangle
    {
        internal PageSubreport(ReportItem sourceItem)
            :
            base(sourceItem)
        {
        }

        public override void WriteTestData(ITestOutputSummaryWriter resultWriter, bool isRootItem)
        {
            WriteTestData(resultWriter, isRootItem, "SubreportItem");
        }
    }
}
