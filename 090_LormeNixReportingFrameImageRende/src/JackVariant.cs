/*
 * Represents a named jack variant as an interactive outline drawn from its points, with a quantity
 * and a top-chord flag that are kept for logging. Initialisation takes the points, uses the name
 * as the interactive id and sets world bounds from the points. The colour stays black until
 * UpdateColour changes it.
 */
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal class JackVariant : PassiveInteractive, ILoggable
    {
        public string Name => _name;

        public int Quantity => _quantity;

        public Vector2Collection Points => _points;

        private string _name;
        private bool _isTopChord;
        private int _quantity;
        private Vector2Collection _points;

        private Colour _colour;

        public JackVariant() : base(ArtefactType.JackVariant)
        {
            _quantity = 0;
            _isTopChord = false;
            _colour = Colour.Black;
            _points = new Vector2Collection();
        }

        public void InitialiseData(string name, int quantity, Vector2Collection points, bool isTopChord)
        {
            _name = name;
            _quantity = quantity;
            _isTopChord = isTopChord;
            _points = new Vector2Collection(points);

            InteractiveId = _name;

            // World bounds come from the points themselves, so the interactive area matches the
            // drawn outline.
            UpdateWorldBounds(_points, true);
        }

        public void UpdateColour(Colour colour)
        {
            _colour = colour;
        }

        public override void Draw(OutputContext output)
        {
            UpdateZOrder(output);

            output.SelectPen(PenList.Main, _colour);

            // Only shapes with at least four points are drawn: the outline polygon, then lines
            // from point 3 to point 1 and from point 0 to point 2, which form the two diagonals of
            // a four-point shape. With three or fewer points the pen is only selected and
            // released.
            if (_points != null && _points.Count > 3)
            {
                output.DrawWorldPolygon(_points);
                output.MoveToWorldPosition(_points[3]);
                output.DrawWorldLineTo(_points[1]);
                output.MoveToWorldPosition(_points[0]);
                output.DrawWorldLineTo(_points[2]);
            }

            output.SelectStockObject(StockObject.NullPen);
        }

        #region ILoggable Implementation

        public string LogId => _name;

        public string ObjectType => "Jack Variant";

        public void DumpState(Log output)
        {
            output.WriteVerticies("Points", _points);
            output.WriteColourField("Colour", _colour);
            output.WriteIntField("Quantity", _quantity);
            output.WriteBoolField("Is Top Chord Variant", _isTopChord);
        }
        #endregion
    }
}
