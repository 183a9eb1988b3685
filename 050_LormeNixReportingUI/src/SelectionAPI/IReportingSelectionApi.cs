using System;
using System.Collections.Generic;
using System.Windows;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.UI.SelectionAPI
{
    /// <summary>
    /// Defines a readonly API interface for the programmatic identification and/or processing of a package or report
    /// </summary>
    public interface IReportingSelectionApi
    {
        //Select

        /// <summary>
        /// Sets up the UI host with a template selection list - (usually a labels
        /// selection list) for interactive report selection.
        /// </summary>
        /// <param name="selectedReportId">The resulting id of the selected report if user committed selection.</param>
        /// <param name="name">Name of the report selected */</param>
        /// <returns>Returns true if user commits to selection or false if there is an error or the user cancels
        ///          the selection.        
        ///          The name of the report selected is also returned so it can be placed in captions.</returns>
        bool SelectReport(out Guid selectedReportId, out string name);

        /// <summary>
        /// Sets up the UI host with a output package selection list - for interactive
        /// output package selection.
        /// </summary>
        /// <param name="selectedSchemeId">The resulting id of the selected output package if user committed selection.</param>
        /// <param name="name">Name of the output package selected </param>
        /// <returns>Returns true if user commits to selection or false if there is an error or the user cancels
        ///          the selection.        
        ///          The name of the output package selected is also returned so it can be placed in captions.</returns>
        bool SelectScheme(out Guid selectedSchemeId, out string name);

        /// <summary>
        /// Sets up the UI host with a selection list that contains both reports and output
        /// packages - usually combined selection of labels and sets or just sets.
        /// </summary> 
        /// <param name="selectedId">The resulting id of the selected report or output package if user committed selection.</param>
        /// <param name="name">The resulting name of the selected report or output package</param>
        /// <returns>Returns true if user commits to selection or false if there is an error or the user cancels
        ///          the selection.
        ///          The name of the report or output package selected is also returned so it can be placed in captions.</returns>
        bool SelectReportOrScheme(out Guid selectedId, out string name);

        /// <summary>
        /// Displays the user interface with a specific preset selection item. 
        /// The user interface (UI) will be configured to ensure widgets remain consistent 
        /// with the initial state of the selection being displayed.
        /// </summary>
        /// <param name="selectionData">SelectionRuntimeData structure containing the primary and opitional secondary data sources, 
        ///                             identifies what is actually being shown in the selection UI (e.g. report, scheme),
        ///                             and provides all the parameters identifying the selection specifics.</param>
        void DisplaySelection(SelectionRuntimeData selectionData);

        /// <summary>
        /// Processes the given selection. 
        /// In this method the hosting sequence will be triggered. If the provided selection is a scheme,
        /// and the scheme is non-headless enabled, the debug output will be output to the clipboard.
        /// </summary>
        /// <param name="window">A window to host any modal display activity. The user intefaces which are
        /// responsible for collecting user parameters will in many instances need to be shown modal (where
        /// other interfaces handover to externally under the control of calling modules).
        /// </param>
        /// <param name="selectionId">The system id of the selection to be processed</param>
        /// <param name="message">In the event of non-success return from this method, this
        /// optional message can be presented to teh user. May be an empty string if no
        /// message to present to the user is available.</param>
        /// <returns>Success if true, fail or cancelled if false.</returns>
        bool Process(Window window, Guid selectionId, out string message);

        /// <summary>
        /// Processes the given selection. Optional contexts can be supplied to cause the build to run applied to a selection source, 
        /// rather than the default (which is held in the report). The required context types must be present, 
        /// otherwise the build will fail. If the provided selection is a scheme, and the scheme is non-headless enabled, 
        /// the debug output will be output to the clipboard.
        /// </summary>
        /// <param name="window">A window to host any modal display activity. The user intefaces which are
        /// responsible for collecting user parameters will in many instances need to be shown modal (where
        /// other interfaces handover to externally under the control of calling modules).
        /// </param>
        /// <param name="selectionId">The system id of the selection to be processed</param>
        /// <param name="primaryContext">the DataContextPart defining the current target file</param>
        /// <param name="secondaryContext">a collection of alternative DataContextParts (no target file)</param>
        /// <param name="message">In the event of non-success return from this method, this
        /// optional message can be presented to teh user. May be an empty string if no
        /// message to present to the user is available.</param>
        /// <returns>Success if true, fail or cancelled if false.</returns>
        bool Process(Window window, Guid selectionId, DataContextPart primaryContext, IEnumerable<DataContextPart> secondaryContext, out string message);

        /// <summary>
        /// Processes the given selection. 
        /// In this method the hosting sequence will be triggered. If the provided selection is a scheme,
        /// and the scheme is non-headless enabled, the debug output will be output to the clipboard.
        /// </summary>
        /// <param name="hostWindow">IHostWindow Interface type</param>
        /// <param name="selectionId">System identifier of the selection</param>
        /// <param name="message">In the event of non-success return from this method, this
        /// optional message can be presented to teh user. May be an empty string if no
        /// message to present to the user is available.</param>
        /// <returns></returns>
        bool Process(IHostWindow hostWindow, Guid selectionId, out string message);

        /// <summary>
        /// Processes the given set of arguments. 
        /// In this method the hosting sequence will be triggered.
        /// </summary>
        /// <param name="window">A window to host any modal display activity. The user intefaces which are
        /// responsible for collecting user parameters will in many instances need to be shown modal (where
        /// other interfaces handover to externally under the control of calling modules).
        /// </param>
        /// <param name="selectionId">The system id of the selection to be processed</param>
        /// <param name="message">In the event of non-success return from this method, this
        /// optional message can be presented to teh user. May be an empty string if no
        /// message to present to the user is available.</param>
        /// <returns>Success if true, fail or cancelled if false.</returns>
        bool Preview(Window window, Guid selectionId, out string message);

        /// <summary>
        /// Processes the given set of arguments. Optional contexts can be supplied to cause the build to run applied to a selection source, 
        /// rather than the default (which is held in the report). The required context types must be present, 
        /// otherwise the build will fail.
        /// </summary>
        /// <param name="window">A window to host any modal display activity. The user intefaces which are
        /// responsible for collecting user parameters will in many instances need to be shown modal (where
        /// other interfaces handover to externally under the control of calling modules).
        /// </param>
        /// <param name="selectionId">The system id of the selection to be processed</param>
        /// <param name="primaryContext">the DataContextPart defining the current target file</param>
        /// <param name="secondaryContext">a collection of alternative DataContextParts (no target file)</param>
        /// <param name="message">In the event of non-success return from this method, this
        /// optional message can be presented to teh user. May be an empty string if no
        /// message to present to the user is available.</param>
        /// <returns>Success if true, fail or cancelled if false.</returns>
        bool Preview(Window window, Guid selectionId, DataContextPart primaryContext, IEnumerable<DataContextPart> secondaryContext, out string message);

        /// <summary>
        /// Processes the given set of arguments. 
        /// In this method the hosting sequence will be triggered.
        /// </summary>
        /// <param name="hostWindow">IHostWindow Interface type</param>
        /// <param name="selectionId">System identifier of the selection</param>
        /// <param name="message">In the event of non-success return from this method, this
        /// optional message can be presented to teh user. May be an empty string if no
        /// message to present to the user is available.</param>
        /// <returns></returns>
        bool Preview(IHostWindow hostWindow, Guid selectionId, out string message);
    }
}
