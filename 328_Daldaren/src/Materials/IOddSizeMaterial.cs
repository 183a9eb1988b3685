namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to Odd-size Materials
	/// </summary>
	public interface IOddSizeMaterial : IMaterial, IMaterialDensity
	{
		/// <summary>
		/// Indicates the wood species value 
		/// </summary>
		string Species {get; set;}
		/// <summary>
		/// The grade of the material
		/// </summary>
		string Grade{get; set;}
		/// <summary>
		/// Indicates "Wet" or "Dry"; If not dimension lumber equals string.Emtpy
		/// </summary>
		string Condition {get; set;}
		/// <summary>
		/// Specifies the type of treatment for material
		/// </summary>
		string Treatment{get; set;}
		/// <summary>
		/// Overall product width usually nominal values - specific width - used to track nominal size of product
		/// </summary>
		float NominalWidth{get; set;}
		/// <summary>
		/// Overall product depth (specific width) - used to track nominal size of product
		/// </summary>
		float NominalDepth{get; set;}
		/// <summary>
		/// The material weight density (human readable)
		/// </summary>
		float Density {get; set;}

	}
}
