/*
 * Reads one page definition from an RDL XML node, or builds one from existing parts, and lays it
 * out in two stages. FinalPass saves the margins as read and prepares the dynamic margin
 * expressions. LayoutFinalPass(Report) restores those saved margins, evaluates any dynamic margins
 * into new sizes, then runs the parameterless LayoutFinalPass, which settles the sizes, body,
 * header and footer and computes the available width. Most size and margin getters defer to the
 * first page of the report that owns a subreport. State for each report run (deferred page-change
 * notices, the cached hidden flag) lives in a WorkClass held in the report cache.
 */
using System;
using System.Xml;
using System.Threading;
using LormeNix.Reporting.ReportEngine.Resources;


namespace LormeNix.Reporting.ReportEngine.Core
{
	///<summary>
	/// RDL Definition of Report layout.
	///</summary>
	public class ReportPage : ReportLink, ISizeScope
	{
		/// <summary>
		/// When the definition gives no size, the getters create a portrait page 8.5in wide and
		/// 11in high with zero margins from these strings.
		/// </summary>
		const string _defaultPageHeight = "11in";
		const string _defaultPageWidth = "8.5in";
		const string _defaultMarginSize = "0in";
		Name _name;			// Name (scoping name) for "page"; must be 
		// unique across all pages and regions within the report
		RSize _pageHeight;	// Height for each page 11in
		RSize _pageWidth;	// Width of each page 8.5in
		/// <summary>
		/// Null until the parameterless LayoutFinalPass runs, and replaced on every later run.
		/// </summary>
		RSize _availableWidth;	// Width available in body (WidthOfPage less margins)
		/// <summary>
		/// Read from the obsolete Width element; LayoutFinalPass uses it only as a fallback column
		/// width when the body has more than one column.
		/// </summary>
		RSize _columnWidth;		// Width of body visible with multicolumns
		/// <summary>
		/// Static margins may stay null until a getter creates a zero default;
		/// LayoutFinalPass(Report) can replace them with evaluated dynamic margins.
		/// </summary>
		RSize _leftMargin;
		RSize _rightMargin;
		RSize _topMargin;
		RSize _bottomMargin;
		PageHeader _pageHeader;	// optional header for each page
		PageFooter _pageFooter; // optional footer for each page

		// The dynamic properties will evaluate to strings that will be parsed into
		// RSize expressions. The ReportPage properties above will resolve to the
		// final values after the final evaluation in LayoutFinalPass.
		Expression _dynamicLeftMargin;
		Expression _dynamicRightMargin;
		Expression _dynamicTopMargin;
		Expression _dynamicBottomMargin;

		// Store the original page margins, because we will set these page margins to the evaluated dynamic
		// margins in LayoutFinalPass. When using dynamic margins, we cannot calculate the final evaluated 
		// margins until the page final pass.  So, we place these final evaluated margins on the page at that
		// time.  However, we need to revert back to the original margins whenever computing the page margins
		// in LayoutFinalPass to ensure that the dynamic margins are determined using the page level margins,
		// rather than the evaluated final page margins.
		RSize _originalLeftMargin;
		RSize _originalRightMargin;
		RSize _originalTopMargin;
		RSize _originalBottomMargin;

		Body _body;		// Definition of the report body
		Style _style;	// Style specification for the page
		Expression _watermark;	// Watermark definition for each page
		Visibility _visibility;		// used in dynamic page sections
		/// <summary>
		/// When true, TryBuildPageBackground builds neither a background nor a watermark.
		/// </summary>
		bool _isProcessingHtml;

		/// <summary>
		/// Only the Name attribute is read; other attributes are ignored. A repeated child element
		/// overwrites the earlier value, and an unknown element is logged while parsing goes on.
		/// </summary>
		internal ReportPage(ReportDefn reportDefinition, ReportLink reportLink, System.Xml.XmlNode node) : base(reportDefinition, reportLink)
		{
			// Loop thru all the child nodes
			if (node != null)
			{
				foreach (XmlAttribute xAttr in node.Attributes)
				{
					if (xAttr.Name == "Name")
					{
						_name = new Name(xAttr.Value);
					}
				}

				foreach (XmlNode xNode in node.ChildNodes)
				{
					// Skips text, whitespace and comment nodes so that only elements reach the
					// switch.
					if (xNode.NodeType != XmlNodeType.Element)
						continue;
					switch (xNode.Name)
					{
						case "Body":
							_body = new Body(reportDefinition, this, xNode);
							break;
						case "Width":					// OBSOLETE IN RDL 2005 Schema
							_columnWidth = new RSize(reportDefinition, this, xNode, RelativeTo.Width);
							break;
						case "PageHeader":
							_pageHeader = new PageHeader(reportDefinition, this, xNode);
							break;
						case "PageFooter":
							_pageFooter = new PageFooter(reportDefinition, this, xNode);
							break;
						case "PageHeight":
							_pageHeight = new RSize(reportDefinition, this, xNode, RelativeTo.Height);
							break;
						case "PageWidth":
							_pageWidth = new RSize(reportDefinition, this, xNode, RelativeTo.Width);
							break;
						case "LeftMargin":
							_leftMargin = new RSize(reportDefinition, this, xNode, RelativeTo.Width);
							break;
						case "RightMargin":
							_rightMargin = new RSize(reportDefinition, this, xNode, RelativeTo.Width);
							break;
						case "TopMargin":
							_topMargin = new RSize(reportDefinition, this, xNode, RelativeTo.Height);
							break;
						case "BottomMargin":
							_bottomMargin = new RSize(reportDefinition, this, xNode, RelativeTo.Height);
							break;
						case "DynamicTopMargin":
							// Dynamic margins are kept as expressions of report-unit type and are
							// evaluated to size strings only in LayoutFinalPass(Report).
							_dynamicTopMargin = new Expression(reportDefinition, this, xNode, ExpressionType.ReportUnit);
							break;
						case "DynamicLeftMargin":
							_dynamicLeftMargin = new Expression(reportDefinition, this, xNode, ExpressionType.ReportUnit);
							break;
						case "DynamicRightMargin":
							_dynamicRightMargin = new Expression(reportDefinition, this, xNode, ExpressionType.ReportUnit);
							break;
						case "DynamicBottomMargin":
							_dynamicBottomMargin = new Expression(reportDefinition, this, xNode, ExpressionType.ReportUnit);
							break;
						case "Style":					// not in 2005 Schema
							_style = Style.GetOutputStyle(reportDefinition, this, xNode);
							break;
						case "Watermark":
							_watermark = new Expression(reportDefinition, this, xNode, ExpressionType.String);
							break;
						case "Visibility":
							_visibility = new Visibility(this.OwnerReport, this, xNode);
							break;
						default:
							this.OwnerReport.Log.LogError(LogLevel.Error, String.Format(System.Globalization.CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ReportPage_UnknownElement"), xNode.Name));
							break;
					}
				}
			}
			// Body is the one required child; its absence is logged, not thrown.
			this.CheckCreationErrors();
		}

		/// <summary>
		/// Builds a page from parts that may have belonged to another owner, so each part is
		/// pointed back at this page below.
		/// </summary>
		internal ReportPage(ReportDefn reportDefinition, ReportLink reportLink, string name, Body body,
			PageHeader pageHeader, PageFooter pageFooter, RSize pageHeight, RSize pageWidth, RSize columnWidth,
			RSize leftMargin, RSize rightMargin, RSize topMargin, RSize bottomMargin) : 
			base(reportDefinition, reportLink)
		{
			_name = new Name(name);
			_body = body;
			_pageHeader = pageHeader;
			_pageFooter = pageFooter;
			_pageHeight = pageHeight;
			_pageWidth = pageWidth;
			_columnWidth = columnWidth;
			_topMargin = topMargin;
			_leftMargin = leftMargin;
			_rightMargin = rightMargin;
			_bottomMargin = bottomMargin;
			this.CheckCreationErrors();

			// Reset the parent's of these items since the structure has changed
			_body.Parent = this;
			// All parts other than the body are optional, so each is re-parented only when
			// present.
			if (_pageHeader != null)
				_pageHeader.Parent = this;
			if (_pageFooter != null) 
				_pageFooter.Parent = this;
			if (_pageHeight != null) 
				_pageHeight.Parent = this;
			if (_pageWidth != null) 
				_pageWidth.Parent = this;
			if (_columnWidth != null) 
				_columnWidth.Parent = this;
			if (_topMargin != null) 
				_topMargin.Parent = this;
			if (_leftMargin != null) 
				_leftMargin.Parent = this;
			if (_rightMargin != null) 
				_rightMargin.Parent = this;
			if (_bottomMargin != null) 
				_bottomMargin.Parent = this;
		}

		internal string Name
		{
			// Returns null when no Name attribute was read.
			get { return _name == null? null: _name.Nm; }
			set { _name = new Name(value); }
		}

		internal RSize PageHeight
		{
			get 
			{
				// page height applies to main report only
				if (OwnerReport.Subreport != null)
					return OwnerReport.Subreport.OwnerReport.ReportPages.Items[0].PageHeight;

				// The default is created once and stored, so later calls return the same object.
				if (_pageHeight == null)
				{
					_pageHeight = new RSize(OwnerReport, this, _defaultPageHeight, RelativeTo.Height); 
				}
				return _pageHeight;
			}
			set { _pageHeight = value; }
		}

		/// <summary>
		/// Goes through PageHeight, so the subreport redirection and the 11in default both apply.
		/// </summary>
		internal float PageHeightPoints
		{
			get { return this.PageHeight.Points; }
		}

		/// <summary>
		///  Gets the expected Page Width.
		/// </summary>
		internal RSize PageWidth
		{
			get 
			{
				// page width applies to main report only
				if (OwnerReport.Subreport != null)
					return OwnerReport.Subreport.OwnerReport.ReportPages.Items[0].PageWidth;

				if (_pageWidth == null)
				{
					_pageWidth = new RSize(OwnerReport, this, _defaultPageWidth, RelativeTo.Width); 
				}
				return _pageWidth;
			}
			set { _pageWidth = value; }
		}

		internal float PageWidthPoints
		{
			get { return this.PageWidth.Points; }
		}

		internal Expression DynamicLeftMargin
		{
			get 
			{ 
				// Page margins applies to main report only
				if (OwnerReport.Subreport != null)
					return null;

				// With no dynamic margin given, one is built from the static margin's original
				// text. The LeftMargin getter never returns null here, so a main-report page
				// always gets an expression. FinalPass and LayoutFinalPass(Report) read the field
				// rather than this getter, so they see a built expression only if this getter ran
				// first.
				if (_dynamicLeftMargin == null && this.LeftMargin != null)
				{
					_dynamicLeftMargin = new Expression(OwnerReport, this, this.LeftMargin.Original, ExpressionType.ReportUnit);
				}
				return _dynamicLeftMargin; 
			}
			set { _dynamicLeftMargin = value; }
		}

		internal Expression DynamicRightMargin
		{
			get 
			{ 
				// Page margins applies to main report only
				if (OwnerReport.Subreport != null)
					return null;

				if (_dynamicRightMargin == null && this.RightMargin != null)
				{
					_dynamicRightMargin = new Expression(OwnerReport, this, this.RightMargin.Original, ExpressionType.ReportUnit);
				}
				return _dynamicRightMargin; 
			}
			set { _dynamicRightMargin = value; }
		}

		internal Expression DynamicTopMargin
		{
			get 
			{ 
				// Page margins applies to main report only
				if (OwnerReport.Subreport != null)
					return null;

				if (_dynamicTopMargin == null && this.TopMargin != null)
				{
					_dynamicTopMargin = new Expression(OwnerReport, this, this.TopMargin.Original, ExpressionType.ReportUnit);
				}
				return _dynamicTopMargin; 
			}
			set { _dynamicTopMargin = value; }
		}

		internal Expression DynamicBottomMargin
		{
			get 
			{ 
				// Page margins applies to main report only
				if (OwnerReport.Subreport != null)
					return null;

				if (_dynamicBottomMargin == null && this.BottomMargin != null)
				{
					_dynamicBottomMargin = new Expression(OwnerReport, this, this.BottomMargin.Original, ExpressionType.ReportUnit);
				}
				return _dynamicBottomMargin; 
			}
			set { _dynamicBottomMargin = value; }
		}

		internal RSize LeftMargin
		{
			get 
			{ 
				// page margins apply to main report only
				if (OwnerReport.Subreport != null)
				{
					// Unlike the other margins, a subreport's left margin comes from the
					// subreport's own Left size, which is created as a zero margin on the
					// subreport when missing.
					if (OwnerReport.Subreport.Left == null)
					{
						OwnerReport.Subreport.Left = new RSize(OwnerReport, this, _defaultMarginSize, RelativeTo.Width);
					}
					return OwnerReport.Subreport.Left;
				}

				if (_leftMargin == null)
				{
					_leftMargin = new RSize(OwnerReport, this, _defaultMarginSize, RelativeTo.Width);
				}
				return _leftMargin; 
			}
			set { _leftMargin = value; }
		}

		internal RSize RightMargin
		{
			get 
			{
				// page margins apply to main report only
				if (OwnerReport.Subreport != null)
					return OwnerReport.Subreport.OwnerReport.ReportPages.Items[0].RightMargin;

				// Creates and stores a zero-width margin on first read.
				if (_rightMargin == null)
				{
					_rightMargin = new RSize(OwnerReport, this, _defaultMarginSize, RelativeTo.Width);
				}
				return _rightMargin; 
			}
			set { _rightMargin = value; }
		}	

		internal RSize TopMargin
		{
			get
			{
				// page margins apply to main report only
				if (OwnerReport.Subreport != null)
					return OwnerReport.Subreport.OwnerReport.ReportPages.Items[0].TopMargin;

				if (_topMargin == null)
				{
					_topMargin = new RSize(OwnerReport, this, _defaultMarginSize, RelativeTo.Height);
				}
				return _topMargin; 
			}
			set { _topMargin = value; }
		}

		internal RSize BottomMargin
		{
			get
			{
				// page margins apply to main report only
				if (OwnerReport.Subreport != null)
					return OwnerReport.Subreport.OwnerReport.ReportPages.Items[0].BottomMargin;

				if (_bottomMargin == null)
				{
					_bottomMargin = new RSize(OwnerReport, this, _defaultMarginSize, RelativeTo.Height);
				}
				return _bottomMargin; 
			}
			set { _bottomMargin = value; }
		}

		/// <summary>
		/// Null until the parameterless LayoutFinalPass has run.
		/// </summary>
		internal RSize AvailableWidth
		{
			get { return _availableWidth; }
		}

		internal PageHeader PageHeader
		{
			get { return _pageHeader; }
			set { _pageHeader = value; }
		}

		internal PageFooter PageFooter
		{
			get { return _pageFooter; }
			set { _pageFooter = value; }
		}

		internal Body Body
		{
			get { return this._body; }
			set { _body = value; }
		}

		internal Style Style
		{
			get { return _style; }
			set { _style = value; }
		}

		internal Expression Watermark
		{
			get { return _watermark; }
			set { _watermark = value; }
		}

		internal Visibility Visibility
		{
			get { return this._visibility; }
			set { _visibility = value; }
		}

		internal bool IsProcessingHtml
		{
			get { return _isProcessingHtml; }
			set { _isProcessingHtml = value; }
		}

		/// <summary>
		/// Margins are saved before anything else so LayoutFinalPass(Report) can restore them. If
		/// FinalPass has not run, the saved values are null, LayoutFinalPass(Report) resets the
		/// margins to null, and the getters then fall back to zero defaults.
		/// </summary>
		internal override void FinalPass()
		{
			_originalTopMargin = _topMargin;
			_originalLeftMargin = _leftMargin;
			_originalRightMargin = _rightMargin;
			_originalBottomMargin = _bottomMargin;

			if (_dynamicTopMargin != null)
				_dynamicTopMargin.FinalPass();
			if (_dynamicLeftMargin != null)
				_dynamicLeftMargin.FinalPass();
			if (_dynamicRightMargin != null)
				_dynamicRightMargin.FinalPass();
			if (_dynamicBottomMargin != null)
				_dynamicBottomMargin.FinalPass();

			if (_style != null)
				_style.FinalPass();

			_body.FinalPass();
			
			if (_pageHeader != null)
				_pageHeader.FinalPass();
			if (_pageFooter != null)
				_pageFooter.FinalPass();
			if (_watermark != null)
				_watermark.FinalPass();
			if (_visibility != null)
				_visibility.FinalPass();
		}

		/// <summary>
		/// Page sizes and margins are settled first, then the header and footer fixed heights, then
		/// the body, then the header and footer themselves; the available width is computed last
		/// from the settled values.
		/// </summary>
		internal override void LayoutFinalPass()
		{
			if (_pageHeight != null)
				_pageHeight.LayoutFinalPass();
			if (_pageWidth != null)
				_pageWidth.LayoutFinalPass();
			if (_topMargin != null)
				_topMargin.LayoutFinalPass();
			if (_leftMargin != null)
				_leftMargin.LayoutFinalPass();
			if (_rightMargin != null)
				_rightMargin.LayoutFinalPass();
			if (_bottomMargin != null)
				_bottomMargin.LayoutFinalPass();
			if (_columnWidth != null)
				_columnWidth.LayoutFinalPass();

			if (_pageHeader != null && _pageHeader.FixedHeight != null)
				_pageHeader.FixedHeight.LayoutFinalPass();
			if (_pageFooter != null && _pageFooter.FixedHeight != null)
				_pageFooter.FixedHeight.LayoutFinalPass();

			_body.LayoutFinalPass();

			if (_pageHeader != null)
				_pageHeader.LayoutFinalPass();
			if (_pageFooter != null)
				_pageFooter.LayoutFinalPass();

			float availWidth = 0;
			// With several columns, the body's column width is the available width, and the
			// obsolete Width value is used only when the body's own width is not positive.
			if (_body.Columns > 1)
			{
				if (_body.ColumnWidth.Points <= 0 && _columnWidth != null)
					_body.ColumnWidth = _columnWidth;
				availWidth = _body.ColumnWidth.Points;
			}
			else
			{
				// Example: a page 612pt wide with 72pt left and right margins leaves 612 - 72 - 72
				// = 468pt. If the margins exceed the width, the result is clamped to 0. With no
				// page width field set, it stays 0.
				if (_pageWidth != null)
				{
					availWidth = _pageWidth.Points;
					if (_leftMargin != null)
						availWidth -= _leftMargin.Points;
					if (_rightMargin != null)
						availWidth -= _rightMargin.Points;

					availWidth = System.Math.Max(availWidth, 0.0f);
				}
			}

			// Stored as a width-relative size formatted in points, exposed through AvailableWidth.
			_availableWidth = new RSize(OwnerReport, this, RSize.Format(availWidth, RSizeUnit.Points), RelativeTo.Width);
		}

		/// <summary>
		/// Return the textual version of the page
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return _name == null ? null : _name.Nm;
		}

		/// <summary>
		/// Each evaluated margin replaces its field before the parameterless pass, so the available
		/// width uses the evaluated margins. A margin whose expression is absent or fails to
		/// evaluate keeps the restored value.
		/// </summary>
		public void LayoutFinalPass(Report report)
		{
			// Revert back to the page margins as read from the report, in case any of these margins
			// are specified as dynamic and we previously resolved the evaluation of these margins.
			_topMargin = _originalTopMargin;
			_leftMargin = _originalLeftMargin;
			_rightMargin = _originalRightMargin;
			_bottomMargin = _originalBottomMargin;

			EvaluateDynamicPageMargin(report, _dynamicTopMargin, RelativeTo.Height, ref _topMargin);
			EvaluateDynamicPageMargin(report, _dynamicLeftMargin, RelativeTo.Width, ref _leftMargin);
			EvaluateDynamicPageMargin(report, _dynamicRightMargin, RelativeTo.Width, ref _rightMargin);
			EvaluateDynamicPageMargin(report, _dynamicBottomMargin, RelativeTo.Height, ref _bottomMargin);

			LayoutFinalPass();
		}

		/// <summary>
		/// Renders header, body and footer in that order, with no extra context passed to each.
		/// </summary>
		internal void Run(IPresent ip)
		{
			// Page header and footer are not written to XML output
			if (_pageHeader != null && !(ip is RenderXml))
				_pageHeader.Run(ip, null);

			_body.Run(ip, null);

			if (_pageFooter != null && !(ip is RenderXml))
				_pageFooter.Run(ip, null);
		}

		/// <summary>
		/// Returns the y position, in points, where content starts. Example: a 36pt top margin with
		/// a header evaluating to 50pt gives 86pt. The header's height is left out on the first
		/// page of its type when the header is not printed there.
		/// </summary>
		internal float TopOfPage(Pages pages)
		{
			// page layout applies to main report only
			if (OwnerReport.Subreport != null)
				return OwnerReport.Subreport.OwnerReport.ReportPages.Items[0].TopOfPage(pages);

			float top = this.TopMargin.Points;
			if (pages != null && _pageHeader != null)
			{
				if (pages.CurrentPage != null && pages.CurrentPage.FirstPageOfType && !_pageHeader.PrintOnFirstPage)
					return top;

				// The header's height is evaluated inside the report's host state, which is
				// released when the using block ends.
				using (pages.Report.HostState())
				{
					top += _pageHeader.EvalDynamicHeight(pages.Report, null);
				}
			}
			return top;
		}

		/// <summary>
		/// Returns the y position where content must end. Example: 792pt page height, 36pt bottom
		/// margin and a 40pt footer give 792 - 36 - 40 = 716pt. The footer is left out on the first
		/// page of its type when not printed there.
		/// </summary>
		internal float BottomOfPage(Pages pages)
		{
			// page layout applies to main report only
			if (OwnerReport.Subreport != null)
				return OwnerReport.Subreport.OwnerReport.ReportPages.Items[0].BottomOfPage(pages);

			float bottom = this.PageHeight.Points - this.BottomMargin.Points;
			if (pages != null && _pageFooter != null)
			{
				if (pages.CurrentPage != null && pages.CurrentPage.FirstPageOfType && !_pageFooter.PrintOnFirstPage)
					return bottom;

				using (pages.Report.HostState())
				{
					bottom -= _pageFooter.EvalDynamicHeight(pages.Report, null);
				}
			}
			return bottom;
		}

		/// <summary>
		/// Holds this page's state for one report run: a count of nested update deferrals and the
		/// hidden flag, which stays null until first computed.
		/// </summary>
		class WorkClass
		{
			Pages _pages;
			ReportPage _parent;

			int _deferPageUpdates;
			bool? _isHidden;

			public bool IsUpdateDeferred
			{
				get { return _deferPageUpdates != 0; }
			}

			public bool? IsHidden
			{
				get { return _isHidden; }
				set { _isHidden = value; }
			}

			public WorkClass(Report report, ReportPage parent)
			{
				_pages = report.Pages;
				_parent = parent;
				_deferPageUpdates = 0;
				_isHidden = null;
			}

			/// <summary>
			/// Nested calls only raise the count; no notice is sent until the matching ends bring
			/// it back to zero.
			/// </summary>
			public void BeginUpdates()
			{
				Interlocked.Increment(ref _deferPageUpdates);
			}

			public void EndUpdates()
			{
				// Example: Begin, Begin, End leaves 1 and sends nothing; the final End reaches 0
				// and sends a page-changed notice to each page in the report whose ReportPage is
				// this definition.
				if (Interlocked.Decrement(ref _deferPageUpdates) == 0)
				{
					foreach (Page page in _pages)
					{
						if (page.ReportPage == _parent)
							page.DispatchPageChanged();
					}
				}
			}
		}

		/// <summary>
		/// Begins a deferral when created and ends it exactly once, on Dispose or from the
		/// finalizer if never disposed.
		/// </summary>
		class PageUpdateDeferrer : IDisposable
		{
			bool _isDisposed;
			WorkClass _parent;

			public PageUpdateDeferrer(WorkClass parent)
			{
				_parent = parent;

				if (_parent != null)
					_parent.BeginUpdates();
			}

			~PageUpdateDeferrer()
			{
				Dispose(false);
			}

			private void Dispose(bool isDisposing)
			{
				if (!_isDisposed)
				{
					// Set before ending updates, so a second Dispose or the finalizer cannot lower
					// the count again.
					_isDisposed = true;

					if (_parent != null)
						_parent.EndUpdates();

					// An explicit Dispose has already ended the deferral, so the finalizer is no
					// longer needed.
					if (isDisposing)
						GC.SuppressFinalize(this);
				}
			}

			public void Dispose()
			{
				Dispose(true);
			}
		}

		/// <summary>
		/// Cache key under which each report keeps this page's WorkClass.
		/// </summary>
		internal const string WorkClassId = "pagewc";

		/// <summary>
		/// Defers pages from being updated until the returned disposable is disposed.
		/// </summary>
		/// <param name="report"></param>
		/// <returns></returns>
		internal IDisposable DeferPageUpdates(Report report)
		{
			return new PageUpdateDeferrer(this.GetWorkClass(report));
		}

		internal bool IsUpdateDeferred(Report report)
		{
			return this.GetWorkClass(report).IsUpdateDeferred;
		}

		/// <summary>
		/// Returns at most one of the two outputs, both placed over the area inside the margins.
		/// Example: 612 by 792pt page with 36pt margins gives X=36, Y=36, W=540, H=720. A watermark
		/// wins; the background rectangle is built only when no watermark text resulted.
		/// </summary>
		internal bool TryBuildPageBackground(Report report, out PageRectangle pageBackground, out PageText watermarkText)
		{
			// No page background/watermark processing during HTML processing
			if (this.IsProcessingHtml)
			{
				pageBackground = null;
				watermarkText = null;
			}
			else
			{
				pageBackground = null;
				watermarkText = null;

				// Rdl2005 have style information in <Style> element
				StyleInfo si = null;
				if (this.Style != null)
				{
					si = this.Style.GetRecursiveStyleInfo(report, null, false);
				}
				else
				{
					// With no page style, the report-level output style supplies style info, used
					// only for a watermark because the rectangle branch needs a page style.
					Style defaultPageStyle = Style.GetOutputStyle(report.ReportDefinition, this, null);	// Try to get it from the report

					if (defaultPageStyle != null)
						si = defaultPageStyle.GetRecursiveStyleInfo(report, null, false);
				}

				// Determine if we have a background.
				if (this.Style != null || this.Watermark != null)
				{
					float topMargin = this.TopMargin.Points;
					float leftMargin = this.LeftMargin.Points;
					float cw = this.PageWidthPoints - (leftMargin + this.RightMargin.Points);
					float ch = this.PageHeightPoints - (topMargin + this.BottomMargin.Points);

					if (this.Watermark != null)
					{
						string watermarkValue = this.Watermark == null ? null : this.Watermark.EvaluateString(report, null);

						// An empty or whitespace-only watermark yields no text, which lets the
						// page style still produce a background.
						if (!String.IsNullOrWhiteSpace(watermarkValue))
						{
							watermarkText = new PageText(watermarkValue, null);
							watermarkText.SI = si ?? new StyleInfo();
							watermarkText.X = leftMargin;
							watermarkText.Y = topMargin;
							watermarkText.W = cw;
							watermarkText.H = ch;
						}
					}

					if (watermarkText == null && this.Style != null)
					{
						// A rectangle is built only if the style sets a border, a background
						// color, or a background image whose source is not None.
						if (this.Style.BorderStyle != null || this.Style.BackgroundColor != null || (this.Style.BackgroundImage != null && this.Style.BackgroundImage.Source != StyleBackgroundImageSourceEnum.None))
						{
							pageBackground = new PageRectangle(null);
							pageBackground.SI = si;
							pageBackground.X = leftMargin;
							pageBackground.Y = topMargin;
							pageBackground.W = cw;
							pageBackground.H = ch;
						}
					}
				}
			}

			return (pageBackground != null || watermarkText != null);
		}
		
		/// <summary>
		/// Reads the fields, not the getters, so there is no subreport redirection and a missing
		/// size counts as 0; unlike the available width, the result is not clamped at zero.
		/// </summary>
		internal double GetContentWidth()
		{
			double startingWidth = _pageWidth?.PointsDouble ?? 0;
			double leftMargin = _leftMargin?.PointsDouble ?? 0;
			double rightMargin = _rightMargin?.PointsDouble ?? 0;
			return startingWidth - (leftMargin + rightMargin);
		}

		private void CheckCreationErrors()
		{
			if (_body == null)
				this.OwnerReport.Log.LogError(ErrorCode.rsInvalidReportDefinition, EngineResourceHelper.GetResourceString("RDLEngine_ReportDefn_RequiredBody"));
		}

		/// <summary>
		/// Creates the work object on first use and caches it per page in the report's cache, so
		/// later calls in the same run share one counter and hidden flag.
		/// </summary>
		private WorkClass GetWorkClass(Report report)
		{
			RCache cache = report.Cache;
			WorkClass wc = cache.Get(this, WorkClassId) as WorkClass;

			if (wc == null)
			{
				wc = new WorkClass(report, this);
				cache.Add(this, WorkClassId, wc);
			}

			return wc;
		}

		/// <summary>
		/// Compares by reference, so only this page's own dynamic margin expressions match.
		/// </summary>
		internal bool IsPageMarginExpression(Expression expression)
		{
			return
				expression != null &&
				(expression == _dynamicLeftMargin ||
				 expression == _dynamicTopMargin ||
				 expression == _dynamicRightMargin ||
				 expression == _dynamicBottomMargin);
		}

		/// <summary>
		/// Evaluates the expression to a string and parses it into a new size on the given axis;
		/// only then is the margin replaced. An ArgumentException is logged with the expression
		/// source and message, and other exceptions are not caught.
		/// </summary>
		private void EvaluateDynamicPageMargin(Report report, Expression dynamicPageMargin, RelativeTo relativeTo, ref RSize marginSize)
		{
			if (report != null && dynamicPageMargin != null)
			{
				try
				{
					string margin = dynamicPageMargin.EvaluateString(report, null);
					RSize margin2 = RSize.CreateEmpty(this.OwnerReport, this, relativeTo);
					margin2.Update(margin);
					marginSize = margin2;
				}
				catch (ArgumentException ex)
				{
					if (report.Log != null)
					{
						string logMessage = string.Format(EngineResourceHelper.GetResourceString("RDLEngine_DynamicPageMargin_SizeErrorFormat"), dynamicPageMargin.Source, ex.Message);
						report.Log.LogError(LogLevel.Error, logMessage);
					}
				}

				// On error the original page margin is kept.
			}
		}
		
		/// <summary>
		/// Computed once for each report and cached; a page without Visibility is never hidden.
		/// </summary>
		internal bool IsHidden(Report report)
		{
			WorkClass workClass = this.GetWorkClass(report);

			if (workClass.IsHidden == null)
				workClass.IsHidden = this._visibility == null ? false : this._visibility.IsHidden(report, null);

			return workClass.IsHidden.Value;
		}

		/// <summary>
		/// Returns false only for this page's own width and height objects; any other link may be
		/// sized against this scope.
		/// </summary>
		public bool CanSize(ReportLink link)
		{
			return link != _pageWidth && link != _pageHeight;
		}

		/// <summary>
		/// Direct children such as margins measure against the full page width, and deeper items
		/// against the width inside the margins.
		/// </summary>
		public double GetScopeWidth(ReportLink link)
		{
			if (link.Parent == this)
				return this.PageWidth.PointsDouble;
			return this.GetContentWidth();
		}

		public double GetScopeHeight(ReportLink link)
		{
			if (link.Parent == this)
				return this.PageHeight.PointsDouble;

			// Uses the getters, so defaults and subreport redirection apply here, unlike
			// GetContentWidth.
			return this.PageHeight.PointsDouble - ((this.TopMargin?.PointsDouble ?? 0) + (this.BottomMargin?.PointsDouble ?? 0));
		}

		/// <summary>
		/// Page and scope sizes are the same for a page.
		/// </summary>
		public double GetPageWidth(ReportLink link)
		{
			return this.GetScopeWidth(link);
		}

		public double GetPageHeight(ReportLink link)
		{
			return this.GetScopeHeight(link);
		}
	}
}
