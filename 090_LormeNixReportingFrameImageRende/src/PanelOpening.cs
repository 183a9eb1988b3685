/*
 * Holds the outline points and reference id of a panel opening, answers queries for its leftmost,
 * lowest, rightmost and highest points from a lazily built cache, and writes its state to a log.
 * The cache is filled on the first FindExtremity call and is marked stale whenever the points are
 * replaced through the Points setter or Transform, so the next query rebuilds it.
 */
using LormeNix.Reporting.FrameImage.Interactive;
using LormeNix.Reporting.FrameImage.Options;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.Utilities.MathHelper;
using static LormeNix.Reporting.Utilities.MathHelper.Legacy;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using System.Globalization;

using Color = System.Windows.Media.Color;
using Point = System.Windows.Point;
using Vector = System.Windows.Vector;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal class PanelOpening : ILoggable
    {
        private Vector2Collection _points;
        private int _refId;
        private bool _isCached;
        private Vector2Collection _cachedExtremities;

        public PanelOpening()
        {
            _refId = -1;
            _isCached = false;
            _cachedExtremities = new Vector2Collection();
            _points = new Vector2Collection();
        }

        public int RefId
        {
            get { return _refId; }
            set { _refId = value; }
        }

        public Vector2Collection Points
        {
            // The getter returns the live collection, and changes made through it leave the
            // extremity cache as it is; only the setter and Transform mark the cache stale.
            get { return _points; }
            set { _points = new Vector2Collection(value); _isCached = false; }
        }

        public Vector2 FindExtremity(ExtremityType extremityType)
        {
            // The cache is filled once and is reset when the points change through Transform
            // or the Points setter.
            if (_isCached == false)
            {
                var extents = _points.Extents;
                _cachedExtremities.Clear();
                _cachedExtremities.Add(_points[_points.IndexOfExtreme(ExtremePoint.Left)]);
                _cachedExtremities.Add(_points[_points.IndexOfExtreme(ExtremePoint.Bottom)]);
                _cachedExtremities.Add(_points[_points.IndexOfExtreme(ExtremePoint.Right)]);
                _cachedExtremities.Add(_points[_points.IndexOfExtreme(ExtremePoint.Up)]);
                _isCached = true;
            }
            // The cast value picks by position in the order built above: 0 is Left, 1 Bottom, 2
            // Right and 3 Up.
            return _cachedExtremities[(int)extremityType];
        }


        public void Transform(TransformationMatrix2 transform)
        {
            _points = transform.Transform(_points);
            _isCached = false;
        }

        public string LogId
        {
            // Pads the id to at least two digits, so an id of 7 logs as "#07" and the initial -1
            // logs as "#-01".
            get { return string.Format(CultureInfo.InvariantCulture, "#{0:D2}", _refId); }
        }

        public string ObjectType
        {
            get { return "Panel Opening"; }
        }

        public void DumpState(Log output)
        {
            output.WriteVerticies("Points", _points);
            // Verbose output also shows whether the cache is current and the extremities it holds.
            if (output.Options.IsVerbose)
            {
                output.WriteBoolField("Is Cached", _isCached);
                output.WriteVerticies("Cached Extremities", _cachedExtremities);
            }
        }
    }
}
