using System;
using System.Collections.Generic;

namespace LormeNix.Administration.BusinessEntities.OperationsCostsManagement
{
	/// <summary>
	/// ITaxRateGroup interface
	/// </summary>
	public interface ITaxRateGroup
	{
		/// <summary>
		/// The id of the object
		/// </summary>
		Guid Id { get; }
		/// <summary>
		/// Is the associated entity active
		/// </summary>
		bool IsActive { get; set; }
		/// <summary>
		/// Is this the default
		/// </summary>
		bool IsDefault { get; set; }
		/// <summary>
		/// Tax Rate Value
		/// </summary>
		decimal? RatePercent { get; set; }
		/// <summary>
		/// Collection of ITaxRateGroupAssignments
		/// </summary>
		IEnumerable<ITaxRateGroupAssignment> TaxRateGroupAssignments { get; }
		/// <summary>
		/// Collection of ITaxRateGroupTypes
		/// </summary>
		IEnumerable<ITaxRateGroupType> TaxRateGroupTypes { get; }
		/// <summary>
		/// If tax is not tiered, calculates and returns the tax rate.
		/// </summary>
		/// <returns></returns>
		decimal? GetSimpleTaxRate();
		/// <summary>
		/// Interates through groups, one level deep
		/// </summary>
		/// <returns></returns>
		IEnumerable<ITaxRateGroupType> GetAllTaxRateTypes();
	}
}
