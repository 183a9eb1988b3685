using System;
using System.Xml;
using System.Globalization;
using System.Collections.ObjectModel;
using System.Collections.Generic;

using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Definition/Layout for PageFooter
    /// </summary>
    [Serializable]
    internal class PageFooter:ReportLink, ISizeScope
    {
        Expression _dynamicHeight;
        RSize _fixedHeight;		// How tall. 
        bool _printOnFirstPage;	// Should be printed on the first page
        bool _printOnLastPage;	// Should be printed on the last page
        ReportItems _reportItems;		// Contents of footer
        Style _style;
        Expression _bookmark;	// The bookmark the designer gives the section
        
    
        /// <summary>
        /// Both print flags start true, so a footer without PrintOnFirstPage or PrintOnLastPage
        /// prints on every page. When a child element repeats, the later one replaces the earlier.
        /// </summary>
        internal PageFooter(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node) :
            base(reportDefinition, reportLink)
        {
            _printOnFirstPage = true;
            _printOnLastPage = true;
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "Height":
                        _fixedHeight = new RSize(reportDefinition, this, xNode, RelativeTo.Height);
                        break;
                    case "PrintOnFirstPage":
                        _printOnFirstPage = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        break;
                    case "PrintOnLastPage":
                        _printOnLastPage = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        break;
                    case "ReportItems":
                        _reportItems = new ReportItems(reportDefinition, this, xNode);
                        break;
                    case "Style":
                        _style = Style.GetOutputStyle(reportDefinition, this, xNode);
                        break;
                    case "DynamicHeight":
                        _dynamicHeight = new Expression(reportDefinition, this, xNode, ExpressionType.ReportUnit);
                        break;
                    case "Bookmark":
                        _bookmark = new Expression(reportDefinition, this, xNode, ExpressionType.String);
                        break;
                    default:
                        // Unknown elements are logged at level 4 and skipped, and parsing
                        // continues with the next child.
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, Resources.EngineResourceHelper.GetResourceString(ResourcePrefix + "_UnknownElement"), xNode.Name));
                        break;
                }
            }
            // Height is required. Without it, a level 8 error is logged and the constructor
            // returns before DynamicHeight gets its default.
            if (_fixedHeight == null)
            {
                OwnerReport.Log.LogError(8, Resources.EngineResourceHelper.GetResourceString(ResourcePrefix + "_RequiredElement"));
                return;
            }
            // Without a DynamicHeight element, the expression is built from the fixed height's
            // source text. So once Height parses, DynamicHeight is never null after construction.
            if (_dynamicHeight == null)
            {
                _dynamicHeight = new Expression(reportDefinition, this, _fixedHeight.Original, ExpressionType.ReportUnit);
            }
        }
        
        internal Expression DynamicHeight {
			get { return _dynamicHeight; }
			set { _dynamicHeight = value; }
		}
        internal Expression Bookmark
        {
            get { return _bookmark; }
            set { _bookmark = value; }
        }

        internal RSize FixedHeight
        {
            get { return  _fixedHeight; }
            set {  _fixedHeight = value; }
        }

        internal bool PrintOnFirstPage
        {
            get { return  _printOnFirstPage; }
            set {  _printOnFirstPage = value; }
        }

        internal bool PrintOnLastPage
        {
            get { return  _printOnLastPage; }
            set {  _printOnLastPage = value; }
        }

        internal ReportItems ReportItems
        {
            get { return  _reportItems; }
            set {  _reportItems = value; }
        }

        internal Style Style
        {
            get { return  _style; }
            set {  _style = value; }
        }

		internal override void FinalPass()
		{
			if (_dynamicHeight != null)
				_dynamicHeight.FinalPass();
			if (_reportItems != null)
				_reportItems.FinalPass();
			if (_style != null)
				_style.FinalPass();

			return;
		}
     
		internal override void LayoutFinalPass()
		{
			if (_fixedHeight != null)
				_fixedHeight.LayoutFinalPass();
			if (_reportItems != null)
				_reportItems.LayoutFinalPass();
        }

        internal override RelativeTo GetRelativeDimension(Expression expression, out bool isCustomProperty)
		{
			// This is a reference comparison. Only this footer's own DynamicHeight expression
			// resolves relative sizes against height.
			if (_dynamicHeight == expression)
			{
				isCustomProperty = false;
				return RelativeTo.Height;
			}
			return base.GetRelativeDimension(expression, out isCustomProperty);
		}

		#region Section hooks
		/// <summary>
		/// What a page header (PageHeader) does otherwise: its messages, its calls to the
		/// renderer, the context its pages give it and where on the page it starts.
		/// </summary>
		protected virtual string ResourcePrefix { get { return "RDLEngine_PageFooter"; } }

		protected virtual void RunStart(IPresent ip)
		{
			ip.PageFooterStart(this);
		}

		protected virtual void RunEnd(IPresent ip)
		{
			ip.PageFooterEnd(this);
		}

		protected virtual ReadOnlyCollection<DataContextPart> PageContext(Page page)
		{
			return page.FooterContext;
		}

		protected virtual float SectionTop(Page page, ReportPage reportPage)
		{
			return page.BottomOfPage;
		}
		#endregion

		#region Run
		/// <summary>
		/// Emits the footer once, outside paging. Nothing is produced inside a subreport.
		/// TotalPages and PageNumber are both forced to 1 first.
		/// </summary>
		internal void Run(IPresent ip, Row row)
		{
			if (OwnerReport.Subreport != null)
				return;

			Report r = ip.Report();
			// Indicate this function sets total pages and page number
			r.TotalPages = r.PageNumber = 1;
            RunStart(ip);
			if (_reportItems != null)
				_reportItems.Run(ip, row);
            RunEnd(ip);
		}

        // Run the page footer for a specified report page
        internal void RunPage(Pages pages)
        {
            // Load up the current environment
            //    Oftentimes headers/footers will refer to global variables (e.g. page number, total pages, etc)
            ReportPage rp = this.Parent as ReportPage;      // report page containing these footer/header components
            // The current report page is set before the subreport and empty-items checks, so it
            // changes even when nothing is rendered.
            pages.CurrentReportPage = rp;
            if (OwnerReport.Subreport != null)
                return;

            if (_reportItems == null)
                return;

            Report report = pages.Report;
            // These will get restored when we leave this context
            ReadOnlyCollection<DataContextPart> savedDataContexts = report.DataContexts;

            // Total pages must be known before any item runs, because items may evaluate total
            // pages.
            report.TotalPages = pages.PageCount; // Set up the correct total page count

            // Since there can be multiple pages on a report page determine all the pages that need this footer
            IList<Page> lp = pages.FindPagesByReportPage(rp);

            try
            {
                // Once a page supplies a FooterContext, later pages without one reuse it instead
                // of the saved default. Example: pages with contexts X, none, none all run under
                // X.
                ReadOnlyCollection<DataContextPart> lastPageFooterContext = null;
                // Go thru each one causing the footer to be run to generate the proper text/textboxes into the page
                for (int ip = 0; ip < lp.Count; ip++)
                {
                    // Defer WriteAllPageUpdates until we're done.  Running the header or footer would normally write out the
                    //   page section.  In this case it clears out the items that were added.  Better to write it out after
                    //   the header/footer are added to the page section
                    using (rp.DeferPageUpdates(report))     // normally WriteAllPageUpdates in Page is called in ProcessPageItems
                    {
                        Page p = lp[ip];

                        p.CurrentContext = null;                // no context yet for page header/footer
                        p.ProcessingHeaderOrFooter = true;      // generating header/footer at this point in time; things like lastrecord 
                        //     in pagebreak and various formatting cares about this.

                        if (PageContext(p) == null)             // if no special FooterContext found use the default
                        {
                            if (lastPageFooterContext == null)
                                report.DataContexts = savedDataContexts;
                            else
                                report.DataContexts = lastPageFooterContext;       // use this for last page footer if not set
                        }
                        else
                        {
                            lastPageFooterContext = PageContext(p);
                            report.DataContexts = lastPageFooterContext;
                        }

                        report.CurrentPage = p;                 // Set the correct page
                        // Need to indicate the location of the body on the Page object
                        p.YOffset = SectionTop(p, rp);          // the footer: BottomOfPage, which includes the bottom margin
                        p.XOffset = 0;                          // no x offset
                        pages.CurrentPage = p;                  // Make sure the pages datastructure has it as well
                        report.PageNumber = p.PageNumber;       // Update the page number in our environment as well

                        // Skipped pages still get their context, current page and page number set.
                        // ProcessingHeaderOrFooter is reset before moving on.
                        if (ip == 0 && !_printOnFirstPage) // First page ?
                        {
                            p.ProcessingHeaderOrFooter = false;     // not doing header/footer anymore (via ( ip==0 path))
                            continue;
                        }
                        // The last-page rule needs more than one page. A single page counts as
                        // first, so only PrintOnFirstPage governs it.
                        if (ip == lp.Count - 1 && lp.Count > 1 &&   // Last page?
                            !_printOnLastPage)
                        {
                            p.ProcessingHeaderOrFooter = false;     // not doing header/footer anymore (via ( ip==last path))
                            continue;
                        }

                        // Items are shifted right by the report page's left margin.
                        _reportItems.RunPage(pages, null, rp.LeftMargin.Points);
                        p.ProcessingHeaderOrFooter = false;         // not doing header/footer anymore (normal path)
                    }
                }   // end of for
            }
            finally 
            {
                // The saved contexts are restored even when an item throws, so no page's footer
                // context outlives this call.
                report.DataContexts = savedDataContexts;
            }
        }

        /// <summary>
        /// Returns the fixed height in points when there is no dynamic expression. The page name,
        /// or the designer default name when the parent is not a ReportPage, goes into the parse
        /// error message.
        /// </summary>
        internal float EvalDynamicHeight(Report report, Row row)
        {
            if (_dynamicHeight == null)
                return _fixedHeight.Points;

            string ph;
            ReportPage rp = this.Parent as ReportPage;
            if (rp != null)
                ph = rp.Name;
            else
                ph = Resources.EngineResourceHelper.GetResourceString("DesignerModel_DesignReportPage_DesignName");

            return (float)RSize.Evaluate(report, row, _dynamicHeight, RSizeUnit.Points,
                ResourcePrefix + "_DynamicHeightParseErrorFormat", ph);
        }
		#endregion

        #region ISizeScope Implementation
        /// <summary>
        /// Sizing is refused only for links whose direct parent is this footer.
        /// </summary>
        public bool CanSize(ReportLink link)
        {
            return (link.Parent != this);
        }

        /// <summary>
        /// Each scope dimension returns 0 when there is no owning report page or no fixed height.
        /// </summary>
        public double GetScopeWidth(ReportLink link)
        {
            if (OwnerReportPage == null)
                return 0;
            return OwnerReportPage.GetContentWidth();
        }

        public double GetScopeHeight(ReportLink link)
        {
            if (_fixedHeight == null)
                return 0;
            return _fixedHeight.PointsDouble;
        }

        public double GetPageWidth(ReportLink link)
        {
            if (OwnerReportPage == null)
                return 0;
            return OwnerReportPage.GetScopeWidth(link);
        }

        public double GetPageHeight(ReportLink link)
        {
            if (OwnerReportPage == null)
                return 0;
            return OwnerReportPage.GetScopeHeight(link);
        }
        #endregion
    }
}
