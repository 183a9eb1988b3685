/*
 * Adds pricing values to the receptacle row contract: a pricing method string, a price each, and a
 * price per cost method.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;


namespace LormeNix.Structure.Reporting.Panel.Utils
{
    public interface IReportOnReceptaclePricingInfo : IReportOnReceptacleInfo, IDataRow
    {
        string PricingMethod { set; get; }
        float PriceEach { set; get; }
        float PricePerCostMethod { set; get; }
    }
}
