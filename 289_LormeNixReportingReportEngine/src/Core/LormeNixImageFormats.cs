using System;
using System.Drawing.Imaging;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Image formats of the engine beside the GDI ones: a WPF drawing, which a page image holds
    /// as a Drawing object rather than as bytes.
    /// </summary>
    public static class LormeNixImageFormats
    {
        public static readonly ImageFormat WpfDrawing = new ImageFormat(new Guid("6f2a4c8e-3b1d-4e57-9a0c-5d7e8f1b2c34"));
    }
}
