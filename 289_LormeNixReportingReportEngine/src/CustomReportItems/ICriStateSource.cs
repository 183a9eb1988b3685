using System;

namespace LormeNix.Reporting.ReportEngine.CustomReportItems
{
  /// <summary>
  /// Defines the scope that a given CRI state item can have in a call to TryQueryState or SaveState
  /// </summary>
  /// <remarks>
  /// Currently uses a Flags enum. This may change in the future but will allow for combining different parameters.
  /// </remarks>
  [Flags]
  public enum CriStateScope
  {
    /// <summary>
    /// No scope. If the client web services are updated to use a ICriStateSource, this should not be used.
    /// </summary>
    None = 0,
    /// <summary>
    /// <para>
    /// The state is tied to a specific instance of a CRI on the report.
    /// </para>
    /// <code>
    /// {
    ///     ReportDefinitionId = 1
    ///     ReportItemName = "cri 1"
    /// }
    /// </code>
    /// </summary>
    ReportItem = 1,
    /// <summary>
    /// The state is tied to a specific report item, but shared by an output unit, regardless of output language.
    /// <code>
    /// {
    ///     ReportDefinitionId = 1
    ///     OutputUnitsId = "output_unit"
    ///     ReportItemName = "cri 1"
    /// }
    /// </code>
    /// </summary>
    OutputUnits = 2,
    /// <summary>
    /// The state is tied to a specific report item and output unit, but shared by an output language.
    /// <code>
    /// {
    ///     ReportDefinitionId = 1
    ///     OutputUnitsId = "output_unit"
    ///     OutputLanguageId = "default"
    ///     ReportItemName = "cri 1"
    /// }
    /// </code>
    /// </summary>
    OutputLanguage = 3,
    CriReport,
    // State kept for the current run of the report only (the interactive frame image, part 123).
    ExecutionSessionOnly = 8,
}

  /// <summary>
  /// Interface for Reports to communicate to their Client Web Services for the state of
  /// CRIs instantiated on the Report.  Applications must implement this interface with
  /// whatever behaviours that it needs in order to save and recall state appropriate to
  /// itself.
  /// </summary>
  public interface ICriStateSource
  {
    /// <summary>
    /// <para>
    /// Attempts to retrieve the CRI state for the given key, with the given scope.
    /// For a given key, the scope and scoping data combine to create an ascending number of states
    /// </para>
    /// <para>
    /// When trying to retrieve a state using Scope.ReportItem all of the following are checked if available :
    /// </para>
    /// <code>
    /// {
    /// 	ReportDefinitionId = 1
    /// 	ReportItemName = "cri1"
    /// 	RequestedKey = "foo"
    /// }
    /// {
    /// 	ReportDefinitionId = 1
    /// 	OutputUnitsId = "metric"
    /// 	ReportItemName = "cri1"
    /// 	RequestedKey = "foo"
    /// }
    /// {
    ///   ReportDefinitionId = 1
    ///   OutputUnitsId = "metric"
    ///   OutputLanguageId = "fr"
    ///   ReportItemName = "cri1"
    ///   RequestedKey = "foo"
    /// }
    /// </code>
    /// </summary>
    /// <param name="key">The state key to return.</param>
    /// <param name="scope">Scope to limit the state to.</param>
    /// <param name="state">The recalled state.  If no such state exists, returns: null</param>
    /// <returns>Result of the operation.</returns>
    bool TryQueryState(string key, CriStateScope scope, out string state);

    /// <summary>
    /// Saves the given key for the state as: state.  Subsequent calls with the same key will overwrite the value set
    /// by this function.
    /// </summary>
    /// <param name="key">The state key to set.</param>
    /// <param name="scope">The scope to set the state to.</param>
    /// <param name="state">The value to give the state.</param>
    void SaveState(string key, CriStateScope scope, string state);

    /// <summary>
    /// Sets the scoping data that TryQueryState and SaveState key on: report definition, output
    /// units, output language and report item name. Because CriStateScope is a Flags enum,
    /// OutputLanguage (3) equals ReportItem | OutputUnits (1 | 2). A check such as
    /// HasFlag(OutputUnits) is therefore also true for OutputLanguage, and HasFlag(ReportItem) is
    /// true for both OutputUnits combined with ReportItem and OutputLanguage. Tests that must
    /// single out one scope should compare with == rather than HasFlag. None is zero, and
    /// HasFlag(None) is true for every value, so it cannot be used to detect an unscoped call.
    /// </summary>
    void UpdateReportItemState(Guid reportDefinitionId, Guid outputUnits, Guid outputLanguage, string reportItemName);
  }
}
