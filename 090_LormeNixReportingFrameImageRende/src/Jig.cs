/*
 * Draws a jig point as a filled dot or as a circle with a diagonal cross, and exposes its joint
 * id, position, chord flag and camber. InitialiseData reads an IJigPoint, negating Y before
 * scaling the position and scaling the camber by the Y factor. It then sets the interactive id
 * from the joint id and square world bounds around the point. The two colours are plain settable
 * properties, read only when drawing.
 */
using System;
using System.Globalization;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using Graphics = LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal class Jig : PassiveInteractive, ILoggable
    {
        private int _jointId;
        private Vector2 _position;
        private bool _isTopChord;
        private double _camber;

        private double _jigDotSize;
        private Colour _internalColour;
        private Colour _externalColour;
        private JigPointSymbol _drawingSymbol;
        
        public double Camber => _camber;
        public int JointId => _jointId;


        public Colour InternalColour { set { _internalColour = value; } get { return _internalColour; } }

        public Colour ExternalColour { set { _externalColour = value; } get { return _externalColour; } }

        public Vector2 JigPoint
        {
            get
            {
                return _position;
            }
        }

        public bool IsTopChord
        {
            get { return _isTopChord;}
        }

        /// <summary>
        /// Until InitialiseData runs, the jig sits at the origin on the top chord with a 3-unit dot
        /// drawn as a black circle.
        /// </summary>
        public Jig()
            : base(ArtefactType.Jig)
        {
            _internalColour = Colour.Black;
            _externalColour = Colour.Black;

            _position = Vector2.Origin;

            _jointId = 0;
            _isTopChord = true;
            _camber = 0.0;
            _jigDotSize = 3.0;
            _drawingSymbol = JigPointSymbol.Circle; 
        }
        
        public override void Draw(OutputContext output)
        {
            UpdateZOrder(output);
            
            output.SelectPen(PenList.Main, _externalColour);
            // Any symbol other than circle or cross draws nothing between selecting the pen and
            // releasing it.
            switch (_drawingSymbol)
            {
                case JigPointSymbol.Circle:
                    // The circle form fills with the internal colour and outlines with the
                    // external one, then clears the brush.
                    output.CurrentBrush = new Graphics.SolidBrush(_internalColour);
                    output.DrawWorldCircle(_position, _jigDotSize);
                    output.SelectStockObject(StockObject.NullBrush);
                    break;

                case JigPointSymbol.Cross:
                    output.DrawWorldCircle(_position, _jigDotSize);
                    // Cross arms are scaled by the ratio of logical units per point to the
                    // effective world scale, with a half-span of half the dot size: dot size 3
                    // gives 1.5 and offsets of 1.5 × cos 45° ≈ 1.06 in each axis before that ratio
                    // is applied.
                    double commonScale = OutputContext.LogicalUnitsPerPoint / output.EffectiveWorldUnitsScale;
                    double crossHalfSpan = _jigDotSize * 0.5;
                    double angle = Math.PI / 4.0;

                    double x = crossHalfSpan * Math.Cos(angle) * commonScale;
                    double y = crossHalfSpan * Math.Sin(angle) * commonScale;

                    // Strokes from (−x, −y) to (+x, +y) and from (+x, −y) to (−x, +y) relative to
                    // the point form an X centred on it.
                    output.MoveToWorldPosition(_position.X - x, _position.Y - y);
                    output.DrawWorldLineTo(_position.X + x, _position.Y + y);
                    output.MoveToWorldPosition(_position.X + x, _position.Y - y);
                    output.DrawWorldLineTo(_position.X - x, _position.Y + y);
                    break;
            }
            output.SelectStockObject(StockObject.NullPen);
        }
        public void InitialiseData(IJigPoint data, double jigDotSize, Vector2 scaleToInternal, JigPointSymbol drawingSymbol)
        {
            Source = data;

            _jointId = data.Id;
            // Location (500, 100) with scale (0.2, 0.2) becomes (100, -20).
            _position = new Vector2(data.JigPoint.X, -data.JigPoint.Y) * scaleToInternal;

            _isTopChord = data.IsTopChord;
            _camber = data.Camber * scaleToInternal.Y;
            _jigDotSize = jigDotSize;
            _drawingSymbol = drawingSymbol;

            InteractiveId = _jointId.ToString(CultureInfo.InvariantCulture);

            double halfSpan = _jigDotSize * 0.5;
            // World bounds extend half the dot size each way from the point.
            UpdateWorldBounds(_position, halfSpan, halfSpan);
        }

        #region ILoggable Implementation

        /// <summary>
        /// The joint id is padded to two digits, so joint 7 logs as "#07".
        /// </summary>
        public string LogId => string.Format(CultureInfo.InvariantCulture, "#{0:D2}", _jointId);

        public string ObjectType => "Jig Point";

        public void DumpState(Log output)
        {
            output.WritePositionField("Position", _position);

            if (output.Options.IsVerbose)
            {
                output.WriteBoolField("Is on Top Chord", _isTopChord);
                output.WriteDistanceField("Camber", _camber);
                output.WritePaperSizeField("Dot Size", _jigDotSize);
                output.WriteColourField("Internal Colour", _internalColour);
                output.WriteColourField("External Colour", _externalColour);
            }
        }

        #endregion
    }
}
