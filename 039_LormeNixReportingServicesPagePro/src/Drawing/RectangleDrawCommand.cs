using System.Windows.Media;
using System.Windows;

namespace LormeNix.Reporting.Services.PageProcessingService.Drawing
{
    public class RectangleDrawCommand:DrawCommand
    {
        // the brush used to fill the rectangle.
        protected Brush _brush;

        protected Rect _rect;

        protected double _angle;

        public RectangleDrawCommand(Brush brush, Rect rect, Point parentOrg, double scaleX, double scaleY)
            : this(brush, rect, parentOrg, scaleX, scaleY, 0)
        {
        }

        public RectangleDrawCommand(Brush brush, Rect rect, Point parentOrg, double scaleX, double scaleY, double angle)
            : base(parentOrg, scaleX, scaleY)
        {
            _rect = rect;
            _brush = brush;
            _angle = angle;
        }

        protected override void ProcessDrawing(DrawingContext context)
        {
            if (_brush != null)
            {
                if (_angle != 0)
                {
                    RotateTransform rotate = new RotateTransform(_angle, _rect.X, _rect.Y);
                    // now we rotate the context.
                    context.PushTransform(rotate);

                    // use a thin pen so we have somewhere to draw.
                    context.DrawRectangle(_brush, new Pen(_brush, 0), _rect);

                    context.Pop();
                }
                else
                {
                    // use a thin pen so we have somewhere to draw.
                    context.DrawRectangle(_brush, new Pen(_brush, 0), _rect);
                }
            }
        }
    }
}
