/*
 * Exposes a stock-length cost as a settable float on a member costing row.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;

namespace LormeNix.Structure.Reporting.Panel.Utils
{
    public interface IReportOnWallMemberMaterialCostingInfoRow : IDataRow
    {
        float MaterialInfo_StockLength_Cost { set; get; }
    }
}
