using System;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
  /// <summary>
  /// isPrimary matters because primary and secondary parts can be formatted differently in the
  /// context DataSet.
  /// </summary>
  public interface ISupportContextDataSetFormatting
  {
    /// <summary>
    /// Returns the expected DataSet string representing the current value of a DataContextPart.
    /// </summary>
    /// <param name="contextPart">A DataContextPart with assigned partId, type, and values.</param>
    /// <param name="isPrimary">True if contextPart is a primary contextPart, false if secondary.</param>
    string FormatPartIdForContextDataSet(DataContextPart contextPart, Boolean isPrimary);
    
  }
}
