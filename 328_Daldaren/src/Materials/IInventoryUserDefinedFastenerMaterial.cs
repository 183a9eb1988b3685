namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to Inventory User Defined Fastener Material
	/// </summary>
	public interface IInventoryUserDefinedFastenerMaterial : IInventoryUserDefinedMaterial
	{
		/// <summary>
		/// Diameter of the fastener
		/// </summary>
		float Diameter { get; set; }
		/// <summary>
		/// Length of the fastener
		/// </summary>
		float Length { get; set; }
		/// <summary>
		/// Product Weight Unit
		/// </summary>
		UserDefinedMaterialWeightUnit UserDefinedMaterialWeightUnit { get; set; }
	}
}
