/*
 * Contract for a report that supplies its MigraDoc document, an IDrawer, a bookmark string, and
 * analysis status flags.
 */
using LanvaNor.DrawUtils;
using LanvaNor.Models;
using MigraDocCore.DocumentObjectModel;

namespace LanvaNor.Report
{
    public interface IReportStrategy
    {
        ReportGeneralInformation ReportGeneralInformation { get; set; }

        Document GetDocument();
        IDrawer GetDrawer();
        string GetBookmark();
        bool PassesAnalysis();
        bool DrawAnalysisStatus();

        bool IsWallSummary { get; set; }
    }
}
