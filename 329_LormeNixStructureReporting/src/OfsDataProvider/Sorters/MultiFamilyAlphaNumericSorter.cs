/*
 * Sorts multi-family unit data parts alphanumerically; the constructor supplies a fixed
 * identifier, a localized name and the MultiFamilyUnit context type, and nothing else is added.
 */
using System;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Foundation.Utilities.Comparers;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Sorters
{
  public class MultiFamilyAlphaNumericSorter : BaseAlphaNumericSorter
  {
    public MultiFamilyAlphaNumericSorter() :
      base(new Guid("31C3A13A-F0CE-41B5-AACC-13ADD8399736"), ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_MultiFamilyAlphaNumeric_Name), LormeNix.Reporting.ReportEngine.DataContext.DataContextType.MultiFamilyUnit)
    {
    }
  }
}
