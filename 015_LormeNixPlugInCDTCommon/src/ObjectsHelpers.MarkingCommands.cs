/*
 * Turns panel geometry into colon-separated, semicolon-terminated text commands and supplies the
 * geometry helpers those commands rely on. Most command builders branch on options.FileVersion,
 * where "3.0" gets a shorter field layout and any other value gets the fuller 3D layout. Every
 * distance goes through strToF1000ths, so each one is scaled by the shared conversionFactor and
 * rounded to a whole number. Lines that WallUtils reports as zero length are left out, so a
 * builder can return an empty string. Comparisons use the shared distanceTolerance, and the
 * overlap helpers return rectangles as min/max out values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Linq;

using Daldaren.Entity;
using Daldaren.Utilities; 

using LormeNix.PlugIn.PanelObjects;
using LormeNix.PlugIn.Settings;
using LormeNix.PlugIn.PanelUtils;
using LormeNix.Production.Output.ProductionItemObjects;
using Daldaren.Geometry;

namespace LormeNix.PlugIn.CDTCommon
{
    public static partial class ObjectsHelpers
    {
        #region Methods

        /// <summary>
        /// Builds one structural-member record for a floor part: ST or STL (vertical or not) for
        /// version "3.0", or STA followed by a closing STE line for other versions. Nothing is
        /// written for a zero-length member.
        /// </summary>
        private static string FloorMemberSTACommand(FloorMemberObj part, SchemeDef options)
        {
            StringBuilder sb = new StringBuilder();
            // Extents are stop minus start on each axis, so a part whose stop lies below its start
            // gives a negative size.
            float xLength = part.CoordXStop - part.CoordXStart;
            float yLength = part.CoordYStop - part.CoordYStart;
            float zHeight = part.CoordZStop - part.CoordZStart;
            float xPos = part.CoordXStart;
            float yPos = part.CoordYStart;
            float zPos = part.CoordZStart;

            string actualLength;
            string measurement;
            string label = part.Quality;

            if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Metric))
            {
                // Metric output scales the actual length and width/thickness through
                // strToF1000ths, after rounding the raw values to 5 decimals.
                actualLength = strToF1000ths((float)Math.Round(part.ActualLength, 5), false);
                measurement = strToF1000ths((float)Math.Round(part.ActualWidth, 5), false) + "X" + strToF1000ths((float)Math.Round(part.ActualThickness, 5), false);
                if (part.Type == "FloorTruss")
                {
                    // Floor trusses replace the quality text with a label built from the rounded
                    // thickness and the member label.
                    label = string.Format("{0}mm Floor Truss - {1}", strToF1000ths((float)Math.Round(part.ActualThickness, 5), false), part.MemberLabel);
                }
            }
            else
            {
                // Imperial output divides the actual length by 12 before handing it to
                // ConvertUtils with the shared units, and it keeps the part's own Measurements
                // text.
                actualLength = ConvertUtils.ConvertDistance(units, part.ActualLength / 12f);
                measurement = part.Measurements;
                if (part.Type == "FloorTruss")
                {
                    label = string.Format("{0}\" Floor Truss - {1}", ((float)Math.Round(part.ActualThickness, 5)), part.MemberLabel);
                }
            }

            if (options.FileVersion.Equals("3.0"))
            {
                if (!WallUtils.Check3DLineHasZeroLength(xLength, yLength, zHeight, xPos, yPos, zPos))
                {
                    if (part.PartIsVertical.Equals(1))
                        sb.Append("ST:");
                    else
                        sb.Append("STL:");
                    // The six numeric fields are padded to width 8 and the four text fields to
                    // width 20. The label is first passed through LeftString with 25.
                    sb.AppendLine(string.Format("{0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6,20}:{7,20}:{8,20}:{9,20};",
                        strToF1000ths(xLength, false), strToF1000ths(yLength, false), strToF1000ths(zHeight, false),
                        strToF1000ths(xPos, false), strToF1000ths(yPos, false), strToF1000ths(zPos, false),
                        part.OCMStructureTypeName,actualLength,measurement, LeftString(label, 25)));
                }
            }
            else
            {
                if (!WallUtils.Check3DLineHasZeroLength(xLength, yLength, zHeight, xPos, yPos, zPos))
                {
                    sb.Append("STA:");
                    // This layout puts three literal zeros between the position fields and the
                    // text fields.
                    sb.AppendLine(string.Format("{0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6,8}:{7,8}:{8,8}:{9,20}:{10,20}:{11,20}:{12,20};",
                        strToF1000ths(xLength, false), strToF1000ths(yLength, false), strToF1000ths(zHeight, false),
                        strToF1000ths(xPos, false), strToF1000ths(yPos, false), strToF1000ths(zPos, false),
                        0,0, 0,
            part.OCMStructureTypeName, actualLength, measurement, LeftString(label, 25)));
                    // Every STA record written here is followed by its own STE line.
                    sb.AppendLine("STE;");
                }
            }
    

        return sb.ToString();
        }

        /// <summary>
        /// True only for an axis-aligned segment that runs in the positive direction for more than
        /// allowableOffset. Example: X 10→10 and Y 0→5 with offset 2 passes because 5 &gt; 2. A
        /// diagonal segment, or one running toward smaller coordinates, fails.
        /// </summary>
        private static bool isNlNodeValid(NLNailing nl1, float allowableOffset)
        {
            return ((nl1.XStart.IsEqual(nl1.XStop, distanceTolerance) && nl1.YStop.IsGreaterThan(nl1.YStart + allowableOffset, distanceTolerance)) ||
                     ((nl1.YStart.IsEqual(nl1.YStop, distanceTolerance)) && nl1.XStop.IsGreaterThan(nl1.XStart + allowableOffset, distanceTolerance)));
        }

        /// <summary>
        /// False when the position falls within tolerance of either X edge of the sheet. Positions
        /// beyond the sheet still return true.
        /// </summary>
        private static bool isOnSpacingNotOnSeam(float f, BoardObj sheet)
        {
            if (f.IsEqual(sheet.CoordXStart, distanceTolerance) || f.IsEqual(sheet.CoordXStop, distanceTolerance))
            {
                return false;
            }
            return true;
        }

        private static void SaveToFile(string fileName, StringBuilder sb)
        {
            // Replaces any existing file. ASCII encoding writes characters outside 7-bit ASCII as
            // '?'.
            TextWriter tw = new StreamWriter(fileName, false, Encoding.ASCII);
            tw.Write(sb.ToString());
            tw.Flush();
            tw.Close();
        }

        private static List<SubAssemblyObj> SortAssemblyList(List<SubAssemblyObj> list)
        {
            // Sorts in place and returns the same list. Order is X, then Y, each treated as equal
            // within distanceTolerance, then exact Z.
            list.Sort((x, y) =>
            {
                int result = x.CoordXStart.IsEqual(y.CoordXStart, distanceTolerance) ? 0 : x.CoordXStart.CompareTo(y.CoordXStart);
                if (result == 0)
                {
                    result = x.CoordYStart.IsEqual(y.CoordYStart, distanceTolerance) ? 0 : x.CoordYStart.CompareTo(y.CoordYStart);
                    result = (result == 0) ? x.CoordZStart.CompareTo(y.CoordZStart) : result;
                }
                return result;
            });
            return list;
        }

        private static List<BoardObj> SortBoardList(List<BoardObj> list)
        {
            // Uses the same X, then Y, then Z ordering as SortAssemblyList, with tolerance on X
            // and Y.
            list.Sort((x, y) =>
            {
                int result = x.CoordXStart.IsEqual(y.CoordXStart, distanceTolerance) ? 0 : x.CoordXStart.CompareTo(y.CoordXStart);
                if (result == 0)
                {
                    result = x.CoordYStart.IsEqual(y.CoordYStart, distanceTolerance) ? 0 : x.CoordYStart.CompareTo(y.CoordYStart);
                    result = (result == 0) ? x.CoordZStart.CompareTo(y.CoordZStart) : result;
                }
                return result;
            });
            return list;
        }

        private static List<NPANailing> SortNPAList(List<NPANailing> list)
        {
            // Orders nailings by absolute X, with positions within tolerance treated as equal,
            // then by ZPositionIndex.
            list.Sort((x, y) => {
                int result = x.XAbsolutePosition.IsEqual(y.XAbsolutePosition, distanceTolerance) ? 0 : x.XAbsolutePosition.CompareTo(y.XAbsolutePosition);
                return (result == 0) ? x.ZPositionIndex.CompareTo(y.ZPositionIndex) : result;
            });
            return list;
        }

        private static Dictionary<string, float> SortStringFloatDictionary(Dictionary<string, float> data)
        {
            List<KeyValuePair<string, float>> list = new List<KeyValuePair<string, float>>(data);
            list.Sort(delegate(KeyValuePair<string, float> first, KeyValuePair<string, float> second) {
                    return second.Value.CompareTo(first.Value);
            });
            return data;
        }

        /// <summary>
        /// Maps a sheet dimension to a fixed code string when it lies within 0.125 of a known size,
        /// and the first matching branch wins. Example: 47.9 matches 48 and gives "3999". A size
        /// with no match shows a modal error box naming the panel and returns "0".
        /// </summary>
        private static string strCustomSheetToF1000ths(string panelLabel, float inches)
        {
            string sReturn = "0";
            if (inches.IsEqual(48f, 0.125f))
            {
                sReturn = "3999";
            }
            else if (inches.IsEqual(32f, 0.125f))
            {
                sReturn = "2667";
            }
            else if (inches.IsEqual(16f, 0.125f))
            {
                sReturn = "1332";
            }
            else if (inches.IsEqual(96f, 0.125f))
            {
                sReturn = "7969";
            }
            else if (inches.IsEqual(108f, 0.125f))
            {
                sReturn = "8970";
            }
            else if (inches.IsEqual(115.0625f, 0.125f))
            {
                sReturn = "9590";
            }
            else if (inches.IsEqual(120f, 0.125f))
            {
                sReturn = "9967";
            }
            else if (inches.IsEqual(127.0625f, 0.125f))
            {
                sReturn = "10587";
            }
            else if (inches.IsEqual(7f / 16f, 0.125f))
            {
                // These last three branches together send every size from about 7/16 to 1/2, plus
                // the 0.125 tolerance, to the same code.
                sReturn = "42";
            }
            else if (inches.IsEqual(1f / 2f, 0.125f))
            {
                sReturn = "42";
            }
            else if (inches.IsBetweenOrEqual(7f / 16f, 1f / 2f, 0.125f))
            {
                sReturn = "42";
            }
            else
            {
                MessageBox.Show(null, string.Format("Invalid Sheathing Size {0} on Panel - {1}", inches, panelLabel), "CDT Custom sheet Size", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return sReturn;
        }

        // Scale a distance by the unit conversion factor and round it to an integer value as a string.
        private static string strToF1000ths(float inches, bool preRounding = false)
        {
            // Example: a scaled value of 12.5 becomes "13" and -12.5 becomes "-13", because
            // midpoints round away from zero before the cast to int.
            float fReturn = inches * conversionFactor;
            if (preRounding)
            {
                // Optional pre-rounding goes through OutputFormat with the shared PRECISION, and
                // the result is parsed back to float before the final whole-number rounding.
                fReturn = float.Parse(OutputFormat.RoundAndTruncate(fReturn, PRECISION, 2));
            }
            return ((int)(Math.Round(fReturn, 0, MidpointRounding.AwayFromZero))).ToString();
        }

        // Write Wall Ink lines in the wall (core) layer. CreateMarkings finds the proper layer.
        private static string WallInkCommand(string label, float x, float y, float z, SchemeDef options)
        {
            string return_string = string.Empty;
            // Version "3.0" writes only the X position and the label. Other versions add Y and Z.
            if (options.FileVersion.Equals("3.0"))
                return_string = string.Format("INK:{0,8}:{1};", strToF1000ths(x, false), label);
            else
            {
                // Z is lowered by 1.25 before scaling. The caller's value is not changed, because
                // the parameter is a copy.
                z = z - 1.25f;
                return_string = string.Format("INK:{0,8}:{1,8}:{2,8}:{3};", strToF1000ths(x, false), strToF1000ths(y, false), strToF1000ths(z, false), label);
            }
            return return_string;
        }

        /// <summary>
        /// Appends an INKT center-of-gravity label to the caller's builder and returns the
        /// builder's whole contents, including anything already in it. A blank line is appended in
        /// every case.
        /// </summary>
        private static string FloorPanelCenterOfGravityInkCommand(FloorPanelObj pnl, ref StringBuilder sb, SchemeDef options)
        {
            float Thickness = pnl.PanelExtentThickness;
            PointObj point = new PointObj(((PointObj)pnl.CenterOfGravity).X, ((PointObj)pnl.CenterOfGravity).Y);
            // Marking happens only for version "4.0" with MarkCenterOfGravity set, and only when
            // the point lies inside the decking's bounding box. Decking must be non-empty here, or
            // Min/Max throw.
            if (options.FileVersion.Equals("4.0") && options.MarkCenterOfGravity)
            {
                float minx = pnl.Decking.Min(decking => decking.CoordXStart);
                float maxx = pnl.Decking.Max(decking => decking.CoordXStop);
                float miny = pnl.Decking.Min(decking => decking.CoordYStart);
                float maxy = pnl.Decking.Max(decking => decking.CoordYStop);
                if (point.X.IsBetween(minx, maxx, distanceTolerance) && point.Y.IsBetween(miny, maxy, distanceTolerance))
                {
                    // The label is cut to fit the space above the point, at about 1.5 units per
                    // character. Example: 15 units of room gives 15/1.5 - 0.2 = 9.8, truncated to
                    // 9, so the text becomes "L Center ".
                    int textLength = (int)((maxy - point.Y) / 1.5 - 0.2);
                    string markingLabel = "L Center Of Gravity";
                    if(textLength < markingLabel.Length)
                        markingLabel = markingLabel.Substring(0, textLength);
                    float endPointX = point.X;
                    // The label line runs from the point to one unit straight up in Y, at the
                    // panel thickness.
                    float endPointY = point.Y + 1f;
                    if (!WallUtils.Check3DLineHasZeroLength(point.X, point.Y, Thickness, endPointX, endPointY, Thickness))
                    {
                        sb.Append(string.Format("INKT:{0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6};",
                                    strToF1000ths(point.X, false), strToF1000ths(point.Y, false), strToF1000ths(Thickness, false),
                                    strToF1000ths(endPointX, false), strToF1000ths(endPointY, false), strToF1000ths(Thickness, false), markingLabel));

                    }
                }
            }
            sb.AppendLine(" ");
            return sb.ToString();
        }

        // Write Wall Ink lines in the wall (core) layer. CreateMarkings finds the proper layer.
        private static string WallMarkingsLabelCommand(MarkingObj marking, float depth, SchemeDef options, FloorPanelObj pnl)
        {
            // Simplify this a bit. using the avg x and y will localize the number inside the marking if/when they provide an inside corner.
            // any outside corners will increase the x,y with a +12 offset.
            float x = marking.Outline.Average(p => p.X);
            // The centroid of the outline vertices anchors the label. Outline must be non-empty.
            float y = marking.Outline.Average(p => p.Y);
            // Decking bounds are computed before the version check, so Decking must be non-empty
            // for the "3.0" layout too.
            float minPanelX = pnl.Decking.Min(decking => decking.CoordXStart);
            float maxPanelX = pnl.Decking.Max(decking => decking.CoordXStop);
            float minPanelY = pnl.Decking.Min(decking => decking.CoordYStart);
            float maxPanelY = pnl.Decking.Max(decking => decking.CoordYStop);
            StringBuilder builder = new StringBuilder();

            if (options.FileVersion.Equals("3.0"))
            {
                // Version "3.0" writes a single INK at the centroid and depth, with the label
                // padded to width 20.
                builder.Append(string.Format("INK:{0,8}:{1,8}:{2,8}:{3,20};", strToF1000ths(x, false), strToF1000ths(y, false),
                strToF1000ths(depth, false), marking.MarkingLabel));
            }
            else
            {
                float label_x = x;
                float label_y = y;

                // original/floor panel start/stop.
                // d 
                //          e
                // a
                //        c
                //    b

                //if a.x == b.x. in the x plane, the label needs to be to the right (+12);
                //if a.y == b.y. in the y plane, the label needs to be to the top (+12);
                //if b.y == c.y in y plane, and x is incremented, we need to move this to the inside (we are deliniating the
                // extents to b and the corners after that are deviating from the panels available space.)

                //Look, there may be a better way but this works for now.  I have tried all the built in list functions for some more concise code.
                //might be able to probe and return a y point that is between two n points.
                if (marking.Description.Equals("Panel"))
                {
                    // A marking described as "Panel" gets its label 12 units to the right in
                    // joist-horizontal view, and 12 units up otherwise.
                    if (options.JoistHorizontalView)
                        label_x = label_x + 12;
                    else
                        label_y = label_y + 12;
                } else {
                    // Sets the width of the band along each decking edge that a centroid is pulled
                    // out of.
                    float edgeTolerance = 2.7952757f;
                    float leftPanelX = minPanelX + edgeTolerance;
                    float rightPanelX = maxPanelX - edgeTolerance;
                    float bottomPanelY = minPanelY + edgeTolerance;
                    float topPanelY = maxPanelY - edgeTolerance;
                    // Opposite ends of the outline are taken by sorting on X and on Y separately.
                    // Their spans decide whether the marking runs mostly along X or mostly along
                    // Y.
                    PointObj _ptstart = marking.Outline.OrderBy(p => p.X).First();
                    PointObj _ptstop = marking.Outline.OrderBy(p => p.X).Last();

                    PointObj _ptfirst = marking.Outline.OrderBy(p => p.Y).First();
                    PointObj _ptlast = marking.Outline.OrderBy(p => p.Y).Last();
                    // Ties count as X-dominant, because the comparison is greater-than-or-equal.
                    if ((_ptstop.X - _ptstart.X).IsGreaterThanOrEqual(_ptlast.Y - _ptfirst.Y, distanceTolerance)) //dealing with the X axis
                    {
                        label_x = label_x + 12;
                        //adjust where we are writing in horizontal plane.
                        if (y.IsBetweenOrEqual(minPanelY, minPanelY + edgeTolerance, Daldaren.Shared.Units.ToleranceDistance)) // outside the panel, looking in from the bottom.
                        {
                            // Both the anchor and the label move, so the INKT line stays level.
                            // Example: decking Y from 0 to 96 with centroid y = 1 gives y =
                            // 2.7952757.
                            label_y = y = bottomPanelY;
                        }
                        else if (y.IsBetweenOrEqual(maxPanelY - edgeTolerance, maxPanelY, Daldaren.Shared.Units.ToleranceDistance)) // outside the panel, looking in from the top.
                        {
                            label_y = y = topPanelY;
                        }
                    }
                    else //dealing with the Y axis.
                    {
                        label_y = label_y + 12;
                        // This is the Y-dominant mirror of the case above: a centroid near the
                        // left or right decking edge is moved inward to the band limit.
                        if (x.IsBetweenOrEqual(minPanelX, minPanelX + edgeTolerance, Daldaren.Shared.Units.ToleranceDistance))
                        {
                            label_x = x = leftPanelX;
                        }
                        else if (x.IsBetweenOrEqual(maxPanelX - edgeTolerance, maxPanelX, Daldaren.Shared.Units.ToleranceDistance))
                        {
                            label_x = x = rightPanelX;
                        }
                    }      
                }
                // The INKT runs from the possibly adjusted anchor to the label position, both at
                // the marking depth.
                if (!WallUtils.Check3DLineHasZeroLength(x, y, depth, label_x, label_y, depth))
                {
                    builder.Append(string.Format("INKT:{0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6,20};",strToF1000ths(x, false), strToF1000ths(y, false), strToF1000ths(depth, false), strToF1000ths(label_x, false),
                        strToF1000ths(label_y, false), strToF1000ths(depth, false), marking.MarkingLabel));
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Writes one NL ink line per outline segment, in segment order, at the given depth. Each
        /// line carries a scaled size of 3 and the scheme's ink tool index. Zero-length segments
        /// are skipped.
        /// </summary>
        private static string WallMarkingsLineCommand(MarkingObj marking, float depth, SchemeDef options)
        {
            float size = 3f;
            StringBuilder builder = new StringBuilder();
            // Outline creation must start at StartPoint.X, StartPoint.Y
            foreach (LineSeg seg in marking.OutLinesSeg)
            {
                float startPointX = seg.StartPoint.X;
                float startPointY = seg.StartPoint.Y;
                float startPointZ = depth;
                float endPointX = seg.EndPoint.X;
                float endPointY = seg.EndPoint.Y;
                float endPointZ = depth;
                if (!WallUtils.Check3DLineHasZeroLength(startPointX, startPointY, startPointZ, endPointX, endPointY, endPointZ))
                {
                    builder.AppendLine(string.Format("NL:{0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6,8}:{7,8};", strToF1000ths(startPointX, false), strToF1000ths(startPointY, false),
                        strToF1000ths(startPointZ, false), strToF1000ths(endPointX, false), strToF1000ths(endPointY, false),
                        strToF1000ths(endPointZ, false), strToF1000ths(size, false), options.InkToolIndex));
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Returns nothing when ZPositionIndex is zero or negative. With cmd "NPA" it writes one
        /// NPA line, with the position relative to refX/refY and the raw index.
        /// </summary>
        private static string WriteNPAInstruction(NPANailing npa, string cmd, float refX, float refY, float NailLength, float[] nailOffsets)
        {
            StringBuilder sb = new StringBuilder();
            if (npa.ZPositionIndex > 0)
            {
                if (cmd.Equals("NPA"))
                {
                    sb.AppendLine(
                        string.Format("NPA:{0,8}:{1,8}:{2,8};",
                            strToF1000ths(npa.XAbsolutePosition - refX, false),
                            strToF1000ths(npa.YAbsolutePosition - refY, false),
                            npa.ZPositionIndex
                        )
                    );
                }
                else
                {
                    // For any other cmd, each decimal digit of the index selects a Z nail offset.
                    // Digit d uses entry d-1, and a digit at or beyond the array length uses the
                    // last entry. Example: index 13 with three offsets gives entries 0 and 2.
                    string positionString = npa.ZPositionIndex.ToString();
                    foreach (char ch in positionString.ToCharArray())
                    {
                        string s = string.Format("{0}", ch);
                        if (!string.IsNullOrEmpty(s))
                        {
                            int j;
                            if (int.Parse(s) >= npa.ZNailOffsets.Length)
                            {
                                j = npa.ZNailOffsets.Length - 1;
                            }
                            else
                            {
                                j = int.Parse(s) - 1;
                            }
                            // Entries that end up out of range are skipped. This happens for a
                            // digit 0 and for an empty offset array.
                            if (j >= 0 && j < npa.ZNailOffsets.Length)
                            {
                                // The nail line sits half the nailing-part thickness to the right
                                // of the nailing position. It runs NailLength in +Y for a bottom
                                // plate and in -Y otherwise, at a constant Z.
                                float xStart = npa.XAbsolutePosition - refX + (npa.NailingPartThickness / 2);
                                float yStart = npa.YAbsolutePosition - refY;
                                float zStart = npa.ZNailOffsets[j];
                                float xStop = npa.XAbsolutePosition - refX + (npa.NailingPartThickness / 2);
                                float yStop = npa.YAbsolutePosition - refY + ((npa.IsForBottomPlate ? 1 : -1) * NailLength);
                                float zStop = npa.ZNailOffsets[j];

                                if (!WallUtils.Check3DLineHasZeroLength(xStart, yStart, zStart, xStop, yStop, zStop))
                                {
                                    string npaInstruction = string.Format("FST:{0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6,8}:{7,20};",
                                        strToF1000ths(xStart, false),
                                        strToF1000ths(yStart, false),
                                        strToF1000ths(zStart, false),
                                        strToF1000ths(xStop, false),
                                        strToF1000ths(yStop, false),
                                        strToF1000ths(zStop, false),
                                        "12", // nail size. No scheme properties for this value.
                                        " "); // any string. Ignored by caller.
                                    sb.AppendLine(npaInstruction);
                                }
                            }
                        }
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns only the size, position and material fields, with no command tag and no line
        /// break. X and Y are relative to refX/refY, and Z stays absolute.
        /// </summary>
        private static string WriteSheetBELine(BoardObj sheet, string panelLabel, string material, float refX, float refY, SchemeDef options)
        {
            // With SheathingOptions 2 on version "3.0", the three sizes become fixed codes and the
            // material is always "OSB". An unrecognized size pops one error box for each bad
            // dimension.
            if (options.SheathingOptions == 2 && options.FileVersion.Equals("3.0"))
            {
                return string.Format("{0}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6,0};",
                strCustomSheetToF1000ths(panelLabel, (sheet.CoordXStop - sheet.CoordXStart)),
                strCustomSheetToF1000ths(panelLabel, (sheet.CoordYStop - sheet.CoordYStart)),
                strCustomSheetToF1000ths(panelLabel, (sheet.CoordZStop - sheet.CoordZStart)),
                strToF1000ths(sheet.CoordXStart - refX, false), strToF1000ths(sheet.CoordYStart - refY, false), strToF1000ths(sheet.CoordZStart, false), "OSB");
            }
            else
            {
                // Other schemes write the scaled sheet size and the caller's material, padded to
                // width 20.
                return string.Format("{0,8}:{1,8}:{2,8}:{3,8}:{4,8}:{5,8}:{6,20};",
                strToF1000ths((sheet.CoordXStop - sheet.CoordXStart), false),
                strToF1000ths((sheet.CoordYStop - sheet.CoordYStart), false),
                strToF1000ths((sheet.CoordZStop - sheet.CoordZStart), false),
                strToF1000ths(sheet.CoordXStart - refX, false), strToF1000ths(sheet.CoordYStart - refY, false), strToF1000ths(sheet.CoordZStart, false), material);
            }
        }

        // Used only for LL/RL sheets at what is below the core
        private static bool CheckInsufficientOverlapRule(BoardObj sheet, int plateFamilyMember, float bpMinY, float tpMaxY, SchemeDef options)
        {
            // Only apply the insufficient overlap rule if 2-3/8" is used for endmatches. User can also elect to ignore this rule.
            if (options.SheathingOptions == 1 && options.RemoveSheetNailLineOnHoldBacksOption)
            {
                // Remove bottom holdback from a bottom plate
                if (plateFamilyMember == 4)
                {
                    // For plate family 4, the rule applies when the sheet ends below tpMaxY. For
                    // family 5, it applies when the sheet starts above bpMinY. Any other family
                    // returns false.
                    return sheet.CoordYStop.IsLessThan(tpMaxY, distanceTolerance);
                }
                // remove top holdback from a top plate
                else if (plateFamilyMember == 5)
                {
                    return sheet.CoordYStart.IsGreaterThan(bpMinY, distanceTolerance);
                }
            }
            return false;
        }

        /// <summary>
        /// The out values always receive the intersection of the two rectangles, even when the
        /// result is false.
        /// </summary>
        private static bool GetValidSheetOverlap(BoardObj part, BoardObj sheet, out float minX, out float maxX, out float minY, out float maxY)
        {
            bool validMember = true;
            minX = Math.Max(sheet.CoordXStart, part.CoordXStart);
            maxX = Math.Min(sheet.CoordXStop, part.CoordXStop);
            minY = Math.Max(sheet.CoordYStart, part.CoordYStart);
            maxY = Math.Min(sheet.CoordYStop, part.CoordYStop);

            // Validity checks
            validMember =
                !minX.IsGreaterThanOrEqual(maxX, distanceTolerance) &&
                !minY.IsGreaterThanOrEqual(maxY, distanceTolerance) &&
                !maxX.IsLessThan(minX + 0.5f, distanceTolerance) &&  // Faulty sheets
                !maxY.IsLessThan(minY + 0.5f, distanceTolerance);    // Faulty sheets

            return validMember;
        }

        /// <summary>
        /// Places a nail line inside an overlap rectangle at the sheet's top Z. Spacing is passed
        /// through unchanged.
        /// </summary>
        private static void SetStartStopNailingLine(float overlapMinX, float overlapMaxX, float overlapMinY,
            float overlapMaxY, float sCoordZStop, float FieldSpacing, out float xStart, out float xStop,
            out float yStart, out float yStop, out float zStart, out float zStop, out float spacing, bool VerticalPart)
        {
            zStart = sCoordZStop;
            zStop = sCoordZStop;

            if (VerticalPart)
            {
                // A vertical part is nailed along the full overlap height, at the middle of its X
                // range.
                yStart = overlapMinY;
                yStop = overlapMaxY;
                spacing = FieldSpacing; // used to outside switch only.
                xStart = (overlapMinX + overlapMaxX) / 2;
                xStop = (overlapMinX + overlapMaxX) / 2;
            }
            else
            {
                // A horizontal part is nailed at mid-height, inset 0.75 from each X end. Example:
                // overlap X 10–30 and Y 0–3.5 gives y = 1.75 and x from 10.75 to 29.25.
                yStart = (overlapMinY + overlapMaxY) / 2;
                yStop = (overlapMinY + overlapMaxY) / 2;
                spacing = FieldSpacing; // used to outside switch only.
                xStart = overlapMinX + 0.75f;
                xStop = overlapMaxX - 0.75f;
            }
        }

        private static void SetOverlapMinMax(ref float overlapMinX, ref float overlapMaxX, PanelSheathing ps)
        {
            // Special for H/F sheets which can be extended out to bearing. Ignore previously defined min/max
            if (overlapMinX.IsLessThanOrEqual(ps.DesignZoneMinX, distanceTolerance))
            {
                // An edge at or beyond the design zone is clamped to the zone limit. Example: min
                // 2 with zone min 5 becomes 5. Edges already inside the zone are left as they are.
                overlapMinX = Math.Max(overlapMinX, ps.DesignZoneMinX);
            }
            if (overlapMaxX.IsGreaterThanOrEqual(ps.DesignZoneMaxX, distanceTolerance))
            {
                overlapMaxX = Math.Min(overlapMaxX, ps.DesignZoneMaxX);
            }
        }

        private static string GetPlateMaterial(BoardObj part)
        {
            string MaterialSize = part.MaterialSize;
            string MaterialGrade = part.MaterialGrade;
            // Treatment "P", compared after trimming and ignoring case, adds "P" to the size and
            // sets the grade to "PT". Treatment must not be null.
            if (part.Treatment.ToUpper().Trim().Equals("P"))
            {
                MaterialSize = MaterialSize + "P";
                MaterialGrade = "PT";
            }
            // Both values are right-aligned in 20-character fields and joined by a colon.
            return string.Format("{0,20}:{1,20}", MaterialSize, MaterialGrade);
        }

        private static bool GetBoardOverlap(BoardObj board1, BoardObj board2, out float minX, out float maxX, out float minY, out float maxY)
        {
            // Unlike GetValidSheetOverlap, there is no 0.5 minimum. Any intersection wider than
            // the tolerance on both axes is valid, and boards that only touch are not.
            bool validBoard = true;

            minX = Math.Max(board2.CoordXStart, board1.CoordXStart);
            maxX = Math.Min(board2.CoordXStop, board1.CoordXStop);
            minY = Math.Max(board2.CoordYStart, board1.CoordYStart);
            maxY = Math.Min(board2.CoordYStop, board1.CoordYStop);

            // Validity checks
            validBoard =
                !minX.IsGreaterThanOrEqual(maxX, distanceTolerance) &&
                !minY.IsGreaterThanOrEqual(maxY, distanceTolerance) &&
                !maxX.IsLessThan(minX, distanceTolerance) &&  // Faulty sheets
                !maxY.IsLessThan(minY, distanceTolerance); // Faulty sheets

            return validBoard;
        }

        /// <summary>
        /// Checks the opening's four corners, at the opening's start Z, against the sheet zone. For
        /// each corner inside it, the cuts are added to sb in the order bottom-left, top-left,
        /// top-right, bottom-right.
        /// </summary>
        private static void CreateSheetZoneCourtesyCutsForEachCorner(SheetZoneObj sZone, BoardObj rOpening, float zStart, float bpMinX,
            float bpMinY, float bpMaxY, StringBuilder sb)
        {
            if (TestOpeningCornertOverlapSheetZone(rOpening.CoordXStart, rOpening.CoordYStart, rOpening.CoordZStart, sZone))
            {
                CreateCourtesyCutForEachCutType(sZone, rOpening, zStart, bpMinX, bpMinY, bpMaxY, sb, "BottomLeft");
            }
            if (TestOpeningCornertOverlapSheetZone(rOpening.CoordXStart, rOpening.CoordYStop, rOpening.CoordZStart, sZone))
            {
                CreateCourtesyCutForEachCutType(sZone, rOpening, zStart, bpMinX, bpMinY, bpMaxY, sb, "TopLeft");
            }
            if (TestOpeningCornertOverlapSheetZone(rOpening.CoordXStop, rOpening.CoordYStop, rOpening.CoordZStart, sZone))
            {
                CreateCourtesyCutForEachCutType(sZone, rOpening, zStart, bpMinX, bpMinY, bpMaxY, sb, "TopRight");
            }
            if (TestOpeningCornertOverlapSheetZone(rOpening.CoordXStop, rOpening.CoordYStart, rOpening.CoordZStart, sZone))
            {
                CreateCourtesyCutForEachCutType(sZone, rOpening, zStart, bpMinX, bpMinY, bpMaxY, sb, "BottomRight");
            }
        }

        #endregion Methods
    }
}
