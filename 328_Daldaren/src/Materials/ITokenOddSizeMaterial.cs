namespace Daldaren.Materials
{
	/// <summary>
	/// Interface to Token Odd-size Material
	/// </summary>
	public interface ITokenOddSizeMaterial : ITokenMaterial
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
		/// Represents the numerical width value  
		/// </summary>
		float NominalWidth{get; set;}
		/// <summary>
		/// Represents the numerical depth value
		/// </summary>
		float NominalDepth{get; set;}
	}
}
