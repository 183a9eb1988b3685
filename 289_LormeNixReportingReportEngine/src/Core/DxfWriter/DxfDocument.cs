/*
 * Builds a two-dimensional DXF drawing in memory and writes it out in one pass. Callers load a
 * property file, then pick a layer, line type, colour and font style; these choices are held as
 * current state and stamped onto each entity as it is added. Line types, layers and text styles go
 * into three tables whose entries are created on first use, and entities are kept in insertion
 * order. WriteToFile then emits the HEADER, TABLES and ENTITIES sections followed by EOF.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LormeNix.Reporting.ReportEngine.Core.DxfWriter
{
    public class DxfDocument
    {
        /// <summary>
        /// Colour index numbers; elsewhere in this class 0 means no colour code is written for an
        /// entity.
        /// </summary>
        public const int DXF_COLOUR_RED = 1;
        public const int DXF_COLOUR_YELLOW = 2;
        public const int DXF_COLOUR_GREEN = 3;
        public const int DXF_COLOUR_CYAN = 4;
        public const int DXF_COLOUR_BLUE = 5;
        public const int DXF_COLOUR_MAGENTA = 6;
        public const int DXF_COLOUR_BLACK = 7;

        /// <summary>
        /// Keys under which the built-in line types are stored in the line-type table; they differ
        /// from the LTYPE names written to the file.
        /// </summary>
        private const string DEFAULT_SOLID = "DEFAULT_SOLID";
        private const string DEFAULT_DOTTED = "DEFAULT_DOTTED";
        private const string DEFAULT_DASHED = "DEFAULT_DASHED";
        private const string DEFAULT_DOTDASH = "DEFAULT_DOTDASH";

        private DxfProperties _dxfProperties;
        private DxfPalette _dxfPalette;
        private DxfTable _styleTable;
        private DxfTable _lineTypeTable;
        private DxfTable _layerTable;
        /// <summary>
        /// Entities in the order they were added, which is also the order they are written;
        /// polyline vertices rely on this ordering.
        /// </summary>
        private List<DxfEntity> _entities;
        /// <summary>
        /// Thickness per layer id, filled only for layers found in the property file.
        /// </summary>
        private Dictionary<string, double> _layerNameToLineThicknessMap;

        /// <summary>
        /// Current-state fields are read when each entity is created, so changing them later does
        /// not alter entities already added.
        /// </summary>
        private string _currentLayerName;
        private string _currentStyleName;
        private string _currentLineTypeName;
        private double _currentFontHeight;
        private double _currentFontWidthRatio;

        private int _currentColor;
        private int _currentFillColor;
        /// <summary>
        /// When false, AddEntity leaves the entity colour at 0, so no colour code is written and
        /// the layer colour applies.
        /// </summary>
        private bool _layerColourOverridden;
        private bool _layerFillColourOverridden;

        /// <summary>
        /// Suffix for generated style names, incremented only when a new style is created.
        /// </summary>
        private int _nextFontStyleIndex;
        public DxfDocument()
        {
            _dxfProperties = new DxfProperties();
            _entities = new List<DxfEntity>();
            _dxfPalette = new DxfPalette();
            _styleTable = new DxfTable();
            _lineTypeTable = new DxfTable();
            _layerTable = new DxfTable();
            _layerNameToLineThicknessMap = new Dictionary<string, double>();
        }

        /// <summary>
        /// Set by UseLayer from the per-layer map and copied into circles, lines and polylines as
        /// they are added.
        /// </summary>
        internal double LineThickness { get; set; }
        internal double TextAngle { get; set; }
        internal DxfHorizontalJustification HorizontalJustification { get; set; }
        internal DxfVerticalJustification VerticalJustification { get; set; }

        /// <summary>
        /// Only on a successful load are colours, font height, width ratio and justification reset;
        /// on failure the current state is left as it was and false is returned.
        /// </summary>
        public bool OpenDxfDocumentProperties(string propertyFileName)
        {
            if (_dxfProperties.Open(propertyFileName))
            {
                SetDxfDefaults();
                return true;
            }

            return false;
        }

        /// <summary>
        /// The enum is mapped to a built-in line type whose definition is created the first time it
        /// is needed. The string overload then selects it and finds it already in the table.
        /// Unrecognised enum values leave the current line type unchanged.
        /// </summary>
        public void UseLineType(DxfLineType lineType)
        {
            switch (lineType)
            {
                case DxfLineType.Solid:
                    if (!_lineTypeTable.Exists(DEFAULT_SOLID))
                    {
                        CreateDefaultSolidLine();
                    }

                    UseLineType(DEFAULT_SOLID);
                    break;
                case DxfLineType.Dotted:
                    if (!_lineTypeTable.Exists(DEFAULT_DOTTED))
                    {
                        CreateDefaultDottedLine();
                    }

                    UseLineType(DEFAULT_DOTTED);
                    break;
                case DxfLineType.Dashed:
                    if (!_lineTypeTable.Exists(DEFAULT_DASHED))
                    {
                        CreateDefaultDashedLine();
                    }

                    UseLineType(DEFAULT_DASHED);
                    break;
                case DxfLineType.DotDash:
                    if (!_lineTypeTable.Exists(DEFAULT_DOTDASH))
                    {
                        CreateDefaultDotDashLine();
                    }

                    UseLineType(DEFAULT_DOTDASH);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Colours go to 0 (not written), font height to 0 and justification to top-left; the
        /// override flags, current layer and current line type are not reset.
        /// </summary>
        public void SetDxfDefaults()
        {
            _currentColor = 0;
            _currentFillColor = 0;
            _currentFontHeight = 0.0;
            VerticalJustification = DxfVerticalJustification.Top;
            HorizontalJustification = DxfHorizontalJustification.Left;
            _currentFontWidthRatio = 0.6f;
        }

        /// <summary>
        /// An arbitrary colour is snapped to the nearest palette index and marked as an explicit
        /// override; the chosen index is returned.
        /// </summary>
        public int SetColour(System.Drawing.Color colour)
        {
            _currentColor = _dxfPalette.GetNearestDxfColour(colour);
            _layerColourOverridden = true;
            return _currentColor;
        }

        /// <summary>
        /// An index the palette accepts becomes the current colour. Any other index clears the
        /// override, so entities fall back to the layer colour, and 0 is returned.
        /// </summary>
        public int SetColour(int colourIndex)
        {
            if (_dxfPalette.CheckDxfColourIndex(colourIndex))
            {
                _currentColor = colourIndex;
                _layerColourOverridden = true;
            }
            else
            {
                _currentColor = 0;
                _layerColourOverridden = false;
            }

            return _currentColor;
        }

        /// <summary>
        /// Same rules as SetColour, but the fill colour applies only to SOLID entities.
        /// </summary>
        public int SetFillColour(System.Drawing.Color colour)
        {
            _currentFillColor = _dxfPalette.GetNearestDxfColour(colour);
            _layerFillColourOverridden = true;
            return _currentFillColor;
        }

        public int SetFillColour(int colourIndex)
        {
            if (_dxfPalette.CheckDxfColourIndex(colourIndex))
            {
                _currentFillColor = colourIndex;
                _layerFillColourOverridden = true;
            }
            else
            {
                _currentFillColor = 0;
                _layerFillColourOverridden = false;
            }

            return _currentFillColor;
        }

        /// <summary>
        /// The percentage margin from the properties is added to the font height, e.g. height 10
        /// with a margin of 20 gives 10 × 1.2 = 12.
        /// </summary>
        public double GetTextHeight()
        {
            var textMargin = 1.0 + _dxfProperties.TextHeightMargin / 100.0;
            return _currentFontHeight * textMargin;
        }

        /// <summary>
        /// Width is estimated as height × width ratio per character, then the width margin is
        /// added; e.g. height 10, ratio 0.6 and "abc" give 18, and a margin of 10 makes 19.8. A
        /// null text throws.
        /// </summary>
        public double GetTextWidth(string text)
        {
            var width = (_currentFontHeight * _currentFontWidthRatio) * (double)text.Length;

            var textMargin = 1.0 + _dxfProperties.TextWidthMargin / 100.0;

            return width * textMargin;
        }

        /// <summary>
        /// An id already in the table reuses its entry name. Otherwise a definition from the
        /// property file is added and selected. If neither source has the id, the raw id becomes
        /// the current name, no table entry is added and false is returned.
        /// </summary>
        public bool UseLineType(string lineTypeId)
        {
            string lineTypeName;

            if (!_lineTypeTable.GetEntryName(lineTypeId, out lineTypeName))
            {
                DxfLType lineType;

                if (_dxfProperties.GetLTypeDefinition(lineTypeId, out lineType))
                {
                    _lineTypeTable.AddEntry(lineTypeId, lineType);
                    _currentLineTypeName = lineType.Name;
                    return true;
                }
                else
                {
                    _currentLineTypeName = lineTypeId;
                    return false;
                }
            }
            else
            {
                _currentLineTypeName = lineTypeName;
                return true;
            }
        }

        /// <summary>
        /// Selecting any layer clears the colour override, so a colour set before UseLayer does not
        /// carry over. On first use an id gets a table entry, either from the property file or as a
        /// black layer using the current line type. The line thickness then comes from the
        /// per-layer map and defaults to 0.
        /// </summary>
        public void UseLayer(string layerId)
        {
            _layerColourOverridden = false;

            string layerName;
            if (!_layerTable.GetEntryName(layerId, out layerName))
            {
                DxfLayer layer;

                if (_dxfProperties.GetLayerDefinition(layerId, out layer))
                {
                    _layerNameToLineThicknessMap[layerId] = _dxfProperties.GetLineThicknessForLayer(layerId);
                }
                else
                {
                    layer = new DxfLayer
                    {
                        Name = layerId,
                        ColourIndex = DXF_COLOUR_BLACK,
                        LineTypeName = _currentLineTypeName,
                    };
                    LineThickness = 0;
                }

                _layerTable.AddEntry(layerId, layer);
                layerName = layer.Name;
            }

            _currentLayerName = layerName;

            double thickness;
            if (_layerNameToLineThicknessMap.TryGetValue(layerId, out thickness))
            {
                LineThickness = thickness;
            }
            else
            {
                LineThickness = 0; // use entity default thickness
            }
        }

        /// <summary>
        /// A style is reused only when height, width factor and font file all match exactly (double
        /// equality). Otherwise a new style named TextStyle0, TextStyle1 and so on is added. The
        /// chosen style's height and width ratio then drive text measurement and AddText.
        /// </summary>
        public void UseFontStyle(double textHeight, double widthFactor, string fontFileName)
        {
            var style = _styleTable.TableEntries.Select(e => (DxfStyle)e.Value)
                .FirstOrDefault(s => s.TextHeight == textHeight
                                     && s.WidthFactor == widthFactor
                                     && s.FontFileName == fontFileName);
            if (style == null)
            {
                style = new DxfStyle
                {
                    Name = string.Format("TextStyle{0}", _nextFontStyleIndex++),
                    TextHeight = textHeight,
                    WidthFactor = widthFactor,
                    FontFileName = fontFileName
                };
                _styleTable.AddEntry(style.Name, style);
            }

            _currentStyleName = style.Name;
            _currentFontHeight = style.TextHeight;
            _currentFontWidthRatio = style.WidthFactor;
        }

        /// <summary>
        /// The circle takes the current line thickness here, and the current layer, line type and
        /// colour through AddEntity.
        /// </summary>
        public void AddCircle(Point centrePoint, double radius)
        {
            var circle = new DxfCircle();
            circle.Centre = centrePoint;
            circle.Radius = radius;
            circle.Thickness = LineThickness;

            AddEntity(circle);
        }

        /// <summary>
        /// A zero width or height, or the AsNothing setting, adds nothing. A box with width 100 and
        /// height 98 gives |100/98 − 1| ≈ 0.02 &lt; 0.05, so it is drawn as a circle of diameter
        /// 100 whose centre lies 50 from the lower-left corner on both axes. Other boxes are
        /// approximated with straight lines.
        /// </summary>
        public void AddEllipse(Point bottomLeftPoint, Point topRightPoint)
        {
            double width = Math.Abs(topRightPoint.X - bottomLeftPoint.X);
            double height = Math.Abs(bottomLeftPoint.Y - topRightPoint.Y);

            var ellipseHandling = _dxfProperties.EllipseHandling;
            if (ellipseHandling == DxfEllipseHandling.AsNothing ||
                width == 0.0 ||
                height == 0.0)
            {
                return;
            }

            // AsCircle sends every box down this branch; otherwise it is taken only when width
            // differs from height by less than 5% of height.
            if (ellipseHandling == DxfEllipseHandling.AsCircle ||
                Math.Abs((width / height) - 1.0) < 5.0 / 100.0)
            {
                var diameter = Math.Max(width, height);

                var point = new Point(Math.Min(bottomLeftPoint.X, topRightPoint.X) + diameter / 2.0,
                              Math.Min(bottomLeftPoint.Y, topRightPoint.Y) + diameter / 2.0);

                AddCircle(point, diameter / 2.0);
            }
            else
            {
                // The line approximation is drawn only when the first point is strictly left of
                // and below the second; other corner orders add nothing.
                if (bottomLeftPoint.X < topRightPoint.X && bottomLeftPoint.Y < topRightPoint.Y)
                {
                    Point ellipseCenter = new Point((bottomLeftPoint.X + topRightPoint.X) / 2.0,
                                  (bottomLeftPoint.Y + topRightPoint.Y) / 2.0);

                    AddEllipseSegmentLines(width, height, ellipseCenter, true);

                    AddEllipseSegmentLines(width, height, ellipseCenter, false);
                }
            }
        }

        /// <summary>
        /// The points are handed to the SOLID entity as given; its colour comes from the fill
        /// colour, not the line colour.
        /// </summary>
        public void AddSolid(Point[] points)
        {
            var solidEntity = new DxfSolid();
            solidEntity.AddPoints(points);

            AddEntity(solidEntity);
        }

        public void AddLine(Point startPoint, Point endPoint)
        {
            var line = new DxfLine();

            line.StartPoint = startPoint;
            line.EndPoint = endPoint;
            line.LineTypeName = _currentLineTypeName;
            line.Thickness = LineThickness;

            AddEntity(line);
        }

        /// <summary>
        /// Emits a POLYLINE header, one VERTEX per point and a closing SEQEND as consecutive
        /// entities, each stamped with the current layer, line type and colour. An empty array
        /// gives a header followed directly by SEQEND.
        /// </summary>
        public void AddPolyLine(Point[] points, DxfPolylineType polylineType)
        {
            var polyline = new DxfPolyLine();

            polyline.LineTypeName = _currentLineTypeName;
            polyline.Thickness = LineThickness;
            polyline.IsOpen = (polylineType == DxfPolylineType.Open);
            AddEntity(polyline);

            for (int iIndex = 0; iIndex < points.Length; ++iIndex)
            {
                var vertexEntity = new DxfVertex(points[iIndex]);

                AddEntity(vertexEntity);
            }

            AddEntity(new DxfSeqEnd());
        }

        /// <summary>
        /// Angle, justification, current style, font metrics and both margins are captured at the
        /// time of the call.
        /// </summary>
        public void AddText(Point textPoint, string text)
        {
            var textEntity = new DxfText();
            textEntity.Text = text;
            textEntity.Angle = TextAngle;
            textEntity.StartPoint = textPoint;
            textEntity.StyleName = _currentStyleName;
            textEntity.HorizontalJustification = HorizontalJustification;
            textEntity.VerticalJustification = VerticalJustification;
            textEntity.Height = _currentFontHeight;
            textEntity.HeightMargin = _dxfProperties.TextHeightMargin;
            textEntity.WidthRatio = _currentFontWidthRatio;
            textEntity.WidthMargin = _dxfProperties.TextWidthMargin;

            AddEntity(textEntity);
        }

        /// <summary>
        /// Sections are written in the order HEADER (empty), TABLES, ENTITIES, then EOF, and the
        /// writer is closed afterwards.
        /// </summary>
        public bool WriteToFile(string filePath)
        {
            var dxfFile = new DxfFile();

            if (dxfFile.Open(filePath))
            {
                WriteHeader(dxfFile);
                WriteTables(dxfFile);

                dxfFile.WriteSectionHeader("ENTITIES");

                foreach (var entity in _entities)
                {
                    entity.Write(dxfFile);
                }

                dxfFile.WriteSectionFooter();

                dxfFile.WriteEOF();

                dxfFile.Close();

                return true;
            }

            return false;
        }

        /// <summary>
        /// The entity's layer and line type are overwritten with the current ones. SOLID entities
        /// take the fill colour and all others the line colour, each only when that override is
        /// set; otherwise Colour stays 0 and is left out of the output.
        /// </summary>
        private void AddEntity(DxfEntity entity)
        {
            entity.LayerName = _currentLayerName;
            entity.LineTypeName = _currentLineTypeName;
            if (entity.EntityType == "SOLID")
            {
                if (_layerFillColourOverridden)
                {
                    entity.Colour = _currentFillColor;
                }
            }
            else
                if (_layerColourOverridden)
            {
                entity.Colour = _currentColor;
            }

            _entities.Add(entity);
        }

        /// <summary>
        /// The solid line type has no pattern elements, so its LTYPE record carries an element
        /// count of 0.
        /// </summary>
        private void CreateDefaultSolidLine()
        {
            var lineType = new DxfLType();
            lineType.Name = "LineType_SOLID";
            lineType.IsPatternDefined = false;
            lineType.LineDescription = "Solid Line Type";

            _lineTypeTable.AddEntry(DEFAULT_SOLID, lineType);
        }

        /// <summary>
        /// A dot (0) followed by a gap of 0.25, both scaled; with LineTypeScale 2 the elements are
        /// 0 and −0.5 and the pattern length is 0.5.
        /// </summary>
        private void CreateDefaultDottedLine()
        {
            var lineType = new DxfLType();
            lineType.Name = "LineType_DOT";
            lineType.IsPatternDefined = true;
            lineType.LineDescription = ".......... Dotted Line Type";

            double scale = _dxfProperties.LineTypeScale;

            lineType.PatternLength = 0.25 * scale;
            lineType.AddElement(0.0);
            lineType.AddElement(-0.25 * scale);

            _lineTypeTable.AddEntry(DEFAULT_DOTTED, lineType);
        }

        /// <summary>
        /// A dash of 0.5 and a gap of 0.25, scaled, give a total pattern length of 0.75 × scale.
        /// </summary>
        private void CreateDefaultDashedLine()
        {
            var lineType = new DxfLType();
            lineType.Name = "LineType_DASHED";
            lineType.IsPatternDefined = true;
            lineType.LineDescription = "- - - - - - - Dashed Line Type";

            double scale = _dxfProperties.LineTypeScale;

            lineType.PatternLength = 0.75 * scale;
            lineType.AddElement(0.5 * scale);
            lineType.AddElement(-0.25 * scale);

            _lineTypeTable.AddEntry(DEFAULT_DASHED, lineType);
        }

        /// <summary>
        /// Dash, gap, dot, gap: 0.5 + 0.25 + 0 + 0.25 = 1.0, times the scale.
        /// </summary>
        private void CreateDefaultDotDashLine()
        {
            var lineType = new DxfLType();
            lineType.Name = "LineType_DASHDOT";
            lineType.IsPatternDefined = true;
            lineType.LineDescription = "__ . __ . __ . __ . __ . __ .";

            double scale = _dxfProperties.LineTypeScale;

            lineType.PatternLength = 1.0 * scale;
            lineType.AddElement(0.5 * scale);
            lineType.AddElement(-0.25 * scale);
            lineType.AddElement(0.0);
            lineType.AddElement(-0.25 * scale);

            _lineTypeTable.AddEntry(DEFAULT_DOTDASH, lineType);
        }

        private void WriteHeader(DxfFile dxfFile)
        {
            dxfFile.WriteSectionHeader("HEADER");
            dxfFile.WriteSectionFooter();
        }

        /// <summary>
        /// Line types are written before layers because layers refer to them by name. Just before
        /// writing, each layer's line type is replaced by the name of the first entry the line-type
        /// table enumerates, so when any line type exists the names set in UseLayer do not reach
        /// the file.
        /// </summary>
        private void WriteTables(DxfFile dxfFile)
        {
            dxfFile.WriteSectionHeader("TABLES");

            _lineTypeTable.Write(dxfFile);

            var firstLType = _lineTypeTable.TableEntries.Values.FirstOrDefault();
            if (firstLType != null)
            {
                foreach (var entry in _layerTable.TableEntries.Values)
                {
                    ((DxfLayer)entry).LineTypeName = firstLType.Name;
                }
            }

            _layerTable.Write(dxfFile);

            _styleTable.Write(dxfFile);

            dxfFile.WriteSectionFooter();
        }

        private void WriteEntities(DxfFile dxfFile)
        {
            foreach (var entity in _entities)
            {
                entity.Write(dxfFile);
            }
        }

        /// <summary>
        /// Approximates one half of the ellipse with 100 straight segments, stepping x from the
        /// left edge to the right edge in width/100 increments, with y = cy ± (height/2)·√(1 − (x −
        /// cx)²/(width/2)²). The lower half comes from negating the semi-axis. E.g. width 200,
        /// height 100: at x = cx the upper point is cy + 50, and the last point lands on the right
        /// edge at y = cy.
        /// </summary>
        private void AddEllipseSegmentLines(double width, double height, Point ellipseCenter, bool upperPart)
        {
            double a = (double)height / 2.0;
            double b = (double)width / 2.0;

            double sX = ellipseCenter.X - b;

            double aSquared = Math.Pow(b, 2);

            Point ellipseStart = new Point(sX, ellipseCenter.Y);

            if (!upperPart)
            {
                a = -a;
            }

            int pointCount = 100;

            double x = width / pointCount;

            for (int k = 1; k <= pointCount; k++)
            {
                double pX = sX + k * x;

                double uY = (ellipseCenter.Y + a * Math.Sqrt(1 - Math.Pow(pX - ellipseCenter.X, 2) / aSquared));

                Point point = new Point(pX, uY);

                AddLine(ellipseStart, point);

                ellipseStart = point;
            }
        }
    }
}
