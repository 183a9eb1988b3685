/*
 * Turns a floor panel's members, decking, nailing lines, lifting points, perimeter and holes into
 * WUP text commands, appended to the inherited _output buffer, with values rounded to one decimal.
 * WriteHeader must run before the other Write methods. Its last step, AppendElementDimensions,
 * stores the panel's minimum X and Y in two shared offset fields, and every later command
 * subtracts them so positions are relative to the panel's lower-left corner. Until that happens,
 * or when the panel has no members, both offsets stay at zero and coordinates are written as
 * given. Member lists go through one dispatch that writes a QS, LS or BT4 command for each member.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Entity;
using Daldaren.Geometry;
using LormeNix.PlugIn.PanelObjects;
using LormeNix.PlugIn.Settings;
using static Daldaren.Shared.Units;
using LormeNix.PlugIn.PanelExportShared;

namespace LormeNix.PlugIn.FloorPanelWUPGenerator
{
    /// <summary>
    /// Every public Write method is virtual except WritePerimeterRoutLines. Derived writers can
    /// override single commands, and _output and Version come from ObjectWriterBase.
    /// </summary>
    public abstract class WUPFloorPanelWriterBase : ObjectWriterBase, IFloorPanelWriter
    {
        /// <summary>
        /// Only used to cap header labels: a label of 242 characters or more (250 - 8) gets the
        /// narrow 26-wide frame instead of growing with the label.
        /// </summary>
        protected const int MAX_LINE_LENGTH = 250;

        /// <summary>
        /// Border of "header"
        /// </summary>
        private const int MIN_HEADER_LABEL_LENGTH = 34;

        /// <summary>
        /// WUP file extension
        /// </summary>
        public sealed override string Extension => "WUP";

        /// <summary>
        /// Get the distance units
        /// </summary>
        public override LengthUnits DistanceUnitType
        {
            get
            {
                //floor frame generator compatible with english units
                return LengthUnits.Inches;
            }
        }

        /// <summary>
        /// Get the angle units
        /// </summary>
        public override AngleUnits AngleUnitType
        {
            get
            {
                return AngleUnits.Degrees;
            }
        }

        /// <summary>
        /// Shared panel origin, set only by AppendElementDimensions and subtracted from every
        /// coordinate written after it; both are zero until then.
        /// </summary>
        private float _panelXOffset;
        private float _panelYOffset;

        #region Commands

        /// <summary>
        /// Add top and bottom border
        /// For example:
        ///  TXT ************************************;
        ///  TXT                                    ;
        ///  TXT                SINGLE 2X8          ;
        ///  TXT                                    ;
        ///  TXT ************************************ ;
        /// </summary>
        /// <param name="label">The inner label</param>
        protected virtual void AppendHeaderLabel(string label)
        {
            // The frame width between the '*' columns starts at 34 and only grows to fit longer
            // labels.
            var outerLength = MIN_HEADER_LABEL_LENGTH;
            // For example, a 300-character label gets a 26-wide frame, and the label is cut to its
            // first 24 characters.
            if (label.Length >= MAX_LINE_LENGTH - 8)
            {
                outerLength = 26;
            }
            else if (label.Length > MIN_HEADER_LABEL_LENGTH)
            {
                outerLength = label.Length;
            }

            // An odd label length makes the width odd as well, so that (width - label) splits
            // evenly. A 10-character label stays at 34 with 12 spaces per side, and an
            // 11-character label gives 35 with 12 per side.
            if (label.Length % 2 != 0)
            {
                outerLength++;
            }

            // Keeps one space free on each side of the text. A 40-character label in a 40-wide
            // frame is cut to 38 characters with 1 space per side, so the middle line stays
            // exactly as wide as the '*' border lines.
            var innerLabel = label.Length >= (outerLength - 2) ? label.Substring(0, (outerLength - 2)) : label;
            var lineLengthSide = (outerLength - innerLabel.Length) / 2;

            // Writes five TXT lines: a star border, a blank line, the centred label, a blank line
            // and another star border.
            var text = $"TXT *{new string('*', outerLength)}*;{Environment.NewLine}TXT *{new string(' ', outerLength)}*;{Environment.NewLine}TXT *{new string(' ', lineLengthSide)}{innerLabel}{new string(' ', lineLengthSide)}*;{Environment.NewLine}TXT *{new string(' ', outerLength)}*;{Environment.NewLine}TXT *{new string('*', outerLength)}*;";
            _output.AppendLine(text);
        }

        /// <summary>
        /// Append top panel dimensions command
        /// For example:
        ///  ELM 221, 35, 22.5, 1;
        /// </summary>
        /// <param name="panel">Panel object</param>
        protected virtual void AppendElementDimensions(FloorPanelObj panel)
        {
            // Decking is not included, so the panel extent and the origin come only from
            // accessories, beams, joists and trusses.
            var members = new List<FloorMemberObj>();
            members.AddRange(panel.Accessories);
            members.AddRange(panel.Beams);
            members.AddRange(panel.Joists);
            members.AddRange(panel.Trusses);

            // With no members, neither ELM nor the offsets are written, so every later coordinate
            // stays absolute.
            if (!members.Any())
            {
                return;
            }

            // Picks the members with the smallest start and largest stop on each axis; only their
            // coordinate values are used below.
            var minY = members.OrderBy(member => member.CoordYStart).First();
            var maxY = members.OrderByDescending(member => member.CoordYStop).First();
            var minX = members.OrderBy(member => member.CoordXStart).First();
            var maxX = members.OrderByDescending(member => member.CoordXStop).First();

            // For example, members spanning X 10..30 and 5..25 give an X offset of 5 and an lx of
            // 25.
            _panelXOffset = minX.CoordXStart;
            _panelYOffset = minY.CoordYStart;

            var lx = Math.Abs(maxX.CoordXStop - minX.CoordXStart);
            var ly = Math.Abs(maxY.CoordYStop - minY.CoordYStart);
            var lz = Math.Abs(panel.CoordZStop - panel.CoordZStart);
            // Always 1, so the fourth ELM value is written as 1.
            var numElements = 1;
            //use only one element
            _output.AppendLine($"ELM {RoundToOneDecimal(lx)}, {RoundToOneDecimal(ly)}, {RoundToOneDecimal(lz)}, {RoundToOneDecimal(numElements)};");
        }

        /// <summary>
        /// Rounds to one decimal place through integer tenths. 22.54 becomes 225.4, then 225, then
        /// 22.5. 35.02 becomes 350, which is a whole number of tenths, so 35 is returned.
        /// Math.Round here uses its default round-half-to-even mode.
        /// </summary>
        private float RoundToOneDecimal(float lx)
        {
            int roundPrecision = 10;
            // The product is rounded in double precision and then stored back as a float.
            var x = (float)Math.Round((double)(lx * roundPrecision));
            if (x % roundPrecision != 0)
            {
                return x / roundPrecision;
            }

            // Whole results go through an int truncation. Because x is already a multiple of 10,
            // the value does not change.
            return (int)Math.Truncate((double)(x / roundPrecision));
        }

        /// <summary>
        /// Append member ST0, LS, QS, BT4 commands
        /// For example:
        ///  BT4 100, 1.5, 3.5, 0, 0, 0, 1, 0, 0, 15.5, 0, 0.25;
        ///  ST0 100, 1.5, 3.5, 0, 0, 0, 0, SINGLE 2X4, 0.45167;
        ///  QS 318, 1.5, 2.5, 20.5, 0, 0, 1, Joist6, 20.5;
        ///  LS 318, 1.5, 2.5, 20.5, 0, 0, 1, Joist6, 20.5;
        /// </summary>
        /// <param name="member">Member object</param>
        /// <param name="cmd">Command</param>
        protected virtual bool AppendMember(FloorMemberObj member, string cmd)
        {
            // Length, thickness and width are written as the first three values. The position is
            // the start corner measured from the panel origin.
            var lx = member.ActualLength;
            var ly = member.ActualThickness;
            var lz = member.ActualWidth;

            // Math.Abs keeps the position positive even when a member starts below the stored
            // offset. The four-corner writer does not do this.
            var px = Math.Abs(member.CoordXStart - _panelXOffset);
            var py = Math.Abs(member.CoordYStart - _panelYOffset);
            var tilt = 0;
            var label = member.MemberLabel;

            var depth = member.CoordZStart;

            // Output order: command, three sizes, X, Y, tilt 0, label, then CoordZStart as the
            // last value. The method always returns true.
            _output.AppendLine($"{cmd} {RoundToOneDecimal(lx)}, {RoundToOneDecimal(ly)}, {RoundToOneDecimal(lz)}, {RoundToOneDecimal(px)}, {RoundToOneDecimal(py)}, {tilt}, {label}, {RoundToOneDecimal(depth)};");

            return true;
        }

        /// <summary>
        /// Writes a BT4 command for a member with a four-point plan polygon. It is only reached
        /// from the dispatch when NumPoints is 4.
        /// </summary>
        protected virtual bool AppendMemberFourCorner(FloorMemberObj member)
        {
            var lx = member.ActualLength;
            var ly = member.ActualThickness;
            var lz = member.ActualWidth;
            var tilt = 0;
            var label = member.MemberLabel;
            var depth = member.CoordZStart;

            // Each point becomes an "x, y" pair relative to the panel origin, and the pairs are
            // joined with commas, so the corners appear between the sizes and the tilt.
            var points = string.Join(",",
                    member.PlanPolygon.Points.Select(p =>
                        $"{RoundToOneDecimal(p.X - _panelXOffset)}, {RoundToOneDecimal(p.Y - _panelYOffset)}"));

            _output.AppendLine($"BT4 {RoundToOneDecimal(lx)}, {RoundToOneDecimal(ly)}, {RoundToOneDecimal(lz)}, {points}, {tilt}, {label}, {RoundToOneDecimal(depth)};");

            return true;
        }

        /// <summary>
        /// Append member command depended on IsHorizontal and IsVertical properties
        /// </summary>
        /// <param name="member">Member object</param>
        private bool AppendMemberMultipleConfiguration(FloorMemberObj member)
        {
            // The vertical flag is tested first, so a member flagged both vertical and horizontal
            // is written as QS.
            if (member.PartIsVertical == 1)
            {
                return AppendMember(member, "QS");
            }

            if (member.PartIsHorizontal == 1)
            {
                return AppendMember(member, "LS");
            }

            if (member.PlanPolygon.NumPoints == 4)
            {
                return AppendMemberFourCorner(member);
            }

            // A member that matches none of the cases writes nothing and returns false. The caller
            // then stops writing its list.
            return false;
        }

        /// <summary>
        /// Append polygon point command
        /// For example:
        ///  PP 0, 0, 0, 1, 0, 15.5;
        /// </summary>
        /// <param name="x">x Coordinate</param>
        /// <param name="y">y Coordinate</param>
        /// <param name="depth">Depth</param>
        /// <param name="tilt">Tilt number</param>
        /// <param name="z">z Coordinate</param>
        private void AppendPolygonPoint(float x, float y, float depth, int index, int tilt, float z = 0)
        {
            _output.AppendLine($"PP {RoundToOneDecimal(x)}, {RoundToOneDecimal(y)}, {RoundToOneDecimal(depth)}, {index}, {tilt}, {RoundToOneDecimal(z)};");
        }

        /// <summary>
        /// Append circle
        /// </summary>
        /// <param name="x">x Coordinate</param>
        /// <param name="y">y Coordinate</param>
        /// <param name="r">Radius</param>
        /// <param name="depth">Depth</param>
        /// <param name="index">Tool index</param>
        private void AppendCircle(float x, float y, float r, float depth, int index, float z)
        {
            _output.AppendLine($"MP {RoundToOneDecimal(x)}, {RoundToOneDecimal(y)}, {RoundToOneDecimal(r)}, {RoundToOneDecimal(depth)}, {index}, {RoundToOneDecimal(z)};");
        }
        #endregion

        #region Base overrides

        /// <summary>
        /// Write header block in file
        /// </summary>
        /// <param name="panel">Panel object</param>
        /// <param name="options">Panel options</param>
        /// <param name="softwareVersion">Software version</param>
        /// <param name="jobID">Job id</param>
        /// <returns>True if successful</returns>
        public virtual bool WriteHeader(FloorPanelObj panel, SchemeDef options, string softwareVersion, string jobID)
        {
            var headerText = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.strTitle).ToUpper();

            // Order matters here. The version and header text come first, and ELM comes last,
            // because it also sets the offsets that the later Write methods use.
            _output.AppendLine($"VERSION {Version};");
            AppendHeaderLabel(headerText);
            //Software info
            _output.AppendLine("TXT LormeNix Structure " + softwareVersion + ";");
            _output.AppendLine("TXT Job Name " + options.MMDLFileName + ";");
            // DateTime.Now is local time, formatted with the current culture's default date and
            // time pattern.
            _output.AppendLine($"TXT Date Created {DateTime.Now};");

            _output.AppendLine("ANR ;"); //Do not include abbreviations
            _output.AppendLine($"ELB {"CEILING"};");
            _output.AppendLine($"ELN {panel.PanelLabel};");
            _output.AppendLine($"ELA {"INSIDE"};"); //(Inside | Outside)

            // Any panel with members gets its ELM line and offsets here. The result is still true
            // when the panel has none.
            AppendElementDimensions(panel);

            return true;
        }

        /// <summary>
        /// Write joist elements in file
        /// </summary>
        /// <param name="joists">List of joists</param>
        /// <returns>True if successful</returns>
        public virtual bool WriteJoists(IEnumerable<FloorMemberObj> joists)
        {
            //Note: no need for memberL states jus output directly
            return !joists.Any(member => !AppendMemberMultipleConfiguration(member));
        }

        /// <summary>
        /// Write truss elements in file
        /// </summary>
        /// <param name="trusses">List of trusses</param>
        /// <returns>True if successful</returns>
        public virtual bool WriteTrusses(IEnumerable<FloorMemberObj> trusses)
        {
            // Any stops at the first member the dispatch rejects, so the members after it are
            // never written and false is returned. An empty list writes nothing and returns true.
            // The same holds for joists, accessories and beams.
            return !trusses.Any(member => !AppendMemberMultipleConfiguration(member));
        }

        /// <summary>
        /// Write accessory elements in file
        /// </summary>
        /// <param name="accessories">List of accessories</param>
        /// <returns>True if successful</returns>
        public virtual bool WriteAccessories(IEnumerable<FloorMemberObj> accessories)
        {
            return !accessories.Any(member => !AppendMemberMultipleConfiguration(member));
        }

        /// <summary>
        /// Write beam elements in file
        /// </summary>
        /// <param name="beams">List of beams</param>
        /// <returns>True if successful</returns>
        public virtual bool WriteBeams(IEnumerable<FloorMemberObj> beams)
        {
            return !beams.Any(member => !AppendMemberMultipleConfiguration(member));
        }

        /// <summary>
        /// Append decking command with 4 polygons
        /// For example:
        ///  PLI1 216.75, 23.25, 0.75, 0, 0, 0, 0;
        ///		PP 0, 0, 0.75, 0, -90, 0;
        ///		PP 216.75, 0, 0.75, 0, -90, 0;
        ///		PP 216.75, 23.25, 0.75, 0, -90, 0;
        ///		PP 0, 23.25, 0.75, 0, -90, 0;
        ///		PP 0, 0, 0.75, 0, -90, 0;
        /// </summary>
        /// <param name="decking">List of deckings</param>
        /// <returns>True if successful</returns>
        public virtual bool WriteDecking(IEnumerable<FloorMemberObj> decking)
        {
            // Each deck becomes a PLI1 line followed by five PP points that trace its rectangle
            // and close it by repeating the first corner.
            foreach (var deck in decking)
            {
                // The start is shifted by the panel origin without Math.Abs, so a deck starting
                // before the origin gets a negative position.
                var px = deck.CoordXStart - _panelXOffset;
                var py = deck.CoordYStart - _panelYOffset;
                var maxX = deck.CoordXStop;
                var maxY = deck.CoordYStop;
                var lx = Math.Abs(maxX - deck.CoordXStart);
                var ly = Math.Abs(maxY - deck.CoordYStart);
                // lz is the deck thickness. It goes into the PP depth slot, and CoordZStart goes
                // into the final z slot.
                var lz = Math.Abs(deck.CoordZStop - deck.CoordZStart);
                var tilt = 0;
                var label = deck.MemberLabel;
                var depth = deck.CoordZStart;

                _output.AppendLine($"PLI1 {RoundToOneDecimal(lx)}, {RoundToOneDecimal(ly)}, {RoundToOneDecimal(lz)}, {RoundToOneDecimal(px)}, {RoundToOneDecimal(py)}, {tilt}, {label}, {RoundToOneDecimal(depth)};");
                AppendPolygonPoint(px, py, lz, 0, 0, depth);
                // For example, a deck from X 10 to 226.75 with an X offset of 10 gives corner X
                // values of 0 and 216.75.
                AppendPolygonPoint(maxX - _panelXOffset, py, lz, 0, 0, depth);
                AppendPolygonPoint(maxX - _panelXOffset, maxY - _panelYOffset, lz, 0, 0, depth);
                AppendPolygonPoint(px, maxY - _panelYOffset, lz, 0, 0, depth);
                AppendPolygonPoint(px, py, lz, 0, 0, depth);
            }

            return true;
        }

        /// <summary>
        /// Write nail elements in file
        /// </summary>
        /// <param name="nailings">List of nailing line</param>
        /// <returns>True if successful</returns>
        public virtual bool WriteNailing(IEnumerable<NailingLineObj> nailings, SchemeDef options)
        {
            foreach (var nailing in nailings)
            {
                // Start and end points are shifted by the panel origin. Spacing is rounded like
                // the coordinates, and the last value is the decking fastener tool index from the
                // options.
                _output.AppendLine($"NR {RoundToOneDecimal(nailing.NailLineStartX - _panelXOffset)}, {RoundToOneDecimal(nailing.NailLineStartY - _panelYOffset)}, {RoundToOneDecimal(nailing.NailLineEndX - _panelXOffset)}, {RoundToOneDecimal(nailing.NailLineEndY - _panelYOffset)}, {RoundToOneDecimal(nailing.NailSpacing)}, {options.DeckingFastenerToolIndex};");
            }

            return true;
        }

        /// <summary>
        /// Append LPA commands
        /// Notice: If LormeNix setup output lp files automatically we don't need to output separately
        /// For example:
        ///  TXT Lifting Point;
        ///  PSF ;
        ///  PP 45.15, 15.5, -0.4375, 445, 0, 0;
        ///  PP 45.15, 17.5, -0.4375, 445, 0, 0;
        ///  PP 47.52, 17.5, -0.4375, 445, 0, 0;
        ///  PP 47.52, 15.5, -0.4375, 445, 0, 0;
        ///  PP 45.15, 15.5, -0.4375, 445, 0, 0;
        ///  PAF ;
        ///  PP 45.15, 15.5, -0.4375, 445, 0, 0;
        ///  PP 45.15, 17.5, -0.4375, 445, 0, 0;
        ///  PP 46.34, 17.5, -0.4375, 445, 0, 0;
        ///  PP 46.34, 15.5, -0.4375, 445, 0, 0;
        ///  PP 45.15, 15.5, -0.4375, 445, 0, 0;
        /// </summary>
        /// <param name="liftingPoints">List of liftingPoints</param>
        /// <param name="options">Panel options</param>
        /// <returns>True if successful</returns>
        public virtual bool WriteLiftingPoints(IEnumerable<LiftingPointObj> liftingPoints, SchemeDef options)
        {
            foreach (var liftingPoint in liftingPoints)
            {
                // Half sizes give the inner rectangle. bounding, twice the Length, is added on
                // every side for the outer PSF contour.
                var halfWidth = liftingPoint.Width / 2;
                var halfLength = liftingPoint.Length / 2;
                var bounding = liftingPoint.Length * 2;
                var x = liftingPoint.Point.X;
                var y = liftingPoint.Point.Y;
                var depth = liftingPoint.Point.Z;
                var radius = RoundToOneDecimal(liftingPoint.Radius * 2);
                var zPos = -liftingPoint.Depth;
                var index = options.LiftingPointToolIndex;

                // Rectangular points swap the axes, so Length sets the X extent. For example, a
                // point at (50, 20) with width 2 and length 1 and zero offsets gives an outer
                // rectangle of X 47.5..52.5 and Y 17..23, and an inner one of X 49.5..50.5 and Y
                // 19..21.
                if (liftingPoint.Shape == ObstructionShape.Rectangular)
                {
                    halfWidth = liftingPoint.Length / 2;
                    halfLength = liftingPoint.Width / 2;
                }

                _output.AppendLine("TXT Lifting Point;");
                _output.AppendLine("PSF ;");
                // The PP depth slot gets the negated lifting-point Depth, and the final z slot
                // gets the point's Z coordinate.
                AppendPolygonPoint(x - halfWidth - bounding - _panelXOffset, y - halfLength - bounding - _panelYOffset, zPos, index, 0, depth);
                AppendPolygonPoint(x - halfWidth - bounding - _panelXOffset, y + halfLength + bounding - _panelYOffset, zPos, index, 0, depth);
                AppendPolygonPoint(x + halfWidth + bounding - _panelXOffset, y + halfLength + bounding - _panelYOffset, zPos, index, 0, depth);
                AppendPolygonPoint(x + halfWidth + bounding - _panelXOffset, y - halfLength - bounding - _panelYOffset, zPos, index, 0, depth);
                AppendPolygonPoint(x - halfWidth - bounding - _panelXOffset, y - halfLength - bounding - _panelYOffset, zPos, index, 0, depth);
                // Circular points write one BOZ line at the centre, and its size value is Radius
                // times 2, rounded. Other shapes get a second, inner PAF rectangle instead.
                if (liftingPoint.Shape == ObstructionShape.Circular)
                {
                    _output.AppendLine($"BOZ {RoundToOneDecimal(x - _panelXOffset)}, {RoundToOneDecimal(y - _panelYOffset)}, {radius}, {RoundToOneDecimal(zPos)};");
                }
                else
                {
                    _output.AppendLine("PAF ;");
                    AppendPolygonPoint(x - halfWidth - _panelXOffset, y - halfLength - _panelYOffset, zPos, index, 0, depth);
                    AppendPolygonPoint(x - halfWidth - _panelXOffset, y + halfLength - _panelYOffset, zPos, index, 0, depth);
                    AppendPolygonPoint(x + halfWidth - _panelXOffset, y + halfLength - _panelYOffset, zPos, index, 0, depth);
                    AppendPolygonPoint(x + halfWidth - _panelXOffset, y - halfLength - _panelYOffset, zPos, index, 0, depth);
                    AppendPolygonPoint(x - halfWidth - _panelXOffset, y - halfLength - _panelYOffset, zPos, index, 0, depth);
                }
            }

            return true;
        }

        /// <summary>
        /// Append perimeter command
        /// For example:
        ///  PAF ;
        ///  PP 0, 0, -0.25, 111, 0, 0;
        ///  PP 196.90, 0, -0.25, 111, 0;
        /// </summary>
        /// <param name="perimeterRoutLines">List of perimeter line</param>
        /// <param name="decking">List of deckings</param>
        /// <param name="options">Panel options</param>
        /// <returns>True if successful</returns>
        public bool WritePerimeterRoutLines(PolygonN perimeterRoutLines, IEnumerable<FloorMemberObj> decking, SchemeDef options)
        {
            // If trimming is "None", or there is no decking, nothing is written, but true is still
            // returned.
            if (options.PerimeterTrimmingType != "None")
            {
                if (decking != null && decking.Any())
                {
                    var toolNumber = "PAF";
                    //Use Perimeter Saw Lines (PSG, GCPSAWV75.txt)
                    if (options.PerimeterTrimmingType.Contains("Use Perimeter Saw Lines (PSG)"))
                    {
                        toolNumber = "PSG";
                    }

                    // The depth is the signed difference ZStart - ZStop of the first deck only. It
                    // is negative when the deck's stop is above its start.
                    var depth = decking.First().CoordZStart - decking.First().CoordZStop;
                    // Each polygon side gets its own command line followed by two PP points, from
                    // start to end, with tool index 111 and z 0.
                    foreach (var side in perimeterRoutLines.Sides)
                    {
                        var x1 = side.StartPoint.X - _panelXOffset;
                        var y1 = side.StartPoint.Y - _panelYOffset;
                        var x2 = side.EndPoint.X - _panelXOffset;
                        var y2 = side.EndPoint.Y - _panelYOffset;
                        var index = 111;
                        var z = 0;
                        _output.AppendLine($"{toolNumber} ;");
                        AppendPolygonPoint(x1, y1, depth, index, 0, z);
                        AppendPolygonPoint(x2, y2, depth, index, 0, z);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Append obstructions command
        /// </summary>
        /// <param name="obstructions">List of obstruction</param>
        /// <param name="options">Panel options</param>
        /// <param name="zCoord">zCoordinate</param>
        /// <returns>True if successful</returns>
        public virtual bool WriteObstructions(IEnumerable<ObstructionObj> obstructions, SchemeDef options, float zCoord)
        {
            foreach (var obstruction in obstructions)
            {
                // Only holes are written; every other obstruction type is skipped.
                if (obstruction.ObstructionType != ObstructionType.Hole)
                {
                    continue;
                }

                // Uses the bounding box of the polygon points, so the polygon needs at least one
                // point. Non-rectangular holes are written as that box.
                var minX = obstruction.Polygon.Points.OrderBy(p => p.X).First().X - _panelXOffset;
                var minY = obstruction.Polygon.Points.OrderBy(p => p.Y).First().Y - _panelYOffset;
                var maxX = obstruction.Polygon.Points.OrderByDescending(p => p.X).First().X - _panelXOffset;
                var maxY = obstruction.Polygon.Points.OrderByDescending(p => p.Y).First().Y - _panelYOffset;
                // The depth is the negated, rounded obstruction depth, written as the PP depth
                // slot. The zCoord argument fills the final z slot.
                var depth = -RoundToOneDecimal(obstruction.Depth);
                var radius = RoundToOneDecimal(obstruction.Diameter);
                // Holes reuse the lifting-point tool index from the options.
                var index = options.LiftingPointToolIndex;

                _output.AppendLine("TXT Obstruction;");
                _output.AppendLine("PSF ;");
                // Obstruction coordinates are written relative to the panel offsets, like everything
                // else in this writer.
                AppendPolygonPoint(minX, minY, depth, index, 0, zCoord);
                AppendPolygonPoint(maxX, minY, depth, index, 0, zCoord);
                AppendPolygonPoint(maxX, maxY, depth, index, 0, zCoord);
                AppendPolygonPoint(minX, maxY, depth, index, 0, zCoord);
                AppendPolygonPoint(minX, minY, depth, index, 0, zCoord);
                // A circular hole also gets a BOZ line at the polygon centre, and its size value
                // is the rounded Diameter. Other holes repeat the box as a PAF contour.
                if (obstruction.Shape == ObstructionShape.Circular)
                {
                    _output.AppendLine($"BOZ {RoundToOneDecimal(obstruction.Polygon.Centre().X - _panelXOffset)}, {RoundToOneDecimal(obstruction.Polygon.Centre().Y - _panelYOffset)}, {radius}, {depth};");
                }
                else
                {
                    _output.AppendLine("PAF ;");
                    AppendPolygonPoint(minX, minY, depth, index, 0, zCoord);
                    AppendPolygonPoint(maxX, minY, depth, index, 0, zCoord);
                    AppendPolygonPoint(maxX, maxY, depth, index, 0, zCoord);
                    AppendPolygonPoint(minX, maxY, depth, index, 0, zCoord);
                    AppendPolygonPoint(minX, minY, depth, index, 0, zCoord);
                }
            }

            return true;
        }
        #endregion
    }
}
