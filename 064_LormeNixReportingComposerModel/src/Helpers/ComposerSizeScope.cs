using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.ComposerModel.Helpers
{
    /// <summary>
    /// The page against which a block's relative size is worked out in the composer: the block's
    /// scope is the page, so scope and page sizes are both the page's, in points.
    /// </summary>
    internal class ComposerSizeScope : ISizeScope
    {
        private static readonly ComposerSizeScope _instance = new ComposerSizeScope();

        public static ComposerSizeScope Instance => _instance;

        public double PageWidth { get; set; }

        public double PageHeight { get; set; }

        public bool CanSize(ReportLink link) => true;

        public double GetScopeWidth(ReportLink link) => PageWidth;

        public double GetScopeHeight(ReportLink link) => PageHeight;

        public double GetPageWidth(ReportLink link) => PageWidth;

        public double GetPageHeight(ReportLink link) => PageHeight;
    }
}
