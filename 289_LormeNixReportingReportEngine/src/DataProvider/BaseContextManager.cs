using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
   /// <summary>
   /// Base for data providers that offer selectable contexts. Derived classes call the Populate
   /// methods to fill the lists and implement the two Select methods. A list that is never
   /// populated stays null, so each getter either returns null or handles it as noted below.
   /// </summary>
   public abstract class BaseContextManager : IContextManager, IIncludeFileEnumerator, IUsesPreferredAdaptor, IUsesOriginalUserDataContext
   {
      #region Members
      // Members for IContextManagerBasic
      private ReadOnlyCollection<DataContextType> _supportedContextTypes = null;
      /// <summary>
      /// Holds the collection passed to SetCurrentContext as given, with no copy; it is null until
      /// that call.
      /// </summary>
      private ReadOnlyCollection<DataContextPart> _currentDataContext = null;

      // Members for IContextManager
      private ReadOnlyCollection<DataTraversalPath> _traversalPaths = null;
      private ReadOnlyCollection<DataSort> _sorts = null;
      private ReadOnlyCollection<DataFilter> _filters = null;
      private ReadOnlyCollection<ProcessingCommand> _processingCommands = null;
      private ReadOnlyCollection<ProcessingCommand> _prerequisiteCommands = null;
      private ReadOnlyCollection<DataContextSymbol> _contextSymbols = null;
      /// <summary>
      /// Maps an alias to a symbol name. GetContextSymbol resolves one alias step before searching,
      /// so an alias that points to another alias is not followed.
      /// </summary>
      private Dictionary<string, string> _contextSymbolAliases = null;
      private ReadOnlyCollection<IncludeFileDefinition> _includeFiles = null;
      private string _preferredAdaptor = null;
      private ReadOnlyCollection<DataContextPart> _originalUserDataContext = null;
      #endregion //Members

      #region IContextManagerBasic implementation
      /// <summary>
      /// Set the contents of the _supportedContextTypes collection.
      /// </summary>
      /// <param name="supportedTypes">A list of supported DataContextTypes</param>
      protected void PopulateSupportedContextTypes(List<DataContextType> supportedTypes)
      {
         // AsReadOnly wraps the caller's list rather than copying it, so later changes to that
         // list show through. The same holds for the other Populate methods except the alias
         // dictionary.
         _supportedContextTypes = supportedTypes.AsReadOnly();
      }

      /// <summary>
      /// Returns a collection of supported DataContextTypes.
      /// </summary>
      /// <returns>A collection of supported DataContextTypes.</returns>
      public virtual ReadOnlyCollection<DataContextType> GetSupportedContextTypes()
      {
         return _supportedContextTypes;
      }

      /// <summary>
      /// Set the current data context.
      /// </summary>
      /// <param name="dataContexts"></param>
      public virtual void SetCurrentContext(ReadOnlyCollection<DataContextPart> dataContexts)
      {
         _currentDataContext = dataContexts;
      }


      /// <summary>
      /// Gets the current data context.
      /// </summary>
      /// <returns>The current data context.</returns>
      public virtual ReadOnlyCollection<DataContextPart> GetCurrentContext()
      {
         return _currentDataContext;
      }
      #endregion //IContextManagerBasic implementation

      #region IContextManager implementation

      /// <summary>
      /// Set the contents of the _traversalPaths collection.
      /// </summary>
      /// <remarks>For information regarding traversal paths, see DataContext.DataTraversalPath</remarks>
      /// <param name="traversalPaths">An enumerable collection containing DataTraversalPaths.</param>
      protected void PopulateDataTraversalPaths(List<DataTraversalPath> traversalPaths)
      {
         _traversalPaths = traversalPaths.AsReadOnly();
      }

      /// <summary>
      /// Set the contents of the _sorts collection.
      /// </summary>
      /// <param name="sorts">A list of supported DataSorts</param>
      protected void PopulateSorts(List<DataSort> sorts)
      {
         _sorts = sorts.AsReadOnly();
      }

      /// <summary>
      /// Set the contents of the _filters collection.
      /// </summary>
      /// <param name="filters">A list of supported DataFilters</param>
      protected void PopulateFilters(List<DataFilter> filters)
      {
         _filters = filters.AsReadOnly();
      }

      /// <summary>
      /// Set the contents of the _processingCommands collection.
      /// </summary>
      /// <param name="processingCommands">A list of supported ProcessingCommands</param>
      protected void PopulateProcessingCommands(List<ProcessingCommand> processingCommands)
      {
         _processingCommands = processingCommands.AsReadOnly();
      }

      /// <summary>
      /// Prerequisite commands are not returned by GetProcessingCommands, but GetProcessingCommand
      /// searches them first.
      /// </summary>
      protected void PopulatePrerequisiteCommands(List<ProcessingCommand> prerequisiteCommands)
      {
         _prerequisiteCommands = prerequisiteCommands.AsReadOnly();
      }

      /// <summary>
      /// Set the contents of the _contextSymbols collection.
      /// </summary>
      /// <param name="contextSymbols">A list of supported ContextSymbols</param>
      protected void PopulateContextSymbols(List<DataContextSymbol> contextSymbols)
      {
         _contextSymbols = contextSymbols.AsReadOnly();
      }

      /// <summary>
      /// Set the contents of the _contextSymbolAliases dictionary
      /// </summary>
      /// <param name="contextSymbolAliases">A dictionary of aliases that resolve to existing ContextSymbols</param>
      protected void PopulateContextSymbolAliases(Dictionary<string, string> contextSymbolAliases)
      {
         // The aliases are copied into a case-insensitive dictionary to match the case-insensitive
         // name comparison in GetContextSymbol. Keys that differ only by case make this
         // constructor throw ArgumentException.
         _contextSymbolAliases = new Dictionary<string, string>(contextSymbolAliases, StringComparer.OrdinalIgnoreCase);
      }

      /// <summary>
      /// Set the contents of the _includeFiles collection
      /// </summary>
      /// <param name="includeFiles">A list of supported IncludeFiles</param>
      protected void PopulateIncludeFiles(List<IncludeFileDefinition> includeFiles)
      {
         _includeFiles = includeFiles.AsReadOnly();
      }

      /// <summary>
      /// Returns a collection of supported traversal paths.
      /// </summary>
      /// <returns>A collection of supported traversal paths, or null if no paths are supported.</returns>
      public virtual ReadOnlyCollection<DataTraversalPath> GetDataTraversalPaths()
      {
         return _traversalPaths;
      }

      /// <summary>
      /// Retrieves the data objects associated with the supplied items.
      /// </summary>
      /// <param name="items">The items to find associations for.</param>
      /// <returns>All items associated with the supplied items.</returns>
      /// <remarks>
      /// Only implement to support associations other than those that can be processed using XmlAssociation.
      /// </remarks>
      public virtual ReadOnlyCollection<DataAssociation> GetAssociatedItems(ReadOnlyCollection<DataContextPart> items, TypeAssociation association, DataContextDefinition dataContext)
      {
         // Returns null by default, not an empty collection, so callers must check for null.
         return null;
      }

      /// <summary>
      /// Get the list of filters supported for the indicated context type.
      /// </summary>
      /// <param name="type">The type of data context from which the items will be filtered.</param>
      /// <returns>All filters supported for the indicated context.</returns>
      public virtual ReadOnlyCollection<DataFilter> QueryFilters(DataContextType type)
      {
         // Returns an empty collection, never null, when no filters are populated or none match
         // the type.
         List<DataFilter> results = new List<DataFilter>();
         if (_filters != null)
         {
            foreach (DataFilter filter in _filters)
            {
               if (filter.SupportedContextType == type)
               {
                  results.Add(filter);
               }
            }
         }
         return results.AsReadOnly();
      }

      /// <summary>
      /// Get the list of filters matching the supplied Ids.
      /// </summary>
      /// <param name="ids">The Ids of the filters to be returned.</param>
      /// <returns></returns>
      public virtual ReadOnlyCollection<DataFilter> GetFilters(ReadOnlyCollection<Guid> ids)
      {
         // The result follows the order of ids, not the order of the populated filters. Ids with
         // no match are skipped, and a repeated id yields the filter once for each occurrence.
         // Example: ids [B, X, A, B] gives [B, A, B]. A null ids throws only once filters have
         // been populated.
         List<DataFilter> results = new List<DataFilter>();
         if (_filters != null)
         {
            // Each id takes only the first filter with that Id, because of the break.
            for (int index = 0; index < ids.Count; index++)
            {   // Use a for loop instead of foreach to maintain proper ordering when the ids collection contains more than 1 entry.
               foreach (DataFilter filter in _filters)
               {
                  if (filter.Id == ids[index])
                  {
                     results.Add(filter);
                     break;
                  }
               }
            }
         }
         return results.AsReadOnly();
      }

      /// <summary>
      /// Get the list of sorts supported for the indicated context type.
      /// </summary>
      /// <param name="type">The type of data context from which the items will be sorted.</param>
      /// <returns>All sorts supported for the indicated context.</returns>
      public virtual ReadOnlyCollection<DataSort> QuerySorts(DataContextType type)
      {
         // Returns an empty collection, never null, when no sorts are populated or none match the
         // type.
         List<DataSort> results = new List<DataSort>();
         if (_sorts != null)
         {
            foreach (DataSort sort in _sorts)
            {
               if (sort.SupportedContextType == type)
               {
                  results.Add(sort);
               }
            }
         }
         return results.AsReadOnly();
      }

      /// <summary>
      /// Get the list of sorts matching the supplied Ids.
      /// </summary>
      /// <param name="ids">The Ids of the sorts to be returned.</param>
      /// <returns></returns>
      public virtual ReadOnlyCollection<DataSort> GetSorts(ReadOnlyCollection<Guid> ids)
      {
         // Same ordering rules as GetFilters: output follows ids, unknown ids are dropped,
         // repeated ids are repeated.
         List<DataSort> results = new List<DataSort>();
         if (_sorts != null)
         {
            for (int index = 0; index < ids.Count; index++)
            {   // Use a for loop instead of foreach to maintain proper ordering when the ids collection contains more than 1 entry.
               foreach (DataSort sort in _sorts)
               {
                  if (sort.Id == ids[index])
                  {
                     results.Add(sort);
                     break;
                  }
               }
            }
         }
         return results.AsReadOnly();
      }

      /// <summary>
      /// Get the list of processing commands supported by the context manager.
      /// </summary>
      /// <returns>The list of processing commands.</returns>
      public virtual ReadOnlyCollection<ProcessingCommand> GetProcessingCommands()
      {
         // May return null when PopulateProcessingCommands has not been called.
         return _processingCommands;
      }

      /// <summary>
      /// Gets a command by id from the prerequisite commands or the processing commands.
      /// </summary>
      /// <param name="commandId">The Id of the processing command to return.</param>
      /// <returns>The indicated command, if it exists; otherwise null.</returns>
      public virtual ProcessingCommand GetProcessingCommand(Guid commandId)
      {
         // A prerequisite command takes precedence over a processing command that has the same Id.
         if (_prerequisiteCommands != null)
         {
            foreach (ProcessingCommand command in _prerequisiteCommands)
            {
               if (command.Id.Equals(commandId))
               {
                  return command;
               }
            }
         }
         
         if (_processingCommands != null)
         {
            foreach (ProcessingCommand command in _processingCommands)
            {
               if (command.Id.Equals(commandId))
               {
                  return command;
               }
            }
         }
         return null;
      }

      /// <summary>
      /// Returns a collection of context symbols that are supported by the provided context types
      /// </summary>
      /// <param name="contextTypes">A collection of DataContextTypes</param>
      /// <returns>A collection of context symbols that are supported by the provided context types</returns>
      public virtual ReadOnlyCollection<DataContextSymbol> QueryContextSymbols(ICollection<DataContextType> contextTypes)
      {
         // Each symbol is added at most once, even if it supports several of the queried types,
         // because of the break. The result keeps the order of the populated symbols.
         List<DataContextSymbol> results = new List<DataContextSymbol>();
         if (_contextSymbols != null)
         {
            foreach (DataContextSymbol symbol in _contextSymbols)
            {
               foreach (DataContextType queryType in contextTypes)
               {
                  if (symbol.SupportsContextType(queryType))
                  {
                     results.Add(symbol);
                     break;
                  }
               }
            }
         }
         return results.AsReadOnly();
      }

      /// <summary>
      /// Retrieves the specified ContextSymbol.
      /// </summary>
      /// <param name="symbolName">The unique name of the required symbol</param>
      /// <returns>The requested ContextSymbol, or null if the symbol is not found</returns>
      public virtual DataContextSymbol GetContextSymbol(string symbolName)
      {
         // A null or empty name, or no populated symbols, returns null without looking at the
         // aliases.
         if (!String.IsNullOrEmpty(symbolName) && _contextSymbols != null)
         {
            // The null-conditional with == true treats a missing alias dictionary as "no alias".
            if (_contextSymbolAliases?.ContainsKey(symbolName) == true)
            {
               symbolName = _contextSymbolAliases[symbolName];
            }

            foreach (DataContextSymbol symbol in _contextSymbols)
            {
               if (String.Compare(symbol.Name, symbolName, StringComparison.OrdinalIgnoreCase) == 0)
               {
                  return symbol;
               }
            }
         }
         return null;
      }

      /// <summary>
      /// Retrieves the available IncludeFiles.
      /// </summary>
      /// <returns>A collection of supported IncludeFileDefinitions; an empty collection if none were populated.</returns>
      public virtual ReadOnlyCollection<IncludeFileDefinition> GetIncludeFiles()
      {
         // Replaces null with an empty collection once and caches it, so this getter never returns
         // null. The other getters can.
         if (_includeFiles == null)
         {
            _includeFiles = (new List<IncludeFileDefinition>()).AsReadOnly();
         }
         return _includeFiles;
      }

      #endregion //IContextManager implementation

      #region IUsesPreferredAdaptor Implementation

      /// <summary>
      /// The name of the preferred adaptor for this ContextManager.
      /// </summary>
      public string PreferredAdaptor
      {
         get { return _preferredAdaptor; }
      }

      /// <summary>
      /// Acquires the preferred adaptor label for this ContextManager from the ReportingEngine
      /// </summary>
      /// <param name="preferredAdaptor">The preferred adaptor label for this ContextManager</param>
      public virtual void AcquirePreferredAdaptor(string preferredAdaptor)
      {
         // Only stores the label; the base class never reads it again.
         _preferredAdaptor = preferredAdaptor;
      }

      #endregion

      #region IUsesOriginalUserDataContext Implementation
      /// <summary>
      /// Provides a context manager that uses an original user data context with
      /// the original user data context, whether it was user-provided or suggested by the system.
      /// </summary>
      /// <param name="originalUserDataContext">The original user data context</param>
      /// <remarks>
      /// If SelectPrimaryContext or SelectSecondaryContext was called first
      /// (before the report engine calls this method), the value provided here will be 
      /// that which was selected by the user or report engine. If GetOriginalUserContext
      /// is called within either of those methods, it will provide the 
      /// CURRENT context, which might be user-provided or suggested.
      /// </remarks>
      public virtual void SetOriginalUserContext(ReadOnlyCollection<DataContextPart> originalUserDataContext)
      {
         // Kept separate from the current context. Depending on call order it may hold the user's
         // choice or a suggested context; see the remarks above.
         _originalUserDataContext = originalUserDataContext;
      }
      
      /// <summary>
      /// Returns the original user data context passed by the engine.
      /// </summary>
      /// <returns>
      /// The original user data context (or suggested context, if no 
      /// user-provided context has been specified)
      /// </returns>
      public virtual ReadOnlyCollection<DataContextPart> GetOriginalUserContext()
      {
         return _originalUserDataContext;
      }
      #endregion
      #region Abstract methods
      /// <summary>
      /// Selects the primary context.
      /// </summary>
      /// <param name="ownerWindow">The owner window provided by the ContextManagerMonitor.</param>
      /// <param name="currentPrimaryContext">The current primary context provided by the ContextManagerMonitor.</param>
      /// <param name="primaryType">The Primary Report Type set by the engine caller.</param>
      /// <returns>A DataContextPart containing the data provider's selected primary context.</returns>
      public abstract DataContextPart SelectPrimaryContext(Window ownerWindow,
                                                           DataContextPart currentPrimaryContext,
                                                           DataContextType primaryType);

      /// <summary>
      /// Selects a secondary context for the provided primary context (optional).
      /// </summary>
      /// <param name="ownerWindow">The owner window provided by the ContextManager monitor.</param>
      /// <param name="currentPrimaryContext">The chosen primary data context.</param>
      /// <param name="currentSecondaryContext">The current secondary context provided by the ContextManagerMonitor.</param>
      /// <param name="primaryType">The Primary Report Type set by the engine caller.</param>
      /// <param name="secondaryType">The Secondary Report Type set by the engine caller.</param>
      /// <returns>
      /// A ReadonlyCollection of DataContextParts containing the selected secondary context(s).  
      /// These contexts must have the provided current primary context as their parent context.
      /// </returns>    
      public abstract ReadOnlyCollection<DataContextPart> SelectSecondaryContext(Window ownerWindow,
                                                                                 DataContextPart currentPrimaryContext,
                                                                                 ReadOnlyCollection<DataContextPart> currentSecondaryContext,
                                                                                 DataContextType primaryType,
                                                                                 DataContextType secondaryType);
      #endregion //Abstract methods
   }
}
