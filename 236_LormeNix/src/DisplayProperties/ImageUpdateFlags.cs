using System;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Describes how an image should be updated.
	/// </summary>
	[Flags]
	public enum ImageUpdateFlags
	{
		/// <summary>
		/// No update behavior.
		/// </summary>
		None = 0,
		/// <summary>
		/// Indicates the image should be redrawn.
		/// </summary>
		Redraw = 1 << 1,
		/// <summary>
		/// Indicates the image should be fitted to its bounds.
		/// </summary>
		BestFit = 1 << 2
	}
}
