using System;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Event Argument class for the <see cref="ReportOutput.ReportPageEvent"/>.
    /// </summary>
    public class PageCompleteEventArgs : EventArgs
    {
        /// <summary>
        /// Every value is set once in the constructor and exposed read-only.
        /// </summary>
        Guid _outputReportId;
        Page _completedPage;
        float _width;
        float _height;
        /// <summary>
        /// Null means no count was supplied; the five-argument constructor always passes null.
        /// </summary>
        int? _importedPageCount;
        bool _hasMore;

        /// <summary>
        /// Gets the identifier associated with the output report.
        /// </summary>
        /// <value>The identifier of the output report.</value>
        public Guid OutputReportId
        {
            get { return _outputReportId; }
        }

        /// <summary>
        /// Gets the page that has been completed.
        /// </summary>
        /// <value>The completed page.</value>
        public Page CompletedPage
        {
            get { return _completedPage; }
        }

        /// <summary>
        /// Gets the width of the page.
        /// </summary>
        /// <value>The width of the page.</value>
        public float Width
        {
            get { return _width; }
        }

        /// <summary>
        /// Gets the height of the page.
        /// </summary>
        /// <value>The height of the page.</value>
        public float Height
        {
            get { return _height; }
        }

        /// <summary>
        /// Gets the imported page count (applies to PDF output).
        /// </summary>
        /// <value>The imported page count.</value>
        public int? ImportedPageCount
        {
            get { return _importedPageCount; }
        }

        /// <summary>
        /// Gets a value indicating whether more pages follow.
        /// </summary>
        /// <value><c>true</c> if more pages follow; otherwise, <c>false</c>.</value>
        public bool HasMore
        {
            get { return _hasMore; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageCompleteEventArgs"/> class.
        /// </summary>
        /// <param name="outputReportId">The identifier of the output report.</param>
        /// <param name="page">The completed page.</param>
        /// <param name="width">The width of the page.</param>
        /// <param name="height">The height of the page.</param>
        /// <param name="hasMore">if set to <c>true</c>, more pages follow.</param>
        public PageCompleteEventArgs(Guid outputReportId, Page page, float width, float height, bool hasMore)
            : this(outputReportId, page, width, height, hasMore, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageCompleteEventArgs"/> class.
        /// </summary>
        /// <param name="outputReportId">The identifier of the output report.</param>
        /// <param name="page">The completed page.</param>
        /// <param name="width">The width of the page.</param>
        /// <param name="height">The height of the page.</param>
        /// <param name="hasMore">if set to <c>true</c>, more pages follow.</param>
        /// <param name="importedPageCount">The imported page count.</param>
        public PageCompleteEventArgs(Guid outputReportId, Page page, float width, float height, bool hasMore, int? importedPageCount)
        {
            _outputReportId = outputReportId;
            _completedPage = page;
            // Width and height are passed in separately and are not read from the page.
            _width = width;
            _height = height;
            // False marks the last page of the output.
            _hasMore = hasMore;
            _importedPageCount = importedPageCount;
        }
    }
}
