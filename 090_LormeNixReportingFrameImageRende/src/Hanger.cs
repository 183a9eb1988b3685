/*
 * Models one hanger on a frame image as an interactive artefact. It is built either from a hanger
 * data interface, which brings sizes, face and connection flags, or from loose values that give
 * only a position. Both initialisations store the location with Y negated, then set the
 * interactive id and world origin from the joint id, face and position. Draw picks item-colour or
 * plain drawing from the flag InitialiseItemColours sets, which stays false until that runs. Draw
 * paints a flanged rectangle for physical hangers shown on elevation, or a red failure marker, and
 * registers the drawn area as world bounds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using Graphics = LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal class Hanger : PassiveInteractive, ILoggable
    {
        /// <summary>
        /// Orders hangers by location X, then by Y when X is equal; hangers at the same point
        /// compare as equal.
        /// </summary>
        public static readonly IComparer<Hanger> CompareByAscendingLocation = new AscendingLocationComparer();
        
        private bool _isTop;
        private string _id;
        private string _fixing;
        /// <summary>
        /// Position with Y already negated, as set by either InitialiseData overload; it also
        /// becomes the world origin.
        /// </summary>
        private Vector2 _position;
        private int _quantity;
        private int _jointId;

        private Colour _colour;

        /// <summary>
        /// True only when the data was an IPhysicalHanger; without it nothing but the failure
        /// marker is ever drawn.
        /// </summary>
        private bool _hasSize;
        /// <summary>
        /// Width, height and flange width, each scaled by its own axis factor; zero unless the
        /// hanger is physical.
        /// </summary>
        private double _width;
        private double _height;
        private double _flange;

        /// <summary>
        /// Shift of the drawn rectangle from the position: X is added, while Y is subtracted, so a
        /// positive Y offset moves the rectangle towards lower Y.
        /// </summary>
        private double _elevationOffsetX;
        private double _elevationOffsetY;

        private bool _isOnBackFace;
        private bool _isFactoryFitted;
        private bool _isStandard;
        private bool _isNail;
        private bool _isHoldDown;
        /// <summary>
        /// Defaults to true; connection hangers switch it off during initialisation, and code in
        /// the same assembly can set it again.
        /// </summary>
        private bool _showOnElevation;

        /// <summary>
        /// Set only from the normal colours' outline, fill or background; inner-line and highlight
        /// colours do not affect it.
        /// </summary>
        private bool _hasItemColours;
        private ItemColours _normalItemColours;
        private ItemColours _highlightItemColours;
        
        public int JointId => _jointId;
        public int Quantity => _quantity;
        public Vector2 Location => _position;
        public string Id => _id;
        public bool IsTopHanger => _isTop;
        public bool IsPhysicalHanger => _hasSize;
        public bool IsOnBackFace => _isOnBackFace;
        public bool IsStandard => _isStandard;
        public bool IsNail => _isNail;
        public bool IsFactoryFitted => _isFactoryFitted;
        public bool IsHoldDown => _isHoldDown;

        public bool ShowOnElevation
        {
            get { return _showOnElevation; }
            internal set { _showOnElevation = value; }
        }

        /// <summary>
        /// Quantity and joint id start at -1 as not-yet-set values, and the id and fixing start
        /// empty rather than null.
        /// </summary>
        public Hanger() : base(ArtefactType.Hanger)
        {
            _id = string.Empty;
            _fixing = string.Empty;
            _quantity = -1;
            _jointId = -1;

            _isTop = false;
            _hasSize = false;

            _showOnElevation = true;
        }

        /// <summary>
        /// Copies a hanger from data and converts it with the per-axis scale, negating Y before
        /// scaling: location (1000, 200) with scale (0.1, 0.1) becomes (100, -20). Sizes, flange
        /// and elevation offsets are read only when the data is a physical hanger, and connection
        /// flags only when it is both physical and a connection.
        /// </summary>
        public void InitialiseData(IHanger data, Vector2 scaleToInternalUnits)
        {
            Source = data;
            
            _isTop = data.IsTop;
            _id = data.Id;
            _fixing = data.Fixing;
            _position = new Vector2(data.Location.X, -data.Location.Y) * scaleToInternalUnits;

            _colour = data.HangerColour;

            _quantity = data.Quantity;
            _jointId = data.JointId;

            if (data is IPhysicalHanger physical)
            {
                _hasSize = true;
                _width = physical.PhysicalSize.Width * scaleToInternalUnits.X;
                _height = physical.PhysicalSize.Height * scaleToInternalUnits.Y;
                _flange = physical.FlangeWidth * scaleToInternalUnits.X;
                _isOnBackFace = physical.IsOnBackFace;

                if (data is IPhysicalHangerConnection connection)
                {
                    _isFactoryFitted = connection.IsFactoryFitted;
                    _isStandard = connection.IsStandard;
                    _isNail = connection.IsNail;
                    _isHoldDown = connection.IsHoldDown;

                    // Connection hangers are hidden on elevation by default, so Draw skips their
                    // rectangle unless ShowOnElevation is set back to true.
                    _showOnElevation = false;
                }
                
                if (data is IHangerElevationOffset elevationOffset)
                {
                    _elevationOffsetX = elevationOffset.ElevationOffsetX * scaleToInternalUnits.X;
                    _elevationOffsetY = elevationOffset.ElevationOffsetY * scaleToInternalUnits.Y;
                }
            }

            // Runs last because the interactive id needs the joint id and face set above.
            RecalculateInteractiveInfo();
        }

        /// <summary>
        /// Builds a non-physical hanger from loose values; the location is not scaled and only its
        /// Y is negated, so (30, 40) becomes (30, -40). Clearing the size flag means Draw never
        /// paints a rectangle for it.
        /// </summary>
        public void InitialiseData(bool isTop, string id, string fixing, Vector2 location, int jointId, int quantity)
        {
            _isTop = isTop;
            _id = id;
            _fixing = fixing;
            _position = location;
            _position.Y *= -1.0;
            _quantity = quantity;
            _jointId = jointId;

            _hasSize = false;

            RecalculateInteractiveInfo();
        }

        /// <summary>
        /// Colours come out empty when the options ignore item colours or no coloured item is
        /// given; otherwise both normal and highlight sets are parsed with the options' colour
        /// parser.
        /// </summary>
        public void InitialiseItemColours(IColouredItem colouredItem, DiagramOptions options)
        {
            if (options.IgnoreItemSpecificColours || colouredItem == null)
            {
                _normalItemColours = ItemColours.EmptyItemColours;
                _highlightItemColours = ItemColours.EmptyItemColours;
            }
            else
            {
                _normalItemColours = new ItemColours(colouredItem.NormalItemColours, options.ColourParser);
                _highlightItemColours = new ItemColours(colouredItem.HighlightItemColours, options.ColourParser);
            }

            _hasItemColours = _normalItemColours.HasOutlineColour || _normalItemColours.HasFillColour|| _normalItemColours.HasBackgroundColour;
        }

        /// <summary>
        /// The z-order is updated before the fixing check, so a failure marker also takes its place
        /// in the order. A fixing of exactly four question marks draws the red marker and returns.
        /// </summary>
        public override void Draw(OutputContext output)
        {
            UpdateZOrder(output);

            if (_fixing == "????")
            {
                DrawFail(output);
                return;
            }
            
            if (IsPhysicalHanger && _showOnElevation)
            {
                // The rectangle starts at the offset position and reaches back by the height in Y:
                // position (100, -20), zero offsets and height 15 give a rectangle from Y -35 with
                // height 15, ending at the position's Y.
                Rectangle hangerBounds = new Rectangle(new Vector2(_position.X + _elevationOffsetX, _position.Y - _elevationOffsetY - _height), new Size(_width, _height));
                UpdateWorldBounds(hangerBounds, false);

                if (_hasItemColours)
                {
                    DrawUsingItemColours(output, hangerBounds);
                }
                else
                {
                    DrawWithNoItemColours(output, hangerBounds);
                }

                // Leaves no pen or brush selected so later drawing does not inherit the hanger's.
                output.SelectStockObject(StockObject.NullPen);
                output.SelectStockObject(StockObject.NullBrush);
            }
        }

        private void DrawUsingItemColours(OutputContext output, Rectangle hangerBounds)
        {
            // Outline falls back to black, background to white and fill to the hanger's own colour
            // when the item colours omit them.
            Colour penColour = _normalItemColours.HasOutlineColour ? _normalItemColours.OutlineColour : Colour.Black;
            output.SelectPen(PenList.Bearing, penColour);
            
            Graphics.Brush outerBrush = new Graphics.SolidBrush(_normalItemColours.HasBackgroundColour ? _normalItemColours.BackgroundColour : Colour.White);
            Colour fillColour = _normalItemColours.HasFillColour ? _normalItemColours.FillColour : _colour;
            Graphics.Brush innerBrush = new Graphics.SolidBrush(fillColour);
    
            // When the flanges leave one unit of width or less between them, the whole rectangle
            // is filled instead of drawing two strips: width 10 with flange 5 leaves 0. A fill
            // that is not fully opaque first gets the background beneath it, so it blends over
            // that. A zero flange never takes this path.
            if (_flange != 0.0 && _width - (2 * _flange) <= 1.0)
            {
                if (fillColour.Alpha != 255)
                {                
                    output.CurrentBrush = outerBrush;
                    output.DrawWorldRectangle(hangerBounds);
                }
                output.CurrentBrush = innerBrush;
                output.DrawWorldRectangle(hangerBounds);
                return;
            }

            // Otherwise the background fills the whole rectangle and the fill colour covers only
            // the two flange strips.
            output.CurrentBrush = outerBrush;
            output.DrawWorldRectangle(hangerBounds);
    
            output.CurrentBrush = innerBrush;

            // The left strip keeps the rectangle's X with the flange as its width; the right one
            // moves across by width minus flange, so width 40 and flange 5 give strips from 0 to 5
            // and 35 to 40 past the left edge.
            Rectangle leftFlangeBounds = hangerBounds;
            leftFlangeBounds.Width = _flange;
            Rectangle rightFlangeBounds = leftFlangeBounds;
            rightFlangeBounds.X += (_width - _flange);

            output.DrawWorldRectangle(leftFlangeBounds);
            output.DrawWorldRectangle(rightFlangeBounds);
        }

        /// <summary>
        /// Draws a black outline round a white body, or a hollow body when the hanger colour is
        /// fully transparent, then fills both flange strips with the hanger colour.
        /// </summary>
        private void DrawWithNoItemColours(OutputContext output, Rectangle hangerBounds)
        {
            Graphics.Brush innerBrush = new Graphics.SolidBrush(_colour);

            output.SelectPen(PenList.Bearing, _colour);

            Rectangle leftFlangeBounds = hangerBounds;
            leftFlangeBounds.Width = _flange;
            Rectangle rightFlangeBounds = leftFlangeBounds;
            rightFlangeBounds.X += (_width - _flange);

            output.SelectPen(PenList.Bearing, Colour.Black);
            if (_colour.Alpha == 0)
            {
                output.SelectStockObject(StockObject.NullBrush);
            }
            else
            {
                output.CurrentBrush = new Graphics.SolidBrush(Colour.White);
            }
            output.DrawWorldRectangle(hangerBounds);
                
            output.CurrentBrush = innerBrush;
            output.DrawWorldRectangle(leftFlangeBounds);
            output.DrawWorldRectangle(rightFlangeBounds);
        }

        #region Private Helpers

        private void RecalculateInteractiveInfo()
        {
            // Joins the joint id, in invariant culture, with the face: joint 12 on the back face
            // gives "12-Back", and a hanger whose face flag is unset gets "Front".
            InteractiveId = $"{_jointId.ToString(CultureInfo.InvariantCulture)}-{(_isOnBackFace ? "Back" : "Front")}";

            WorldOrigin = _position;
        }

        /// <summary>
        /// Draws a red circle crossed by one diagonal stroke. Its half-size is 50 × cos 45°, about
        /// 35.36, and its centre sits that far below the position in Y.
        /// </summary>
        private void DrawFail(OutputContext output)
        {
            output.SelectStockObject(StockObject.NullBrush);
            output.SelectPen(PenList.Bearing, new Colour(255, 0, 0));

            double grid = 50 * Math.Cos(Math.PI / 4);

            double x = _position.X;
            double y = _position.Y - grid;
            
            // The bounds are registered as the square enclosing the marker, around its centre.
            UpdateWorldBounds(new Rectangle(new Vector2(x - grid, y - grid), new Vector2(x + grid, y + grid)), false);
            output.DrawWorldEllipse(x - grid, y - grid, x + grid, y + grid);
            Vector2Collection points = new Vector2Collection(2);
            points.Add(new Vector2(x - grid, y - grid));
            points.Add(new Vector2(x + grid, y + grid));
            output.DrawWorldPolyline(points);
            output.SelectStockObject(StockObject.NullPen);
        }
        #endregion
        
        #region ILoggable Implementation

        public string LogId => _id;

        public string ObjectType => "Hanger";

        /// <summary>
        /// Fixing, position and joint id are always written; the top flag and quantity only in
        /// verbose logs.
        /// </summary>
        public void DumpState(Log output)
        {
            output.WriteStringField("Fixing", _fixing);
            output.WritePositionField("Position", _position);
            output.WriteIntField("Joint ID", _jointId);

            if (output.Options.IsVerbose)
            {
                output.WriteBoolField("Is Top", _isTop);
                output.WriteIntField("Quantity", _quantity);
            }
        }
        #endregion
        
        private class AscendingLocationComparer : IComparer<Hanger>
        {
            public int Compare(Hanger x, Hanger y)
            {
                int diff = Vector2.CompareAscendingX.Compare(x.Location, y.Location);
                if (diff == 0)
                {
                    // Reached only on a tie in X; a tie on both axes returns zero.
                    diff = Vector2.CompareAscendingY.Compare(x.Location, y.Location);
                }

                return diff;
            }
        }
    }
}
