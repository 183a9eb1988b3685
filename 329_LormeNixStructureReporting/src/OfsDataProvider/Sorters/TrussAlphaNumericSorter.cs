/*
 * Sorts truss data parts alphanumerically; the internal class only passes the base class a fixed
 * identifier, a localized name and the Truss context type.
 */
using System;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Foundation.Utilities.Comparers;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Sorters
{
  internal class TrussAlphaNumericSorter : BaseAlphaNumericSorter
  {
    public TrussAlphaNumericSorter() :
      base(new Guid("37AFA971-93E3-47A7-9429-6D41CA6A0C0E"), ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_TrussAlphaNumeric_Name), LormeNix.Reporting.ReportEngine.DataContext.DataContextType.Truss)
    {
    }
  }
}
