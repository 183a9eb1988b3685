/*
 * Represents a circle in a frame image as an editable, loggable artefact. InitialiseData scales
 * the centre and radius into internal units and builds a square bounding polygon. Draw renders the
 * circle at its stored centre plus any interactive offset, and DumpState writes the bounds,
 * centre, radius and style to a log. The bounding square feeds both the world bounds held by the
 * Editable base and every FindExtremity query, so InitialiseData must run before FindExtremity,
 * DumpState or a meaningful Draw.
 */
using System;
using System.Globalization;

using LormeNix.Reporting.FrameImageHelper.Interactive;

using LormeNix.Reporting.Utilities.MathHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.FrameImageHelper;

using LormeNix.Reporting.FrameImageHelper.FrameData;
using Settings = LormeNix.Reporting.FrameImageHelper.Settings;

namespace LormeNix.Reporting.FrameImageRenderer
{
    class CadCircle : Editable, ILoggable
    {
        #region Private attributes

        /// <summary>
        /// Starts at -1 and is mirrored into InteractiveId, as an invariant-culture string,
        /// whenever RefId changes to a different value.
        /// </summary>
        private int _refId;

        private Vector2 _centrePoint;
        private CadStyle _style;
        private double _radius;

        /// <summary>
        /// Axis-aligned square of side 2 × radius around the centre; it is null until
        /// InitialiseData runs.
        /// </summary>
        private Vector2Collection _polygonPoints;

        #endregion

        #region Public properties

        public int RefId { get { return _refId; } set { if (_refId != value) { _refId = value; InteractiveId = _refId.ToString(CultureInfo.InvariantCulture); } } }

        #endregion

        #region Constructors

        public CadCircle()
          : this(MovementConstraint.Movable, true /* canDelete */, false /* canEditText */)
        {
        }

        protected CadCircle(MovementConstraint movementConstraints, bool canDelete, bool canEditText)
          : base(ArtefactType.CadCircle, movementConstraints, canDelete, canEditText)
        {
            _refId = -1;
            _style = new CadStyle();
        }

        #endregion

        #region Public method

        internal void InitialiseData(Vector2 centrePoint, double radius, Vector2 scaleToInternal, CadStyle style)
        {
            _centrePoint = centrePoint * scaleToInternal;
            // Only the X component of the scale is applied to the radius, so the drawn shape stays
            // a circle under a non-uniform scale; e.g. radius 5 with scale (2, 3) gives 10.
            _radius = radius * scaleToInternal.X;
            _style = style;
            _polygonPoints = new Vector2Collection { { _centrePoint.X - _radius, _centrePoint.Y + _radius }, // Top left.
                                                     { _centrePoint.X + _radius, _centrePoint.Y + _radius }, // Top right.
                                                     { _centrePoint.X + _radius, _centrePoint.Y - _radius }, // Bottom right.
                                                     { _centrePoint.X - _radius, _centrePoint.Y - _radius } /* Bottom left */ };
            // The square, not the exact circle, is handed to the base as the world bounds.
            UpdateWorldBounds(_polygonPoints, updateOrigin: true);
        }

        public override void Draw(OutputContext output)
        {
            // The base draw runs before the deleted check, so whatever it renders still happens
            // for a deleted circle.
            base.Draw(output);

            if (IsDeleted) return;

            // Configure the outputs (setting up pens and fills).
            _style.ConfigureOutput(output);

            // Draw the circle.
            double diameter = output.ConvertWorldUnitsToPoints(_radius * 2);
            // The interactive offset is added only at draw time; _centrePoint itself is not moved,
            // so the bounds and the logged centre keep the unshifted position.
            if (InteractivePositionDelta != Vector2.Origin)
            {
                Vector2 point = _centrePoint + InteractivePositionDelta;
                output.DrawWorldCircle(point, diameter);
            }
            else
            {
                output.DrawWorldCircle(_centrePoint, diameter);
            }

            // Clearing pen and brush afterwards stops the style's pen and fill from carrying over
            // to whatever is drawn next on this output.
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

        #region ILoggable methods

        public string LogId
        {
            // D2 pads to two digits: RefId 7 logs as "#07", and the initial -1 as "#-01".
            get { return String.Format(CultureInfo.InvariantCulture, "#{0:D2}", _refId); }
        }

        public string ObjectType
        {
            get { return "CadCircle"; }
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
            output.WriteVectorField("Centre", _centrePoint);

            // Distances.
            output.WriteDistanceField("Radius", _radius);

            // Style.
            output.LogState(_style);
        }

        #endregion
    }
}
