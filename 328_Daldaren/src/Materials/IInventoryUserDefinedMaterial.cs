namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to Inventory User Defined Material
	/// </summary>
	public interface IInventoryUserDefinedMaterial : IInventoryMaterial, IMaterialWeight
	{
		/// <summary>
		/// Indicate the shape of the material
		/// </summary>
		/// <remarks>
		///  If shape is not actually Polygon(not rectangle, trapezoid), we should use another inventory interface
		///  especially in the validation part</remarks>
		UserDefinedMaterialShape Shape { get; set; }
		/// <summary>
		/// Indicate product name
		/// We need this for xml to get real product name
		/// </summary>
		string ProductName { get; }
		/// <summary>
		/// Represents the numerical width value  
		/// </summary>
		float NominalWidth { get; set; }
		/// <summary>
		/// Represents the numerical depth value
		/// </summary>
		float NominalDepth { get; set; }
		/// <summary>
		/// Specifies the type of grade
		/// </summary>
		string Grade { get; set; }
		/// <summary>
		/// The material coverage (ft on center spacing)
		/// </summary>
		float? Coverage { get; set; }
		/// <summary>
		/// Represents the numerical length value
		/// </summary>
		float? UDMLength { get; set; }
		/// <summary>
		/// Represents the numerical thickness value measured
		/// </summary>
		float? UDMThickness { get; set; }
		/// <summary>
		/// The material measured width
		/// </summary>
		float ActualWidth {get; set; }
		/// <summary>
		/// The materail measured depth (also used as specified thickness)
		/// </summary>
		float ActualDepth {get; set;	}
	}
}
