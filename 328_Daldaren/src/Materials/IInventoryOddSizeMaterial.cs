namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to Inventory Odd-size Materials
	/// </summary>
	public interface IInventoryOddSizeMaterial : IInventoryMaterial, IMaterialDensity
	{
		/// <summary>
		/// Indicates the wood species value 
		/// </summary>
		string Species { get; set; }
		/// <summary>
		/// The grade of the material
		/// </summary>
		string Grade { get; set; }
		/// <summary>
		/// Indicates "Wet" or "Dry"; If not dimension lumber equals string.Emtpy
		/// </summary>
		string Condition {get; set;}
		/// <summary>
		/// Specifies the type of treatment for material
		/// </summary>
		string Treatment { get; set; }
		/// <summary>
		/// Represents the numerical width value  
		/// </summary>
		float NominalWidth { get; set; }
		/// <summary>
		/// Represents the numerical depth value
		/// </summary>
		float NominalDepth { get; set; }
		/// <summary>
		/// The material weight density (human readable)
		/// </summary>
		float Density { get; set; }
	}
}
