namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to Inventory User Defined I Shape Material
	/// </summary>
	public interface IInventoryUserDefinedIShapeMaterial : IInventoryUserDefinedMaterial
	{
		/// <summary>
		/// Height of I shape including top and bottom flange
		/// </summary>
		float FlangeDepth { get; set; }
		/// <summary>
		/// Width of I shape including left and right flange
		/// </summary>
		float WebThickness { get; set; }
		/// <summary>
		/// Product Weight Unit
		/// </summary>
		UserDefinedMaterialWeightUnit UserDefinedMaterialWeightUnit { get; set; }
	}
}
