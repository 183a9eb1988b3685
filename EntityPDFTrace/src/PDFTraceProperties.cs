using System;
using System.Drawing;

namespace Daldaren.ServiceInterfaces.CAD
{
    /// <summary>
    /// The properties of a PDF trace: where its page lies, the page's size, and how transparent the
    /// trace is drawn (0 opaque, 1 invisible).
    /// </summary>
    [Serializable]
    public class PDFTraceProperties
    {
        public PDFTraceProperties()
        {
        }

        public PDFTraceProperties(PDFTraceProperties source)
        {
            Position = source.Position;
            PageWidth = source.PageWidth;
            PageHeight = source.PageHeight;
            Transparency = source.Transparency;
        }

        /// <summary>
        /// The world point of the page's corner (0,0 of the page).
        /// </summary>
        public PointF Position { get; set; }

        public float PageWidth { get; set; }

        public float PageHeight { get; set; }

        public float Transparency { get; set; }
    }

    /// <summary>
    /// What a new PDF trace is made from: its name, where its page lies, the page's size and scale.
    /// </summary>
    public class PDFTraceEntityArgs
    {
        public string Name { get; set; }

        public PointF Position { get; set; }

        public SizeF PageSize { get; set; }

        public PointF Scale { get; set; } = new PointF(1f, 1f);
    }
}
