/*
 * Draws a notch, a polygon laid over a member, using a fill colour and an outline colour.
 * InitialiseData must be called to give it its source, member and shape. Until then it has no
 * points, white fill, black outline and ref id −1. The interactive id is built from the member id
 * and ref id, and it is rebuilt whenever either changes through InitialiseData or the RefId
 * setter.
 */
using System.Globalization;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// A notch is simply a shape that is overlayed on top of a member.
    /// </summary>
    internal class Notch : PassiveInteractive, ILoggable
    {
        #region Data

        private int _refId;
        private string _memberId;
        private Vector2Collection _points;
        private Colour _fillColour;
        private Colour _lineColour;

        #endregion

        #region Properties

        public int RefId
        {
            get { return _refId; }
            set
            {
                // The id is rebuilt only when the value actually changes.
                if (_refId != value)
                {
                    _refId = value;
                    RecalculateId();
                }
            }
        }

        public string MemberId => _memberId;

        public Colour LineColour
        {
            get { return _lineColour; }
            set { _lineColour = value; }
        }

        public Colour FillColour
        {
            get { return _fillColour; }
            set { _fillColour = value; }
        }

        #endregion

        #region Constructors

        public Notch()
            : base(ArtefactType.Notch)
        {
            // A ref id of −1 means "none", so the interactive id is the member id alone.
            _refId = -1;
            _memberId = string.Empty;
            _points = new Vector2Collection();
            _fillColour = Colour.White;
            _lineColour = Colour.Black;
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Initialises the data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="memberId">The member id.</param>
        /// <param name="scaleToInternalUnits">The scale to internal units.</param>
        public void InitialiseData(IReduction data, string memberId, Vector2 scaleToInternalUnits)
        {
            Source = data;
            _memberId = memberId;

            // The scale is multiplied by (1, −1) before the shape's points are scaled, which
            // negates the vertical axis as the other artefacts do.
            Vector2 screenScale = new Vector2(1.0, -1.0) * scaleToInternalUnits;
            _points = data.Shape.Points.ScaleTo(screenScale);

            // The id is rebuilt because the member id was just replaced. The bounds are then taken
            // from the new points.
            RecalculateId();
            UpdateWorldBounds(_points, true);
        }

        #endregion

        #region Overriden Methods

        public override void Draw(OutputContext output)
        {
            UpdateZOrder(output);

            Brush brush = new SolidBrush(_fillColour);

            output.SelectPen(PenList.Main, _lineColour);
            output.CurrentBrush = brush;
            output.DrawWorldPolygon(_points);

            // Pen and brush are reset to null so that later drawing does not inherit the notch's
            // colours.
            output.SelectStockObject(StockObject.NullPen);
            output.SelectStockObject(StockObject.NullBrush);
        }

        #endregion

        #region Private Methods

        private void RecalculateId()
        {
            // For member "M3", a ref id of −1 gives "M3" and a ref id of 2 gives "M3-2".
            if (_refId < 0)
                InteractiveId = _memberId;
            else
                InteractiveId = string.Format(CultureInfo.InvariantCulture, @"{0}-{1}", _memberId, _refId);
        }

        #endregion

        /// <summary>
        /// D2 pads the ref id to two digits, so ref 2 logs as "M3 #02" and the default −1 logs as
        /// "M3 #-01".
        /// </summary>
        public string LogId => string.Format(CultureInfo.InvariantCulture, @"{0} #{1:D2}", _memberId, _refId);

        public string ObjectType => @"Notch";

        public void DumpState(Log output)
        {
            output.WriteVerticies(@"Polygon", _points);
            output.WriteColourField(@"Fill Colour", _fillColour);
            output.WriteColourField(@"Line Colour", _lineColour);
        }
    }
}
