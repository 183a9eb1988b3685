/*
 * Wraps one report strategy and asks it for the document's content, drawer, bookmark, analysis
 * result and analysis-status flag, bundling them into a DocumentInfo; any failure is logged as
 * fatal and rethrown.
 */
using LanvaNor.Models;
using LanvaNor.Report;
using AlveRen;
using CSUtil.Logging;
using System;

namespace LanvaNor
{
    public class ReportEngine
    {
        IReportStrategy strategy;

        public ReportEngine(IReportStrategy pStrategy)
        {
            this.strategy = pStrategy;
        }

        public DocumentInfo GenerateDocument()
        {
            try
            {
                return new DocumentInfo(strategy.GetDocument(), strategy.GetDrawer(), strategy.GetBookmark(), strategy.PassesAnalysis(), strategy.DrawAnalysisStatus());
            }
               
            catch (Exception ex)
            {
                Logger.Log(ex, "GenerateDocument", LoggingLevel.Fatal);
                // A bare throw rethrows the same exception with its original stack trace, so
                // callers still see the failure after it has been logged.
                throw;
            }
        }
    }
}
