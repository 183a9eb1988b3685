/*
 * Draws a smooth curve through a list of points, optionally skipping some leading points, and
 * fills and strokes it with the given brush and pen. ProcessDrawing copies the points from the
 * skip index onward and hands them to the nested spline helper with the stored tension and a step
 * of 0.25. The helper turns each pair of neighbouring points into a cubic piece shaped by the
 * points on either side, and flattens every piece into one polyline.
 */
using System;
using System.Windows;
using System.Windows.Media;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.Services.PageProcessingService.Drawing
{
	/// <summary>
	/// Perform drawing of a curve line using the given brush (for fill).
	/// </summary>
	public class CurveDrawCommand : DrawCommand
    {
        #region Construction

        public CurveDrawCommand(
            Brush brush, 
            Pen pen,
            PointCollection points, 
            int offset, 
            double tension,
            Point parentOrg, 
            double scaleX, 
            double scaleY) : base(parentOrg, scaleX, scaleY)
        {
            _brush = brush;
            _pen = pen;
            _points = points;
            _offset = offset;
            _tension = tension;
        }

        #endregion
        #region Overrides

        protected override void ProcessDrawing(DrawingContext context)
        {
            PathGeometry pg;
            // _offset is the count of leading points to leave out: with five points and an offset
            // of 2, only points 2, 3 and 4 are fitted.
            if (_offset != 0)
            {
                PointCollection pc = new PointCollection(_points.Count - _offset);
                for (int i = _offset; i < _points.Count; i++)
                {
                    pc.Add(new Point(_points[i].X, _points[i].Y));
                }
                pg = this.CreateSpline (pc);
            }
            else
            {
                pg =this.CreateSpline (_points);
            }
            // The helper returns null only for a null or empty point list, and then nothing is
            // drawn.
            if (pg != null)
            {
                pg.Freeze();
                context.DrawGeometry(_brush, _pen, pg);
            }
        }
        #endregion
        #region Private Methods.

        /// <summary>
        /// The curve is built open and unfilled, with the one stored tension for every piece and
        /// 0.25 as the sampling step.
        /// </summary>
        private PathGeometry CreateSpline (PointCollection points)
        {
            return (CanonicalSplineHelper.CreateSpline(points, _tension, null, false, false, 0.25));
        }
        #endregion
        #region Private Data members

        private Brush _brush;
        private Pen _pen;
        private PointCollection _points;
        private int _offset;
        private double _tension;
        #endregion
        #region Canonical Spline Helper

		internal static class CanonicalSplineHelper
		{
			internal static System.Windows.Media.PathGeometry CreateSpline(System.Windows.Media.PointCollection pts, double tension, System.Windows.Media.DoubleCollection tensions, bool isClosed, bool isFilled, double tolerance)
			{
				// Returns null for an empty or null list, in which case the caller draws nothing.
				if (pts == null || pts.Count < 1)
					return null;

				var seg = new System.Windows.Media.PolyLineSegment();

				var fig = new System.Windows.Media.PathFigure();
				fig.IsClosed = isClosed;
				fig.IsFilled = isFilled;
				fig.StartPoint = pts[0];
				fig.Segments.Add(seg);

				var p = new System.Windows.Media.PathGeometry();
				p.Figures.Add(fig);

				// A single point yields a figure holding only its start point and an empty
				// polyline.
				if (pts.Count < 2)
					return p;

				// With two points each end serves as its own outer neighbour; a closed curve adds
				// a second piece from pts[1] back to pts[0].
				if (pts.Count == 2)
				{
					if (!isClosed)
						Segment(seg.Points, pts[0], pts[0], pts[1], pts[1], tension, tension, tolerance);
					else
					{
						Segment(seg.Points, pts[1], pts[0], pts[1], pts[0], tension, tension, tolerance);
						Segment(seg.Points, pts[0], pts[1], pts[0], pts[1], tension, tension, tolerance);
					}
				}
				else
				{
					bool multi = (tensions != null && tensions.Count > 0);

					// Piece i runs from pts[i] to pts[i+1]. For an open curve the first piece
					// reuses pts[0] as its outer neighbour, the piece ending at the last point
					// reuses that point, and the last index adds nothing, so three points give two
					// pieces.
					for (int i = 0; i < pts.Count; ++i)
					{
						// Allow for overlap of segments to provide adjusted individual end tensions.
						double T1 = multi ? tensions[i % tensions.Count] : tension;
						double T2 = multi ? tensions[(i + 1) % tensions.Count] : tension;

						if (i == 0)
							Segment(seg.Points, isClosed ? pts[pts.Count - 1] : pts[0], pts[0], pts[1], pts[2], T1, T2, tolerance);
						else if (i == pts.Count - 2)
							Segment(seg.Points, pts[i - 1], pts[i], pts[i + 1], isClosed ? pts[0] : pts[i + 1], T1, T2, tolerance);
						else if (i == pts.Count - 1)
						{
							if (isClosed)
								Segment(seg.Points, pts[i - 1], pts[i], pts[0], pts[1], T1, T2, tolerance);
						}
						else
							Segment(seg.Points, pts[i - 1], pts[i], pts[i + 1], pts[i + 2], T1, T2, tolerance);
					}
				}
				return p;
			}

			/// <summary>
			/// Samples the cubic a*t^3 + b*t^2 + c*t + d, which equals pt1 at t = 0 and pt2 at t =
			/// 1, with end slopes of T1 times the chord pt0 to pt2 and T2 times the chord pt1 to
			/// pt3.
			/// </summary>
			static private void Segment(System.Windows.Media.PointCollection points,
												System.Windows.Point pt0,
												System.Windows.Point pt1,
												System.Windows.Point pt2,
												System.Windows.Point pt3,
												double T1,
												double T2,
											 double tolerance)
			{
				//
				// values are pre-multiplied for faster computation of spline interpolated values
				//
				double Dx1 = T1 * (pt2.X - pt0.X);
				double Dy1 = T1 * (pt2.Y - pt0.Y);
				double Dx2 = T2 * (pt3.X - pt1.X);
				double Dy2 = T2 * (pt3.Y - pt1.Y);

				double AX = Dx1 + Dx2 + 2 * pt1.X - 2 * pt2.X;
				double AY = Dy1 + Dy2 + 2 * pt1.Y - 2 * pt2.Y;
				double BX = -2 * Dx1 - Dx2 - 3 * pt1.X + 3 * pt2.X;
				double BY = -2 * Dy1 - Dy2 - 3 * pt1.Y + 3 * pt2.Y;
				double CX = Dx1;
				double CY = Dy1;
				double DX = pt1.X;
				double DY = pt1.Y;

				// Split according to length of cord between all 4 points... 4(ish) pixels per split is adequate
				// This isn't perfect but it's pretty good. Note Catmull-Rom curves extend outside
				// the cord. 
				//
				int iDiv = (int)((Math.Abs(pt1.X - pt2.X) + Math.Abs(pt1.Y - pt2.Y)) / tolerance);
				// The sample count comes from the Manhattan distance between pt1 and pt2: (0,0) to
				// (3,1) with tolerance 0.25 gives iDiv = 16, so 15 points are added at t = 1/15 up
				// to 1. Starting at i = 1 skips t = 0, because pt1 is already on the polyline;
				// when iDiv is 1 or less no point is added.
				for (int i = 1; i < iDiv; ++i)
				{
					double t = i / (double)(iDiv - 1);

					Point o = new System.Windows.Point(
						 AX * t * t * t + BX * t * t + CX * t + DX,
						 AY * t * t * t + BY * t * t + CY * t + DY);
					points.Add(o);
				}
			}
		}

    #endregion
	}
}
