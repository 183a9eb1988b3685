/*
 * Sorts parts by entity name so that shorter names come before longer ones. Prepare finds the
 * longest IEntity name among the parts and sets the padding width to its length plus one; Compare
 * then left-pads both names with '0' to that width and compares the strings. With names "9" and
 * "10" the width is 3, giving "009" against "010", so "9" sorts first. Prepare must run before
 * Compare, otherwise the width stays 0 and names compare unpadded.
 */
using System;
using System.Collections.ObjectModel;

using ReportingStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using Daldaren.ServiceInterfaces;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Sorters
{
  public class BaseAlphaNumericSorter : DataSort
  {
    public BaseAlphaNumericSorter(System.Guid id, string name, DataContextType type) : base(id, name, type, false)
    {
      ;
    }

    #region "DataSort Implementation"

    public override void Prepare(ReadOnlyCollection<DataContextPart> itemsToBeSorted, string configurationData)
    {
      // Reset on every Prepare so a width from an earlier set of parts is not reused.
      this.numberOfPlacesToBuffer = 0;
      foreach (DataContextPart part in itemsToBeSorted)
      {
        if (part.ApplicationData is IEntity)
          this.numberOfPlacesToBuffer = Math.Max(GetPartName(part).Length + 1, this.numberOfPlacesToBuffer);
      }
    }

    public override int Compare(DataContextPart part1, DataContextPart part2)
    {
      string value1 = GetPartName(part1).PadLeft(this.numberOfPlacesToBuffer, '0');
      string value2 = GetPartName(part2).PadLeft(this.numberOfPlacesToBuffer, '0');
      return value1.CompareTo(value2);
    }

    #endregion


    private string GetPartName(DataContextPart part)
    {
      string sName = string.Empty;
      // Non-entity parts get an empty name, which pads to all zeros and sorts ahead of any name.
      if (part.ApplicationData is IEntity)
        sName = (part.ApplicationData as IEntity).EntityName;
      return sName;
    }

    // private data
    private BaseAlphaNumericSorter() { }
    /// <summary>
    /// Padding width computed by Prepare and read by Compare.
    /// </summary>
    int numberOfPlacesToBuffer;
  }
}
