namespace Daldaren.Materials
{
	/// <summary>
	/// Public interface to a Material Product that can be used as a stock length element for a given material (category).
	/// </summary>
	public interface IStockLengthMaterialProduct : IMaterialProduct
	{
		/// <summary>
		/// Defines if the interface material has a stock length defined
		/// </summary>
		bool IsStockLengthDefined {get;}
		/// <summary>
		/// The value of the stock length for the respective material (and category)
		/// </summary>
		float StockLength {get;}
	}
}
