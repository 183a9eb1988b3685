namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to Inventory User Defined Rectangle/Joist Material
	/// </summary>
	public interface IInventoryUserDefinedRectangleMaterial : IInventoryUserDefinedMaterial
	{
		/// <summary>
		/// Condition of rectangle material
		/// </summary>
		UserDefinedMaterialTreatment Condition { get; set; }
		/// <summary>
		/// Indicate it is treated or not
		/// </summary>
		bool Treated { get; set; }
		/// <summary>
		/// Product Weight Unit
		/// </summary>
		UserDefinedMaterialWeightUnit UserDefinedMaterialWeightUnit { get; set; }
	}
}
