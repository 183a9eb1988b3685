/*
 * Orders level data parts in ascending order of the SortedNumber on the BribeLio each part
 * carries; the constructor registers a fixed identifier, a localized name and the Level context
 * type.
 */
using System;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using Daldaren.ServiceInterfaces;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Sorters
{
  public class LevelOrderSorter : DataSort
  {
    public LevelOrderSorter()
      : base(new Guid("B29ED45F-28A3-41E6-8132-2EB23F2B4C2F"), ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_LevelOrder_Name), LormeNix.Reporting.ReportEngine.DataContext.DataContextType.Level, false)
    {
    }
    /// <summary>
    /// Example: a level with SortedNumber 1 sorts before one with 3, because 1.CompareTo(3) is
    /// negative; equal numbers tie.
    /// </summary>
    public override int Compare(DataContextPart part1, DataContextPart part2)
    {
      // Both parts must hold an BribeLio, otherwise the cast gives null and this throws.
      return (part1.ApplicationData as BribeLio).SortedNumber.CompareTo((part2.ApplicationData as BribeLio).SortedNumber);
    }
  }
}
