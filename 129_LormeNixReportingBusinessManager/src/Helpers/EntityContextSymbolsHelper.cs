using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Helpers;
using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    /// <summary>
    /// Provides services to
    ///   retrieve ready only context symbols
    ///   retrieve runtime symbols
    /// </summary>
    public static class EntityContextSymbolsHelper
    {
        /// <summary>
        /// Retrieves runtime and context symbols for the reports
        /// </summary>
        /// <param name="report">report definition.</param>        
        /// <returns></returns>
        public static ICollection<DataContextSymbol> RetrieveSymbolsFromReport(ReportDefinition report)
        {                        
            // Context symbols come first in the result, then runtime symbols.
            List<DataContextSymbol> symbols = new List<DataContextSymbol>();

            //Get provider context symbols
            ICollection<DataContextSymbol> contextSymbols = EntityDataProviderHelper.GetContextSymbolsFromReport(report);
            // Null from either source is treated as "no symbols", so the result is never null,
            // though it may be empty.
            if(contextSymbols != null)
            {
                symbols.AddRange(contextSymbols);
            }

            //Get runtime symbols
            ICollection<RuntimeSymbol> reportRunTimeSymbols = RetrieveRuntimeSymbolsFromReport(report);
            if (reportRunTimeSymbols != null)
            {
                symbols.AddRange(reportRunTimeSymbols);
            }

            return symbols;                        
        }       

        /// <summary>
        /// Retrieves runtime and context symbols for the reports.
        /// </summary>
        /// <param name="contextSymbolReport">The context symbol report definition.</param>
        /// <param name="runtimeSymbolReports">List of runtime symbols report definition.</param>
        /// <returns></returns>
        public static ICollection<DataContextSymbol> RetrieveSymbolsFromReports(ReportDefinition contextSymbolReport, IList<ReportDefinition> runtimeSymbolReports)
        {
            // Tracks report ids that have already been processed, so each report's runtime symbols
            // are added only once.
            HashSet<Guid> hashReports = new HashSet<Guid>();

            List<DataContextSymbol> symbols = new List<DataContextSymbol>();
            // A null context report just gives no context symbols; runtime symbols are still
            // collected.
            if (contextSymbolReport != null)
            {
                //Get provider context symbols
                ICollection<DataContextSymbol> contextSymbols = EntityDataProviderHelper.GetContextSymbolsFromReport(contextSymbolReport);
                if (contextSymbols != null)
                {
                    symbols.AddRange(contextSymbols);
                }
            }

            //Get runtime symbols
            if (runtimeSymbolReports != null)
            {
                // Order follows the input list, and the first occurrence of a report id is the one
                // used.
                foreach (ReportDefinition reportDef in runtimeSymbolReports)
                {
                    //Avoid adding duplicate runtime symbol reports.
                    if (hashReports.Add(reportDef.Id))
                    {
                        ICollection<RuntimeSymbol> reportRunTimeSymbols = RetrieveRuntimeSymbolsFromReport(reportDef);
                        if (reportRunTimeSymbols != null)
                        {
                            symbols.AddRange(reportRunTimeSymbols);
                        }
                    }
                }
            }

            return symbols;
        }


        /// <summary>
        /// Retrieves the runtime symbols from the report.
        /// Only returns the runtime symbols provided by the report, not from any of the sub reports.
        /// </summary>
        /// <param name="report">The report.</param>
        /// <returns></returns>
        public static ICollection<RuntimeSymbol> RetrieveRuntimeSymbolsFromReport(ReportDefinition report)
        {
            // Null in gives null out, which the callers above treat as no symbols.
            if (report != null)
            {
                return ContextSymbolsHelper.RetrieveRuntimeSymbolsFromReport(report.Id, report.Name, report.Template);
            }

            return null;            
        }

        /// <summary>
        /// Get an array of all the data providers applicable to the given symbols.
        /// </summary>
        /// <param name="report">Report definition.</param>
        /// <returns></returns>                
        public static ICollection<IContextManager> GetContextSymbolSourceFromReport(ReportDefinition report)
        {
            // Keyed by string, so a manager listed more than once in the template appears only
            // once.
            Dictionary<string, IContextManager> dictContextManagers = new Dictionary<string, IContextManager>();
            if (report != null)
            {
                DataProviderHelper.GetContextManagersMapFromTemplate(report.Id, report.Template, dictContextManagers);
            }

            List<IContextManager> listContextManagers = new List<IContextManager>();
            if (report != null)
            {
                foreach (KeyValuePair<string, IContextManager> cm in dictContextManagers)
                {
                    IContextManager executableCM = cm.Value;
                    // Null entries in the map are dropped, so the result holds only non-null
                    // managers.
                    if (executableCM != null)
                    {
                        listContextManagers.Add(executableCM);
                    }
                }
            }

            // Always returns a list, which is empty for a null report.
            return listContextManagers;
        }
     
    }
}
