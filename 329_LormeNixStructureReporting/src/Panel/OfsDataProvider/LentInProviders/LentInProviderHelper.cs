/*
 * Finds LentInProvider types in "*Provider*.dll" assemblies through reflection and merges what
 * they supply with the built-in reporting parts. A static constructor fills the provider list and
 * the data-set map once. The Sorters, Filters, ProcessCommands and ContextSymbols properties each
 * build a list on first read and reuse it afterwards. A provider item is left out when its id or
 * name clashes with a built-in item from OfsContextManager, or with an item already taken from an
 * earlier provider. GetSet and DataSets hand out a fresh LentInDataSet instance on each request.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Daldaren.Reflection;
using ReflectionHelper = Daldaren.Reflection.ReflectionHelper;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Structure.Reporting.Panel.OfsDataProvider.LentInProviders
{
    /// <summary>
    /// Helper class that is the main factory for the LentIn Provider framework.  We are attempting to
    /// promote re-usable code to provide for data sets that are external to DP frames.  This could be used
    /// for adding data sets only built with the DP framework, but it is really more focused on supporting
    /// data not found within the DP framework at all.
    /// </summary>
    internal static class LentInProviderHelper
    {
        /// <summary>
        /// Providers in discovery order. This order decides which provider wins when two offer the
        /// same key, id or name.
        /// </summary>
        private static List<LentInProvider> _foundProviders = null;

        /// <summary>
        /// Keyed by the lower-cased DataSetKey, so lookups ignore case.
        /// </summary>
        private static Dictionary<string, ProviderDataSet> _foundDataSets = null;
        /// <summary>
        /// Stores the data set's Type rather than an instance, so each read of DataSet builds a new
        /// object with its own state.
        /// </summary>
        private class ProviderDataSet
        {
            private readonly LentInProvider _provider;
            private readonly Type _dataSetType;

            public LentInProvider Provider { get { return _provider; } }
            /// <summary>
            /// Activator.CreateInstance(Type) needs a public parameterless constructor on the
            /// data-set type.
            /// </summary>
            public LentInDataSet DataSet { get { return (LentInDataSet)Activator.CreateInstance(_dataSetType); } }

            public ProviderDataSet(LentInProvider prov, Type setType)
            {
                _provider = prov;
                _dataSetType = setType;
            }
        }
        /// <summary>
        /// An iterator, so every enumeration creates a new instance for each registered data set.
        /// </summary>
        public static IEnumerable<LentInDataSet> DataSets
        {
            get
            {
                foreach(ProviderDataSet pds in _foundDataSets.Values)
                {
                    yield return pds.DataSet as LentInDataSet;
                }
            }
        }
        private const string duplicateLentInID = "The {0} \"{1}\" with id {2} in {3} is a duplicate of an id that already exists. This {0} will not be added to the system and should be investigated.";
        private const string duplicateLentInName = "The {0} \"{1}\" with id {2} in {3} has a duplicate name of a {0} that already exists. This {0} will not be added to the system and should be investigated.";

        private static List<DataSort> _sorters;
        public static IEnumerable<DataSort> Sorters
        {
            get
            {
                // Built only on first access; later reads return the cached list, so providers are
                // not asked again.
                if (_sorters == null)
                {
                    List<DataSort> sorters = new List<DataSort>();
                    HashSet<Guid> seenIDs = new HashSet<Guid>();
                    MultiMap<DataContextType, string> seenDataContexts = new MultiMap<DataContextType, string>();
                    // Built-in sorters are registered first, so their ids and their per-context
                    // names cannot be taken by a provider.
                    foreach (DataSort badSort in OfsContextManager.Sorters)
                    {
                        seenIDs.Add(badSort.Id);
                        seenDataContexts.Add(badSort.SupportedContextType, badSort.Name);
                    }
                    MultiMap<DataContextType, string> seenNames = new MultiMap<DataContextType, string>();
                    HashSet<Guid> seenGoodIDs = new HashSet<Guid>();
                    foreach (LentInProvider prov in _foundProviders)
                    {
                        foreach (DataSort providerSort in prov.Sorters)
                        {
                            // The id must be new both among the built-ins and among provider
                            // sorters already accepted.
                            if (seenIDs.Contains(providerSort.Id) == false && seenGoodIDs.Contains(providerSort.Id) == false)
                            {
                                // Names only clash within the same context type. For example, two
                                // sorters named "Length" pass if one is for Member and one for
                                // Plane.
                                bool isDuplicate = seenDataContexts.ContainsKey(providerSort.SupportedContextType) && seenDataContexts.GetValues(providerSort.SupportedContextType).Where(a => a == providerSort.Name).Any();
                                // The name is also checked against provider sorters accepted
                                // earlier, so the first provider to use a name for a context type
                                // keeps it.
                                isDuplicate = (isDuplicate || (seenNames.ContainsKey(providerSort.SupportedContextType) && seenNames.GetValues(providerSort.SupportedContextType).Where(a => a == providerSort.Name).Any()));

                                if (isDuplicate == false)
                                {
                                    sorters.Add(providerSort);
                                    seenGoodIDs.Add(providerSort.Id);
                                    seenNames.Add(providerSort.SupportedContextType, providerSort.Name);
                                }
                            }
                        }
                    }
                    // Rejected sorters are dropped quietly; nothing records or logs them.
                    _sorters = sorters;
                }

                return _sorters;
            }
        }

        private static List<DataFilter> _filters;
        public static IEnumerable<DataFilter> Filters
        {
            get
            {
                // Uses the same acceptance rules as Sorters: a unique id, plus a name that is
                // unique per context type among built-ins and earlier accepted filters.
                if (_filters == null)
                {
                    List<DataFilter> filters = new List<DataFilter>();
                    HashSet<Guid> seenIDs = new HashSet<Guid>();
                    MultiMap<DataContextType, string> seenDataContexts = new MultiMap<DataContextType, string>();
                    foreach (DataFilter badFilter in OfsContextManager.Filters)
                    {
                        seenIDs.Add(badFilter.Id);
                        seenDataContexts.Add(badFilter.SupportedContextType, badFilter.Name);
                    }
                    HashSet<Guid> seenGoodIDs = new HashSet<Guid>();
                    MultiMap<DataContextType, string> seenNames = new MultiMap<DataContextType, string>();
                    foreach (LentInProvider prov in _foundProviders)
                    {
                        foreach (DataFilter providerFilter in prov.Filters)
                        {
                            if (seenIDs.Contains(providerFilter.Id) == false && seenGoodIDs.Contains(providerFilter.Id) == false)
                            {
                                bool isDuplicate = seenDataContexts.ContainsKey(providerFilter.SupportedContextType) && seenDataContexts.GetValues(providerFilter.SupportedContextType).Where(a => a == providerFilter.Name).Any();
                                isDuplicate = (isDuplicate || (seenNames.ContainsKey(providerFilter.SupportedContextType) && seenNames.GetValues(providerFilter.SupportedContextType).Where(a => a == providerFilter.Name).Any()));

                                if (isDuplicate == false)
                                {
                                    filters.Add(providerFilter);
                                    seenGoodIDs.Add(providerFilter.Id);
                                    seenNames.Add(providerFilter.SupportedContextType, providerFilter.Name);
                                }
                            }
                        }
                    }
                    _filters = filters;
                }

                return _filters;
            }
        }

        private static List<ProcessingCommand> _processCommands;
        public static IEnumerable<ProcessingCommand> ProcessCommands
        {
            get
            {
                // Uses the same rules again for processing commands, with built-ins from
                // OfsContextManager.ProcessingCommands.
                if (_processCommands == null)
                {
                    List<ProcessingCommand> processCommands = new List<ProcessingCommand>();
                    HashSet<Guid> seenIDs = new HashSet<Guid>();
                    MultiMap<DataContextType, string> seenDataContexts = new MultiMap<DataContextType, string>();
                    foreach (ProcessingCommand badProcessCommand in OfsContextManager.ProcessingCommands)
                    {
                        seenIDs.Add(badProcessCommand.Id);
                        seenDataContexts.Add(badProcessCommand.SupportedContextType, badProcessCommand.Name);
                    }
                    MultiMap<DataContextType, string> seenNames = new MultiMap<DataContextType, string>();
                    HashSet<Guid> seenGoodIDs = new HashSet<Guid>();
                    foreach (LentInProvider prov in _foundProviders)
                    {
                        foreach (ProcessingCommand providerProcessingCommand in prov.ProcessingCommands)
                        {
                            if (seenIDs.Contains(providerProcessingCommand.Id) == false && seenGoodIDs.Contains(providerProcessingCommand.Id) == false)
                            {
                                bool isDuplicate = seenDataContexts.ContainsKey(providerProcessingCommand.SupportedContextType) && seenDataContexts.GetValues(providerProcessingCommand.SupportedContextType).Where(a => a == providerProcessingCommand.Name).Any();
                                isDuplicate = (isDuplicate || (seenNames.ContainsKey(providerProcessingCommand.SupportedContextType) && seenNames.GetValues(providerProcessingCommand.SupportedContextType).Where(a => a == providerProcessingCommand.Name).Any()));

                                if (isDuplicate == false)
                                {
                                    processCommands.Add(providerProcessingCommand);
                                    seenGoodIDs.Add(providerProcessingCommand.Id);
                                    seenNames.Add(providerProcessingCommand.SupportedContextType, providerProcessingCommand.Name);
                                }
                            }
                        }
                    }
                    _processCommands = processCommands;
                }

                return _processCommands;
            }
        }

        private static List<DataContextSymbol> _contextSymbols;
        public static IEnumerable<DataContextSymbol> ContextSymbols
        {
            get
            {
                // Symbols are unique by name alone, across all context types.
                if(_contextSymbols == null)
                {
                    List<DataContextSymbol> contextSymbols = new List<DataContextSymbol>();
                    HashSet<string> seenGoodNames = new HashSet<string>();
                    // Built-in symbol names are collected here, so a provider symbol with the same
                    // name is skipped.
                    foreach(DataContextSymbol badSymbol in  OfsContextManager.ContextSymbols)
                    {
                        seenGoodNames.Add(badSymbol.Name);
                    }
                    HashSet<string> seenNames = new HashSet<string>();
                    foreach(LentInProvider prov in _foundProviders)
                    {
                        foreach(DataContextSymbol providerSymbol in prov.ContextSymbols)
                        {
                            // A provider symbol is kept only if no built-in or earlier provider
                            // symbol has its name.
                            if (seenNames.Contains(providerSymbol.Name) == false && seenGoodNames.Contains(providerSymbol.Name) == false)
                            {
                                contextSymbols.Add(providerSymbol);
                                seenNames.Add(providerSymbol.Name);
                            }
                        }
                    }
                    _contextSymbols = contextSymbols;
                }
                return _contextSymbols;
            }
        }

        /// <summary>
        /// Runs once, before any static member is used, so _foundProviders and _foundDataSets are
        /// set before the properties read them.
        /// </summary>
        static LentInProviderHelper()
        {
            PoplateProviders();
        }

        private static void PoplateProviders()
        {
            _foundProviders = new List<LentInProvider>();
            _foundDataSets = new Dictionary<string, ProviderDataSet>();
            // Sets up the assembly load path before the DLL scan below.
            EnvironmentHelper.SetupAssemblyLoadPath();
            // Scans the current directory for files matching "*Provider*.dll" and collects the
            // types that derive from LentInProvider.
            var providerTypes = ReflectionHelper.FindComponents(".", "*Provider*.dll").DiscoverAll(typeof(LentInProvider));
            foreach (Type pt in providerTypes)
            {
                // Each provider is created once and kept for the process lifetime.
                LentInProvider prov = Activator.CreateInstance(pt) as LentInProvider;
                if (prov != null)
                {
                    _foundProviders.Add(prov);
                    foreach (LentInDataSet di in prov.Queries)
                    {
                        // Keys that the built-in OfsOutputDataProvider.Queries already use are
                        // skipped, so a provider cannot replace a built-in data set.
                        if (OfsOutputDataProvider.Queries.ContainsKey(di.DataSetKey.ToLower()) == false)
                        {
                            // When two providers share a key, the first one found keeps it; the
                            // later data set is dropped without notice.
                            if (_foundDataSets.ContainsKey(di.DataSetKey.ToLower()) == false)
                            {
                                _foundDataSets.Add(di.DataSetKey.ToLower(), new ProviderDataSet(prov, di.GetType()));
                            }
                        }
                    }
                }
            }
        }

        public static LentInDataSet GetSet(string key)
        {
            // The key is lower-cased the same way as at registration. A missing key returns null,
            // and a null key throws on ToLower.
            if(_foundDataSets.ContainsKey(key.ToLower()))
            {
                return _foundDataSets[key.ToLower()].DataSet as LentInDataSet;
            }
            return null;
        }
    }
}
