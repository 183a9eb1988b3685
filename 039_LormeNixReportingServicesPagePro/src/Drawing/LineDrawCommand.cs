/*
 * Draws one straight line between two points with a given pen, optionally rotated about a chosen
 * pivot. The base class's Draw wraps ProcessDrawing in the page scale transforms.
 */
using System.Windows.Media;
using System.Windows;

namespace LormeNix.Reporting.Services.PageProcessingService.Drawing
{
    /// <summary>
    /// Draws a line on the given context.
    /// </summary>
    public class LineDrawCommand :DrawCommand
    {
        private Pen _pen;
        private Point _point1;
        private Point _point2;
        private double _angle;
        private Point _rotationOrigin;

        /// <summary>
        /// A line drawn where it stands, unscaled (the designer's drawings).
        /// </summary>
        public LineDrawCommand(Pen pen, Point point1, Point point2)
            : this(pen, point1, point2, new Point(0, 0), 1, 1)
        {
        }

        /// <summary>
        /// Passes an angle of 0, so ProcessDrawing pushes no rotation and the zero pivot is never
        /// used.
        /// </summary>
        public LineDrawCommand(Pen pen, Point point1, Point point2, Point parentOrg, double scaleX, double scaleY)
            : this( pen, point1, point2 , parentOrg, scaleX, scaleY, 0, new Point(0,0))
        {
        }

        public LineDrawCommand(Pen pen, Point point1, Point point2, Point parentOrg, double scaleX, double scaleY, double angle, Point rotationOrigin)
            : base(parentOrg, scaleX, scaleY)
        {
            _pen = pen;
            _point1 = point1;
            _point2 = point2;
            _angle = angle;
            _rotationOrigin = rotationOrigin;
        }

        protected override void ProcessDrawing(DrawingContext context)
        {
            // The push here and the Pop below share the same test on _angle, so the context stack
            // ends as it began. For example, 90 about (10,10) turns a line from (10,10) to (20,10)
            // into one from (10,10) to (10,20).
            if (_angle != 0)
            {
                RotateTransform rotate = new RotateTransform(_angle, _rotationOrigin.X, _rotationOrigin.Y);
                context.PushTransform(rotate);
            }

            context.DrawLine(_pen, _point1, _point2);

            if (_angle != 0)
            {
                context.Pop();
            }
        }
    }
}
