namespace LormeNix.Analogs.Analysis
{
  /// <summary>
  /// Controls how much of the model is kept after an analysis; Reporting keeps less to save time.
  /// </summary>
  public enum SaveAnalysisModelMode
  {
    /// <summary>
    /// We want to save all of the information, so a truss can be failure analyzed
    /// </summary>
		All, 

    /// <summary>
    /// When an 'ordinary' analysis is done, we don't keep/save all the stuff that's necessary for failure analysis.
    /// This is in an effort to save clock time
    /// </summary>
    Reporting,
    // Part 168's names: where it means a value above, the same value; else a new one after them.
    Full = All,
  }
}
