using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.Core
{
    public partial class Report
    {
        /// <summary>
        /// Writes the page sets of several reports into one new PDF document, each page shrunk to
        /// the sheet when asked, and hands each page set to the cleanup action once it is written.
        /// </summary>
        public static void RunRenderPdfPages(Report firstReport, string title, string subject, IStreamGen streamGenerator, IList<Pages> pageSets,
            int horizontalMargin, int verticalMargin, int imageQualityLevel, string author, string creator, string watermark,
            bool shrinkToFit, System.Action<Pages> cleanupPagesAction)
        {
            RenderPdf pdf = CreatePdfRenderer(firstReport, title, subject, horizontalMargin, verticalMargin, imageQualityLevel, author, creator, watermark);
            pdf.ShrinkToFit = shrinkToFit;
            pdf.SetStream(streamGenerator);
            pdf.ProcessPageSets(pageSets, cleanupPagesAction);
        }

        /// <summary>
        /// Adds the page sets of several reports to the end of an existing PDF file, as
        /// <see cref="RunRenderPdfPages(Report, string, string, IStreamGen, IList{Pages}, int, int, int, string, string, string, bool, System.Action{Pages})"/> writes them.
        /// </summary>
        public static void RunAppendRenderPdfPages(Report firstReport, string title, string subject, string targetFileName, IList<Pages> pageSets,
            int horizontalMargin, int verticalMargin, int imageQualityLevel, string author, string creator, string watermark,
            bool shrinkToFit, System.Action<Pages> cleanupPagesAction)
        {
            RenderPdf pdf = CreatePdfRenderer(firstReport, title, subject, horizontalMargin, verticalMargin, imageQualityLevel, author, creator, watermark);
            pdf.ShrinkToFit = shrinkToFit;
            pdf.SetFullPath(targetFileName);
            pdf.ProcessPageSets(pageSets, cleanupPagesAction);
        }
    }
}
