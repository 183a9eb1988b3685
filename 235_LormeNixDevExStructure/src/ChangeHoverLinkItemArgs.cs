/*
 * Carries the bar item links hovered before and after a hover change in the radial menu.
 * RadialMenuViewInfoEx builds it, and RadialMenuEx reads NextLink to decide which hint to show.
 */
using DevExpress.XtraBars;

namespace LormeNix.DevEx.Structure
{
    internal class ChangeHoverLinkItemArgs
    {
        private BarItemLink _previousLink;
        private BarItemLink _nextLink;

        public BarItemLink PreviousLink
        {
            get
            {
                return _previousLink;
            }
        }

        public BarItemLink NextLink
        {
            get
            {
                return _nextLink;
            }
        }

        public ChangeHoverLinkItemArgs(BarItemLink prev, BarItemLink next)
        {
            _previousLink = prev;
            _nextLink = next;
        }
    }
}
