using System.Windows.Media;
using System.Windows;

namespace LormeNix.Reporting.Services.PageProcessingService.Drawing
{
    /// <summary>
    /// The base class for every page element. Draw and DrawHighlight wrap the subclass work in the
    /// page scale transform.
    /// </summary>
    public abstract class DrawCommand
    {
        private double _scaleX;
        private double _scaleY;
        private Point _parentOrg;

        /// <summary>
        /// Initializes a new instance of the <see cref="DrawCommand"/> class.
        /// </summary>
        /// <param name="parentOrg">The parent org.</param>
        /// <param name="scaleX"></param>
        /// <param name="scaleY"></param>
        protected DrawCommand(Point parentOrg, double scaleX, double scaleY)
        {
            _scaleX = scaleX;
            _scaleY = scaleY;

            _parentOrg = parentOrg;
        }

        /// <summary>
        /// The context only needs to be scaled if scaling is set. Otherwise nothing happens.
        /// </summary>
        /// <param name="context">The context to be scaled.</param>
        private void BeginScale(DrawingContext context)
        {
            // With unit scale, nothing is pushed, so EndScale must test the same condition or the
            // push and pop counts would not match.
            if (_scaleX != 1 || _scaleY != 1)
            {
                // The point argument is off set exactly in the same way as the drawn elements, this is the offset by the body region origin to any DrawCommand elements
                // added to the page being drawn. In this way the entire page is off set (shifted) and resized based on the scale arguments.
                context.PushTransform(new TranslateTransform(_parentOrg.X * (1 - _scaleX), _parentOrg.Y * (1 - _scaleY)));

                // scale all drawn items in this page - relative to the passed coordinate.
                context.PushTransform(new ScaleTransform(_scaleX, _scaleY));
            }
        }

        /// <summary>
        /// This pops the created scale context, should it not be null. If the scale
        /// transformation was not done, then no work is actually done.
        /// </summary>
        /// <param name="context">The context to remove the supplied transforms.</param>
        private void EndScale(DrawingContext context)
        {
            if (_scaleX != 1 || _scaleY != 1)
            {
                // pops the scale.
                context.Pop();
                // pops the transform.
                context.Pop();
            }
        }

        /// <summary>
        /// Each call leaves the context stack as it found it, provided ProcessDrawing pops
        /// everything it pushes.
        /// </summary>
        public void Draw(DrawingContext context)
        {
            BeginScale(context);
            ProcessDrawing(context);
            EndScale(context);
        }

        public void DrawHighlight(DrawingContext context)
        {
            BeginScale(context);
            ProcessHighlight(context);
            EndScale(context);
        }

        protected virtual void ProcessDrawing(DrawingContext context)
        {
        }

        protected virtual void ProcessHighlight(DrawingContext context)
        {
        }
    }
}
