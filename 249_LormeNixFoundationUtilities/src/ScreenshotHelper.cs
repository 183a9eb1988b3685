using System.Drawing;
using System.Windows;
using System.Windows.Forms;

namespace LormeNix.Foundation.Utilities
{
	/// <summary>
	/// Screen capture helpers.
	/// </summary>
	public static class ScreenshotHelper
	{
		#region Methods
		///<summary>Captures an image of all screens.</summary>
		///<returns>A <see cref="Bitmap"/> containing the captured image.</returns>
		public static Bitmap CaptureScreen()
		{
			// The virtual screen spans all monitors and its origin can be negative when a monitor
			// sits left of or above the primary one.
			Rectangle resolution = System.Windows.Forms.SystemInformation.VirtualScreen;
			var bitmap = new Bitmap(resolution.Width, resolution.Height);
			using(Graphics myGraphic = Graphics.FromImage(bitmap))
			{
				myGraphic.CopyFromScreen(resolution.X, resolution.Y, 0, 0, resolution.Size, CopyPixelOperation.SourceCopy);

				// The bitmap is owned by the caller, who must dispose it; only the Graphics is
				// disposed here.
				return bitmap;
			}
		}
		#endregion
	}
}
