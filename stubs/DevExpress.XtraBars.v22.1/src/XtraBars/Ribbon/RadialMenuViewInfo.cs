// Stand-in for DevExpress.XtraBars.Ribbon.RadialMenuViewInfo (DevExpress.XtraBars.v22.1): the layout of a radial menu: its links around a circle, and the one under the mouse.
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
    public class RadialMenuViewInfo
    {
        private RadialMenuHitInfo _hoverInfo;

        public RadialMenuViewInfo(RadialMenuWindow window)
        {
            Window = window;
        }

        public RadialMenuWindow Window { get; }

        public RadialMenu Menu => Window.Menu;

        public List<BarLinkViewInfo> LinksInfo { get; } = new List<BarLinkViewInfo>();

        /// <summary>The radius the menu takes: room for its inner circle and its captions.</summary>
        public int CalcMenuRadius() => Math.Max(Menu.MenuRadius, Menu.InnerRadius + 60);

        /// <summary>Lays the links out around the circle, each caption measured in its font.</summary>
        public void CalcViewInfo(Graphics g)
        {
            LinksInfo.Clear();
            var links = Menu.ItemLinks.ToList();
            int radius = CalcMenuRadius();
            Point center = new Point(radius, radius);
            for (int i = 0; i < links.Count; i++)
            {
                double angle = 2 * Math.PI * i / Math.Max(1, links.Count) - Math.PI / 2;
                Size caption = Size.Ceiling(g.MeasureString(links[i].Item.Caption, links[i].Font));
                int x = center.X + (int)((Menu.InnerRadius + (radius - Menu.InnerRadius) / 2) * Math.Cos(angle)) - caption.Width / 2;
                int y = center.Y + (int)((Menu.InnerRadius + (radius - Menu.InnerRadius) / 2) * Math.Sin(angle)) - caption.Height / 2;
                var info = new BarLinkViewInfo(links[i]) { CaptionRect = new Rectangle(new Point(x, y), caption), Bounds = new Rectangle(new Point(x, y), caption) };
                links[i].Bounds = info.Bounds;
                LinksInfo.Add(info);
            }
        }

        public RadialMenuHitInfo CalcHitInfo(Point point)
        {
            BarLinkViewInfo link = LinksInfo.FirstOrDefault(l => l.Bounds.Contains(point));
            return link == null ? null : new RadialMenuHitInfo(link);
        }

        /// <summary>Follows the mouse: a change of the link under it raises OnHoverInfoChanged.</summary>
        public void UpdateHoverInfo(Point point)
        {
            RadialMenuHitInfo next = CalcHitInfo(point);
            if (next?.LinkInfo == _hoverInfo?.LinkInfo)
                return;
            RadialMenuHitInfo previous = _hoverInfo;
            _hoverInfo = next;
            OnHoverInfoChanged(previous, next);
        }

        protected virtual void OnHoverInfoChanged(RadialMenuHitInfo prev, RadialMenuHitInfo next)
        {
            Window.Invalidate();
        }
    }
}
