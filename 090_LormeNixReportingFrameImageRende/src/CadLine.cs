/*
 * Represents a straight CAD line with an optional marker at each end, as an editable, loggable
 * artefact. InitialiseData scales the end points and marker size into internal units. It then
 * builds a bounding polygon from both end points plus each marker's outline as computed by
 * CadLineEnd, and hands the resulting extremity rectangle to the base as world bounds. Draw
 * selects the style's pen, shifts both end points by any interactive offset, lets a fresh
 * CadLineEnd draw each marker, then draws the line itself and clears the pen and brush. DumpState
 * logs the bounds, points, marker styles, marker size and style.
 */
using System;
using System.Globalization;

using LormeNix.Reporting.FrameImageHelper.Interactive;

using LormeNix.Reporting.Utilities.MathHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.FrameImageHelper;

using LormeNix.Reporting.FrameImageHelper.FrameData;
using Settings = LormeNix.Reporting.FrameImageHelper.Settings;

namespace LormeNix.Reporting.FrameImageRenderer
{
    class CadLine : Editable, ILoggable
    {
        #region Private attributes

        /// <summary>
        /// Stays -1 until RefId is set; each change is copied to InteractiveId as an
        /// invariant-culture string.
        /// </summary>
        private int _refId;

        private Vector2 _startPoint;
        private Vector2 _endPoint;
        private CadStyle _style;

        private CadLineMarkerStyle _startMarkerStyle;
        private CadLineMarkerStyle _endMarkerStyle;
        /// <summary>
        /// Already in internal units; scaled by the X component of scaleToInternal only.
        /// </summary>
        private double _markerSize;

        /// <summary>
        /// End points followed by marker outline points; FindExtremity reads it, so it is null
        /// until InitialiseData runs.
        /// </summary>
        private Vector2Collection _polygonPoints;

        #endregion

        #region Public  properties

        public int RefId { get { return _refId; } set { if (_refId != value) { _refId = value; InteractiveId = _refId.ToString(CultureInfo.InvariantCulture); } } }

        #endregion

        #region Constructors

        public CadLine()
          : this(MovementConstraint.Movable, true /* canDelete */, false /* canEditText */)
        {
        }

        private CadLine(MovementConstraint movementConstraints, bool canDelete, bool canEditText)
          : base(ArtefactType.CadLine, movementConstraints, canDelete, canEditText)
        {
            _refId = -1;
            _style = new CadStyle();
        }

        #endregion

        #region Public method

        public void InitialiseData(Vector2 startPoint, Vector2 endPoint, CadLineMarkerStyle startMarkerStyle, CadLineMarkerStyle endMarkerStyle, double markerSize, Vector2 scaleToInternal, CadStyle style)
        {
            _startPoint = startPoint * scaleToInternal;
            _endPoint = endPoint * scaleToInternal;
            _startMarkerStyle = startMarkerStyle;
            _endMarkerStyle = endMarkerStyle;
            // Marker size follows the X scale alone, e.g. size 4 with scale (2, 3) becomes 8,
            // whatever the line's direction.
            _markerSize = markerSize * scaleToInternal.X;
            _style = style;

            // Must come after all fields are assigned, since the polygon depends on both points,
            // both marker styles and the marker size.
            InitialiseBoundingPolygon();
        }

        public override void Draw(OutputContext output)
        {
            base.Draw(output);

            if (IsDeleted) return;

            // Configure the pens in the outputs.
            double lineWeightScaled;
            double[] dashGapArray;
            // The style converts its line weight and dash pattern into values for this output
            // before the pen is chosen.
            _style.CalculatePenDetails(output, out lineWeightScaled, out dashGapArray);
            output.SelectPen(PenList.Main, _style.LineColour, _style.LineStyle, lineWeightScaled, dashGapArray);

            // Get the line end-points
            Vector2 point1 = _startPoint;
            Vector2 point2 = _endPoint;

            // The offset shifts both ends by the same amount and the markers are built from the
            // shifted points, so the whole line moves as one; stored points and bounds stay
            // unchanged.
            if (InteractivePositionDelta != Vector2.Origin)
            {
                point1 += InteractivePositionDelta;
                point2 += InteractivePositionDelta;
            }

            // Draw the markers first, cos we need to miter these lines.
            DrawMarker(output, point1, point2, _startMarkerStyle);
            // Arguments swap for the end marker: the end point is the tip and the start point the
            // tail, so each marker's angle is taken from the far end towards its own end.
            DrawMarker(output, point2, point1, _endMarkerStyle);

            // Draw the line.
            DrawLine(output, point1, point2);

            // Resetting to the null pen and brush also replaces any brush a Dot marker left
            // selected.
            output.SelectStockObject(StockObject.NullPen);
            output.SelectStockObject(StockObject.NullBrush);
        }

        public Vector2 FindExtremity(ExtremityType extremityType)
        {
            return CadStyle.FindExtremity(extremityType, _polygonPoints);
        }

        public void ApplyStyleOverride(DimensionStyleOverride styleOverride, Settings.ColourParser colours)
        {
            _style.ApplyStyleOverride(styleOverride, colours);
        }

        #endregion

        #region Private methods

        private void InitialiseBoundingPolygon()
        {
            // Define the core element of the line.
            _polygonPoints = new Vector2Collection { _startPoint, _endPoint };

            // Get the marker bounding polygons.
            if (_startMarkerStyle != CadLineMarkerStyle.None)
            {
                // Id 0 only feeds the marker's own log identifier.
                CadLineEnd end = new CadLineEnd(_startPoint, _startMarkerStyle, _markerSize, 0);
                _polygonPoints.AddRange(end.CalculateBoundingPolygon(_endPoint));
            }
            if (_endMarkerStyle != CadLineMarkerStyle.None)
            {
                CadLineEnd end = new CadLineEnd(_endPoint, _endMarkerStyle, _markerSize, 0);
                _polygonPoints.AddRange(end.CalculateBoundingPolygon(_startPoint));
            }

            // Update the bounding box.
            UpdateWorldBounds(new Rectangle(new Vector2(FindExtremity(ExtremityType.Leftmost).X, FindExtremity(ExtremityType.Topmost).Y),
                                            new Vector2(FindExtremity(ExtremityType.Rightmost).X, FindExtremity(ExtremityType.Bottommost).Y)),
                              updateOrigin: true);
        }

        private void DrawMarker(OutputContext output, Vector2 markerTipPoint, Vector2 markerTailPoint, CadLineMarkerStyle markerStyle)
        {
            // No CadLineEnd is made for a missing marker.
            if (markerStyle == CadLineMarkerStyle.None) return;

            CadLineEnd end = new CadLineEnd(markerTipPoint, markerStyle, _markerSize, 0);
            end.DrawMarker(output, markerTailPoint, _style);
        }
        private void DrawLine(OutputContext output, Vector2 start, Vector2 end)
        {
            output.MoveToWorldPosition(end.X, end.Y);
            output.DrawWorldLineTo(start.X, start.Y);
        }

        #endregion

        #region ILoggable methods

        public string LogId
        {
            get { return String.Format(CultureInfo.InvariantCulture, "#{0:D2}", _refId); }
        }

        public string ObjectType
        {
            get { return "CadLine"; }
        }

        public void DumpState(Log output)
        {
            // Bounding box.
            Rectangle bounds = new Rectangle(new Vector2(FindExtremity(ExtremityType.Leftmost).X,
                                                         FindExtremity(ExtremityType.Topmost).Y),
                                             new Vector2(FindExtremity(ExtremityType.Rightmost).X,
                                                         FindExtremity(ExtremityType.Bottommost).Y));
            output.WriteRectangleField("Bounds", bounds);

            // Points.
            output.WriteVectorField("Start Point", _startPoint);
            output.WriteVectorField("End Point", _endPoint);

            // Markers.
            output.WriteEnumField("Start Marker Style", _startMarkerStyle);
            output.WriteEnumField("End Marker Style", _endMarkerStyle);

            // Distances.
            output.WriteDistanceField("MarkerSize", _markerSize);

            // Style.
            output.LogState(_style);
        }

        #endregion
    }
}
