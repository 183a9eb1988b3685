/*
 * A row carrying two settable board-footage figures: actual and stock.
 */
namespace LormeNix.Structure.Reporting.Panel.Utils
{
	public interface IReportOnBoardFootage
	{
		float ActualBoardFootage { get; set; }
		float StockBoardFootage { get; set; }
	}
}
