namespace LormeNix.EntityTypes
{
	/// <summary>
	/// An enumeration indicating what the support type of a wall.
	/// </summary>
	/// <exclude/>
	public enum WallSupportType
	{
		/// <summary>
		/// Not a supporting wall.
		/// </summary>
		[NameTag("WST_NotAWall")]
		NotAWall		= 0x00000000,
		/// <summary>
		/// A supporting wall.
		/// </summary>
		[NameTag("WST_LoadBearing")]
		LoadBearing		= 0x00000001,
		/// <summary>
		/// A non-loadbearing wall.
		/// </summary>
		[NameTag("WST_NonLoadBearing")]
		NonLoadBearing	= 0x00000002,
	}
}
