namespace Daldaren.Materials
{
	/// <summary>
	/// Summary description for EntityMaterialType.
	/// </summary>
	public enum EntityMaterialType
	{
		/// <summary>
		/// Tells a specific material apart from a generic one.
		/// </summary>
		Material,
		Generic,
		// The property groups of a member's material that the roof fascia shows (part 065).
		GenericStructuralProperties,
		AdvancedMaterialProperties,
		// The capping plate shapes of a beam (part 307).
		Triangular,
		Rectangular,
		// A member of sawn lumber sized by its own depth, width and weight (part 088's ledgers).
		Lumber
	}
}
