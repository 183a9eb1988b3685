namespace LormeNix.Analogs
{
	/// <summary>
	/// How a panel of the analog is loaded. The codes are those the truss files store (part 291's
	/// mirror): 0 is no loading type, which the loading (part 278) reads as PLT_NULL; the codes from
	/// 10 on are cast from a load's panel bits. A new panel is partially loaded.
	/// </summary>
	public enum PanelLoadingType
	{
		PLT_NULL = 0,
		PARTIAL = 72,
		// Read by the engineering defaults (part 086): the steel panel kinds, after the values above.
		Regular,
		Regular_pl_ArmaPlate3d,
		Regular_pl_FrameCAD,
		Regular_pl_ProSteel,
		Regular_pl_EPIC,
		Regular_pl_Dietrich,
		Regular_pl_Posi,
		Regular_pl_Sawdav,
		Regular_pl_Strucsoft,
		Regular_pl_TFSteel,
		Regular_pl_CrossLok,
		Chord,
		Chord_pl_GIRD_v1,
		Chord_pl_GIRD_v2,
		Chord_pl_FrameCAD,
		Chord_pl_ProSteel,
		Chord_pl_EPIC,
		Chord_pl_Dietrich,
		Chord_pl_Posi,
		Chord_pl_Sawdav,
		Valley,
		Valley_pl_ProSteel,
		Unit,
		Unit_pl_ProSteel,
		BasicOpen,
		FramingLayout,
	}
}
