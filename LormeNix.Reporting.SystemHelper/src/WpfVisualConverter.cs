using System.Windows.Media;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// Turns a WPF drawing into a visual, the form that a print document writer takes.
    /// </summary>
    public static class WpfVisualConverter
    {
        public static Visual CreateVisualFromDrawing(Drawing drawing)
        {
            var visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
            {
                context.DrawDrawing(drawing);
            }
            return visual;
        }
    }
}
