namespace LormeNix.Materials.Common
{
	/// <summary> Enumeration of things that can come in a roll shape. </summary>
	/// <remarks> This will need to be moved if middle paper materials are
	/// required to participate in pricing. </remarks>
	public enum RollProductType
	{
		/// <summary>
		/// Tape is 1.
		/// </summary>
		None = 0,
        /// <summary>
		/// Scale paper layers on turbo web layouts.
		/// </summary>
		Tape,
    }
}
