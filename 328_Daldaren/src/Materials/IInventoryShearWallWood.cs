using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to Inventory Shear Wall Wood Materials
	/// </summary>
	public interface IInventoryShearWallWood : IInventoryMaterial
	{
		/// <summary>
		/// Specifies the ID of the Manufacturer
		/// </summary>
		Guid ManufacturerID { get; }
		/// <summary>
		/// Gets the series name of the Inventory Shear Wall Wood
		/// </summary>
		string Series { get; set; }
		/// <summary>
		/// Gets the sheathing type of the Inventory Shear Wall Wood
		/// </summary>
		SheetMaterialType SheathingType { get; set; }
		/// <summary>
		/// Gets a value indicating if the Inventory Shear Wall Wood is structural sheathing
		/// </summary>
		bool IsStructuralSheathing { get; set; }
		/// <summary>
		/// Gets the sheathing thickness of the Inventory Shear Wall Wood
		/// </summary>
		float SheathingThickness { get; set; }
		/// <summary>
		/// Gets the nail size type of the Inventory Shear Wall Wood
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
		/// <summary>
		/// Gets the unit shear capacity of the wall panel
		/// </summary>
		float UnitShearCapacity { get; set; }
		/// <summary>
		/// Gets the minimum fastener penetration of the shear wall
		/// </summary>
		float MinFastenerPenetration { get; set; }
		/// <summary>
		/// Gets the unblocked adjustment factor of the shear wall
		/// </summary>
		float UnblockedAdjustmentFactor { get; set; }
		/// <summary>
		/// Gets the shear modulus of the shear wall
		/// </summary>
		float ShearModulus { get; set; }
	}
}
