using System.Windows;
using System.Windows.Media;

namespace LormeNix.Common.UI.DragAndDrop
{
    /// <summary>
    /// A line at the edge of the item under the pointer where a dropped item will be inserted:
    /// above or below it in a vertical list, left or right of it in a horizontal one.
    /// </summary>
    public class InsertionAdorner : DropTargetAdorner
    {
        private readonly bool _isVertical;

        public InsertionAdorner(UIElement targetElement, bool isVertical, bool isInFirstHalf)
            : base(targetElement)
        {
            _isVertical = isVertical;
            IsInFirstHalf = isInFirstHalf;
        }

        /// <summary>True when the drop goes before the item, false when it goes after it.</summary>
        public bool IsInFirstHalf { get; set; }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (AdornedElement == null)
            {
                return;
            }

            Size size = AdornedElement.RenderSize;
            var pen = new Pen(Brushes.Gray, 2);
            Point start;
            Point end;

            if (_isVertical)
            {
                double y = IsInFirstHalf ? 0 : size.Height;
                start = new Point(0, y);
                end = new Point(size.Width, y);
            }
            else
            {
                double x = IsInFirstHalf ? 0 : size.Width;
                start = new Point(x, 0);
                end = new Point(x, size.Height);
            }

            drawingContext.DrawLine(pen, start, end);
        }
    }
}
