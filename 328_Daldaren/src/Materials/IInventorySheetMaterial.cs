using System;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace Daldaren.Materials
{
	/// <summary>
	/// Public access to Inventory Sheet Materials
	/// </summary>
	public interface IInventorySheetMaterial : IInventoryMaterial, IMaterialWeight
	{
		/// <summary>
		/// Measured sheet width 
		/// </summary>
		float ActualWidth { get; set; }
		/// <summary>
		/// Measured sheet depth (sometimes call height)
		/// </summary>
		float ActualDepth { get; set; }
		/// <summary>
		/// Allowable design thickness of the sheet or ply - as a design consideration
		/// </summary>
		float Thickness { get; set; }
		/// <summary>
		/// What is the plate height that this sheet/sheating material was designed around (applicable to wall sheathing)
		/// </summary>
		float Length { get; set; }
		/// <summary>
		/// Kind of the sheet material
		/// </summary>
		SheetMaterialType Type { get; set; }
		/// <summary>
		/// Value is set for a roof rated member 
		/// </summary>
		float RoofSpanRating { get; set; }
		/// <summary>
		/// Value is set for a floor rated member
		/// </summary>
		float FloorSpanRating { get; set; }
		/// <summary>
		/// Sometimes used to specify a grade level
		/// </summary>
		string GradeDesignation { get; set; }
		/// <summary>
		/// Symbolic number for a respective group number
		/// </summary>
		int GroupNumber { get; set; }
		/// <summary>
		/// Sometimes used to specify a grade level
		/// </summary>
		string PanelGrade { get; set; }
		/// <summary>
		/// Sometimes used to specify a grade level
		/// </summary>
		string ProductGrade { get; set; }
		/// <summary>
		/// The type of bond used to hold the sheet together
		/// </summary>
		SheetMaterialBondClassification BondClassification { get; set; }
		/// <summary>
		/// Level of the allowable stress for the sheet  
		/// </summary>
		SheetMaterialGradeStressLevel GradeStressLevel { get; set; }
		/// <summary>
		/// Indicator for showing if the sheet is manufacturered with sanded material
		/// </summary>
		SheetMaterialSandingStatus SandingStatus { get; set; }
		/// <summary>
		/// The edge or treatment of the material along the edge (relative to shear, or for webbing)
		/// </summary>
		SheetMaterialEdgeType EdgeType { get; set; }
		/// <summary>
		/// A property used as an override of the thickness
		/// </summary>
		float ModeledThickness { get; set; }

		/// <summary>
		/// Checks if this material is Valid for the specified designer
		/// </summary>
		/// <param name="manufacturerID">Manufacturer ID of the designer that is creating/editing a design</param>
		/// <returns>True if valid, otherwise false</returns>
		/// <remarks>
		/// Because this interface manages multi-designer materials this property will always be true.
		/// This property is still needed though for the support of Gypsum materials for both Gypsum and
		/// Sheet Materials are valid 
		/// </remarks>
		bool IsValidForDesignBy(Guid manufacturerID);

		/// <summary>
		/// Gets and sets the post load limit for contractual cases
		/// </summary>
		int PartiallySupportedPostLoadLimit { get; set; }
	}
}
