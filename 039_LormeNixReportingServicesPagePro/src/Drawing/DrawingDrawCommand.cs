using System.Windows.Media;
using System.Windows;

namespace LormeNix.Reporting.Services.PageProcessingService.Drawing
{
    using Drawing = System.Windows.Media.Drawing;

    /// <summary>
    /// Draws a Drawing at a given origin, optionally clipped and rotated.
    /// </summary>
    internal class DrawingDrawCommand : DrawCommand
    {
        private Drawing _drawing;
        private Point _origin;
        private Geometry _clip;
        // rotation information.
        private Point _rotationOrigin;
        private double _rotationAngle;

        public DrawingDrawCommand(Drawing drawing, Point origin, Geometry clip, Point parentOrg, double scaleX, double scaleY, Point rotationOrigin, double angle)
            : base(parentOrg, scaleX, scaleY)
        {
            InitialiseFields(drawing, origin, rotationOrigin, angle);
            _clip = clip;
        }

        /// <summary>
        /// An empty clip rectangle means no clip at all, rather than clipping everything away.
        /// </summary>
        public DrawingDrawCommand(Drawing drawing, Point origin, Rect clipBounds, Point parentOrg, double scaleX, double scaleY, Point rotationOrigin, double angle)
            : base(parentOrg, scaleX, scaleY)
        {
            InitialiseFields(drawing, origin, rotationOrigin, angle);
            _clip = clipBounds.IsEmpty ? null : new RectangleGeometry( clipBounds );
        }

        private void InitialiseFields(Drawing drawing, Point origin, Point rotationOrigin, double angle)
        {
            _drawing = drawing;
            _origin = origin;
            _rotationOrigin = rotationOrigin;
            _rotationAngle = angle;
        }

        protected override void ProcessDrawing(DrawingContext context)
        {

            // The push order is rotation, then clip, then translation. The pops run in reverse, so
            // the clip is given in the rotated but untranslated frame.
            if (_rotationAngle != 0)
            {
                RotateTransform rotateTransform = new RotateTransform(_rotationAngle, _rotationOrigin.X, _rotationOrigin.Y);
                // need to freeze or the context breaks.
                rotateTransform.Freeze();
                // now we rotate the context.
                context.PushTransform(rotateTransform);
            }

            if (_clip != null)
            {
                context.PushClip(_clip);
            }

            TranslateTransform transform = new TranslateTransform(_origin.X, _origin.Y);
            // need to freeze or the context breaks.
            transform.Freeze();
            // now we move the context to the origin.
            context.PushTransform(transform);

            // draw the drawing at the translated origin.
            context.DrawDrawing(_drawing);

            // pops the origin translation.
            context.Pop();

            if (_clip != null)
            {
                context.Pop();
            }

            if (_rotationAngle != 0)
            {
                context.Pop();
            }
        }
    }
}
