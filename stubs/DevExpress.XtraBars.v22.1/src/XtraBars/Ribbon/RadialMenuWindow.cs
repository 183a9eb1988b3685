// Stand-in for DevExpress.XtraBars.Ribbon.RadialMenuWindow (DevExpress.XtraBars.v22.1): the borderless window a radial menu shows in: it draws the circle and its links and clicks them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars.ViewInfo;

namespace DevExpress.XtraBars.Ribbon
{
    public class RadialMenuWindow : DevExpress.Utils.Internal.DXLayeredWindowEx
    {
        private RadialMenuViewInfo _viewInfo;

        public RadialMenuWindow(RadialMenu menu)
        {
            Menu = menu;
        }

        public RadialMenu Menu { get; }

        public RadialMenuViewInfo ViewInfo => _viewInfo ?? (_viewInfo = CreateViewInfo());

        protected virtual RadialMenuViewInfo CreateViewInfo() => new RadialMenuViewInfo(this);

        /// <summary>Where the window stands to show at a point.</summary>
        protected virtual Point CalcLocation(Point point) => point;

        /// <summary>Shows the window at a point.</summary>
        internal void ShowAt(Point point)
        {
            UpdateSize(false);
            Location = CalcLocation(point);
            Show();
        }

        public override void UpdateSize(bool shouldInvalidate)
        {
            int diameter = 2 * ViewInfo.CalcMenuRadius() + 1;
            Size = new Size(diameter, diameter);
            using (Graphics g = CreateGraphics())
                ViewInfo.CalcViewInfo(g);
            base.UpdateSize(shouldInvalidate);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle circle = new Rectangle(0, 0, Width - 1, Height - 1);
            using (var back = new SolidBrush(Menu.BackColor))
                e.Graphics.FillEllipse(back, circle);
            using (var border = new Pen(Menu.BorderColor))
                e.Graphics.DrawEllipse(border, circle);
            int inner = Menu.InnerRadius;
            Rectangle center = new Rectangle(Width / 2 - inner, Height / 2 - inner, 2 * inner, 2 * inner);
            using (var menuBrush = new SolidBrush(Menu.MenuColor))
                e.Graphics.FillEllipse(menuBrush, center);
            if (Menu.Glyph != null)
                e.Graphics.DrawImage(Menu.Glyph, Width / 2 - Menu.Glyph.Width / 2, Height / 2 - Menu.Glyph.Height / 2);
            foreach (BarLinkViewInfo link in ViewInfo.LinksInfo)
                TextRenderer.DrawText(e.Graphics, link.Link.Item.Caption, link.Link.Font, link.CaptionRect, ForeColor);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            ViewInfo.UpdateHoverInfo(e.Location);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            RadialMenuHitInfo hit = ViewInfo.CalcHitInfo(e.Location);
            if (hit != null)
            {
                hit.LinkInfo.Link.Item.PerformClick(hit.LinkInfo.Link);
                Menu.HidePopup();
            }
            else if (new Rectangle(Width / 2 - Menu.InnerRadius, Height / 2 - Menu.InnerRadius, 2 * Menu.InnerRadius, 2 * Menu.InnerRadius).Contains(e.Location))
            {
                Menu.HidePopup();
            }
        }
    }
}
