using LormeNix.MaterialManagement.BusinessInterfaces;

namespace Daldaren.Materials
{
	/// <summary>
	/// Interface to Token Sheet Material
	/// </summary>
	public interface ITokenSheetMaterial : ITokenMaterial, IMaterialWeight
	{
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
		SheetMaterialType SheetMaterialType { get; set; }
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
		/// Is the weight of the material to be applied to the total consumables total weight
		/// </summary>
		float ProductWeight { get; set; }
		/// <summary>
		/// The type of bond used to hold the sheet together
		/// </summary>
		SheetMaterialBondClassification BondClassification { get; set; }
		/// <summary>
		/// Level of the allowable stress for the sheet  
		/// </summary>
		SheetMaterialGradeStressLevel GradeStressLevel {get; set; }
		/// <summary>
		/// Indicator for showing if the sheet is manufacturered with sanded material
		/// </summary>
		SheetMaterialSandingStatus SandingStatus { get; set; }
		/// <summary>
		/// The edge or treatment of the material along the edge (relative to shear, or for webbing)
		/// </summary>
		SheetMaterialEdgeType EdgeType { get; set; }
		/// <summary>
		/// Flag for identifying if this sheet is water resistant
		/// </summary>
		bool WaterResistantFlag { get; set; }
		/// <summary>
		/// Flag for identifying if this sheet is "type x" - for fire resistance, usually
		/// </summary>
		bool TypeXFlag { get; set; }
		/// <summary>
		/// Flag for identifying if this sheet has a foil backing
		/// </summary>
		bool FoilBackFlag { get; set; }
		/// <summary>
		/// Flag for identifying if this sheet is sag resistant
		/// </summary>
		bool SagResistantFlag { get; set; }
		/// <summary>
		/// Flag for identifying if this sheet is rated for exterior use
		/// </summary>
		bool ExteriorFlag { get; set; }
		/// <summary>
		/// Flag for identifying if this sheet has a surface that is a stretch wall board
		/// </summary>
		bool StretchWallBoardFlag { get; set; }
		/// <summary>
		/// Flag for identifying if this sheet is abuse resistant
		/// </summary>
		bool AbuseResistantFlag { get; set; }
		/// <summary>
		/// A property used as an override of the thickness
		/// </summary>
		float ModeledThickness { get; set; }
		/// <summary>
		/// Gets and sets the post load limit for contractual cases
		/// </summary>
		int PartiallySupportedPostLoadLimit { get; set; }
	}
}
