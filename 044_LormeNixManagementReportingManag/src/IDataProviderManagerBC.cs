/*
 * The contract for the reporting data provider: item lookups for sorting and filtering, report
 * data sets, a component's product type and a structure's production ids. DataProviderManagerBC
 * implements it.
 */
using System.Collections.Generic;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Management.Reporting.Entities;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    public interface IDataProviderManagerBC
    {
        IList<ItemInfo> GetItemDataForSortAndFilter(IEnumerable<DataContextPart> contextParts);
        object GetReportingDataSet(ReportingDataSetsEnum dataSet, IEnumerable<DataContextPart> contextParts);
        string GetComponentProductTypeByItemId(DataContextPart contextPart);
        List<System.Tuple<long, int, string>> GetStructureProductionById(IEnumerable<DataContextPart> contextParts);
    }
}
