/*
 * Draws an ellipse inscribed in a rectangle with the given brush and pen. Origin and scale factors
 * go to the DrawCommand base, and the overridden ProcessDrawing renders the stored rectangle.
 */
using System.Windows;
using System.Windows.Media;

namespace LormeNix.Reporting.Services.PageProcessingService.Drawing
{
    /// <summary>
    /// Draws an Ellipse
    /// </summary>
    public class EllipseDrawCommand : DrawCommand
    {
        private Brush _brush;
        private Pen _pen;
        private Rect _rect;

        /// <summary>
        /// An ellipse drawn where it stands, unscaled (the designer's drawings).
        /// </summary>
        public EllipseDrawCommand(Brush brush, Pen pen, Rect rect)
            : this(brush, pen, rect, new Point(0, 0), 1, 1)
        {
        }

        public EllipseDrawCommand(Brush brush, Pen pen, Rect rect, Point parentOrg, double scaleX, double scaleY)
            : base(parentOrg, scaleX, scaleY)
        {
            _rect = rect;
            _brush = brush;
            _pen = pen;
        }

        protected override void ProcessDrawing(DrawingContext context)
        {
            // The centre is the rectangle's midpoint and the radii are half its sides: rect (10,
            // 20, 40, 30) gives centre (30, 35), radii 20 and 15.
            context.DrawEllipse(_brush, _pen, new Point(_rect.X + _rect.Width / 2.0, _rect.Y + _rect.Height / 2.0), _rect.Width / 2.0, _rect.Height / 2.0);
        }
    }
}
