using System;
using System.Windows;
using System.Collections.ObjectModel;

using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Packaging;
using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.DataProvider {
    /// <summary>
    /// The base requirements of a Context Manager. This interface may be partially or fully implemented if it immediately inherits from the IUdxProvider interface,
    /// which provides a default implementation of the base functionality.
    /// </summary>
    public interface IContextManager
    {
        /// <summary>
        /// Displays a UI tool for the user enabling them to select the primary context to present to the user.
        /// </summary>
        /// <param name="ownerWindow">The window launching the context manager.</param>
        /// <param name="currentPrimaryContext">The current context selection.</param>
        /// <param name="primaryType">The current primary selection type.</param>
        DataContextPart SelectPrimaryContext (Window ownerWindow, DataContextPart currentPrimaryContext, DataContextType primaryType);

        /// <summary>
        /// Displays a UI tool for the user enabling them to select all the context, primary and secondary context, to present to the user.
        /// </summary>
        /// <param name="ownerWindow">The window launching the context manager.</param>
        /// <param name="currentPrimaryContext">The current context selection.</param>
        /// <param name="primaryType">The current primary selection type.</param>
        /// <param name="currentSecondaryContext">The current secondary context data.</param>
        /// <param name="secondaryType">The current secondary context type.</param>
        ReadOnlyCollection<DataContextPart> SelectSecondaryContext (Window ownerWindow, DataContextPart currentPrimaryContext, 
            ReadOnlyCollection<DataContextPart> currentSecondaryContext, DataContextType primaryType, DataContextType secondaryType );

        /// <summary>
        /// Sets the current context.
        /// </summary>
        /// <param name="dataContexts">A collection of all the context to make current</param>
        void SetCurrentContext (ReadOnlyCollection<DataContextPart> dataContexts);

        /// <summary>
        /// Gets the current context, as previously made current through this interface or loaded from a saved parameters file.
        /// </summary>
        ReadOnlyCollection<DataContextPart> GetCurrentContext ();

        /// <summary>
        /// Returns the list of supported context types.
        /// </summary>
        ReadOnlyCollection<DataContextType> GetSupportedContextTypes();

        /// <summary>
        /// Returns a list of |DataTraversalPath|s for physically associated items.
        /// </summary>
        ReadOnlyCollection<DataTraversalPath> GetDataTraversalPaths();

        /// <summary>
        /// Performs a lookup of all the item associated by structural containment.
        /// </summary>
        /// <param name="items">The items that are associated to one another.</param>
        /// <param name="association">The type of association desired.</param>
        /// <param name="dataContext">Identifies the type of each given item.</param>
        ReadOnlyCollection<DataAssociation> GetAssociatedItems (
            ReadOnlyCollection<DataContextPart> items, TypeAssociation association, DataContextDefinition dataContext);

        /// <summary>
        /// Returns all the filters defined for a given DataContextType.
        /// </summary>
        /// <param name="type">The DataContextType requested.</param>
        ReadOnlyCollection<DataFilter> QueryFilters (DataContextType type);

        /// <summary>
        /// Returns a collection of all the DataFilter's with matching Guids.
        /// </summary>
        /// <param name="ids">The collection of parameterIds to convert to their respective DataFilter objects.</param>
        ReadOnlyCollection<DataFilter> GetFilters (ReadOnlyCollection<Guid> ids);
        
        /// <summary>
        /// For a given DataContextType, return all the Sorts map to that DataContextType.
        /// </summary>
        /// <param name="type">DataContextType.</param>
        ReadOnlyCollection<DataSort> QuerySorts (DataContextType type);

        /// <summary>
        /// Returns a collection of all the DataSort's with matching Guids.
        /// </summary>
        /// <param name="ids">The collection of parameterIds to convert to their respective DataSort objects.</param>
        ReadOnlyCollection<DataSort> GetSorts (ReadOnlyCollection<Guid> ids);

        /// <summary>
        /// Returns all the commands for which positive ids are provided in the QueryInformation.
        /// </summary>
        ReadOnlyCollection<ProcessingCommand> GetProcessingCommands();

        /// <summary>
        /// Returns a particular command based on its SettingGroupId.
        /// </summary>
        /// <param name="commandId">The SettingGroupId of the QueryDefinition description defining the command.</param>
        ProcessingCommand GetProcessingCommand(Guid commandId);

        /// <summary>
        /// Takes the set of type the client cares about and returns all the context symbols for those types.  This implementation is to address the
        /// context symbol activation so as to only execute on what is being used by the running calculation(s).
        /// </summary>
        /// <param name="contextTypes"></param>
        ReadOnlyCollection<DataContextSymbol> QueryContextSymbols(System.Collections.Generic.ICollection<DataContextType> contextTypes);

        /// <summary>
        /// Looks up a single symbol by name, the single-name counterpart of QueryContextSymbols.
        /// </summary>
        DataContextSymbol GetContextSymbol(string symbolName);
    }
}
