namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to Inventory User Defined C Shape Material
	/// </summary>
	public interface IInventoryUserDefinedCShapeMaterial : IInventoryUserDefinedMaterial
	{
		/// <summary>
		/// Height of C shape
		/// </summary>
		float FlangeDepth { get; set; }
		/// <summary>
		/// Width of C Shape
		/// </summary>
		float WebThickness { get; set; }
		/// <summary>
		/// Product Weight Unit
		/// </summary>
		UserDefinedMaterialWeightUnit UserDefinedMaterialWeightUnit { get; set; }
	}
}
