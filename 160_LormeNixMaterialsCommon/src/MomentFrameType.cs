namespace LormeNix.Materials.Common
{
	/// <summary> Enumeration of building moment frame material codes.  </summary>
	/// <remarks>
	///  The database column is TINYINT and c# byte will make no issues with db conversion.
	///  Must watch that our int parse does not stuff a "string" value.
	/// </remarks>
	public enum MomentFrameType : byte
	{
		/// <summary>None Defined</summary>
		None = 0,

		/// <summary>Option for 4" cfs special frame</summary>
		SpecialMomentFrame,
		/// <summary>Option for 4" mf special frame</summary>
		SpecialPictureFrame,
		/// <summary>Option for 2-7/8" cfs frame</summary>
		ColdFormedSteelMomentFrame,
		/// <summary>Option for 2-7/8" mf special picture frame</summary>
		ColdFormedSteelPictureFrame,
		// The frame kind a new inventory moment frame of part 328 starts as.
		Hardy
	}
}
