/*
 * Holds a page's imageable area as origin and extent values, given directly or copied from a
 * System.Printing PageImageableArea, and prints them for diagnostics.
 */
using System.Globalization;
using System.Printing;

namespace LormeNix.Reporting.Services.PageProcessingService.Rendering
{
    public class CustomPageImageableArea
    {
        private double _originWidth;
        private double _originHeight;
        private double _extentWidth;
        private double _extentHeight;

        public double OriginWidth
        {
            get { return _originWidth; }
        }

        public double OriginHeight
        {
            get { return _originHeight; }

        }

        public double ExtentWidth
        {
            get { return _extentWidth; }
        }

        public double ExtentHeight
        {
            get { return _extentHeight; }
        }

        public CustomPageImageableArea(double originWidth, double originHeight, double extentWidth, double extentHeight)
        {
            _originWidth = originWidth;
            _originHeight = originHeight;
            _extentWidth = extentWidth;
            _extentHeight = extentHeight;
        }

        /// <summary>
        /// The four values are copied here; later reads do not consult the source object.
        /// </summary>
        public CustomPageImageableArea(PageImageableArea imageableArea)
        {
            _originWidth = imageableArea.OriginWidth;
            _originHeight = imageableArea.OriginHeight;
            _extentWidth = imageableArea.ExtentWidth;
            _extentHeight = imageableArea.ExtentHeight;
        }

        public override string ToString()
        {
            // Formatted with the current culture, so the decimal separator follows it: "(origin
            // width, origin height) (extent width, extent height)".
            return string.Format(CultureInfo.CurrentCulture, "({0}, {1}) ({2}, {3})", _originWidth, _originHeight, _extentWidth, _extentHeight);
        }
    }
}
