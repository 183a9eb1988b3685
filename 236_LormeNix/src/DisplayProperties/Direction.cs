namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Identifies compass directions, including alternative display forms.
	/// </summary>
	public enum Direction : byte
	{
		/// <summary>
		/// Declared order fixes the byte values: the eight standard directions are 0 to 7 and the
		/// alternatives are 8 to 15. Reordering changes stored values.
		/// </summary>
		[LocDisplayName(PropertyStrings.Compass_North)]
		North,
		[LocDisplayName(PropertyStrings.Compass_South)]
		South,
		[LocDisplayName(PropertyStrings.Compass_East)]
		East,
		[LocDisplayName(PropertyStrings.Compass_West)]
		West,
		[LocDisplayName(PropertyStrings.Compass_Northeast)]
		NorthEast,
		[LocDisplayName(PropertyStrings.Compass_Northwest)]
		NorthWest,
		[LocDisplayName(PropertyStrings.Compass_Southeast)]
		SouthEast,
		[LocDisplayName(PropertyStrings.Compass_Southwest)]
		SouthWest,
		/// <summary>
		/// The alternative entries use separate display strings so both name forms can be offered,
		/// as DirectionDictionaryConsideration selects.
		/// </summary>
		[LocDisplayName(PropertyStrings.Direction_North2)]
		NorthAlternative,
		[LocDisplayName(PropertyStrings.Direction_South2)]
		SouthAlternative,
		[LocDisplayName(PropertyStrings.Direction_East2)]
		EastAlternative,
		[LocDisplayName(PropertyStrings.Direction_West2)]
		WestAlternative,
		[LocDisplayName(PropertyStrings.Direction_Northeast2)]
		NorthEastAlternative,
		[LocDisplayName(PropertyStrings.Direction_Northwest2)]
		NorthWestAlternative,
		[LocDisplayName(PropertyStrings.Direction_Southeast2)]
		SouthEastAlternative,
		[LocDisplayName(PropertyStrings.Direction_Southwest2)]
		SouthWestAlternative,
		// Read by the truss defaults (part 276) under these names.
		Up,
		// The wind directions part 204's New Zealand load combinations go through (each its own).
		Down,
		Right,
		Left,
		Front,
		Back,
		Both,
		Whatever,
	}
}
