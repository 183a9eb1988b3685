using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Administration.BusinessEntities.OperationsCostsManagement
{
	/// <summary>
	/// ITaxRateGroupAssignment interface
	/// </summary>
	public interface ITaxRateGroupAssignment : ITaxRateRelationship
	{
		/// <summary>
		/// Tax Rate Group to be assigned
		/// </summary>
		ITaxRateGroup AssignedTaxRateGroup { get; }
	}
}
