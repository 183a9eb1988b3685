/*
 * Orders floor panel data parts by panel name, using IntelligentStringComparer with
 * case-insensitive comparison in the current culture; the constructor registers a fixed
 * identifier, a localized name and the FloorPanel context type.
 */
using System;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Foundation.Utilities.Comparers;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Sorters
{
  public class FloorPanelOrderSorter : DataSort
  {
    public FloorPanelOrderSorter()
      : base(new Guid("F1AD5042-77B4-4723-B322-F3F80506AD9C"), ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_FloorPanel_Panel), LormeNix.Reporting.ReportEngine.DataContext.DataContextType.FloorPanel, false)
    {
    }
    public override int Compare(DataContextPart part1, DataContextPart part2)
    {
      // Both parts must hold an IFloorPanel; otherwise the as cast gives null and reading
      // EntityName throws.
      return IntelligentStringComparer.Compare((part1.ApplicationData as Daldaren.ServiceInterfaces.IFloorPanel).EntityName, (part2.ApplicationData as Daldaren.ServiceInterfaces.IFloorPanel).EntityName, StringComparison.CurrentCultureIgnoreCase);

    }
  }
}
