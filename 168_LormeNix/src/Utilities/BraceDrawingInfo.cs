/*
 * Bundles a polygon, a list of line segments and a brace drawing type; the constructors alone set
 * them and read-only properties expose them, while Clone duplicates an instance through the copy
 * constructor.
 */
using System;
using System.Collections.Generic;
using LormeNix.TrussBase;
using LormeNix.Geometry;

namespace LormeNix.Utilities
{
    [Serializable]
	internal class BraceDrawingInfo : IBraceDrawingInfo, ICloneable
	{
		#region Private Members

		private Polygon2D _drawingPolygon = null;
		private List<LineSeg2D> _lineSegments = null;
		private BraceDrawingType _braceDrawingType;

		#endregion

		#region Accessors

		public Polygon2D DrawingPolygon
		{
			get { return _drawingPolygon; }
		}

		public List<LineSeg2D> LineSegments
		{
			get { return _lineSegments; }
		}

		public BraceDrawingType BraceDrawingType
		{
			get { return _braceDrawingType; }
		}

		#endregion

		#region Constructors

		public BraceDrawingInfo(Polygon2D drawingPolygon, BraceDrawingType braceDrawingType)
		{
			_drawingPolygon = drawingPolygon;
            // Starts with an empty list rather than null, so callers can add segments through
            // LineSegments.
            _lineSegments = new List<LineSeg2D>();
			_braceDrawingType = braceDrawingType;
		}

		public BraceDrawingInfo(Polygon2D drawingPolygon, List<LineSeg2D> lineSegments, BraceDrawingType braceDrawingType)
		{
			_drawingPolygon = drawingPolygon;
			// Keeps the caller's list itself, so later changes made to it through either reference
			// are seen by both.
			_lineSegments = lineSegments;
			_braceDrawingType = braceDrawingType;
		}

		public BraceDrawingInfo(BraceDrawingInfo braceDrawingInfoToCopy)
		{
			_drawingPolygon = braceDrawingInfoToCopy._drawingPolygon;
			// List<T> is a reference type, so the copy and the source share one segment list.
			_lineSegments = braceDrawingInfoToCopy._lineSegments;
			_braceDrawingType = braceDrawingInfoToCopy._braceDrawingType;
		}

		#endregion

        #region ICloneable Members

		public object Clone()
        {
            return new BraceDrawingInfo(this);
        }

        #endregion
    }
}
