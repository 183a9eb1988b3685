/*
 * Supplies the radial menu's view info. It forwards hover changes to RadialMenuEx and computes a
 * radius that fits the link captions.
 */
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.ViewInfo;
using System;
using System.Linq;


namespace LormeNix.DevEx.Structure
{
    internal class RadialMenuViewInfoEx : RadialMenuViewInfo
    {
        public RadialMenuViewInfoEx(RadialMenuWindowEx window) : base(window) { }

        private BarItemLink ExtractLinkFromInfo(RadialMenuHitInfo info)
        {
            return info != null && info.LinkInfo != null ? info.LinkInfo.Link : null;
        }

        protected override void OnHoverInfoChanged(RadialMenuHitInfo prev, RadialMenuHitInfo next)
        {
            // Base hover handling runs first. The cast assumes the owning menu is a RadialMenuEx.
            base.OnHoverInfoChanged(prev, next);
            ChangeHoverLinkItemArgs args = new ChangeHoverLinkItemArgs(ExtractLinkFromInfo(prev), ExtractLinkFromInfo(next));
            ((RadialMenuEx)Menu).RaiseHoverLinkItemChanged(args);
        }

        public int CalculateMenuRadius()
        {
            Func<BarLinkViewInfo, int> captionWidthSelector = info => info.CaptionRect != null ? info.CaptionRect.Size.Width : 0;
            // With no links, this falls back to the base radius calculation.
            if (LinksInfo == null || !LinksInfo.Any())
                return CalcMenuRadius();
            int numberOfLinks = LinksInfo.Count;
            int maxWidth = LinksInfo.Max(captionWidthSelector);
            // Treats the circle as at least eight widest captions around, so radius equals
            // circumference × 1.01 / π, floored at 136. For example, 5 links with a widest caption
            // of 60 px give 8 × 60 = 480, and 484.8 / π ≈ 154.
            int linkCircumference = Math.Max(numberOfLinks, 8) * maxWidth;
            const double piMultiplier = 1.01;
            int calculatedRadius = (int)(linkCircumference * piMultiplier / Math.PI);
            const int minRadius = 136;
            return Math.Max(calculatedRadius, minRadius);
        }
    }
}
