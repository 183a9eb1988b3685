using System.Collections.ObjectModel;
using System.Xml;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Definition/Layout for PageHeader, the mirror of PageFooter at the top of each page: read
    /// and laid out as the footer is, from the page's top margin, in the context its pages give
    /// their header.
    /// </summary>
    [System.Serializable]
    internal class PageHeader : PageFooter
    {
        internal PageHeader(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node)
            : base(reportDefinition, reportLink, node)
        {
        }

        protected override string ResourcePrefix { get { return "RDLEngine_PageHeader"; } }

        protected override void RunStart(IPresent ip)
        {
            ip.PageHeaderStart(this);
        }

        protected override void RunEnd(IPresent ip)
        {
            ip.PageHeaderEnd(this);
        }

        protected override ReadOnlyCollection<DataContextPart> PageContext(Page page)
        {
            return page.HeaderContext;
        }

        protected override float SectionTop(Page page, ReportPage reportPage)
        {
            return reportPage.TopMargin.Points;
        }
    }
}
