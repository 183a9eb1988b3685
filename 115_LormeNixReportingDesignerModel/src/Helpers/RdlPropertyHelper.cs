/*
 * Small accessors over the runtime report model: page margins converted to WPF units, and copying
 * report cache and report values in and out of a runtime Report.
 */
using System.Collections.Generic;
using System.IO.Packaging;

using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    internal static class RdlPropertyHelper
    {
        public static double PageLeftMargin(Page page)
        {
            return page.ReportPage.LeftMargin.WpfUnits;
        }
        public static double PageRightMargin(Page page)
        {
            return page.ReportPage.RightMargin.WpfUnits;
        }
        public static double PageTopMargin(Page page)
        {
            return page.ReportPage.TopMargin.WpfUnits;
        }
        public static double PageBottomMargin(Page page)
        {
            return page.ReportPage.BottomMargin.WpfUnits;
        }

        /// <summary>
        /// Builds a new RCache by adding each key with the value Get returns. It is returned as
        /// object, and callers hand it back to MergeRuntimeDataCache.
        /// </summary>
        internal static object CopyRuntimeDataCache(Report runtimeReport)
        {
            var copy = new RCache();
            foreach (string key in runtimeReport.Cache.GetKeys())
            {
                copy.Add(key, runtimeReport.Cache.Get(key));
            }

            return copy;
        }

        internal static void MergeRuntimeDataCache(Report targetReport, object runtimeDataCache)
        {
            // Anything other than an RCache reaches MergeCache as null.
            targetReport.MergeCache(runtimeDataCache as RCache);
        }

        internal static Dictionary<string, object> GetReportValues(Report runtimeReport)
        {
            // The cast throws if ReportValues is not a Dictionary<string, object>. The new
            // dictionary means that adding or removing entries on the result does not alter the
            // report's own values.
            return new Dictionary<string, object>((Dictionary<string, object>)runtimeReport.ReportValues);
        }

        internal static void SetReportValues(Report runtimeReport, Dictionary<string, object> reportValues)
        {
            // The report receives its own dictionary, so later changes to the caller's dictionary
            // do not reach it.
            runtimeReport.ReportValues = new Dictionary<string, object>(reportValues);
        }
    }
}
