// Stand-in for DevComponents.DotNetBar's Separator item (DevComponents.DotNetBar2): a line that
// parts the items before and after it in an item panel, across the panel's flow (a vertical
// separator draws a horizontal line, as the panel stacks its items).
using System.Drawing;

namespace DevComponents.DotNetBar
{
    public class Separator : BaseItem
    {
        public Separator() { }
        public Separator(string sItemName) : base(sItemName) { }

        /// <summary>Measures the separator: a thin band the width of a line and its margins.</summary>
        public override void RecalcSize()
        {
            m_Rect.Size = Orientation == eOrientation.Vertical ? new Size(Width > 0 ? Width : 16, 6) : new Size(6, Height > 0 ? Height : 16);
        }

        /// <summary>Draws the separator's line through the middle of its rectangle.</summary>
        public override void Paint(ItemPaintArgs p)
        {
            using (Pen pen = new Pen(p.Colors.ItemSeparator))
            {
                if (Orientation == eOrientation.Vertical)
                {
                    int y = m_Rect.Top + m_Rect.Height / 2;
                    p.Graphics.DrawLine(pen, m_Rect.Left + 2, y, m_Rect.Right - 2, y);
                }
                else
                {
                    int x = m_Rect.Left + m_Rect.Width / 2;
                    p.Graphics.DrawLine(pen, x, m_Rect.Top + 2, x, m_Rect.Bottom - 2);
                }
            }
        }
    }
}
