using System;

namespace LormeNix.Defaults
{

	/// <summary>
	/// Truss application type.
	/// </summary>
	[Serializable]
	public enum TrussApplicationType
	{
		/// <summary>This application type has not been specified by the user.</summary>
		Undefined = -1,
		/// <summary> Standard pitched roof truss</summary>
		Roof = 0,
		/// <summary>Pitched roof truss with a level ceiling</summary>
		Attic,
		/// <summary>Applica a standard floor truss</summary>
		Floor,
		/// <summary> To be used for wind bracing a gable end</summary>
		WindBeam,
		/// <summary> This truss is to be used as panels that are delivered separate from the rest of the truss</summary>
		Panel,
		/// <summary>The total </summary>
		NumApps,
		// Read by the North American building codes (part 226) under these names.
		Gable,
		CAD,
		Truss,
		Shedding,
		StairCase,
		// Read by part 108 (connection design of a truss's hangers).
		RoofON,
		InFill,
		Wall,
		// Read by the truss library (part 095) under this name.
		FlatRoof,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		TMiFA = 15,
		TMiWall = 16,
		TMiWebfix = 17,
		// A truss built in the factory (part 139's costing).
		Factory,
		// Read by the truss display properties (part 318) under these names.
		StressedSkin,
		// Part 189's names (the North American truss helper), each a new value after the ones above.
		Girder,
		MonoHippCarryout,
		MonoTruss,
		Normal,
		Rafter,
		TrussWithAgricultureRoomStorageCertification,
		WallRows,
		// Part 324's dado cuts command (offered on gable and hip trusses): a hip truss.
		Hip,
	}
}
