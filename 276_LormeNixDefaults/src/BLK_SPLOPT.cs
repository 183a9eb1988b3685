namespace LormeNix.Defaults
{
	/// <summary>
	/// Block Splice Options (used alone and in combination)
	/// </summary>
	[System.Serializable(), System.Flags]
	public enum BLK_SPLOPT: int
	{
		/// <summary>
		/// None of the block splice options are set
		/// </summary>
		NONE_SPLOPT = 0x0000,

		/// <summary>
		/// Block splice used 2nd/3rd Chords
		/// </summary>
		GB4B_SPLOPT = 0x0001,

		/// <summary>
		/// Block splice uses the 2nd chord
		/// </summary>
		G2ND_SPLOPT = 0x0002,

		/// <summary>
		/// Block splice uses the 3rd chord
		/// </summary>
		G3RD_SPLOPT = 0x0004,

		/// <summary>
		/// Block splice uses the standard (first) chord
		/// </summary>
		NOGA_SPLOPT = 0x0008,

		/// <summary>
		/// Block splice favors the 2nd chord for center pks
		/// </summary>
		E2ND_SPLOPT = 0x0010,

		/// <summary>
		/// Block splice favors the 3rd chord for center pks
		/// </summary>
		E3RD_SPLOPT = 0x0020,

		/// <summary>
		/// Block splice favors the first chord for center pks
		/// </summary>
		NOEX_SPLOPT = 0x0040,

		/// <summary>
		/// Block splice favors the 2nd chord for bottom chord splices
		/// </summary>
		B2ND_SPLOPT = 0x0080,

		/// <summary>
		/// Block splice favors the 3rd chord for bottom chord splices
		/// </summary>
		B3RD_SPLOPT = 0x0100,

		/// <summary>
		/// Block splice favors the first chord for bottom chord splices
		/// </summary>
		NOBL_SPLOPT = 0x0200,

		/// <summary>
		/// Block splces are inserted at exactly 1 5/8 distance
		/// </summary>
		SAFT_SPLOPT = 0x0800,

		/// <summary>
		/// Block splice uses a user defined splice
		/// </summary>
		USRDEF_SPLOPT = 0x0400,
	};
}
