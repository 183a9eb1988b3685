using System;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace Daldaren.Materials
{
	/// <summary>
	/// Public interface to Sheet Materials
	/// </summary>
	public interface ISheetMaterial : IMaterial, IMaterialWeight
	{
		/// <summary>
		/// Allowable design thickness of the sheet or ply - as a design consideration
		/// </summary>
		float Thickness { get;}
		/// <summary>
		/// What is the plate height that this sheet/sheating material was designed around (applicable to wall sheathing)
		/// </summary>
		float Length { get;}
		/// <summary>
		/// Kind of the sheet material
		/// </summary>
		SheetMaterialType Type { get;}
		/// <summary>
		/// Value is set for a roof rated member 
		/// </summary>
		float RoofSpanRating { get;}
		/// <summary>
		/// Value is set for a floor rated member
		/// </summary>
		float FloorSpanRating { get;}
		/// <summary>
		/// Sometimes used to specify a grade level
		/// </summary>
		string GradeDesignation { get;}
		/// <summary>
		/// Symbolic number for a respective group number
		/// </summary>
		int GroupNumber { get;}
		/// <summary>
		/// Sometimes used to specify a grade level
		/// </summary>
		string PanelGrade { get;}
		/// <summary>
		/// Sometimes used to specify a grade level
		/// </summary>
		string ProductGrade { get;set;}
		/// <summary>
		/// The type of bond used to hold the sheet together
		/// </summary>
		SheetMaterialBondClassification BondClassification { get;}
		/// <summary>
		/// Level of the allowable stress for the sheet  
		/// </summary>
		SheetMaterialGradeStressLevel GradeStressLevel { get;}
		/// <summary>
		/// Indicator for showing if the sheet is manufacturered with sanded material
		/// </summary>
		SheetMaterialSandingStatus SandingStatus { get;}
		/// <summary>
		/// The edge or treatment of the material along the edge (relative to shear, or for webbing)
		/// </summary>
		SheetMaterialEdgeType EdgeType { get;}
		/// <summary>
		/// A property used as an override of the thickness
		/// </summary>
		float ModeledThickness { get;
			// ModeledThickness is one of the few settable members on this otherwise read-only
			// design-time interface, next to ProductGrade. Writing it changes the thickness used
			// in modelling without touching Thickness.
			set;}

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
		int PartiallySupportedPostLoadLimit{ get;
			// PartiallySupportedPostLoadLimit is an int, unlike the float ratings above, and is
			// settable on the design-time material as well as on the inventory and token forms.
			set;}
	}
}
