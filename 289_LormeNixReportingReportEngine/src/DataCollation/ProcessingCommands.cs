namespace LormeNix.Reporting.ReportEngine.DataCollation
{
  /// <summary>
  /// Defines the state of repeat blocks whilst the repeats const has been repeated, used to manage page number writing
  /// </summary>
  public enum PageNumberingAction
  {
    /// <summary>
    /// The values are explicit, so stored numbers keep their meaning if members move. Repeat at
    /// zero is the default.
    /// </summary>
    Repeat = 0,           // Default Behaviour: Page numbers accumulate throughout repeat executions
    NextRepeat = 1,       // Start numbering this repeat from 1
    EndRepeat = 2,        // Cease manual numbering and resume default behaviour
    /// <summary>
    /// Unlike Repeat, this restarts at 1 on every node run. Three runs of two pages number 1,2 /
    /// 1,2 / 1,2 rather than 1 to 6.
    /// </summary>
    GroupRepeat = 3,      // Reset to 1 for each node run, effectively grouping each repeat const separately
    ContinueGroup = 4,    // Page numbering accumulates through the group repeats
    NextGroupRepeat = 5,  // Start a new numbering group, effectively grouping several repeats together
    EndGroupRepeat = 6    // Finish group repeats
  }

  /// <summary>
  /// Defines how a Processing Command will behave when executing within the Collation Flow
  /// </summary>
  public enum ProcessingCommandRunningMode
  {
    /// <summary>
    /// Cannot determine the mode.  Occurs by design for commands running in the design-time context when no design-time
    /// override has not been defined. The designer will be able to resolve the run-time context prior to execution, but
    /// it is to be expected an exception will be thrown when requesting the value on non-designer platforms.
    /// </summary>
    Unknown = 0,
    /// <summary>
    /// Processing will occur in the final run-time/processing context only
    /// </summary>
    ProcessOnly = 1,
    /// <summary>
    /// Processing requires creation of a temporary context to allow for e.g. dynamic parameter selection in the design
    /// context, but the same command will then be executed again in the final processing context
    /// </summary>
    PreviewAndProcess = 2,
    // Read by the Management report data provider (part 044), appended.
    StaticPerRun = 3,
    Serial = 4
  }

  /// <summary>
  /// Internal Jet indicator that refines the states a command can be executed in.
  /// </summary>
  public enum ProcessingCommandExecutionMode
  {
    /// <summary>
    /// Undefined is zero, so an unset execution mode reads as Undefined rather than Previewing or
    /// Processing.
    /// </summary>
    Undefined = 0,
    Previewing,   // Occurs by design during design-time
    Processing,    // Occurs by design during run-time
    // Read by the Management report data provider (part 044), appended.
    Preview
  }
}
