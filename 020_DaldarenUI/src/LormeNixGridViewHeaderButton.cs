using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Daldaren.UI
{
    /// <summary>
    /// This is normally a button but allows us to draw our menu alternative
    /// </summary>
    public class LormeNixGridViewHeaderButton : Button
    {
        /// <summary>
        /// Shape that OnPaint draws on top of the base button.
        /// </summary>
        public enum ButtonDrawStyle
        {
            HamburgerMenu,
            ArrowLeft,
            ArrowRight
        }

        private ButtonDrawStyle _drawStyle;
        public ButtonDrawStyle DrawStyle
        {
            get => _drawStyle;
            set
            {
                _drawStyle = value;
            }
        }

        // Local colors we can use
        private Color _foreColor        = Color.FromArgb(30, 57, 91);
        private Color _foreHoverColor   = Color.FromArgb(71, 126, 194);
        private Color _foreMDownColor   = Color.FromArgb(53, 101, 159);
        private Color _backColor        = Color.FromArgb(181, 200, 223);
        private Color _backHoverColor   = Color.FromArgb(181, 200, 223) ; // same as backColor until we have a clear color from the designers
        private Color _backMDownColor   = Color.FromArgb(181, 200, 223) ; // same as backColor until we have a clear color from the designers

        /// <summary>
        /// With Selectable cleared the button never takes focus, whether clicked or tabbed to.
        /// </summary>
        public LormeNixGridViewHeaderButton()
        {
            SetStyle(ControlStyles.Selectable, false);
        }

        /// <summary>
        /// Mouse up and mouse leave return to the rest colors, which SetAppearance may have
        /// replaced.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            // reset color, and let whoever owns this control resets the foreground to its 
            // original application color
            ForeColor = _foreColor;
            BackColor = _backColor;
            base.OnMouseUp(mevent);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            ForeColor = _foreMDownColor;
            BackColor = _backMDownColor;
            base.OnMouseDown(mevent);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            ForeColor = _foreColor;
            BackColor = _backColor;
            base.OnMouseLeave(e);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            ForeColor = _foreHoverColor;
            BackColor = _backHoverColor;
            base.OnMouseEnter(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Remember to turn antialiasing on
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            Color menuColor = ForeColor;

            // Need to adjust the drawing rectangle to move the drawing a little to the right
            // and down, and reduce the size a bit to make more room for the menu not to look
            // squashed
            int headerHeight = 24;
            // Built from the client origin. With width 20
            // the rectangle starts as (0,-2,20,24), and after Inflate(-2,-6) it is (2,4,16,12).
            // The height 24 is already even, so the check below does not change it.
            Rectangle rBounds = new Rectangle
            (
                0, 
                -2,
                DisplayRectangle.Width,
                headerHeight
            );
            // Ensure even height
            if (0 != (rBounds.Height % 2))
                ++rBounds.Height;
            rBounds.Inflate(-2, -6);

            // Values outside the three cases paint only the base button.
            switch (_drawStyle)
            {
                case ButtonDrawStyle.HamburgerMenu:
                    DrawHamburger(menuColor, rBounds, e);
                    break;
                case ButtonDrawStyle.ArrowLeft:
                    DrawArrowLeft(menuColor, rBounds, e);
                    break;
                case ButtonDrawStyle.ArrowRight:
                    DrawArrowRight(menuColor, rBounds, e);
                    break;
            }
        }

        private void DrawHamburger(Color menuColor, Rectangle r, PaintEventArgs e)
        {
            // Middle of the rectangle. For Top 4 and Bottom 16 this is 10, so the three bars sit 6
            // pixels apart.
            int nHalfHeight = (r.Bottom + r.Top) / 2;
            using (Pen pen = new Pen(menuColor, 2))
            {
                e.Graphics.DrawLine(pen, r.Left,  r.Top,     r.Right, r.Top);
                e.Graphics.DrawLine(pen, r.Left,  nHalfHeight, r.Right, nHalfHeight);
                e.Graphics.DrawLine(pen, r.Left,  r.Bottom,  r.Right, r.Bottom);
            }
        }

        private void DrawArrowRight(Color menuColor, Rectangle r, PaintEventArgs e)
        {
            int nHalfHeight = (r.Bottom + r.Top) / 2;
            // The tip uses r.Right, not the width. For r = (2,4,16,12) the inset is 2 + 16/6 = 4
            // and the tip is 18*2/3 = 12, so the triangle spans x 4 to 12.
            int xInset = r.Left + (r.Right - r.Left) / 6;
            int xyPointLoc = r.Right * 2 / 3;
            using (Pen pen = new Pen(menuColor, 2))
            {
                Point p1 = new Point(xInset, r.Top);
                Point p2 = new Point(xyPointLoc, nHalfHeight);
                Point p3 = new Point(xInset, r.Bottom);
                e.Graphics.DrawPolygon(pen, new Point[] { p1, p2, p3 });
            }
        }

        private void DrawArrowLeft(Color menuColor, Rectangle r, PaintEventArgs e)
        {
            int nHalfHeight = (r.Bottom + r.Top) / 2;
            // Mirror of DrawArrowRight: the base sits at the tip position and the point at the
            // inset, covering the same horizontal span.
            int xyPointLoc = r.Right * 2 / 3;
            int xInset = r.Left + (r.Right - r.Left)/6;
            using (Pen pen = new Pen(menuColor, 2))
            {
                Point p1 = new Point(xyPointLoc, r.Top);
                Point p2 = new Point(xInset, nHalfHeight);
                Point p3 = new Point(xyPointLoc, r.Bottom);
                e.Graphics.DrawPolygon(pen, new Point[] { p1, p2, p3 });
            }
        }
        

        /// <summary>
        /// Replaces the rest colors as well as the current ones, so later mouse up and leave
        /// restore these. Hover and pressed colors stay fixed.
        /// </summary>
        public void SetAppearance(Color foreColor, Color backColor)
        {
            ForeColor = _foreColor = foreColor;
            BackColor = _backColor = backColor;
        }
    }
}
