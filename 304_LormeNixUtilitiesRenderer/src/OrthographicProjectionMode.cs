namespace LormeNix.Utilities.Renderer {

	/// <summary>
	/// Legacy is 0, so an unset value selects the legacy mode; Custom takes the extents from the
	/// caller.
	/// </summary>
	public enum OrthographicProjectionMode
	{
		/// <summary>
		/// Uses the legacy orthographic projection mode introduced in version 1.17 to accommodate runtime visualization.
		/// </summary>
		Legacy = 0,

		/// <summary>
		/// Extent of the orthographic projection cube is calculated in the library.
		/// </summary>
		Automatic = 1,

		/// <summary>
		/// Custom X, Y and Z extents can be specified by the caller via the extents of a cube.
		/// </summary>
		Custom = 2,
	}

}
