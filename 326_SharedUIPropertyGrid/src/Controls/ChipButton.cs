/*
 * Draws a pill-shaped toggle: each end is a half circle as tall as the control, the background is
 * always filled, and a check mark is put in front of the text while checked. It also uses wider
 * auto-size padding than the base toggle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Shared.UI.PropertyGrid.Controls
{
    public class ChipButton : ToggleButton
    {
        public ChipButton() { }

        public ChipButton(string text) : base(text)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The base constructor calls Initialize before Text is assigned, so this padding of 12
            // is already set when the text-driven resize runs. The result is 24 pixels of extra
            // width and 12 of extra height.
            _autoSizePadding = 12;
        }

        protected override void PaintText(Graphics g)
        {
            using (StringFormat sf = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            using (SolidBrush textBrush = new SolidBrush(this.ForeColor))
            {
                sf.FormatFlags = StringFormatFlags.NoClip | StringFormatFlags.NoWrap;

                // AdjustSizeToText measures only Text, so the check-mark prefix is not counted in
                // the auto size. NoClip lets the wider string draw past the rectangle edge.
                g.DrawString(this.Checked ? "✓ " + this.Text : this.Text, this.Font, textBrush, this.ClientRectangle, sf);
            }
        }

        protected override void PaintBackground(Graphics g)
        {
            using (GraphicsPath path = CreateBackgroundPath(this.ClientRectangle))
            using (SolidBrush backgroundBrush = new SolidBrush(this.BackColor))
            {
                // Unlike the base, there is no outline-only branch. BackColor still switches
                // between the checked and unchecked colors and is blended while disabled.
                g.FillPath(backgroundBrush, path);
            }
        }

        /// <summary>
        /// The radius argument is ignored. Arcs use the full height as diameter, so for a 24-high
        /// rect the left arcs start at rc.X and the right ones at rc.Right - 24.
        /// </summary>
        protected override GraphicsPath CreateBackgroundPath(Rectangle rect, int radius = 0)
        {
            GraphicsPath path = new GraphicsPath();
            Rectangle rc = new Rectangle(rect.X, rect.Y, rect.Width - 1, rect.Height - 1);

            path.StartFigure();
            path.AddArc(rc.X, rc.Y, rect.Height, rect.Height, 180f, 90f);
            path.AddArc(rc.Right - rect.Height, rc.Y, rect.Height, rect.Height, 270f, 90f);
            path.AddArc(rc.Right - rect.Height, rc.Bottom - rect.Height, rect.Height, rect.Height, 0, 90f);
            path.AddArc(rc.X, rc.Bottom - rect.Height, rect.Height, rect.Height, 90f, 90f);
            path.CloseFigure();

            return path;
        }
    }
}
