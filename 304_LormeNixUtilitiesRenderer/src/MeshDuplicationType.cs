namespace LormeNix.Utilities.Renderer {
	/// <summary>
	/// Share reuses the existing geometry, while Copy gives the new mesh its own geometry data.
	/// </summary>
	public enum MeshDuplicationType
	{
		/// <summary>
		/// Just add a new instance to the existing geometry data.
		/// </summary>
		Share       = 0,

		/// <summary>
		/// Create new geometry and copy data from original.
		/// </summary>
		Copy        = 1,
	}
}
