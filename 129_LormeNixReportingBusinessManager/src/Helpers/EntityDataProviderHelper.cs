using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Foundation.Core.Exceptions;
using System;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    /// <summary>
    /// Provides services to 
    ///   - retrieved distinct data providers and connections 
    ///     from an output scheme or a report definition
    ///   - get content from an output scheme or a report definition
    /// </summary>


    public static class EntityDataProviderHelper
    {         
        /// <summary>
        /// Get data providers list from the specified scheme.
        /// </summary>
        /// <param name="outputScheme"></param>
        /// <returns></returns>
        public static List<IOutputDataProvider> GetDataProvidersFromScheme(OutputScheme outputScheme)
        {
            // Use the long out connections version.
            List<string> connections;
            // The connections list is discarded; callers that need the key for each provider use
            // the overload with the out parameter.
            return GetDataProvidersFromScheme(outputScheme, out connections);
        }

        /// <summary>
        /// Get data providers list from the specified scheme.        
        /// </summary>
        /// <param name="outputScheme"></param>
        /// <param name="connections">
        /// Out parameter, the connections will the connection string used to initialize each and every one of the data providers
        /// in the result list. Allways has the same number of elements as the data provider list returned.
        /// </param>
        /// <returns></returns>
        public static List<IOutputDataProvider> GetDataProvidersFromScheme(OutputScheme outputScheme, out List<string> connections)
        {
            // Assigned before any work so the out parameter is set even when the scheme has no
            // reports.
            connections = new List<string>();

            // get distinct providers and connections from the process scheme
            // start by getting the provider keys and the associated connections from the 
            // report definitions used by this scheme
            Dictionary<String, String>  foundProvidersAndConnectionsMap = new Dictionary<string, string>();
            // Every report adds into one shared map, so a provider key used by several reports is
            // loaded only once.
            foreach (OutputReport outputReport in outputScheme.SortedOutputReports)
            {
                 DataProviderHelper.GetDataProviderConnectionsFromReport(outputReport.ReportDefinition.Template, outputReport.ReportDefinition.Id, foundProvidersAndConnectionsMap);
            }

            // now for each one of the providers, load them and store them in a list
            List<IOutputDataProvider> pipes = new List<IOutputDataProvider>();
            // Each map key is both the value passed to LoadDataProvider and the value added to
            // connections, so the two output lists stay in step, index for index.
            foreach (String key in foundProvidersAndConnectionsMap.Keys)
            {
                IOutputDataProvider pipe;

                try
                {
                    pipe = DataProviderHelper.LoadDataProvider(key);
                }
                catch (Exception ex)
                {
                    // A provider that fails to load is reported and then left out; the method
                    // carries on with the remaining keys instead of failing.
                    pipe = null;
                    // ignore the catch in here.
                    ExceptionHelper.Instance.ProcessException(ex);
                }

                // Key and provider are added together, so connections[i] always belongs to
                // pipes[i], even when some loads fail.
                if (pipe != null)
                {
                    connections.Add(key);
                    pipes.Add(pipe);
                }
            }
            return pipes;
        }

        /// <summary>
        /// Tries to get the first available data provider specification.
        /// </summary>
        /// <param name="reportDef">The report.</param>
        /// <param name="lormenixOnly">true if this should only includes LormeNix data providers.</param>
        /// <param name="dataProvider">The dataProvider key value (if any).</param>
        /// <param name="connectionString">The data provider's connection string (if any).</param>
        /// <returns></returns>
        public static bool TryGetFirstDataProviderSpecification(ReportDefinition reportDef, bool lormenixOnly, out string dataProvider, out string connectionString)
        {
            // Same lookup as the engine helper, but taking the id and template from the report
            // definition.
            return DataProviderHelper.TryGetFirstDataProviderSpecification(reportDef.Id, reportDef.Template, lormenixOnly, out dataProvider, out connectionString);            
        }
     
        /// <summary>
        /// Retrives the contex types supported by the data provider from the report.
        /// </summary>
        /// <param name="reportDefinition"></param>
        /// <returns></returns>
        public static List<DataContextType> RetrieveSupportedContextTypes(ReportDefinition reportDefinition)
        {
            string dataProviderKey;
            string connectionString;
            // Passing true restricts the search to LormeNix providers; a report with none of them
            // returns null, not an empty list.
            if (TryGetFirstDataProviderSpecification(reportDefinition, true, out dataProviderKey, out connectionString))
            {
                IContextManager contextManager;
                try
                {
                    // The context manager is loaded from the connection string, not from the
                    // provider key.
                    contextManager = DataProviderHelper.LoadContextManager(connectionString);
                    return DataProviderHelper.RetrieveSupportedContextTypes(contextManager);
                }
                catch (InvalidOperationException ex)
                {
                    // Both catch blocks only report the error; in either case the method falls
                    // through and returns null.
                    ExceptionHelper.Instance.ProcessException(ex);
                }
                catch (Exception ex)
                {
                    ExceptionHelper.Instance.ProcessException(ex);
                }
            }
            // Null means "unknown", covering both a missing LormeNix provider and a failed load,
            // so callers must check for null.
            return null;
        }


        /// <summary>
        /// Gets the data providers from report.
        /// </summary>
        /// <param name="report">The report.</param>
        /// <returns></returns>
        public static List<IOutputDataProvider> GetDataProvidersFromReport(ReportDefinition report)
        {
            // A connection string that fails to load is skipped, so the result can hold fewer
            // providers than there are connections.
            ICollection<String> connections = GetDataProviderConnectionsFromReport(report);

            // now for each one of the providers, load them and store them in a list
            List<IOutputDataProvider> pipes = new List<IOutputDataProvider>();
            foreach (String connection in connections)
            {
                IOutputDataProvider pipe;

                try
                {
                    pipe = DataProviderHelper.LoadDataProvider(connection);
                }
                catch (Exception ex)
                {
                    // The failure is reported and the loop moves on to the next connection.
                    pipe = null;
                    // ignore the catch in here.
                    ExceptionHelper.Instance.ProcessException(ex);
                }

                if (pipe != null)
                {
                    pipes.Add(pipe);
                }
            }
            return pipes;
        }

        /// <summary>
        /// Gets the data provider connections from report.
        /// </summary>
        /// <param name="report">The report.</param>
        /// <returns></returns>
        public static ICollection<String> GetDataProviderConnectionsFromReport(ReportDefinition report)
        {
            return DataProviderHelper.GetDataProviderConnectionsFromReport(report.Id, report.Template);
        }

        /// <summary>
        /// Gets the context symbols from report.
        /// </summary>
        /// <param name="report">The report.</param>
        /// <returns></returns>
        public static ICollection<DataContextSymbol> GetContextSymbolsFromReport(ReportDefinition report)
        {
            // A null report gives null, while a report with no required context types gives an
            // empty list.
            if (report == null)
            {
                return null;
            }

            List<DataContextType> requestTypes = new List<DataContextType>();
            List<DataContextSymbol> symbols = new List<DataContextSymbol>();

            // The primary type must stay at index 0, because the traversal below starts only from
            // requestTypes[0].
            if (report.PrimaryRequiredDataContextType.HasValue)
            {
                requestTypes.Add(report.PrimaryRequiredDataContextType.Value);
            }

            // The secondary type is added only as an extra request type; paths are never traversed
            // from it.
            if (report.SecondaryRequiredDataContextType.HasValue)
            {
                requestTypes.Add(report.SecondaryRequiredDataContextType.Value);
            }


            // With no required context types, no context managers are loaded and the result is
            // empty.
            if (requestTypes.Count > 0)
            {
                Dictionary<string, IContextManager> executableContextManagers = new Dictionary<string, IContextManager>();

                // The map is keyed by string, so a context manager that appears more than once in
                // the template is queried only once.
                DataProviderHelper.GetContextManagersMapFromTemplate(report.Id, report.Template, executableContextManagers);

                // The first pass widens requestTypes from every manager's paths before any symbols
                // are queried, so every manager gets the same full list of types.
                if (executableContextManagers.Count > 0)
                {
                    foreach (IContextManager contextManager in executableContextManagers.Values)
                    {
                        var paths = contextManager.GetDataTraversalPaths();
                        if (paths != null)
                        {
                            foreach (var path in paths)
                            {
                                // Every association reachable from the primary type adds its End2
                                // type. For example, a primary type A with path A to B to C gives
                                // [A, B, C].
                                var pathsForType = path.GetAssociationsFromTypeToEnd(requestTypes[0]);
                                if (pathsForType != null)
                                {
                                    foreach (var assoc in pathsForType)
                                    {
                                        // The Contains check keeps each type only once, even when
                                        // several paths reach it.
                                        if (!requestTypes.Contains(assoc.End2))
                                        {
                                            requestTypes.Add(assoc.End2);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Symbols from different managers are appended as they are, with no removal of
                    // duplicates.
                    foreach (IContextManager contextManager in executableContextManagers.Values)
                    {
                        var contextSymbols = contextManager.QueryContextSymbols(requestTypes);
                        if (contextSymbols != null)
                        {
                            symbols.AddRange(contextSymbols);
                        }
                    }
                }
            }

            return symbols;
        }


        /// <summary>
        /// Attempts to pull a reference to the specified include file definition from 
        /// one of the context managers in the specified output scheme (excluding the specified context manager).
        /// </summary>
        /// <param name="includeFileId">The include file id to search for.</param>
        /// <param name="scheme">The scheme to search for alternate context managers.</param>
        /// <param name="contextManager">The context manager to exclude from the search.</param>
        /// <param name="includeFileDefinition">The resulting include file definition.</param>
        /// <returns>
        /// True if the include file was found in the search.
        /// </returns>
        /// <remarks>
        /// This method is useful to determine if an include file id is referenced indirectly in a template.
        /// Mainly needed by the Block selection AE.
        /// </remarks>
        public static bool TryFindIncludeFileDefinition(Guid includeFileId, OutputScheme scheme, IContextManager contextManager, out IncludeFileDefinition includeFileDefinition)
        {
            // The given context manager is searched first; a null manager, or one that is not an
            // IIncludeFileEnumerator, skips straight to the scheme search.
            IIncludeFileEnumerator include = contextManager as IIncludeFileEnumerator;
            if (include != null)
            {
                //Get the IncludeFile by passing in the IncludeFileId
                includeFileDefinition = DataProviderHelper.FindIncludeFileDefinition(includeFileId, include);
                if (includeFileDefinition != null)
                {
                    return true;
                }
            }

            // Exclusion is by type name, so any scheme manager of the same type as the given one
            // is also skipped, not only that instance.
            string excludeContextManagerType = String.Empty;
            if (contextManager != null)
            {
                excludeContextManagerType = contextManager.GetType().FullName;
            }

            // Managers are visited in the scheme's report order, and the first match wins.
            foreach (IContextManager manager in GetContextManagersFromScheme(scheme))
            {
                if (manager.GetType().FullName != excludeContextManagerType)
                {
                    include = manager as IIncludeFileEnumerator;
                    if (include != null)
                    {
                        //Get the IncludeFile by passing in the IncludeFileId
                        includeFileDefinition = DataProviderHelper.FindIncludeFileDefinition(includeFileId, include);
                        if (includeFileDefinition != null)
                        {
                            return true;
                        }
                    }
                }
            }

            // The out parameter is set to null on every path that returns false.
            includeFileDefinition = null;
            return false;
        }

        /// <summary>
        /// Gets the context managers from report.
        /// </summary>
        /// <param name="outputScheme">The output scheme.</param>
        /// <returns></returns>
        public static List<IContextManager> GetContextManagersFromScheme(OutputScheme outputScheme)
        {
            // Keyed by string, so a manager shared by several reports appears once in the result.
            Dictionary<string, IContextManager> contextManagers = new Dictionary<string, IContextManager>();
            foreach (OutputReport outputReport in outputScheme.SortedOutputReports)
            {
                ReportDefinition template = outputReport.ReportDefinition;
                DataProviderHelper.GetContextManagersMapFromTemplate(template.Id, template.Template, contextManagers);
            }

            return new List<IContextManager>(contextManagers.Values);
        }

        /// <summary>
        /// Gets the LormeNix data provider keys from scheme.
        /// </summary>
        /// <param name="outputScheme">The output scheme.</param>
        /// <returns></returns>
        public static List<string> GetLormeNixDataProviderKeysFromScheme(OutputScheme outputScheme)
        {
            var keys = new List<string>();

            foreach (OutputReport outputReport in outputScheme.SortedOutputReports)
            {
                // Keys are collected with duplicates across all reports, then made unique once at
                // the end.
                keys.AddRange(GetLormeNixDataProviderKeysFromReportDefinition(outputReport.ReportDefinition));
            }

            return DataProviderHelper.GetUniqueDataProviderKeys(keys);
        }

        /// <summary>
        /// Gets the data provider keys from report definition.
        /// </summary>
        /// <param name="report">The reportDefinition.</param>
        /// <returns></returns>
        public static List<string> GetLormeNixDataProviderKeysFromReport(ReportDefinition report)
        {
            // Uses the same collection as the scheme version, including subreports and blocks.
            return DataProviderHelper.GetUniqueDataProviderKeys(GetLormeNixDataProviderKeysFromReportDefinition(report));
        }

        /// <summary>
        /// Gets the connection string for include file id.
        /// </summary>
        /// <param name="includeFileId">The include file id.</param>
        /// <param name="primaryContextManager">The primary context manager.</param>
        /// <param name="scheme">The output scheme.</param>
        /// <returns></returns>
        public static string GetConnectionStringForIncludeFileId(Guid includeFileId, IContextManager primaryContextManager, OutputScheme scheme)
        {
            string connectionString;
            // The primary context manager has priority; other scheme managers are tried only if it
            // cannot resolve the include file.
            if (DataProviderHelper.TryGetConnectionStringForIncludeFileId(includeFileId, primaryContextManager, out connectionString))
            {
                return connectionString;
            }

            foreach (IContextManager possibleContextManager in EntityDataProviderHelper.GetContextManagersFromScheme(scheme))
            {
                // Exclusion here is by reference, unlike TryFindIncludeFileDefinition, which
                // compares type names.
                if (possibleContextManager != primaryContextManager)
                {
                    if(DataProviderHelper.TryGetConnectionStringForIncludeFileId(includeFileId, possibleContextManager, out connectionString))
                    {
                        return connectionString;
                    }
                }
            }

            // If no manager resolves the include file, the primary manager's own connection string
            // is the fallback.
            return DataProviderHelper.GetConnectionStringFromContextManager(primaryContextManager);
        }



        /// <summary>
        /// Gathers keys from the template and from the subreports or blocks it references directly,
        /// one level deep, with duplicates kept.
        /// </summary>
        private static List<string> GetLormeNixDataProviderKeysFromReportDefinition(ReportDefinition report)
        {
            var keys = new List<string>();

            keys.AddRange(DataProviderHelper.GetLormeNixDataProviderKeysFromTemplate(report.Id, report.Template));

            List<Guid> childReportIds;
            List<bool> areBlocks;
            // childReportIds and areBlocks are parallel lists; areBlocks[i] tells which manager
            // loads childReportIds[i].
            if (DataProviderHelper.TryGetReferencedSubeportsOrBlocks(report.Template, out childReportIds, out areBlocks))
            {
                // load all the child report definitions and get the same io information from them
                for (int i = 0; i < childReportIds.Count; i++)
                {
                    string childTemplate;
                    if (!areBlocks[i])
                    {
                        ReportDefinition childReport = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionManagerBC, ReportDefinition>().Get(childReportIds[i], null, false);
                        // A child that cannot be found gives a null template, and that child is
                        // then skipped.
                        childTemplate = childReport?.Template; 
                    }
                    else
                    {
                        ReportBlock childBlockReport = ManagerBCMapper.Instance.GetManagerBC<ReportBlockManagerBC, ReportBlock>().Get(childReportIds[i], null, false);
                        childTemplate = childBlockReport?.Template;
                    }

                    // Empty or missing child templates add no keys.
                    if (!String.IsNullOrEmpty(childTemplate))
                    {
                        keys.AddRange(DataProviderHelper.GetLormeNixDataProviderKeysFromTemplate(childReportIds[i], childTemplate));
                    }
                }
            }
            return keys;
        }
    }
}
