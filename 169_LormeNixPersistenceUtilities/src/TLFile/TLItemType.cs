namespace LormeNix.Persistence.Utilities.TLFile
{
	/// <summary>
	/// An enum that provides the type of Item contained in a TL file.
	/// </summary>
	public enum TLItemType
	{
		/// <summary>
		/// Item Type is unknown or not assigned.
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// a TL file that contains a TrussItem.
		/// </summary>
		Truss = 1,

		/// <summary>
		/// A TL file that contains a Package Item.
		/// </summary>
		Package = 2
	}
}
