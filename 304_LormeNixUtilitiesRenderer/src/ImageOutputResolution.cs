namespace LormeNix.Utilities.Renderer {
	
	/// <summary>
	/// Each step doubles the edge length given in the summaries.
	/// </summary>
	public enum ImageOutputResolution
	{
		/// <summary>
		/// 64 х 64
		/// </summary>
		Low,
		/// <summary>
		/// 128 х 128
		/// </summary>
		Standard,
		/// <summary>
		/// 256 х 256
		/// </summary>
		High,
	}
}
