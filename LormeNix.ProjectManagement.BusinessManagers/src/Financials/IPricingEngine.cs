using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.Financials.Shared;

namespace LormeNix.ProjectManagement.BusinessManagers.Financials
{
	/// <summary>
	/// The pricing of one order transaction, as the projects screens (part 182) call it: which
	/// fields a user may edit, the transaction's totals summed from its structures, and whether a
	/// transaction is the one the engine prices.
	/// </summary>
	public interface IPricingEngine
	{
		bool CanEditField(PricingFields field, IPriceableTransaction transaction = null);

		void SumPricingToOT(OrderTransaction orderTransaction);

		void CalculateOTFields(OrderTransaction orderTransaction);

		bool IsInvokedBy(OrderTransaction orderTransaction);
	}
}
