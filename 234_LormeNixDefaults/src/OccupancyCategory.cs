namespace LormeNix.Defaults
{
	/// <summary>
	/// Risk Category
	/// </summary>
	public enum OccupancyCategory
	{
		/// <summary>Residential</summary>
		Residential = 0,

		/// <summary>Commercial</summary>
		Commercial = 1,

		/// <summary>Agricultural</summary>
		Agricultural = 2,

		/// <summary>Farm</summary>
		Farm = 2,

		/// <summary>Essential</summary>
		Essential = 3,

		/// <summary>PostDisaster</summary>
		PostDisaster = 3,

		/// <summary>EmergencyShelter</summary>
		EmergencyShelter = 4,

		/// <summary>LowOccupancy</summary>
		LowOccupancy = 5,
		// Read by the North American building codes (part 226) under these names.
		StructureHospital,
		I,
		II,
		III,
		IV,
		Building,
		Bridge,
		Garden,
		OccupiedRoof,
		OccupiedRoofBackFreeWalkway,
		ArcTempBuildingClosedNoStuds,
		RuralAgriculture,
		CategoryI,
		CategoryII,
		CategoryIII,
		// Read by the truss defaults (part 276) under these names.
		General,
	}
}
