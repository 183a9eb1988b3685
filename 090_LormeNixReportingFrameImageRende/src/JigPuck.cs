/*
 * Captures a jig puck's rail position, revolution position and centre vertical offset, scaling the
 * offset by the Y factor. A null puck gives no rail position, revolution 0 and a NaN offset, which
 * compares unequal to every value, itself included.
 */
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal class JigPuck
    {
        public double CentreVerticalOffset => _centreVerticalOffset;

        private JigRailPosition _railPosition;
        private double _centreVerticalOffset;
        private int _revolutionPosition;

        public int RevolutionPosition => _revolutionPosition;

        public JigPuck(IJigPuck jigPuck, Vector2 scaleToInternalUnits)
        {
            if (jigPuck != null)
            {
                _railPosition = jigPuck.RailPosition;
                _revolutionPosition = jigPuck.RevolutionPosition;
                _centreVerticalOffset = jigPuck.CentreVerticalOffset * scaleToInternalUnits.Y;
            }
            else
            {
                _railPosition = JigRailPosition.None;
                _revolutionPosition = 0;
                _centreVerticalOffset = double.NaN;
            }
        }
    }
}
