/*
 * Wraps a header strategy so callers can set up a section and fill its header without knowing
 * which strategy is in use.
 */
using MigraDocCore.DocumentObjectModel;

namespace LanvaNor
{
    public class HeaderEngine
    {
        private IReportHeaderStrategy strategy;

        public HeaderEngine(IReportHeaderStrategy pStrategy)
        {
            strategy = pStrategy;
        }

        /// <summary>
        /// The header is handed to the strategy before the display calls, which run in a fixed
        /// order: three header lines, then the project info.
        /// </summary>
        public void InitHeader(HeaderFooter pHeader)
        {
            strategy.Header = pHeader;
            strategy.DisplayHeaderLine1();
            strategy.DisplayHeaderLine2();
            strategy.DisplayHeaderLine3();
            strategy.AddHeaderProjectInfo();
        }

        public void InitSection(Section section)
        {
            strategy.InitSection(section);
        }

    }
}
