/*
 * Sorts member data parts alphanumerically, passing the base class a fixed identifier, a localized
 * name and the Member context type, and adding nothing else.
 */
using System;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Foundation.Utilities.Comparers;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Sorters
{
  public class MemberNameSorter : BaseAlphaNumericSorter
  {
    public MemberNameSorter() : 
      base(new Guid("05986AB9-9CF1-4AEA-8E92-883FFAC38AD6"), ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_MemberName_Name),LormeNix.Reporting.ReportEngine.DataContext.DataContextType.Member)
    {
    }
  }
}
