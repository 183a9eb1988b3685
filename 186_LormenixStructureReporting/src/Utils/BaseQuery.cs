/*
 * Puts a licence gate in front of report queries. Run checks IsLicensed before handing the table
 * and parts to the subclass's DoQuery, and BasePanelQuery ties that check to the panel accessories
 * licence option.
 */
using System.Security;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.OfsDataProvider;

using Daldaren.Security;
using DataSets = LormeNix.Structure.Reporting.DataSets;

namespace LormeNix.Structure.Reporting.Utils
{
    public abstract class BaseQuery : OfsQuery
    {
        protected override void Run(IReportingTable table, IEnumerable<DataContextPart> allParts)
        {
            if (!IsLicensed)
            {
                // The message names the concrete query type, and DoQuery is not reached when this
                // throws.
                throw new SecurityException(string.Format("Query component is not licensed for use.\n\n * {0}", GetType()));
            }

            DoQuery(table, allParts);
        }

        protected abstract void DoQuery(IReportingTable table, IEnumerable<DataContextPart> allParts);
    }   

    public abstract class BasePanelQuery : BaseQuery
    {
        public override bool IsLicensed
        {
            get
            {
                return SecurityChecker.IsOptionSelected(new LicenseCategory[] { LicenseCategory.PanelAccessories });
            }
        }
    }   
}
