namespace Daldaren.Materials
{
	/// <summary>
	/// Interface to Token Dimension Lumber - set of public properties extending Dimension Lumber
	/// </summary>
	public interface ITokenDimensionLumber : ITokenMaterial, IMaterialDensity
	{
		/// <summary>
		/// The overall, nominal width, of the product 
		/// </summary>
		 float NominalWidth { get; set; }
		/// <summary>
		/// The overall nominal depth, of the product 
		/// </summary>
		float NominalDepth { get; set; }
		/// <summary>
		/// The long name of the specices; e.g., SP - Southern Pine, etc 
		/// </summary>
		string SpeciesLong { get; set; }
		/// <summary>
		/// The short name of the species; e.g., SP - Southern Pine, etc 
		/// </summary>
		string SpeciesShort { get; set; }
		/// <summary>
		/// Description of grade level
		/// </summary>
		string Grade { get; set; }
		/// <summary>
		/// Kiln Dry or Green listing
		/// </summary>
		string Condition {get; set;}
		/// <summary>
		/// N - NonTreated, S - Treated, B - Both 
		/// </summary>
		string Treatment { get; set; }
		/// <summary>
		/// Unit value of a measured bending stress
		/// </summary>
		float Bending { get; set; }
		/// <summary>
		/// Unit value of a measured tension stress
		/// </summary>
		float Tension { get; set; }
		/// <summary>
		/// The material weight density (human readable)
		/// </summary>
		float Density { get; set; }
		/// <summary>
		/// Compression Capacity F'c
		/// </summary>
		float ParallelCompression { get; set; }
		/// <summary>
		/// Perpendicular Compression Capacity F'cp
		/// </summary>
		float PerpendicularCompression { get; set; }
		/// <summary>
		/// Unit value of a measured shear stress
		/// </summary>
		float Shear { get; set; }
		/// <summary>
		/// E50 and G05 carry no unit or range here. They sit on the token record that feeds
		/// IInventoryPureDimensionLumber, which declares the same pair. Note that compression is
		/// named ParallelCompression and PerpendicularCompression here but Fc and Fcp there, so a
		/// mapping between the two must pair them explicitly.
		/// </summary>
		float E50 { get; set; }
		float G05 { get; set; }
		/// <summary>
		/// 1 - Wet, 2 - Dry; no index for lumber type; applied to truss connector charts ?
		/// </summary>
		int WoodGroup { get; set; }
		/// <summary>
		/// 1 - Wet, 6 - Dry; specific index for hanger charts
		/// </summary>
		int HangerWoodGroup { get; set; }
	}
}
