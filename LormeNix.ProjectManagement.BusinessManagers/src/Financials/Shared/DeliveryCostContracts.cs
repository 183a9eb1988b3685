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

	/// <summary>
	/// Makes the delivery cost calculator of an order transaction.
	/// </summary>
	public interface IDeliveryCostCalculatorFactory
	{
		IDeliveryCostCalculator Create(OrderTransaction orderTransaction);
	}

	/// <summary>
	/// Makes the delivery settings of a structure of an order transaction.
	/// </summary>
	public interface IDeliveryCostCalculationFactory
	{
		IDeliveryCostCalculation Create(Structure structure, OrderTransaction orderTransaction);
	}
}
