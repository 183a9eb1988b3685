/*
 * Sorts bundle data parts alphanumerically. The constructor passes the base class a fixed
 * identifier, a localized display name and the Bundle context type, and the class adds no
 * behaviour of its own.
 */
using System;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Foundation.Utilities.Comparers;

namespace LormeNix.Structure.Reporting.OfsDataProvider.Sorters
{
    public class BundleAlphaNumericSorter : BaseAlphaNumericSorter
    {
        public BundleAlphaNumericSorter()
            : base(new Guid("0C974061-9053-4E7B-BBB7-328288357AAD"), ReportingStrings.ReportStrings.Text(ReportingStrings.ReportStrings.ID.ReportIntegration_Sorters_BundleAlphaNumeric_Name), LormeNix.Reporting.ReportEngine.DataContext.DataContextType.Bundle)
        {
        }
    }
}
