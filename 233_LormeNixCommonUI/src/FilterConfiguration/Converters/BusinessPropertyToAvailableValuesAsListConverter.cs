/*
 * Builds the list of display strings offered for a business property. The lookup table from
 * BusinessPropertyLookupValuesProvider is read, trimmed for one property, and reduced to the
 * non-blank text of its Value column. Input that is not BusinessPropertyMetadata, or a provider
 * result that is not a DataTable, gives null.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Infrastructure.ManagerBC;
using System;
using System.Data;
using System.Globalization;
using System.Linq;

namespace LormeNix.Common.UI.FilterConfiguration.Converters
{
    public class BusinessPropertyToAvailableValuesAsListConverter : OneWayToTargetValueConverter
    {
        public override Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            BusinessPropertyMetadata bpm = value as BusinessPropertyMetadata;

            if (bpm != null)
            {
                if (BusinessPropertyLookupValuesProvider.Instance.GetBusinessPropertyValues(bpm) is DataTable dt)
                {
                    if (bpm.Id == Metadata.OrderTransactionBusinessPropertySalesPersonName)
                    {
                        // Will need to remove all employees that don't have the sales skill

                        QueryManagerBC managerBC = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, BusinessEntities.FilterConfiguration.Query>();
                        // Fetched once; each lookup row is then kept only if its Id appears in
                        // this table's EmployeesId column, a linear scan per row.
                        DataTable employeesWithSalesSkill = managerBC.GetEmployeesBySkillType(SystemSelectionListItemIds.SkillsSales);
                        foreach (DataRow dr in dt.Rows)
                        {
                            if (!employeesWithSalesSkill.AsEnumerable().Any(r => r.Field<Guid>("EmployeesId") == dr.Field<Guid>("Id")))
                            {
                                // Rows are marked deleted here rather than filtered; the RowState
                                // check in the query below leaves them out of the result.
                                dr.Delete();
                            }
                        }
                    }

                    // A table without a Value column yields an empty list, not null; DBNull and
                    // whitespace values are dropped, and duplicates are kept.
                    return dt.AsEnumerable()
                        .Where(r => r.Table.Columns.Contains("Value"))
                        .Where(r => r.RowState != DataRowState.Deleted)
                        .Select(r => r["Value"].ToString())
                        .Where(s => !string.IsNullOrWhiteSpace(s)).ToList();
                }
            }

            return null;
        }
    }
}
