using System.Collections.Generic;
using System.Windows.Media;
using System.Windows;

namespace LormeNix.Reporting.Services.PageProcessingService.Drawing
{
    /// <summary>
    /// Draws a rectangle with scalloped corners.
    /// </summary>
    public class ScallopedRectangleDrawCommand : RectangleDrawCommand
    {
        private double _offset;

        public ScallopedRectangleDrawCommand(Brush brush, Rect rect, double offset, Point parentOrg, double scaleX, double scaleY)
            : this(brush, rect, offset, parentOrg, scaleX, scaleY, 0)
        {
        }

        public ScallopedRectangleDrawCommand(Brush brush, Rect rect, double offset, Point parentOrg, double scaleX, double scaleY, double angle)
            : base(brush, rect, parentOrg, scaleX, scaleY, angle)
        {
            _offset = offset;
        }

        /// <summary>
        /// A null brush draws nothing at all, including the transform push.
        /// </summary>
        protected override void ProcessDrawing(DrawingContext context)
        {
            if (_brush != null)
            {
                if (_angle != 0)
                {
                    // The rectangle rotates about its own top-left corner, which matches how
                    // RectangleDrawCommand rotates.
                    context.PushTransform(new RotateTransform(_angle, _rect.X, _rect.Y));
                }
                // path list definition
                List<PathSegment> segments = new List<PathSegment>(7);
                segments.Add(new ArcSegment(new Point(_rect.Left + _offset, _rect.Top), new Size(_offset, _offset), 0 /* can be all 0 because the sweep direction is set not to large though I understand it has no affect if there is only one end point */
                                                , false, SweepDirection.Counterclockwise /*should never turn the other way */, true));
                // Straight runs are added unstroked, but the fill is unaffected, so the whole
                // rounded rectangle is still filled.
                segments.Add(new LineSegment(new Point(_rect.Right - _offset, _rect.Top), false));
                segments.Add(new ArcSegment(new Point(_rect.Right, _rect.Top + _offset), new Size(_offset, _offset), 0, false, SweepDirection.Counterclockwise, true));
                segments.Add(new LineSegment(new Point(_rect.Right, _rect.Bottom - _offset), false));
                segments.Add(new ArcSegment(new Point(_rect.Right - _offset, _rect.Bottom), new Size(_offset, _offset), 0, false, SweepDirection.Counterclockwise, true));
                segments.Add(new LineSegment(new Point(_rect.Left + _offset, _rect.Bottom), false));
                segments.Add(new ArcSegment(new Point(_rect.Left, _rect.Bottom - _offset), new Size(_offset, _offset), 0, false, SweepDirection.Counterclockwise, true));

                // create the PathFigure that can be drawn to the output geometry.
                Geometry pfg = new PathGeometry(new List<PathFigure> { new PathFigure(new Point(_rect.Left, _rect.Top + _offset), segments, true) });

                // draw the geometry with the brush that was provided and no pen.
                context.DrawGeometry(_brush, null, pfg);

                if (_angle != 0)
                {
                    context.Pop();
                }
            }
        }
    }
}
