/*
 * Fills a rectangle with rounded corners whose x and y radius both equal the offset, using the
 * base class's brush; nothing is drawn when that brush is null, and a non-zero angle rotates the
 * fill about the rectangle's top-left corner.
 */
using System.Windows;
using System.Windows.Media;

namespace LormeNix.Reporting.Services.PageProcessingService.Drawing
{
	/// <summary>
	/// Perform drawing of a filleted rectangle using the given brush.
	/// </summary>
	public class FilletedRectangleDrawCommand : RectangleDrawCommand
	{
		#region Construction

		public FilletedRectangleDrawCommand(
			Brush brush,
			Rect rect,
			double offset,
			Point parentOrg,
			double scaleX,
			double scaleY)
			: this(brush, rect, offset, parentOrg, scaleX, scaleY, 0.0)
		{
		}
		public FilletedRectangleDrawCommand(
			Brush brush,
			Rect rect,
			double offset,
			Point parentOrg,
			double scaleX,
			double scaleY,
			double angle)
			: base(brush, rect, parentOrg, scaleX, scaleY)
		{
			_offset = offset;
			_angle = angle;
		}

		#endregion
		#region Overrides

		protected override void ProcessDrawing(DrawingContext context)
		{
			if (_brush != null)
			{
				if (_angle != 0.0)
				{
					Transform rt = new RotateTransform(_angle, _rect.X, _rect.Y);
					context.PushTransform(rt);
					// The outline pen is built from the same brush with zero thickness, so any
					// edge takes the fill colour.
					context.DrawRoundedRectangle(_brush, new Pen(_brush,0.0), _rect, _offset, _offset);
					context.Pop();
				}
				else
				{
					context.DrawRoundedRectangle(_brush, new Pen(_brush, 0.0), _rect, _offset, _offset);
				}
			}
		}
		#endregion
		#region Private Data Members
		private double _offset;
		#endregion

	}
}
