/*
 * Parses a report template and gathers the runtime symbols declared in its definition and,
 * recursively, in every contained subreport, keyed by symbol name. A parent's symbols are taken
 * before its subreports', depth first, and the first symbol met for a key wins. Symbols with no
 * description get a default one naming the owner report, written onto the symbol object itself.
 */
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Resources;
using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.Helpers
{
    public static class ContextSymbolsHelper
    {
        public static ICollection<RuntimeSymbol> RetrieveRuntimeSymbolsFromReport(Guid id, string name, string template)
        {
            RDLParser parser = new RDLParser(template, id);
            Report report = parser.Parse();

            Dictionary<string, RuntimeSymbol> definedSymbols = new Dictionary<string, RuntimeSymbol>();
            // The same owner name is passed down to subreports, so default descriptions always
            // name the top report.
            FindRuntimeSymbolsInReport(report.ReportDefinition, name, definedSymbols);

            return definedSymbols.Values;
        }

        private static void FindRuntimeSymbolsInReport(ReportDefn reportDefn, string ownerReportName, IDictionary<string, RuntimeSymbol> definedSymbols)
        {
            if (reportDefn != null)
            {
                // Only want runtime symbols at the moment, some of this mapping may need to change to accomodate more symbol types.
                foreach (KeyValuePair<string, RuntimeSymbol> assertedSymbol in reportDefn.RuntimeSymbols)
                {
                    // Later duplicates are skipped without being formatted.
                    if (!definedSymbols.ContainsKey(assertedSymbol.Key))
                    {
                        FormatRuntimeSymbol(assertedSymbol.Value, ownerReportName);
                        definedSymbols.Add(assertedSymbol.Key, assertedSymbol.Value);
                    }
                }

                foreach (var subReport in reportDefn.ContainedSubReports)
                {
                    FindRuntimeSymbolsInReport(subReport.ReportDefn, ownerReportName, definedSymbols);
                }
            }
        }

        private static void FormatRuntimeSymbol(RuntimeSymbol symbol, string ownerReportName)
        {
            // Only null or empty descriptions are replaced; a whitespace-only one is kept.
            if (symbol != null && String.IsNullOrEmpty(symbol.Description))
            {
                symbol.Description = String.Format(EngineResourceHelper.GetResourceString("RDLEngine_DefaultUserRuntimeSymbolDescriptionFormat"), ownerReportName);
            }
        }
    }
}
