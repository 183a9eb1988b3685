// Stand-in for DevComponents.DotNetBar.LabelX and PanelEx (DevComponents.DotNetBar2): a label and a panel that paint the
// background and borders of their style objects.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class LabelX : Label
    {
        public LabelX() { }

        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        public Image Image { get; set; }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);
            BackgroundStyle.Paint(pevent.Graphics, ClientRectangle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (Image != null)
                e.Graphics.DrawImage(Image, 0, (Height - Image.Height) / 2, Image.Width, Image.Height);
            base.OnPaint(e);
        }
    }

    public class PanelEx : Panel
    {
        public PanelEx() { }

        public ItemStyle Style { get; } = new ItemStyle();
        public ItemStyle StyleMouseOver { get; } = new ItemStyle();
        public ItemStyle StyleMouseDown { get; } = new ItemStyle();
        public eDotNetBarStyle ColorSchemeStyle { get; set; } = eDotNetBarStyle.StyleManagerControlled;
        public bool CanvasColor_Set { get; private set; }

        /// <summary>The colour behind the panel's style background.</summary>
        public Color CanvasColor
        {
            get { return BackColor; }
            set { BackColor = value; CanvasColor_Set = true; }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (!Style.BackColor1.IsEmpty && Style.BackColor1.Color.A > 0)
                using (SolidBrush brush = new SolidBrush(Style.BackColor1.Color))
                    e.Graphics.FillRectangle(brush, ClientRectangle);
            if (Style.Border != eBorderType.None)
            {
                Color color = Style.BorderColor.IsEmpty ? SystemColors.ControlDark : Style.BorderColor.Color;
                using (Pen pen = new Pen(color, Style.BorderWidth))
                {
                    Rectangle r = new Rectangle(0, 0, Width - 1, Height - 1);
                    if ((Style.BorderSide & eBorderSide.Left) != 0) e.Graphics.DrawLine(pen, r.Left, r.Top, r.Left, r.Bottom);
                    if ((Style.BorderSide & eBorderSide.Right) != 0) e.Graphics.DrawLine(pen, r.Right, r.Top, r.Right, r.Bottom);
                    if ((Style.BorderSide & eBorderSide.Top) != 0) e.Graphics.DrawLine(pen, r.Left, r.Top, r.Right, r.Top);
                    if ((Style.BorderSide & eBorderSide.Bottom) != 0) e.Graphics.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Bottom);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (string.IsNullOrEmpty(Text) || Controls.Count > 0)
                return;
            using (StringFormat format = new StringFormat { Alignment = Style.Alignment, LineAlignment = Style.LineAlignment })
            using (SolidBrush brush = new SolidBrush(Style.ForeColor.IsEmpty ? ForeColor : Style.ForeColor.Color))
                e.Graphics.DrawString(Text, Font, brush, ClientRectangle, format);
        }
    }
}
