using System.Drawing;
using System.Windows.Forms;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// What the host did with a mouse move over an interactive image.
    /// </summary>
    public class PanelInteractionDetails
    {
        /// <summary>
        /// Whether the move selected (hovered) objects, so the image does nothing more with it.
        /// </summary>
        public bool AnySelectedObjects { get; set; }
    }

    /// <summary>
    /// A picture of a setting that is drawn anew at its size: a drawing of BestFitSize (world units)
    /// scaled to fit the control, with an overlay drawn on top by derived images.
    /// </summary>
    public class DynamicImage : Control
    {
        public DynamicImage() : this(SizeF.Empty)
        {
        }

        public DynamicImage(SizeF bestFitSize)
        {
            BestFitSize = bestFitSize;
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public DynamicImage(float bestFitWidth, float bestFitHeight) : this(new SizeF(bestFitWidth, bestFitHeight))
        {
        }

        /// <summary>
        /// The size of the drawing that is fitted to the control.
        /// </summary>
        public SizeF BestFitSize { get; }

        /// <summary>
        /// Draws over the picture, in the drawing's units.
        /// </summary>
        protected virtual void DrawOverlay(System.Drawing.Graphics grfx)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.Clear(BackColor);
            if (BestFitSize.Width > 0 && BestFitSize.Height > 0)
            {
                float scale = System.Math.Min(ClientSize.Width / BestFitSize.Width, ClientSize.Height / BestFitSize.Height);
                e.Graphics.TranslateTransform((ClientSize.Width - BestFitSize.Width * scale) / 2, (ClientSize.Height - BestFitSize.Height * scale) / 2);
                e.Graphics.ScaleTransform(scale, scale);
            }
            DrawOverlay(e.Graphics);
        }
    }
}
