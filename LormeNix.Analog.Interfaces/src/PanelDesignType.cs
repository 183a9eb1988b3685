namespace LormeNix.Analogs
{
	/// <summary>
	/// How a panel of the analog is designed; a new panel is undesigned.
	/// </summary>
	public enum PanelDesignType
	{
		UNDESIGNED,
		// Part 168's names: where it means a value above, the same value; else a new one after them.
		CS_WEB = 1,
		VENEER = 2,
		// Read by the engineering defaults (part 086): the steel panel kinds, after the values above.
		Regular_pd_Studio,
		Regular_pd_FrameCAD,
		Regular_pd_ProSteel,
		Regular_pd_EPIC,
		Regular_pd_Dietrich,
		Regular_pd_Sawdav,
		Chord_Studio,
		Chord_FrameCAD,
		Chord_ProSteel,
		Chord_EPIC,
		Chord_Dietrich,
		Chord_Sawdav,
		Chord_LRFD2001_AllowProp,
		Chord_LRFD2001_AmpProp,
		Chord_ProSteel_AmpProp,
		Valley_ProSteel_GuidePost,
		Valley_EPIC_GuidePost,
		Valley_LRFD2001_AmpProp,
		Unit_ProSteel,
		Unit_EPIC,
		Unit_ProSteel_AmpProp,
		Unit_EPIC_AmpProp,
		BasicOpen,
		FramingLayout,
	}
}
