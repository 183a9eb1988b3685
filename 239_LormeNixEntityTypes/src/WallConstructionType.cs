namespace LormeNix.EntityTypes
{
	/// <summary>
	/// An enumeration indicating what the construction type of a wall.
	/// </summary>
	/// <exclude/>
	public enum WallConstructionType
	{
		/// <summary>
		/// Not a valid wall construction type.
		/// </summary>
		[NameTag("WCT_NotAWall")]
		NotAWall	= 0x00000000,
		/// <summary>
		/// A wood wall.
		/// </summary>
		[NameTag("WCT_Wood")]
		WoodWall	= 0x00000001,
		/// <summary>
		/// A solid wall.
		/// </summary>
		[NameTag("WCT_Solid")]
		SolidWall	= 0x00000002
	}
}
