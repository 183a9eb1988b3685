using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.Financials.Shared
{
	/// <summary>
	/// Works out and spreads the delivery cost of one order transaction.
	/// </summary>
	public interface IDeliveryCostCalculator
	{
		void CalculateDeliveryCost();

		void SetCostToArea();
	}
}
