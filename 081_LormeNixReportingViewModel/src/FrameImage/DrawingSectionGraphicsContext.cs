/*
 * Wraps a DrawingContext so that all drawing is shifted, placing the point (originX, originY) at
 * (0, 0).
 */
using System.Windows.Media;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
	internal class DrawingSectionGraphicsContext : LormeNix.Reporting.FrameImageHelper.Interactive.BaseWpfGraphicsContext
	{
		public DrawingSectionGraphicsContext(DrawingContext drawingContext, double originX, double originY)
		: base(drawingContext)
		{
			drawingContext.PushTransform(new TranslateTransform(-originX, -originY));
		}
	}
}
