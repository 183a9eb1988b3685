// Stand-in for Actipro's WPF bar code library (ActiproSoftware.BarCode.Wpf), which no registry serves:
// the base of the symbologies that the report items (part 123) measure and draw.
using System.Windows;
using System.Windows.Media;

namespace ActiproSoftware.Windows.Controls.BarCode
{
    /// <summary>
    /// A bar code that measures its natural size and draws itself into a drawing context. The quiet
    /// zone is blank space, in DIPs, around the code.
    /// </summary>
    public abstract class BarCodeSymbology
    {
        public string Value { get; set; }

        public Brush Foreground { get; set; } = Brushes.Black;

        public Brush Background { get; set; } = Brushes.White;

        public Thickness QuietZoneThickness { get; set; }

        /// <summary>
        /// The natural size of the code with its quiet zone. Throws when the value cannot be encoded.
        /// </summary>
        public Size MeasureDesiredSize(Size availableSize)
        {
            Size content = MeasureContent();
            Thickness q = QuietZoneThickness;
            return new Size(content.Width + q.Left + q.Right, content.Height + q.Top + q.Bottom);
        }

        /// <summary>
        /// Fills the area with the background and draws the code scaled to fill it, inside the quiet zone.
        /// </summary>
        public void Render(DrawingContext drawingContext, Point location, Size size)
        {
            Rect area = new Rect(location, size);
            drawingContext.DrawRectangle(Background, null, area);
            Thickness q = QuietZoneThickness;
            Rect content = new Rect(area.X + q.Left, area.Y + q.Top,
                                    System.Math.Max(0, area.Width - q.Left - q.Right),
                                    System.Math.Max(0, area.Height - q.Top - q.Bottom));
            RenderContent(drawingContext, content);
        }

        protected abstract Size MeasureContent();

        protected abstract void RenderContent(DrawingContext drawingContext, Rect bounds);
    }
}
