using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PdfSharpCore.Pdf;
using PdfSharpCore.Pdf.IO;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The collection of pages
    /// </summary>
    public class Pages : IEnumerable, IDisposable, ICloneable
    {
        private Report _report;

        private List<Page> _pages;
        private Dictionary<int, Subreport> _subreportMap;
        private Page _currentPage;
        private int _startPageNo;
        private List<Page> _completedPages;

        // Properties to support import from file
        private bool _isImportedPages;
        private string _importFilePath;
        private int _importedPageCount; // count of imported pages
        private PdfDocument _importedPdf;

        // Properties to support attachments listing
        private bool _isAttachmentPages;
        private List<string> _attachments;
        private HashSet<string> _displayedAttachments;

        private ReportPage _currentReportPage;


        /// <summary>
        /// Maintains a stack of flow controllers (e.g. NeatTable, Step) that manage the columns of their repeated items
        /// </summary>
        private Stack<IFlowController> _flowControllers;

        //Determines if a page is suppressed for printing if it is empty
        private bool _suppressIfEmpty;
        /// <summary>
        /// Manages fixups for elements that are resized to fit subsequent elements
        /// </summary>
        private PanelResizeManager _panelResizeManager;

        /// <summary>
        /// Constructor to create instance which is derived from an import of a file
        /// </summary> 
        public Pages(string importFileName, int startPageNo)
        {
            _pages = new List<Page>();
            _startPageNo = startPageNo;
            _completedPages = new List<Page>();
            _importFilePath = importFileName;
            _isImportedPages = true;
        }

        public Pages(Report report, params int[] startPageNo)
        {
            _report = report;
            _pages = new List<Page>();
            if (startPageNo.Length > 0)
            {
                _startPageNo = startPageNo[0];
            }
            else
            {
                _startPageNo = 1;
            }
            _completedPages = new List<Page>();
            _currentReportPage = report.ReportDefinition.ReportPages.Items[0];
            _panelResizeManager = new PanelResizeManager();
        } //end constructor

        /// <summary>
        /// Constructor to create instance of attachments pages
        /// Attachments will be listed in subsequent pages
        /// </summary> 
        public Pages(List<string> attachments, Report report)
        {
            _report = report;
            _pages = new List<Page>();
            _completedPages = new List<Page>();
            _isAttachmentPages = true;
            _attachments = new List<string>(attachments);
            _displayedAttachments = new HashSet<string>();
        }

        //PreviewRenderComplete allows the current Page object to let the Report object
        //know when it is done rendering.
        public delegate void PrevPageCompletedHandler(Guid outputReportId, Page page, float width, float height, bool hasMore);

        /// <summary>
        /// Event to inform subscribers that a page has completed its construction and is ready for output generation.
        /// </summary>
        public event PageCompletedHandler PrevPageCompleted;

        public Report Report
        {
            get { return _report; }
        }

        public bool SuppressIfEmpty
        {
            get { return _suppressIfEmpty; }
            set { _suppressIfEmpty = value; }
        }

        public Page this[int index]
        {
            get
            {
                return _pages[index];
            }
        }

        public int Count
        {
            get
            {
                return _pages.Count;
            }
        }

        public int StartPageNo
        {
            get { return _startPageNo; }
        }

        public bool IsImported
        {
            get { return _isImportedPages; }
        }

        public string ImportFilePath
        {
            get { return _importFilePath; }
        }

        public IEnumerable<PdfPage> ImportedPages
        {
            get { return _importedPdf == null ? null : _importedPdf.Pages; }
        }

        public Page CurrentPage
        {
            get
            {
                if (_currentPage != null)
                    return _currentPage;

                if (_pages.Count >= 1)
                {
                    _currentPage = _pages[0];
                    return _currentPage;
                }

                return null;
            }
            set { _currentPage = value; }
        }

        public Page FirstPage
        {
            get
            {
                return _pages.Count > 0 ? _pages[0] : null;
            }
        }

        public Page LastPage
        {
            get
            {
                return _pages.Count > 0 ? _pages[_pages.Count - 1] : null;
            }
        }

        public int PageCount
        {
            get
            {
                if (!_isImportedPages)
                    return _pages.Count;
                else
                    return _importedPageCount;
            }
        }

        public Dictionary<int, Subreport> SubreportMap 
        {
            get
            {
                if (_subreportMap == null)
                {
                    _subreportMap = new Dictionary<int, Subreport>();
                }
                return _subreportMap;
            }
        }

        public ReportPage CurrentReportPage
        {
            get { return _currentReportPage; }
            set
            {
                if (_currentReportPage != value)
                {
                    _currentReportPage = value;
                }
            }
        }

        public bool IsAttachmentPages
        {
            get { return _isAttachmentPages; }
        }

        internal PanelResizeManager PanelResizeManager
        {
            get { return _panelResizeManager; }
        }

        private void ImportPages(string fileName)
        {
            // Import mode allows pages to be copied into other documents. The PDF stays open until
            // CleanUp.
            _importedPdf = PdfReader.Open(fileName, PdfDocumentOpenMode.Import);
            if (_importedPdf != null && _importedPdf.Pages.Count > 0) //check if import a pdf correctly
            {
                _importedPageCount = _importedPdf.Pages.Count; //Get the page count of imported pdf file
                if (_importedPageCount > 0)
                {
                    // One placeholder page stands in for the whole imported file. It is sized from
                    // the first imported page.
                    Page page = new Page(_startPageNo, _report, null);
                    //Import first page to get its dimension setting
                    PdfPage p1 = _importedPdf.Pages[0];
                    page.PageWidth = (float)p1.Width.Point;
                    page.PageHeight = (float)p1.Height.Point;


                    string textString;
                    if (_importedPageCount > 1)
                    {
                        // The plural format gets the path and the count, and the singular format
                        // gets only the path.
                        textString = String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RdlEngine_ImportedFilePagesFormat"), _importFilePath, _importedPageCount);
                    }
                    else
                    {
                        textString = String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RdlEngine_ImportedFilePageFormat"), _importFilePath);
                    }


                    PageText text = new PageText(textString, null);

                    text.SI = new StyleInfo();
                    text.SI.InitDefaultValueForInheritedValue(false); //set default value

                    //Set location
                    text.X = 10;
                    text.Y = 10;

                    //Length calculation
                    text.W = page.PageWidth - text.X * 2;
                    text.H = page.PageHeight - text.Y * 2;

                    text.NoClip = false;

                    //Add text
                    page.AddObject(text);

                    //add page
                    AddPage(page);

                    //Notify page complete
                    OnPreviousPageCompleted(false);
                }
            }
        }

        public void BuildAttachmentPages()
        {
            if (_isAttachmentPages)
            {
                Page page = new Page(1, _report, null);
                // If the report has no pages, the defaults 842.64 by 606.39 points are used.
                page.PageHeight = (_report.Pages != null && _report.Pages.Count > 0) ? _report.Pages[0].PageHeight : 842.64f;
                page.PageWidth = (_report.Pages != null && _report.Pages.Count > 0) ? _report.Pages[0].PageWidth : 606.39f;
                PageText text = new PageText(EngineResourceHelper.GetResourceString("RDLEngine_Pages_AdditionalAttachmentsPageHeader"), null);

                text.SI = new StyleInfo();
                text.SI.InitDefaultValueForInheritedValue(false); //use default style setting;

                text.X = 10;
                text.Y = 10;
                text.W = page.PageWidth - text.X * 2;
                text.H = 15;
                text.NoClip = false;
                page.AddObject(text);

                // Entries start at 25, just below the 15-point header placed at 10.
                AddAttachments(page, _attachments, 25);

                AddPage(page);

                OnPreviousPageCompleted(false);
            }
        }

        public void UpdateAttachmentPages(List<string> attachments)
        {
            if(_isAttachmentPages && attachments != null)
            {
                _attachments.AddRange(attachments);

                // The lowest existing item is found so new entries go 12 points below its top.
                // This needs at least one item on page 0, which BuildAttachmentPages provides.
                Page page = _pages[0];
                bool turnOnPageChangedEvent = page.TurnOnPageChangedEvent;
                // The changed event is turned on while items are added, then set back to its
                // earlier state.
                page.TurnOnPageChangedEvent = true;
                PageItem lowestItem = page[0];
                foreach (PageItem item in page)
                {
                    if (item.Bottom > lowestItem.Bottom)
                        lowestItem = item;
                }

                // The placeholder is added to the incoming list, not to _attachments. It shows
                // only when both lists are empty.
                if (_attachments.Count == 0)
                {
                    attachments.Add(EngineResourceHelper.GetResourceString("RDLEngine_Pages_NoAttachmentsFound"));
                }

                AddAttachments(page, attachments, (lowestItem.Top + 12));

                page.TurnOnPageChangedEvent = turnOnPageChangedEvent;
            }
        }

        private void AddAttachments(Page attachmentsPage, List<string> attachments, float yOffset)
        {
            PageText text;
            StyleInfo defaultStyleInfo = new StyleInfo();
            defaultStyleInfo.InitDefaultValueForInheritedValue(false);
            float width = attachmentsPage.PageWidth - (2 * 15); //15 for margins on either side
            foreach (string attachment in attachments)
            {
                // _displayedAttachments stops a name from being listed twice. Each new entry moves
                // 12 points down.
                if (!_displayedAttachments.Contains(attachment))
                {
                    text = new PageText(attachment, null);
                    text.SI = defaultStyleInfo;

                    text.X = 2 * 10; //10 for margin to the left
                    text.Y = yOffset;
                    text.W = width;
                    text.H = 12;
                    text.NoClip = false;

                    attachmentsPage.AddObject(text);

                    _displayedAttachments.Add(attachment);
                    yOffset += 12;
                }
            }
        }

        public void BuildImportedPages()
        {
            if (_isImportedPages)
            {
                ImportPages(_importFilePath);
            }
        }

        public void RenderImportedPages(IStreamGen stream, string creator, string author)
        {
            if (_isImportedPages && _importedPdf != null)
            {
                using (PdfDocument pdfDoc = new PdfDocument())
                {
                    if (!String.IsNullOrEmpty(creator))
                        pdfDoc.Info.Creator = creator;

                    if (!String.IsNullOrEmpty(author))
                        pdfDoc.Info.Author = author;

                    for (int i = 0; i < _importedPdf.Pages.Count; ++i)
                    {
                        PdfPage importedPage = _importedPdf.Pages[i];
                        pdfDoc.AddPage(importedPage);
                    }

                    pdfDoc.Save(stream.GetStream());
                }
            }
        }

        /// <summary>
        /// Appends the imported pages to the imported file
        /// </summary>
        /// <param name="fullPath"></param>
        public void AppendImportedPages(string fullPath, string creator, string author)
        {
            using (PdfDocument pdfDocImported = PdfReader.Open(fullPath, PdfDocumentOpenMode.Modify))
            {
                if (!String.IsNullOrEmpty(creator))
                    pdfDocImported.Info.Creator = creator;

                if (!String.IsNullOrEmpty(author))
                    pdfDocImported.Info.Author = author;

                // This needs BuildImportedPages to have loaded _importedPdf first.
                for (int i = 0; i < _importedPdf.Pages.Count; ++i)
                {
                    PdfPage importedPage = _importedPdf.Pages[i];
                    pdfDocImported.AddPage(importedPage);
                }

                pdfDocImported.Save(fullPath);
            }
        }

        /// <summary>
        /// Sends event about all pages not already completed to the Report object
        /// </summary> 
        public void CompletePages()
        {
            if (PrevPageCompleted != null)
            {
                foreach (Page page in _pages)
                {
                    // Only the last page can report that more pages are coming.
                    bool hasMore = page != LastPage;  // last page in the pages collection is the only one that could have more

                    CompletePage(page, hasMore);
                }
            }
        }

        public void AddPage(Page page)
        {
            // Adding a page completes the previous one. An empty last page is not reported when
            // SuppressIfEmpty is set.
            if (_currentPage != null)
            {
                if (!(_suppressIfEmpty && LastPage.IsEmpty()))
                    OnPreviousPageCompleted(true);
            }
            // Preserve the current context in the new page
            Page old = this.LastPage;
            if (old != null && old.CurrentContext != null)
                page.CurrentContext = old.CurrentContext;
            _pages.Add(page);
            _currentPage = page;
            // PositionInReport is 1-based and equals the page's place in this list.
            _currentPage.PositionInReport = _pages.Count;
        }

        public void NextOrNew()
        {
            //Check for cancellation if page creation is about to begin and the report being processed is a main report and not subreport
            if (_report.ReportDefinition.Subreport == null && _report.IsCancellationPending)
                throw new ReportEngine.Exceptions.ProcessingAbortException(EngineResourceHelper.GetResourceString("PageProcessing_UserCancelRequest")); //This exception unwinds the call stack to report about the cancellation in the report generation

            // A new page is created only when the current page is the last one. Otherwise the
            // engine steps forward onto a page that already exists.
            if (_currentPage == this.LastPage)
            {
                // A MaximumPages of zero means there is no limit. The check runs before adding, so
                // the count never goes past the limit.
                if (_report.MaximumPages != 0 && _pages.Count == _report.MaximumPages)
                {
                    throw new ReportEngine.Exceptions.MaxPagesReachedException();
                }
                Page page = new Page(_startPageNo + _pages.Count, _report, _currentReportPage);
                page.PageHeight = _currentReportPage.PageHeightPoints;
                page.PageWidth = _currentReportPage.PageWidthPoints;
                // The page must be added before TopOfPage and BottomOfPage are worked out, because
                // those calls are given this collection and may read the new current page.
                this.AddPage(page);
                page.TopOfPage = _currentReportPage.TopOfPage(this);
                page.BottomOfPage = _currentReportPage.BottomOfPage(this);
                _currentPage.ApplyPageBackground();

                // Flow controllers are told after the page is in place, so they can move their
                // repeated items onto it.
                FlowControllersNotifyNewPage(this);
            }
            else
            {
                // Page numbers start at _startPageNo, so subtracting it gives the list index of
                // the current page, and adding one moves to the next one. For example, with start
                // 5 and current page 6 the index is 1, so this picks _pages[2]. Reusing an
                // existing page clears it rather than appending a new one.
                _currentPage = _pages[(_currentPage.PageNumber - _startPageNo) + 1];
                _currentPage.SetEmpty(); // reset the page to be empty
            }

            // Every page starts again at body column 0. The vertical offset is reset to the top of
            // the page.
            _currentReportPage.Body.SetCurrentColumn(this._report, 0);
            _currentPage.YOffset = _currentReportPage.TopOfPage(this);
        }

        internal Page NextOrNewColumn(Page page)
        {
            return NextOrNewColumn(page, null);
        }

        internal Page NextOrNewColumn(Page page, IFlowController controllerToIgnore)
        {
            //In the case where group headers/footers are defined with NewColumn attribute set to true,
            //the column change may not happen ever group change if no page items have been generated since 
            //the last group change. 
            if (page.IsEmpty())
                return page;

            // check if a flow controller (e.g. NeatTable, Step) is managing this request
            // (potentially reposition the item being added and create new page)
            // or, continue(& intercept new page request for this controller))
            if (FlowControllersInterceptNewPageRequest(page, controllerToIgnore))
                return page;

            // if new column request is for header, then use the new page itself (normal width - don't start over new columns on the next page)
            if (page.ProcessingHeaderOrFooter)
                return page;

            // If multi-column, may need to start new page at this point
            Body body = this.CurrentReportPage.Body;
            // IncrCurrentColumn returns the new column index. Any index from Columns upward means
            // the columns on this page are used up.
            int newColumn = body.IncrCurrentColumn(this.Report);
            if (newColumn < body.Columns)
            {
                // For example, with a column width of 200, a spacing of 10 and column 2, XOffset
                // is 420.
                page.XOffset = (body.ColumnWidth.Points + body.ColumnSpacing.Points) * newColumn;
                //For first page start from the specified offset, else on every page starting-position is TopOfPage.
                //This logic is added to make sure that right part of the page is used in case of 2/3 Flexport Landscape
                if (page.FirstPageOfType)
                    page.YOffset = page.TopOfPage + body.ColumnFirstPageTopOffset.Points;
                else
                    page.YOffset = page.TopOfPage;

                page.SetEmpty();
            }
            else
            {
                // The column is reset before NextOrNew, which also resets it, so the new page
                // begins at column 0.
                body.SetCurrentColumn(this.Report, 0);
                this.NextOrNew();
                page = this.CurrentPage;
                page.YOffset = this.CurrentPage.TopOfPage;
            }

            // Flow controllers are told the new top-left whether the column changed on the same
            // page or on a new page.
            this.FlowControllersUpateStartPosition(this, page.YOffset, page.XOffset);

            return page;
        }

        internal float CalculateBaseXOffset()
        {
            Body body = this.CurrentReportPage.Body;
            return (body.ColumnWidth.Points + body.ColumnSpacing.Points) * body.GetCurrentColumn(this.Report);
        }

        internal float GetPageSubReportBottom(Subreport parentSubreport)
        {
            for (int index = _currentPage.Count - 1; index >= 0; index--)
            {
                PageSubreport pageSubreport = _currentPage[index] as PageSubreport;
                if (pageSubreport != null && pageSubreport.SourceItem == parentSubreport)
                {
                    return pageSubreport.Y + pageSubreport.H;
                }
            }

            return 0;
        }

        internal PageStackPanel FindMatchingPageStackPanel(PageStackPanel originalPanel, int bodyColumn, int flowColumn)
        {
            for (int index = 0; index < _currentPage.Count; index++)
            {
                PageStackPanel match = _currentPage[index] as PageStackPanel;
                if ((match != null) && (match.SourceItem == originalPanel.SourceItem) && (match.BodyColumn == bodyColumn) && ((match.FlowColumn == 0) || (match.FlowColumn == flowColumn)))
                {
                    return match;
                }
            }

            return originalPanel;
        }

        internal PageScalingPanel FindMatchingPageScalingPanel(PageScalingPanel originalPanel, int bodyColumn, int flowColumn)
        {
            for (int index = 0; index < _currentPage.Count; index++)
            {
                PageScalingPanel match = _currentPage[index] as PageScalingPanel;
                if ((match != null) && (match.SourceItem == originalPanel.SourceItem) && (match.BodyColumn == bodyColumn) && ((match.FlowColumn == 0) || (match.FlowColumn == flowColumn)))
                {
                    return match;
                }
            }

            return originalPanel;
        }

        internal void AdjustFinalStackPanelSize(PageStackPanel pageStackPanelToAdjust)
        {
            bool foundData = false;
            float xExtent = 0;
            float yExtent = 0;
            // Extents are scaled only when the panel itself has no vertical scale.
            bool scaleExtents = (pageStackPanelToAdjust.ScaleY == 0);

            // scan earlier items in page to set Y to its bottom
            bool inStackPanel = false;
            // The scan runs backward from the end of the page. It collects items on the panel
            // until the panel itself is passed and a non-rectangle item is reached.
            for (int index = pageStackPanelToAdjust.Page.Count - 1; index >= 0; --index)
            {
                PageItem item = pageStackPanelToAdjust.Page[index];

                if (item is PageStackPanel && item == pageStackPanelToAdjust)
                {
                    inStackPanel = true;
                    continue;
                }

                // once in stack panel, the next non-rectangle item (non-background)
                // is the panel's source item.  Anything previously generated
                // must have been generated by conditional processing, so stop scanning
                if (inStackPanel && !(item is PageRectangle))
                    break;

                PageStackPanel lowestPanel = ReportItem.GetParentDynamicPanel<StackPanel, PageStackPanel>(this, item);
                // The scan climbs through nested dynamic panels inside this panel, so items in
                // inner panels count toward this panel's extent.
                while (lowestPanel != null && lowestPanel != pageStackPanelToAdjust && lowestPanel.SourceItem.IsDescendantOf(pageStackPanelToAdjust.SourceItem))
                {
                    lowestPanel = ReportItem.GetParentDynamicPanel<StackPanel, PageStackPanel>(this, lowestPanel);
                }

                if (lowestPanel != null && lowestPanel == pageStackPanelToAdjust
                    && item.BodyColumn == pageStackPanelToAdjust.BodyColumn)
                {
                    foundData = true;
                    GetItemPageExtents(ref xExtent, ref yExtent, item, scaleExtents);
                }
                else if (inStackPanel)
                {
                    // if coming out of panel, don't continue looking
                    break;
                }
            }

            if (foundData)
            {
                // Math.Max keeps the size from going negative when the content ends above the
                // panel's origin. Width is changed only for horizontal panels.
                pageStackPanelToAdjust.H = Math.Max(0, yExtent - pageStackPanelToAdjust.Y);
                if (((StackPanel)pageStackPanelToAdjust.SourceItem).Direction == StackPanelDirectionEnum.Horizontal)
                {
                    pageStackPanelToAdjust.W = Math.Max(0, xExtent - pageStackPanelToAdjust.X);
                }
            }
        }

        internal bool TryFindLowestDescendentData(ReportItem parent, out float yExtent, out PageItem lowestItem)
        {
            return TryFindLowestDescendentData(parent, _currentPage.GetEmpty(), out yExtent, out lowestItem);
        }

        internal bool TryFindLowestDescendentData(ReportItem parent, int firstItemToCheck, out float yExtent, out PageItem lowestItem)
        {
            return TryFindLowestDescendentData(parent, firstItemToCheck, 0, false, out yExtent, out lowestItem);
        }

        internal bool TryFindLowestDescendentData(ReportItem parent, int firstItemToCheck, int flowColumnToCheck, bool ignoreScale, out float yExtent, out PageItem lowestItem)
        {
            yExtent = 0;
            lowestItem = null;

            // Items are read from last to first down to firstItemToCheck, and the scan stops at
            // the first item that is not a descendant. This means the parent's descendants are
            // expected to sit at the end of the page's item list.
            for (int index = _currentPage.Count - 1; index >= firstItemToCheck; index--)
            {
                PageItem item = _currentPage[index];
                if (flowColumnToCheck!=0 && item.FlowColumn != flowColumnToCheck)
                    continue;

                // once past parent's page-level descendents, can abort scan
                if (!item.IsDescendentOf(parent, this))
                    break;

                if (ignoreScale)
                {
                    {
                        // find nearest parent that is in page on or after parent, and check if any scalingpanels along the way
                        // in the report item hierarchy are not auto-sizing.  If they aren't innermost scale panel has explicit height / width 
                        // so ignoring - scaling for this item until later
                        ReportLink descendantParent = item.SourceItem.Parent;
                        bool foundScalingPanel = false;

                        // Moving up the hierarchy crosses from a subreport body to its Subreport
                        // item through SubreportMap, so panels in outer reports are checked too.
                        while (descendantParent != parent && descendantParent != null)
                        {
                            ScalingPanel scalingReportPanel = descendantParent as ScalingPanel;
                            if (scalingReportPanel != null)
                            {
                                // A scaling panel with AutoSize left unset counts as auto-sizing.
                                // Only an explicit false skips the item.
                                if (!(scalingReportPanel.AutoSize ?? true))
                                {
                                    foundScalingPanel = true;
                                    break;
                                }
                            }

                            {
                                Subreport subreportDescendantParent;
                                if (descendantParent is Body && this.SubreportMap.TryGetValue(descendantParent.ObjectNumber, out subreportDescendantParent))
                                    descendantParent = subreportDescendantParent;
                            }

                            descendantParent = descendantParent.Parent;
                        }

                        if (foundScalingPanel)
                            continue;

                        // don't adjust the item if in an panel that calls for explicit unscaled size (i.e. continue loop)
                    }
                }

                PageLine pageLine = item as PageLine;

                float itemExtent;
                if (pageLine != null)
                {
                    // For a line, the lower end is whichever of the two Y values is larger.
                    itemExtent = Math.Max(pageLine.Y, pageLine.Y2);
                }
                else if (item.ScaleY != 0 && !ignoreScale)
                {
                    if (item.Container != null)
                    {
                        // The scaled extent is measured from the container's top. For example,
                        // with a container at 100, an item at 120, a height of 30 and ScaleY 0.5,
                        // the result is 100 + 50 × 0.5 = 125.
                        itemExtent = item.Container.Y + ((item.Y - item.Container.Y)+ item.H) * item.ScaleY;
                    }
                    else
                    {
                        itemExtent = ((item.Y) + item.H) * item.ScaleY;
                    }
                }
                else
                {
                    itemExtent = item.Y + item.H;
                }

                if (itemExtent > yExtent)
                {
                    yExtent = itemExtent;
                    lowestItem = item;
                }
            }

            return lowestItem != null;
        }

        internal PageItem FindHighestDescendentItem(ReportItem parent)
        {
            // The search starts from MaxValue so the first descendant always sets yExtent. If
            // there are no descendants, null is returned.
            float yExtent = Single.MaxValue;
            PageItem highestItem = null;

            for (int index = _currentPage.Count - 1; index >= 0; index--)
            {
                PageItem item = _currentPage[index];

                // once past parent's page-level descendents, can abort scan
                if (!item.IsDescendentOf(parent, this))
                    break;

                float itemExtent;
                PageLine pageLine = item as PageLine;
                if (pageLine != null)
                {
                    itemExtent = Math.Min(pageLine.Y, pageLine.Y2); //The higher Y value is the lower point on the page 
                }
                else
                {
                    itemExtent = item.Y;
                }

                if (itemExtent < yExtent)
                {
                    yExtent = itemExtent;
                    highestItem = item;
                }
            }

            return highestItem;
        }

        internal Page FindLastPageWithDescendent(ReportItem parent)
        {
            // Search the last page first.
            int currentPageIndex = IndexOf(_currentPage);
            // Only pages after the current one are checked, starting from the last. If none holds
            // a descendant, the current page is returned.
            for (int index = Count - 1; index > currentPageIndex; index--)
            {
                if (PageHasDescendent(_pages[index], parent))
                {
                    return _pages[index];
                }
            }

            return _currentPage;
        }

        internal bool PageHasDescendent(Page pageToCheck, ReportItem parent)
        {
            for (int index = 0; index < pageToCheck.Count; index++)
            {
                if (pageToCheck[index].IsDescendentOf(parent, this))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// CleanUp
        /// </summary>
        public void CleanUp()
        {
            if (_importedPdf != null)
            {
                _importedPdf.Dispose();
                _importedPdf = null;
            }
        }
        /// <summary>
        /// SortPageItems
        /// 
        /// Process subordinate pages
        /// </summary>
        public void SortPageItems()
        {
            foreach (Page page in this)
            {
                page.SortPageItems();
            }
        }
        /// <summary>
        /// RemoveLastPage
        /// 
        /// Remove the last page in the collection
        /// </summary>
        public void RemoveLastPage()
        {
            Page page = LastPage;
            if (page == null)
                return;
            _pages.RemoveAt(_pages.Count-1);
            // If the removed page was current, the current page moves to the new last page, or to
            // null when the list is empty.
            if (CurrentPage == page)
            {
                // Update current page
                if (_pages.Count <= 0)
                    CurrentPage = null;
                else
                    CurrentPage = _pages[_pages.Count - 1];
            }
        }

        /// <summary>
        /// OnPreviousPageCompleted
        /// 
        /// Raise Previous page completed event if there is a subscriber
        /// </summary>
        public void OnPreviousPageCompleted(bool hasMore)
        {
            if (PrevPageCompleted != null)
                CompletePage(LastPage, hasMore);
        }

        public int IndexOf(Page page)
        {
            return _pages.IndexOf(page);
        }

        #region IDisposable Members

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.CleanUp();
            }
        }

        /// <summary>
        /// Get all the pages generated from a ReportPage definition object
        /// </summary>
        /// <param name="reportPage">The ReportPage definition object</param>
        /// <returns>A list of pages</returns>
        public IList<Page> FindPagesByReportPage(ReportPage reportPage)
        {
            List<Page> pages = new List<Page>();
            if (reportPage != null)
            {
                foreach (Page page in this)
                {
                    if (page.ReportPage == reportPage)
                        pages.Add(page);
                }
            }
            return pages;
        }
        #endregion

        #region Flow controller handling
        /// <summary>
        /// Pushes a report item (NeatTable, Step) that controls flow onto a stack.
        /// Consumes controlling report flow (starting new columns) 
        /// Intercepts request for new page (starting new page column is new page - applies width and start over columns on the page)
        /// </summary>
        /// <param name="flowController"></param>
        internal void PushFlowController(IFlowController flowController)
        {
            if (_flowControllers == null)
            {
                _flowControllers = new Stack<IFlowController>();
            }
            _flowControllers.Push(flowController);
        }

        /// <summary>
        /// Pops the topmost flow controller
        /// </summary>
        internal void PopFlowController()
        {
            if (_flowControllers == null)
                return;

            _flowControllers.Pop();
        }

        internal bool FlowControllersInterceptNewPageRequest(Page page, IFlowController controllerToIgnore)
        {
            if (_flowControllers != null)
            {
                // Controllers are visited from the top of the stack, which is the innermost one,
                // outward. When an outer controller takes the request, the inner ones already
                // passed are told that it added a column.
                List<IFlowController> appliedControllers = new List<IFlowController>(_flowControllers.Count);
                foreach (IFlowController flowController in _flowControllers)
                {
                    // The controller making the request is skipped so it does not intercept
                    // itself.
                    if (flowController==controllerToIgnore)
                        continue;
                    // check if a flow controller is managing this request
                    // (potentially reposition the item being added and create new page)

                    if (flowController.InterceptNewPageRequest(this, page))
                    {
                        foreach (IFlowController applied in appliedControllers)
                        {
                            applied.OuterControllerAddedColumn(this, page, flowController);
                        }

                        return true;
                    }
                    appliedControllers.Add(flowController);
                }

            }
            return false;
        }

        internal void FlowControllersNotifyNewPage(Pages pages)
        {
            if (_flowControllers != null)
            {
                foreach (IFlowController flowController in _flowControllers)
                {
                    flowController.NewPageAdded(pages);
                }
            }
        }

        internal void FlowControllersUpateStartPosition(Pages pages, float top, float left)
        {
            if (_flowControllers != null)
            {
                foreach (IFlowController flowController in _flowControllers)
                {
                    flowController.UpdateStartPosition(pages, top, left);
                }
            }
        }

        internal int CurrentFlowColumn()
        {
            if (_flowControllers != null && _flowControllers.Count > 0)
            {
                return _flowControllers.Peek().CurrentFlowControllerColumn(this);
            }

            return 0;
        }

        internal int CurrentFlowColumn(PageItem pageItem)
        {
            ReportItem reportItem = pageItem.SourceItem;
            if (reportItem==null)
                return CurrentFlowColumn();

            if (_flowControllers != null && _flowControllers.Count > 0)
            {
                foreach (IFlowController flowController in _flowControllers)
                {
                    // The first controller on the stack that contains the item's source wins. If
                    // the item has no source, the innermost controller decides.
                    if (reportItem.IsCurrentOrDescendantOf(flowController as ReportLink))
                    {
                        return flowController.CurrentFlowControllerColumn(this);
                    }
                }
            }
            return 0;
        }

        internal float CurrentFlowColumnTop(float rowTop)
        {
            if (_flowControllers != null && _flowControllers.Count > 0)
            {
                return _flowControllers.Peek().CurrentFlowControllerColumnTop(this);
            }

            return rowTop;
        }
        /// <summary>
        /// Returns the index of the controlling flow controller's flow column - based on pages' current body column
        /// </summary>
        /// <returns></returns>
        internal int CurrentBodyColumn()
        {
            return _currentReportPage.Body.GetCurrentColumn(_report);
        }
        #endregion

        /// <summary>
        /// Raises the completed event for a page. The first time a page is reported it is sorted
        /// and sent with the report id. A page that was already reported is sent again with an
        /// empty id and a null page, so listeners get only the size and hasMore.
        /// </summary>
        private void CompletePage(Page page, bool hasMore)
        {
            // _importedPageCount is never set below zero in the shown code, so the nullable branch
            // only applies if another path sets a negative count.
            int? importedPageCount = _importedPageCount < 0 ? (int?)null : _importedPageCount;

            // _completedPages makes sure each page is sorted and handed to listeners only once.
            if (!_completedPages.Contains(page))
            {
                // first notification
                page.SortPageItems();

                // Notify page complete
                Guid reportId = (_report == null) ? Guid.Empty : _report.OutputReportId;
                PrevPageCompleted(_report,
                    new PageCompleteEventArgs(reportId, page, page.PageWidth, page.PageHeight, hasMore, importedPageCount));

                _completedPages.Add(page);
            }
            else // already notified
            {
                PrevPageCompleted(_report,
                    new PageCompleteEventArgs(Guid.Empty, null, page.PageWidth, page.PageHeight, hasMore, importedPageCount));
            }
        }

        internal static void GetItemPageExtents(ref float xExtent, ref float yExtent, PageItem pageItem, bool scaleExtents)
        {
            float itemX;
            float itemY;
            PageLine pageLine = pageItem as PageLine;
            if (pageLine != null)
            {
                itemX = Math.Max(pageLine.X, pageLine.X2);
                itemY = Math.Max(pageLine.Y, pageLine.Y2);
            }
            else
            {
                itemX = pageItem.X + pageItem.W;
                itemY = pageItem.Y + pageItem.H;
            }

            // A scale of zero means unscaled, so that factor is left out. Note that the scale
            // multiplies the absolute coordinate.
            if (scaleExtents && pageItem.ScaleX != 0)
            {
                itemX *= pageItem.ScaleX;
            }
            if (scaleExtents && pageItem.ScaleY != 0)
            {
                itemY *= pageItem.ScaleY;
            }

            xExtent = Math.Max(xExtent, itemX);
            yExtent = Math.Max(yExtent, itemY);
        }

        /// <summary>
        /// Returns the page number that follows the last page of all the sets, so the caller can
        /// chain several calls.
        /// </summary>
        public static int FixupPageNumbers(List<Pages> pageSets, int startPageNumber, int totalPageCount, bool raiseChangedEvent)
        {
            if (pageSets != null)
            {
                foreach (Pages pageSet in pageSets)
                {

                    // An imported set moves the running number forward by its Count, which is the
                    // single placeholder page, not the count of imported pages.
                    if (pageSet.IsImported)
                    //If the pages is an imported file
                    {
                        //Update the current page number with the page count
                        //Incorrect page numbering when using file import with exclude design logic. 
                        //Imported file should always be added to the report page count as its counted as a new page. 
                        //counting of imported pages is done in the report level and not at the page set level. 
                        startPageNumber += pageSet.Count;

                    }
                    else
                    {
                        Report report = pageSet.Report;
                        // The report's flag is cleared before each set is processed.
                        report.ExcludedPageNumItem = false;
                        // Page-number text is rewritten only when the report marks items as
                        // excluded from numbering. Every set still moves the running number
                        // forward by its page count.
                        if (report.ExcludedPageNumItems != null && report.ExcludedPageNumItems.Count >= 1)
                        {
                            //If at least one page item in the report has been marked as excluded text
                            int pageNumber = startPageNumber;
                            foreach (Page page in pageSet)
                            {
                                foreach (PageItem pageItem in page)
                                {
                                    if (report.ExcludedPageNumItems.Contains(pageItem.SourceItem))
                                    {
                                        PageText pageText;
                                        pageText = pageItem as PageText;
                                        if (pageText != null)
                                        {
                                            pageText.Text = report.RunPageNum(pageItem.SourceItem, pageNumber, totalPageCount);
                                            // Clearing IsPreviewRenderingDone makes the preview
                                            // draw the changed text again.
                                            pageText.IsPreviewRenderingDone = false;
                                            if (raiseChangedEvent)
                                            {
                                                page.OnPageChanged(pageItem);
                                            }
                                        }
                                    }
                                }
                                ++pageNumber;
                            }
                            startPageNumber += pageSet.Count;
                        }
                        else
                            startPageNumber += pageSet.Count;
                    }

                }
            }

            return startPageNumber;
        }

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return _pages.GetEnumerator();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // The shallow copy shares the report, the flow controllers, the import state and the
            // resize manager. Pages are cloned, completed status is copied to the matching clones,
            // and subscribers are dropped.
            Pages clone = MemberwiseClone() as Pages;
            clone._pages = new List<Page>();
            clone._completedPages = new List<Page>();
            clone.PrevPageCompleted = null;
            foreach (Page page in _pages)
            {
                Page pageClone = page.Clone() as Page;
                clone._pages.Add(pageClone);
                if (_completedPages.Contains(page))
                {
                    clone._completedPages.Add(pageClone);
                }
            }

            return clone;
        }

        #endregion

    }
}
