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

		/// <summary>Sets the delivery cost of a pricing (an invoice group's, from the projects screens, part 182).</summary>
		void SetDeliveryCost(LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.Pricing pricing, decimal deliveryCost);
	}
}
