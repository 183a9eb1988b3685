/*
 * Three callbacks for interactive selection: one input value, one file, or several files. Each
 * receives configuration data, the starting value or values and the current read-only data
 * selection, and returns what was selected.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
  public interface IInteractiveCommand
  {
    string SelectInputValue(string configurationData, string initialInputValue, ReadOnlyCollection<DataContextPart> currentDataSelection);
  }

  public interface IInteractiveIncludeFile
  {
    string SelectFile(string configurationData, string initialRunTimeValue, ReadOnlyCollection<DataContextPart> currentDataSelection);
  }

  public interface IInteractiveIncludeMultipleFiles
  {
    List<string> SelectMultipleFiles(string configurationData, List<string> initialRunTimeValues, ReadOnlyCollection<DataContextPart> currentDataSelection);
  }
}
