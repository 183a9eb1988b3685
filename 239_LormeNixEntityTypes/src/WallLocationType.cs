namespace LormeNix.EntityTypes
{
	/// <summary>
	/// An enumeration indicating where the wall is located.
	/// </summary>
	/// <exclude/>
	public enum WallLocationType
	{
		/// <summary>
		/// Was not identified as a wall.
		/// </summary>
		[NameTag("WLT_NotAWall")]
		NotAWall	= 0x00000000,
		/// <summary>
		/// Identified as an internal wall.
		/// </summary>
		[NameTag("WLT_Internal")]
		Internal	= 0x00000001,
		/// <summary>
		/// Identified as an external wall.
		/// </summary>
		[NameTag("WCT_External")]
		External	= 0x00000002,
	}
}
