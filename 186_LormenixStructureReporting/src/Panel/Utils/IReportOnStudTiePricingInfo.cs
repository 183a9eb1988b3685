/*
 * Extends the stud tie row contract with a single float piece cost price.
 */
using LormeNix.Structure.Reporting.OfsDataProvider;


namespace LormeNix.Structure.Reporting.Panel.Utils
{
	public interface IReportOnStudTiePricingInfo : IReportOnStudTieInfo, IDataRow
	{
		float StudTiePieceCostPrice { set; get; }
	}
}
