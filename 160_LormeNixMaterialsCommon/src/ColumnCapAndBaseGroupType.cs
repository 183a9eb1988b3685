namespace LormeNix.Materials.Common
{
	/// <summary>Enumeration of column cap and base group type.
	/// Elements are hardcoded in schema so just define enum values to match.</summary>

	public enum ColumnCapAndBaseGroupType
	{
		/// <summary>
		/// Positional values starting at None 0; add new members only at the end.
		/// </summary>
		None,
		PostBase,
		PostCap,
        ColumnBase,
        CompositePostBase,
        PostAnchor,
        ColumnCap,
        LallyColumnCap,
        WestPostAnchor
    }
}
