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

		/// <summary>Sets the whole delivery cost of a structure or of the transaction (a total the user entered).</summary>
		void SetTotalDeliveryCost(LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration.IPriceableEntity entity, decimal totalDeliveryCost);

		/// <summary>Whether the calculator works out delivery costs by the method (the delivery tab offers only those).</summary>
		bool IsValidDeliveryCostMethod(LormeNix.Administration.BusinessEntities.SystemConfiguration.DeliveryCostMethod deliveryCostMethod);

		/// <summary>Whether the calculator spreads delivery costs at the level (the delivery tab offers only those).</summary>
		bool IsValidDistributionLevel(LormeNix.Administration.BusinessEntities.SystemConfiguration.DistributionLevel distributionLevel);
	}
}
