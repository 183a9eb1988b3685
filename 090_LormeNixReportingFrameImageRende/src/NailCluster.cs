/*
 * Draws a nail cluster as a filled, outlined polygon with its label centred inside. The
 * constructor scales the polygon into internal units with Y negated, builds the "member-label"
 * interactive id, and sets the world bounds from the polygon. Draw fills the polygon, clears pen
 * and brush, and then calls DrawLabel. DrawLabel sizes the font either from a fixed text size or
 * from the polygon's height, and uses FindExtremity to find the centre and baseline.
 */
using System;
using System.Globalization;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Interactive;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal class NailCluster : PassiveInteractive, ILoggable
    {
        #region Data

        private readonly int _memberType;
        private Vector2Collection _polygonPoints;
        private readonly string _memberName;
        private readonly string _clusterLabel;
        private readonly double _clusterTextSize;
        private readonly Colour _clusterColour;
        private readonly Colour _clusterFillColour;

        public string MemberName => _memberName;

        #endregion

        #region Constructors

        /// <summary>
        /// A clusterTextSize of 0 tells DrawLabel to size the label from the polygon height
        /// instead.
        /// </summary>
        public NailCluster(INailCluster data, double clusterTextSize, Colour clusterColour,
                            Colour clusterFillColour, Vector2 scaleToInternalUnits)
            : base(ArtefactType.NailCluster)
        {
            Source = data;

            Vector2 typedScaleToInternalUnits = new Vector2(scaleToInternalUnits.X, -scaleToInternalUnits.Y);

            _memberType = data.MemberType;
            _polygonPoints = data.Polygon.ScaleTo(typedScaleToInternalUnits);
            _memberName = data.MemberName;
            _clusterLabel = data.ClusterLabel;
            _clusterTextSize = clusterTextSize;
            _clusterColour = clusterColour;
            _clusterFillColour = clusterFillColour;

            // For example, member "W1" with cluster label "A" gives "W1-A". The invariant culture
            // keeps the format the same on every machine.
            InteractiveId = string.Format(CultureInfo.InvariantCulture, @"{0}-{1}", _memberName, _clusterLabel);
            UpdateWorldBounds(_polygonPoints, true);
        }

        #endregion

        #region Overriden Methods

        public override void Draw(OutputContext output)
        {
            UpdateZOrder(output);

            Brush fillBrush = new SolidBrush(_clusterFillColour);

            output.SelectPen(PenList.Dimension, _clusterColour);
            output.CurrentBrush = fillBrush;
            output.DrawWorldPolygon(_polygonPoints);

            // Pen and brush are reset before the label is drawn, so neither the outline colour nor
            // the fill carries over to later drawing.
            output.SelectStockObject(StockObject.NullBrush);
            output.SelectStockObject(StockObject.NullPen);

            DrawLabel(output);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Finds an extremity on the polygon.
        /// </summary>
        public Vector2 FindExtremity(ExtremityType extremityType)
        {
            // An empty polygon returns this newly constructed Vector2 unchanged.
            Vector2 result = new Vector2();
            // The first point seeds the result, and every later point is compared against it.
            bool first = true;

            foreach (Vector2 point in _polygonPoints)
            {
                if (first)
                {
                    first = false;
                    result = point;
                }
                else
                {
                    // Topmost picks the smallest Y and Bottommost the largest. The comparisons are
                    // strict, so on a tie the earliest point is kept.
                    switch (extremityType)
                    {
                        case ExtremityType.Leftmost:
                            if (point.X < result.X)
                            {
                                result = point;
                            }
                            break;

                        case ExtremityType.Topmost:
                            if (point.Y < result.Y)
                            {
                                result = point;
                            }
                            break;

                        case ExtremityType.Rightmost:
                            if (point.X > result.X)
                            {
                                result = point;
                            }
                            break;

                        case ExtremityType.Bottommost:
                            if (point.Y > result.Y)
                            {
                                result = point;
                            }
                            break;
                    }
                }
            }

            return result;
        }

        private void DrawLabel(OutputContext output)
        {
            // The label is drawn with an opaque background over the filled polygon, and this is
            // switched back off at the end.
            output.IsOpaque = true;
            output.SelectPen(PenList.Main, Colour.Black);

            Font font;
            output.GetFont(out font, FontList.Standard);
            // For polygon Y values running from 2 to 10, clusterHeight is 8. It is never negative.
            double clusterHeight = FindExtremity(ExtremityType.Bottommost).Y - FindExtremity(ExtremityType.Topmost).Y;
            // A nonzero fixed text size wins. Otherwise the font height is 85% of the cluster
            // height, converted through the world scale to logical units and then to points. For
            // example, a height of 8 at a scale of 10 gives 68 logical units before conversion.
            if (_clusterTextSize != 0)
            {
                font.Height = _clusterTextSize;
            }
            else
            {
                font.Height = OutputContext.ConvertLogicalUnitsToPoints(clusterHeight *
                                                                        output.WorldUnitsScale * 0.85);
            }

            const uint horizontalCentreVerticalBaseline = 30;
            // The alignment is set before measuring and drawing, so DrawWorldText places the text
            // relative to the position computed below.
            output.TextAlign = horizontalCentreVerticalBaseline;

            // The height is set on the font returned by GetFont, and a clone of that font becomes
            // the current font used for measuring and drawing.
            Font tempFont = font.Clone() as Font;
            output.CurrentFont = tempFont;
            Size textSize = output.CalculateTextExtent(_clusterLabel);

            // This is half the gap between the cluster height and the text height in world units.
            // For example, a height of 8 and text 40 units high at a scale of 10 gives (8 − 4) / 2
            // = 2.
            double positionOffset = (clusterHeight - textSize.Height / output.WorldUnitsScale) / 2;

            // X is the midpoint of the leftmost and rightmost points. Y is the bottommost Y less
            // the offset, 10 − 2 = 8 in the example.
            Vector2 position = new Vector2((FindExtremity(ExtremityType.Rightmost).X + FindExtremity(ExtremityType.Leftmost).X) / 2,
                                           FindExtremity(ExtremityType.Bottommost).Y - positionOffset);

            output.DrawWorldText(position.X, position.Y, _clusterLabel);

            // The system font and a transparent background are restored so that text drawn later
            // is not affected.
            output.SelectStockObject(StockObject.SystemFont);
            output.IsOpaque = false;
        }

        #endregion

        #region ILoggable

        /// <summary>
        /// For example, this gives "W1 [A]" for member "W1" and label "A".
        /// </summary>
        public string LogId =>
            string.Format(CultureInfo.InvariantCulture, @"{0} [{1}]", _memberName, _clusterLabel);

        public string ObjectType => @"Nail Cluster";

        public void DumpState(Log output)
        {
            output.WriteVerticies(@"Polygon", _polygonPoints);

            // The member type, text size and colours are logged only when verbose output is on.
            if (output.Options.IsVerbose)
            {
                output.WriteIntField(@"Member Type", _memberType);
                output.WritePaperSizeField(@"Text Size", _clusterTextSize);
                output.WriteColourField(@"Outline Colour", _clusterColour);
                output.WriteColourField(@"Fill Colour", _clusterFillColour);
            }
        }

        #endregion
    }
}
