using System;


namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to Shear Wall Wood Materials
	/// </summary>
	public interface IShearWallWood : IMaterial
	{
		/// <summary>
		/// Specifies the ID of the Manufacturer
		/// </summary>
		Guid ManufacturerID { get; }
		/// <summary>
		/// Gets the series of the shear wall
		/// </summary>
		Series Series { get; set; }
		/// <summary>
		/// Gets the sheathing type of the shear wall
		/// </summary>
		SheetMaterialType SheathingType { get; set; }
		/// <summary>
		/// Gets a value indicating if the shear wall is structural sheathing
		/// </summary>
		bool IsStructuralSheathing { get; set; }
		/// <summary>
		/// Gets the sheathing thickness of the shear wall
		/// </summary>
		float SheathingThickness { get; set; }
		/// <summary>
		/// Gets the nail size type of the shear wall
		/// </summary>
		NailSizeType NailSize { get; set; }
		/// <summary>
		/// Gets the edge spacing for each fastener (the edge of the panel)
		/// </summary>
		float EdgeSpacing { get; set; }
		/// <summary>
		/// Gets the field spacing for each fastener (field spacing including interior edges)
		/// </summary>
		float FieldSpacing { get; set; }
		/// <summary>
		/// Gets the stud spacing for each fastener (field spacing for interior studs: 12" = single, 6" = double) 
		/// </summary>
		float StudSpacing { get; set; }
		/// <summary>
		/// Gets a value indicating whether the shear wall is blocked
		/// </summary>
		bool IsBlocked { get; set; }
	}
}
