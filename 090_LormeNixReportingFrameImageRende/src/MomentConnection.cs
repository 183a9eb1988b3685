/*
 * Draws the connectors of one member at their connection points, as nails, bolts, nuts, washers,
 * screws or tooth plates. The constructor scales the source points into internal units with Y
 * negated, scales the diameter by the X factor, and sets the world bounds to cover all points.
 * Draw picks a shape by connector type and a colour from the shared colour set. Each draw helper
 * sets a solid brush, draws one shape per point, and then selects the null brush again.
 */
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal class MomentConnection : PassiveInteractive, ILoggable
    {
        #region Data

        private string _memberId;
        private Vector2Collection _connectionPoints;
        private ConnectorType _connectorType;
        private double _connectorDiameter;
        /// <summary>
        /// MomentConnectionColours is a struct, so this field holds its own copy of the colours
        /// passed to the constructor.
        /// </summary>
        private MomentConnectionColours _sharedColours;

        #endregion

        #region Constructors

        public MomentConnection(IMomentConnection data, MomentConnectionColours colours, Vector2 scaleToInternalUnits)
            : base(ArtefactType.MomentConnection)
        {
            Source = data;

            // Negating Y flips the vertical axis of the source points as they are scaled into
            // internal units.
            Vector2 typedScaleToInternalUnits = new Vector2(scaleToInternalUnits.X, -scaleToInternalUnits.Y);

            _memberId = data.Member;
            _connectionPoints = data.Points.ScaleTo(typedScaleToInternalUnits);
            _connectorType = data.Connector;
            // Only the X scale is applied to the diameter, so its sign is never flipped. For
            // example, a diameter of 4 with an X scale of 0.5 becomes 2.
            _connectorDiameter = data.Diameter * scaleToInternalUnits.X;
            _sharedColours = colours;

            // The interactive id is the member id, so every connection on the same member shares
            // it.
            InteractiveId = _memberId;

            // With no points, the world bounds are left as they were.
            if (_connectionPoints.Count > 0)
            {
                // The rectangle starts as a single point at the first connection point and grows
                // by union with each other point. It covers the centres only, not the connector
                // radius.
                Rectangle polyBounds = new Rectangle(_connectionPoints[0], _connectionPoints[0]);

                for (int index = 1; index < _connectionPoints.Count; index++)
                {
                    polyBounds = polyBounds.Union(_connectionPoints[index]);
                }

                UpdateWorldBounds(polyBounds, true);
            }
        }

        #endregion

        #region Properties

        public string MemberId => _memberId;


        public Vector2Collection ConnectionPoints => _connectionPoints;

        #endregion

        #region Overridden Methods

        public override void Draw(OutputContext output)
        {
            // The z-order is updated from the output before anything is drawn.
            UpdateZOrder(output);

            switch (_connectorType)
            {
                case ConnectorType.Plate:
                    DrawToothPlate(output, _sharedColours.ToothPlateColour);
                    break;
                case ConnectorType.Screw:
                    DrawNut(output, _sharedColours.ScrewColour);
                    break;
                case ConnectorType.Bolt:
                    DrawBolt(output, _sharedColours.BoltColour);
                    break;
                // A washer connection is drawn as three layers in this order: the washer, then the
                // nut, then the bolt. Each later shape paints over the earlier ones.
                case ConnectorType.Washer:
                    DrawWasher(output, _sharedColours.WasherColour);
                    DrawNut(output, _sharedColours.NutColour);
                    DrawBolt(output, _sharedColours.BoltColour);
                    break;

                // Any connector type not listed above, including unknown values, is drawn as a
                // nail.
                default:
                    DrawNail(output, _sharedColours.NailColour);
                    break;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The box extends _connectorDiameter on each side of the point, so the circle is 2 ×
        /// _connectorDiameter wide. Its top uses +Y and its bottom −Y. DrawBolt draws the same
        /// shape and differs only in colour.
        /// </summary>
        private void DrawNail(OutputContext output, Colour colour)
        {
            Brush brush = new SolidBrush(colour);
            output.CurrentBrush = brush;

            foreach (Vector2 point in _connectionPoints)
            {
                output.DrawWorldEllipse(
                    point.X - _connectorDiameter,
                    point.Y + _connectorDiameter,
                    point.X + _connectorDiameter,
                    point.Y - _connectorDiameter);
            }

            // The null brush is reselected after drawing so that later drawing is not filled with
            // this colour.
            output.SelectStockObject(StockObject.NullBrush);
        }

        private void DrawBolt(OutputContext output, Colour colour)
        {
            Brush brush = new SolidBrush(colour);
            output.CurrentBrush = brush;

            foreach (Vector2 point in _connectionPoints)
            {
                output.DrawWorldEllipse(
                    point.X - _connectorDiameter,
                    point.Y + _connectorDiameter,
                    point.X + _connectorDiameter,
                    point.Y - _connectorDiameter);
            }

            output.SelectStockObject(StockObject.NullBrush);
        }

        private void DrawNut(OutputContext output, Colour colour)
        {
            Brush brush = new SolidBrush(colour);
            output.CurrentBrush = brush;

            // The inner radius (the distance from centre to a flat side) is 0.775 × diameter.
            // Dividing by 0.866 (√3/2) gives the vertex radius of a regular hexagon. For a
            // diameter of 2, inner is 1.55 and outer is about 1.79.
            double innerRadius = 0.775 * _connectorDiameter;
            double outerRadius = innerRadius / 0.866;

            foreach (Vector2 point in _connectionPoints)
            {
                // The hexagon has vertices at left and right on the centre line and four at ±half
                // the outer radius and ±the inner radius. It uses seven points because the last
                // repeats the first to close the outline.
                Vector2Collection hexagonPoints = new Vector2Collection(7);
                hexagonPoints.Add(new Vector2(point.X - outerRadius, point.Y));
                hexagonPoints.Add(new Vector2(point.X - outerRadius * 0.5, point.Y - innerRadius));
                hexagonPoints.Add(new Vector2(point.X + outerRadius * 0.5, point.Y - innerRadius));
                hexagonPoints.Add(new Vector2(point.X + outerRadius, point.Y));
                hexagonPoints.Add(new Vector2(point.X + outerRadius * 0.5, point.Y + innerRadius));
                hexagonPoints.Add(new Vector2(point.X - outerRadius * 0.5, point.Y + innerRadius));
                hexagonPoints.Add(new Vector2(point.X - outerRadius, point.Y));

                output.DrawWorldPolygon(hexagonPoints);
            }

            output.SelectStockObject(StockObject.NullBrush);
        }

        private void DrawWasher(OutputContext output, Colour colour)
        {
            Brush brush = new SolidBrush(colour);
            output.CurrentBrush = brush;

            // The washer circle is 1.5 times the connector's size, so it shows around the nut and
            // bolt drawn on top of it.
            double washerDiameter = _connectorDiameter * 1.5;
            foreach (Vector2 point in _connectionPoints)
            {
                output.DrawWorldEllipse(
                    point.X - washerDiameter,
                    point.Y + washerDiameter,
                    point.X + washerDiameter,
                    point.Y - washerDiameter);
            }

            output.SelectStockObject(StockObject.NullBrush);
        }

        private void DrawToothPlate(OutputContext output, Colour colour)
        {
            Brush brush = new SolidBrush(colour);
            output.CurrentBrush = brush;

            // The tooth plate marker is half the connector's size.
            double toothPlateDiameter = _connectorDiameter * 0.5;
            foreach (Vector2 point in _connectionPoints)
            {
                output.DrawWorldEllipse(
                    point.X - toothPlateDiameter,
                    point.Y + toothPlateDiameter,
                    point.X + toothPlateDiameter,
                    point.Y - toothPlateDiameter);
            }

            output.SelectStockObject(StockObject.NullBrush);
        }

        #endregion

        #region ILoggable

        public string LogId => _memberId;

        public string ObjectType => @"Member Moment Connections";

        public void DumpState(Log output)
        {
            output.WriteVerticies(@"Connection Points", _connectionPoints);
            output.WriteEnumField(@"Connector Type", _connectorType);
            // The logged diameter is the value already scaled to internal units.
            output.WriteDistanceField(@"Connector Diameter", _connectorDiameter);
        }

        #endregion
    }
}
