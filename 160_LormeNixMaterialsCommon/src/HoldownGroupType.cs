namespace LormeNix.Materials.Common
{
	/// <summary>Enumeration of holdown group type.
	/// Elements are hardcoded in schema so just define enum values to match.</summary>

	public enum HoldownGroupType
	{
		/// <summary>Undefined group type.</summary>
		None,
		/// <summary>Purlin anchor group type.</summary>
		PurlinAnchor,
		/// <summary>Foundation strap group type.</summary>
		FoundationStrap,
		/// <summary>Cold-Formed steel holdown group type.</summary>
		ColdFormedSteelHoldown,
        /// <summary>Tension ties group type</summary>
        TensionTies,

		/* New Structural 8.04 Additions, which included phaseout of legacy eHardware data. */

		/// <summary>Predeflected holdown group type</summary>
		PredeflectedHoldown,
		/// <summary>Regular holdown group type</summary>
		Holdown,
		/// <summary>Concrete angle group type</summary>
		ConcreteAngle,
		/// <summary>Anchor tie group type</summary>
		AnchorTie,
		/// <summary>Continuity tie group type</summary>
        ContinuityTie,
    }
}
