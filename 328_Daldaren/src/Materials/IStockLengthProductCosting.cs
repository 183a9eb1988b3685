namespace Daldaren.Materials
{
	/// <summary>
	/// Public interface to a Material Product Costing that is based of the length of a specified product (i.e., EWP or Lumber)
	/// </summary>
	public interface IStockLengthProductCosting : IProductCosting
	{
		/// <summary>
		/// The length of the material product (not necessarily the optimized length of the material manufacturered) - product length isn't always the same as optimized length
		/// </summary>
		float Length {get;}
	}
}
