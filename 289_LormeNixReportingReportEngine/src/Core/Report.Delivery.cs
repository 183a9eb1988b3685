namespace LormeNix.Reporting.ReportEngine.Core
{
    public partial class Report
    {
        /// <summary>The language of the user who submitted the run.</summary>
        public string UserLanguage { get; set; }

        /// <summary>
        /// When set (a preview), the report's items carry no hyperlinks to follow.
        /// </summary>
        public bool DisabledNavigation { get; set; }

        /// <summary>
        /// Raised for each page the next <see cref="BuildPages"/> or <see cref="BuildFakePages"/>
        /// completes, when subscribed before it.
        /// </summary>
        public event PageCompletedHandler PageCompleted;

        /// <summary>
        /// Holds back the cleanup of this report (or only of its pages) until the returned
        /// deferrer is disposed.
        /// </summary>
        public ReportCleanupDeferrer CreateCleanupDeferrer(bool deferPagesOnly)
        {
            return CleanupDeferralManager.StartCleanupDeferral(this, deferPagesOnly);
        }

        /// <summary>
        /// Makes the one page that stands for output with no pages of its own (a spreadsheet, a
        /// text file): it shows the output's name, and its first item's tooltip holds the file.
        /// </summary>
        public Pages BuildFakePages(string fileName, string logicalName)
        {
            Pages pages = new Pages(this, _startPageNumber);
            HookPageCompleted(pages);
            FakePage page = new FakePage(_startPageNumber, this, null);
            page.PageHeight = 842.64f;
            page.PageWidth = 606.39f;
            PageText text = new PageText(logicalName, null);
            text.SI = new StyleInfo();
            text.SI.InitDefaultValueForInheritedValue(false);
            text.X = 10;
            text.Y = 10;
            text.W = page.PageWidth - text.X * 2;
            text.H = 15;
            text.Tooltip = fileName;
            page.AddObject(text);
            pages.AddPage(page);
            pages.OnPreviousPageCompleted(false);
            _pages = pages;
            return pages;
        }

        /// <summary>Passes the pages' completion on to this report's subscribers.</summary>
        private void HookPageCompleted(Pages pages)
        {
            if (PageCompleted != null)
            {
                pages.PrevPageCompleted += (sender, e) => PageCompleted?.Invoke(sender, e);
            }
        }
    }
}
