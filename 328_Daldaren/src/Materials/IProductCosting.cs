namespace Daldaren.Materials
{
	/// <summary>
	/// Public read-only cost calculated; combines all cost/price attribute accessible through Component Data
	/// </summary>
	public interface IProductCosting
	{
		/// <summary>
		/// Calculated total cost 
		/// </summary>
		float Cost {get;}
		/// <summary>
		/// Calculated total price 
		/// </summary>
		float Price {get;}
		/// <summary>
		/// Returns the unit cost value of a cost-type proforma
		/// </summary>
		float UnitCost{get;}
		/// <summary>
		/// Returns the unit price value of a cost-type proforma
		/// </summary>
		float UnitPrice{get;}
		/// <summary>
		/// Indicates the existing of methods on the costing object
		/// </summary>
		CostMethod CostMethod{get;}

	}
}
