namespace LormeNix.Materials.Common
{
	/// <summary>Enumeration of concrete and masonry group type.
	/// Elements are hardcoded in schema so just define enum values to match.</summary>

	public enum ConcreteAndMasonryGroupType
	{
		/// <summary>
		/// Positional values starting at None 0. JackPost is 1; append new groups after ThreadRod.
		/// </summary>
		None,

        JackPost,
        AnchorBolts,
        MasonryMetals,
        AdhesiveAndUndercutAnchoringSystems,
        DuctileUndercutAnchors,
        FoundationAnchor,
        ConcreteFormTies,
        GirderHanger,
        LaminatedBeamSeats,
        RetroPlate,
        Wedge,
        ThreadRod
    }
}
