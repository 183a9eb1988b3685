// Stand-in for DevComponents.DotNetBar's style objects (DevComponents.DotNetBar2): ElementStyle (a control's or item's
// background, border and text colours), ItemStyle (PanelEx's style) and ColorEx. The controls that own them paint with them.
using System;
using System.Drawing;

namespace DevComponents.DotNetBar
{
    public class ElementStyle
    {
        public string Class { get; set; } = "";
        public Color BackColor { get; set; } = Color.Empty;
        public Color BackColor2 { get; set; } = Color.Empty;
        public Color TextColor { get; set; } = Color.Empty;
        public Color BorderColor { get; set; } = Color.Empty;
        public eCornerType CornerType { get; set; } = eCornerType.Inherit;
        public eStyleBorderType Border { get; set; } = eStyleBorderType.None;
        public eStyleBorderType BorderBottom { get; set; } = eStyleBorderType.None;
        public Color BorderBottomColor { get; set; } = Color.Empty;
        public int BorderBottomWidth { get; set; }
        public int BorderWidth { get; set; }

        /// <summary>Paints the background and the borders the style sets into the rectangle.</summary>
        internal void Paint(Graphics g, Rectangle r)
        {
            if (!BackColor.IsEmpty)
                using (SolidBrush brush = new SolidBrush(BackColor))
                    g.FillRectangle(brush, r);
            if (Border != eStyleBorderType.None && BorderWidth > 0 && !BorderColor.IsEmpty)
                using (Pen pen = new Pen(BorderColor, BorderWidth))
                    g.DrawRectangle(pen, r.X, r.Y, r.Width - 1, r.Height - 1);
            if (BorderBottom != eStyleBorderType.None && BorderBottomWidth > 0)
                using (Pen pen = new Pen(BorderBottomColor.IsEmpty ? SystemColors.ControlDark : BorderBottomColor, BorderBottomWidth))
                    g.DrawLine(pen, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
        }
    }

    /// <summary>A colour with an alpha that can be set apart.</summary>
    public class ColorEx
    {
        public ColorEx() { }
        public ColorEx(Color color) { Color = color; }

        public Color Color { get; set; } = Color.Empty;
        public int Alpha { get; set; } = 255;
        public bool IsEmpty { get { return Color.IsEmpty; } }
    }

    /// <summary>The style of a PanelEx: background, border and text alignment.</summary>
    public class ItemStyle
    {
        public ColorEx BackColor1 { get; } = new ColorEx();
        public ColorEx BackColor2 { get; } = new ColorEx();
        public ColorEx ForeColor { get; } = new ColorEx();
        public ColorEx BorderColor { get; } = new ColorEx();
        public StringAlignment Alignment { get; set; } = StringAlignment.Near;
        public StringAlignment LineAlignment { get; set; } = StringAlignment.Center;
        public eBorderType Border { get; set; } = eBorderType.None;
        public eBorderSide BorderSide { get; set; } = eBorderSide.All;
        public int BorderWidth { get; set; } = 1;
        public int GradientAngle { get; set; }
        public Image BackgroundImage { get; set; }
        public eStyleBackgroundImage BackgroundImagePosition { get; set; } = eStyleBackgroundImage.Stretch;
    }
}
