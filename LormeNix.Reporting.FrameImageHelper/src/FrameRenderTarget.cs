using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageHelper
{
    /// <summary>
    /// Where a frame image is drawn: the kind of output, the area it fills, and, for WPF output,
    /// the drawing the renderer leaves there.
    /// </summary>
    public class FrameRenderTarget
    {
        public OutputMode OutputMode { get; set; }
        public Rectangle OutputArea { get; set; }
        public System.Windows.Media.Drawing WpfImage { get; set; }
    }
}
