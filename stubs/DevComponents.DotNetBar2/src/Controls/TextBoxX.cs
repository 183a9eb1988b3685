// Stand-in for DevComponents.DotNetBar.Controls.TextBoxX (DevComponents.DotNetBar2): a text box that shows watermark
// text while it is empty.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>A text box with watermark text and custom buttons.</summary>
    public class TextBoxX : TextBox
    {
        private string watermarkText = "";

        public string WatermarkText
        {
            get { return watermarkText; }
            set { watermarkText = value ?? ""; Invalidate(); }
        }

        public Font WatermarkFont { get; set; }
        public Color WatermarkColor { get; set; } = SystemColors.GrayText;
        public eWatermarkBehavior WatermarkBehavior { get; set; } = eWatermarkBehavior.HideOnFocus;

        private const int WM_PAINT = 0x000F;

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT && TextLength == 0 && watermarkText.Length > 0 &&
                !(Focused && WatermarkBehavior == eWatermarkBehavior.HideOnFocus))
            {
                using (Graphics g = CreateGraphics())
                    TextRenderer.DrawText(g, watermarkText, WatermarkFont ?? Font, ClientRectangle, WatermarkColor, BackColor,
                        TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }
        }
    }
}
