using System;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;

namespace LormeNix.Administration.BusinessEntities.OperationsCostsManagement
{
	/// <summary>
	/// ITaxRateGroupType
	/// </summary>
	public interface ITaxRateGroupType : ITaxRateRelationship
	{
		/// <summary>
		/// Group is marked as being tiered
		/// </summary>
		bool IsRequiresFromToRange { get; }
		/// <summary>
		/// Tax is being applied in tiers
		/// </summary>
		bool IsTieredTax { get; }
		/// <summary>
		/// Uses taxable subtotal
		/// </summary>
		bool IsTaxOnTax { get; }
		/// <summary>
		/// From Taxable Amount
		/// </summary>
		decimal? FromTaxableAmount { get; }
		/// <summary>
		/// To Taxable Amount
		/// </summary>
		decimal? ToTaxableAmount { get; }
		/// <summary>
		/// Additional Tax Amount
		/// </summary>
		decimal? AdditionalTaxAmount { get; }
		/// <summary>
		/// Owning Tax Rate Group ID
		/// </summary>
		Guid TaxRateGroupId { get; }
		/// <summary>
		/// Tax Rate Type
		/// </summary>
		ITaxRateType TaxRateType { get; }
	}
}
