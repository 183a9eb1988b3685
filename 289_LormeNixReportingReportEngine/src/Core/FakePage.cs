using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// A page that stands for output that is not a report page: an e-mail, an attached file
    /// shown by its path (which its first item's tooltip names), or the pages of another output
    /// held as its sub-pages.
    /// </summary>
    public class FakePage : Page
    {
        public FakePage(int pageNumber, Report report, ReportPage reportPage)
            : base(pageNumber, report, reportPage)
        {
        }

        /// <summary>
        /// True for the page of an e-mail: its first text item holds the mail's fields separated
        /// by '|' (from, to, cc, subject, body and an optional attachment name).
        /// </summary>
        public bool OutputToEmail { get; set; }

        /// <summary>
        /// The pages shown under this one; null when it has none.
        /// </summary>
        public IList<Page> SubPages { get; set; }
    }
}
