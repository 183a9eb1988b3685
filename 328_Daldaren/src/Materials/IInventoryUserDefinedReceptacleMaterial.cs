namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to Inventory User Defined Receptacle Material
	/// </summary>
	public interface IInventoryUserDefinedReceptacleMaterial : IInventoryUserDefinedMaterial
	{
		/// <summary>
		/// Diameter of the material
		/// </summary>
		float Diameter { get; set; }
		/// <summary>
		/// Length of the material
		/// </summary>
		float Length { get; set; }
		/// <summary>
		/// Product Weight Unit
		/// </summary>
		UserDefinedMaterialWeightUnit UserDefinedMaterialWeightUnit { get; set; }
	}
}
