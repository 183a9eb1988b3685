/*
 * Answers geometric queries and draws overlays for a shape, using the shared collections
 * `_members`, `_posiMembers`, `_pretendMembers`, `_pretendPosiMembers`, `_joints`, `_accidents`,
 * `_jointScrews` and `_scabConnections`, together with `_apex`, `_clipRectangle` and `_options`.
 * The drawing methods select pens, brushes and fonts on an `OutputContext`, issue world-coordinate
 * draw calls, and then reset the context to null or system stock objects.
 * `CalculateShapeDefinition` fills `_shapeDefinition`, `_angle` and the per-part
 * `_shapeDefinitions` list and sets `ExternalEdge` on vertical pay members;
 * `TryFindWebPerpendicularTCPoints` reads `_shapeDefinitions`, so it depends on that method having
 * run first. `TrimInfo` removes members that fall outside the clip rectangle, so every query that
 * runs after it sees only the members that were kept. The `TryFind...` methods build reference
 * lines with the `Legacy` helpers and return two points plus an offset for dimension drawing.
 */
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.MathHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using Graphics = LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// Contains information about all visible components in an analyzed shape.
    /// </summary>
    internal partial class Shape : ILoggable
    {
        /// <summary>
        /// Builds a map from joint `Id` to joint. When several joints share an `Id`, the first one
        /// in `_joints` is kept and later ones are ignored; an empty `_joints` gives an empty
        /// dictionary.
        /// </summary>
        public Dictionary<int, Joint> FindAnalogJoints()
        {
            Dictionary<int, Joint> analogJoints = new Dictionary<int, Joint>();
            foreach (Joint joint in _joints)
            {
                int key = joint.Id;
                // The `ContainsKey` check keeps `Add` from throwing on a duplicate key, and it is
                // what makes the first occurrence win.
                if (!analogJoints.ContainsKey(key))
                {
                    analogJoints.Add(key, joint);
                }
            }

            return analogJoints;
        }

        /// <summary>
        /// Fills every accident polygon with a solid brush in `fillColour` and outlines it with the
        /// main pen in `lineColour`. The same pen and brush are shared by all polygons.
        /// </summary>
        public void DrawAccidents(OutputContext output, Colour fillColour, Colour lineColour)
        {
            Graphics.Brush brush = new Graphics.SolidBrush(fillColour);
            output.SelectPen(PenList.Main, lineColour);
            output.CurrentBrush = brush;
            foreach (Accident accident in _accidents)
            {
                output.DrawWorldPolygon(accident.PolygonPoints);
            }
            // Resetting to the null pen and null brush stops later drawing on the same context
            // from inheriting this fill and outline.
            output.SelectStockObject(StockObject.NullPen);
            output.SelectStockObject(StockObject.NullBrush);
        }

        /// <summary>
        /// For each screw record, finds its member and joint, places the screw count as text near
        /// the joint along the member, and optionally draws a circle around the count. All text
        /// goes on the `ScrewValues` layer. The text height is divided by twice `scale` before it
        /// is added to a world Y coordinate.
        /// </summary>
        public void DrawScrews(OutputContext output, bool isCircleScrewValue, double scale)
        {
            output.SetCurrentLayer(LayerType.ScrewValues);

            output.SelectPen(PenList.Main, Colour.Black);
            Graphics.Font font;
            // The standard font is fetched once and its height set to `_options.ScrewTextSize`.
            // Each label then gets its own clone of this font.
            output.GetFont(out font, FontList.Standard);
            font.Height = _options.ScrewTextSize;

            Vector2 point0, point1;
            string memberId;
            // Only the two points are used from these calls; `memberId` is overwritten and never
            // read afterwards.
            TryFindPoint(out point0, out memberId, TrussPoint.LowLeft, 0);
            TryFindPoint(out point1, out memberId, TrussPoint.LowRight, 0);
            // `max` comes from the horizontal distance between the low-left and low-right points
            // and is then clamped to the range 50 to 150. Example: a distance of 8000 gives 2000 ×
            // 0.01 + 100 = 120. A distance of 20000 gives 240, which is clamped to 150. A distance
            // of 0 gives 40, which is raised to 50.
            double max = (point1.X - point0.X - 6000) * 0.01 + 100;//as per SolidWorks macro
            if (max > 150)
            {
                max = 150;
            }
            else if (max < 50)
            {
                max = 50;
            }
            Member member1;
            Joint joint1;
            double labelDist;
            Vector2 point00, point01, point10, point11, labelPoint;
            double lineDist;
            LineEquation2 line1 = new LineEquation2(), line2 = new LineEquation2();
            Vector2 intsection1 = new Vector2();
            foreach (ScrewInfo screwInfo in _jointScrews)
            {
                // The member is matched by `Id` ignoring case, and the first match wins.
                member1 = null;
                foreach (Member member in _members)
                {
                    if (string.Compare(member.Id, screwInfo.MemberId, true) == 0)
                    {
                        member1 = member;
                        break;
                    }
                }
                // The joint is matched by number, and the first match wins.
                joint1 = null;
                foreach (Joint joint in _joints)
                {
                    if (joint.Id == screwInfo.JointNumber)
                    {
                        joint1 = joint;
                        break;
                    }
                }
                // The label sits 2.5 × `max` from the joint centre, or 1.5 × `max` for splice
                // joints. With `max` = 120 that is 300, or 180 for a splice.
                labelDist = 2.5 * max;
                if (joint1.Style == JointType.Splice)
                {
                    labelDist = 1.5 * max;
                }
                // The member's points are split at `End0Points`: `point00` is the first point,
                // `point10` is the last point before index N − `End0Points`, `point01` is at that
                // index, and `point11` is the last point. Averaging the pairs gives the two ends
                // of the segment the label is placed along.
                point00 = member1.Points[0];
                point01 = member1.Points[member1.NumberOfPoints - member1.End0Points];
                point10 = member1.Points[member1.NumberOfPoints - member1.End0Points - 1];
                point11 = member1.Points[member1.NumberOfPoints - 1];
                point00 = (point00 + point10) / 2.0;
                point01 = (point01 + point11) / 2.0;

                lineDist = point00.Distance(point01);
                // Keeps the label distance no greater than half the segment length minus 1.1 ×
                // `max`. Example: segment 800 and `max` 120 give 400 − 132 = 268, which is below
                // 300, so 268 is used. On a short segment the result can become zero or negative.
                if (labelDist > 0.5 * lineDist - 1.1 * max)
                {
                    labelDist = 0.5 * lineDist - 1.1 * max;
                }

                labelPoint = joint1.Centre;
                // When a line through the two midpoints can be built (positive return), a
                // perpendicular offset by `labelDist` from the joint centre is intersected with it
                // to give the label point. If that point is not on the member, the opposite offset
                // is tried. The second result is used whether or not it overlaps.
                if (Legacy.CalcLinePointPoint2(ref line2, point00, point01) > 0)
                {
                    Legacy.CalcLinePerpPoint(ref line1, line2, labelPoint, labelDist);
                    Legacy.IntersectLines(ref intsection1, line1, line2);

                    if (!member1.OverlapPoint(intsection1))
                    {
                        Legacy.CalcLinePerpPoint(ref line1, line2, labelPoint, -labelDist);
                        Legacy.IntersectLines(ref intsection1, line1, line2);
                    }
                }
                else
                {
                    // When no line can be built from the two midpoints, the label falls back to
                    // the first midpoint.
                    intsection1 = point00;
                }
                // Each label gets a separate clone of the sized font, which is assigned as the
                // current font before the text is measured.
                Graphics.Font font1 = font.Clone() as Graphics.Font;
                output.CurrentFont = font1;
                output.TextAlign = 14u;
                string screwCount = string.Format("{0:D}", screwInfo.NumberOfScrews);
                Size textSize = output.CalculateTextExtent(screwCount);
                // `ovalPoint` keeps the unshifted position so that any circle stays centred there,
                // while the text is moved in Y by half its height in world units. Example: text
                // height 20 at `scale` 2 moves it by 5.
                Vector2 ovalPoint = intsection1;
                intsection1.Y += (textSize.Height / (scale * 2));
                // Opaque mode is switched on only around this one text call, so later drawing is
                // not given a filled background.
                if (_options.ShowScrewsOpaque) { output.IsOpaque = true; }
                output.DrawWorldText(intsection1.X, intsection1.Y, screwCount);
                if (_options.ShowScrewsOpaque) { output.IsOpaque = false; }
                if (isCircleScrewValue)
                {
                    Size extents = output.CalculateTextExtent(screwCount);
                    // The circle's size is the larger text extent used as a diameter, multiplied
                    // by √2 / 2 (r√2), which is the half-diagonal of a square of that size.
                    // Example: extents 12 × 16 give d = 16, r = 8 and side ≈ 11.31, and the same
                    // value is passed for all four size arguments.
                    double diameter = Math.Max(extents.Width, extents.Height);
                    double r = diameter / 2;
                    double side = Math.Sqrt((r * r) + (r * r));
                    output.SelectStockObject(StockObject.NullBrush);
                    output.SelectPen(PenList.Main, Colour.Black);
                    output.DrawWorldEllipse(ovalPoint, side, side, side, side);
                }
                // The font is restored to the system font after every label, so the cloned font
                // does not stay selected.
                output.SelectStockObject(StockObject.SystemFont);
            }
            output.SelectStockObject(StockObject.NullPen);
        }

        /// <summary>
        /// Removes from each of the four member lists every member whose own
        /// `TrimInfo(_clipRectangle)` returns false, and removes every scab connection whose
        /// `JointId` differs from `jointId`. Each kept member has already had its `TrimInfo` run.
        /// The index only advances when nothing was removed, so the element that shifts into the
        /// freed slot is checked next rather than skipped.
        /// </summary>
        public void TrimInfo(int jointId)
        {
            int i = 0;
            while (i < _members.Count)
            {
                if (!_members[i].TrimInfo(_clipRectangle))
                {
                    _members.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }

            int j = 0;
            while (j < _posiMembers.Count)
            {
                if (!_posiMembers[j].TrimInfo(_clipRectangle))
                {
                    _posiMembers.RemoveAt(j);
                }
                else
                {
                    j++;
                }
            }

            int k = 0;
            while (k < _pretendMembers.Count)
            {
                if (!_pretendMembers[k].TrimInfo(_clipRectangle))
                {
                    _pretendMembers.RemoveAt(k);
                }
                else
                {
                    k++;
                }
            }

            int l = 0;
            while (l < _pretendPosiMembers.Count)
            {
                if (!_pretendPosiMembers[l].TrimInfo(_clipRectangle))
                {
                    _pretendPosiMembers.RemoveAt(l);
                }
                else
                {
                    l++;
                }
            }

            // Unlike the member lists, scab connections are filtered by joint id only, not by the
            // clip rectangle.
            int m = 0;
            while (m < _scabConnections.Count)
            {
                if (_scabConnections[m].JointId != jointId)
                {
                    _scabConnections.RemoveAt(m);
                }
                else
                {
                    m++;
                }
            }
        }

        /// <summary>
        /// Looks up the member with `memberId` (ignoring case) and finds the first of its points
        /// within 0.1 of `point`. A point before index `End0Points` gives `endType` 2 and the count
        /// of the remaining points; any later point gives `endType` 1 and `End0Points`. Example: 6
        /// points with `End0Points` 2 and a match at index 1 gives 2 and 4, while a match at index
        /// 4 gives 1 and 2. With no match, both outputs stay 0.
        /// </summary>
        public void FindEndType(string memberId,
                                Vector2 point,
                                out int endType,
                                out int numberOfPoints)
        {
            endType = 0;
            numberOfPoints = 0;
            foreach (Member member in _members)
            {
                if (string.Compare(member.Id, memberId, true) == 0)
                {
                    for (int j = 0; j < member.Points.Count; j++)
                    {
                        if (member.Points[j].IsNearEqual(point, 0.1))
                        {
                            if (j < member.End0Points)
                            {
                                endType = 2;
                                numberOfPoints = member.Points.Count - member.End0Points;
                                return;
                            }
                            else
                            {
                                endType = 1;
                                numberOfPoints = member.End0Points;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The large form appends the part label in brackets to the current label, so "A" with part
        /// "P3" becomes "A (P3)". Each call appends again. The small form replaces the label with
        /// the part label.
        /// </summary>
        public void ChangeToBatchCutLabels(bool useLargeBCLabel)
        {
            foreach (Member member in _members)
            {
                if (useLargeBCLabel)
                {
                    member.Label = string.Format("{0} ({1})", member.Label, member.PartLabel);
                }
                else
                {
                    member.Label = member.PartLabel;
                }
            }
        }

        /// <summary>
        /// Classifies the shape from the slopes of its pay members, storing an overall
        /// `_shapeDefinition` and a per-part list `_shapeDefinitions` indexed by `PartId` − 1. For
        /// mono shapes it then marks which vertical pay members form the left and right external
        /// edges.
        /// </summary>
        public void CalculateShapeDefinition()
        {
            //        ' Mono
            //'       ------
            //'       Determine "ShapeDefinition" based on whether any mono members are left or right.
            //The following code applies to trusses that don't have a compression chord parallel to the bottom chord:
            //        '       -- Truss Shape --  -- Mono Member(s) --  -- ShapeDefinition --   -- Cutting Rule --
            //'         Regular Monopitch                   Left                LeftMono         Batch Cutter
            //'         Inverted Monopitch                 Right              RightMono      Click Here To Cut
            //'          Hip Monopitch                Left and Right               Duo         Click Here To Cut
            //brick shape                               Left and Right               Duo         Click Here To Cut
            //The following code applies to trusses that have a compression chord parallel to the bottom chord
            //'          Regular Monopitch                   left               LeftMono         Batch Cutter
            //        '         Inverted Monopitch                   Right              RightMono      Click Here To Cut
            //'          Hip Monopitch                Left and Right               Duo         Click Here To Cut
            //brick shape                               Left and Right               Duo         Click Here To Cut
            bool isLeftMono = false;
            bool isRightMono = false;
            // `numberOfParts` ends as the highest `PartId` among pay members, and it sets the
            // length of `_shapeDefinitions`.
            int numberOfParts = 0;

            List<int> rightMonoPayParts = new List<int>();
            List<int> leftMonoPayParts = new List<int>();
            foreach (Member member in _members)
            {
                if (member.MemberType == CutMemberType.pay)
                {
                    numberOfParts = Math.Max(numberOfParts, member.PartId);
                    // Only sloped pay members take part. An angle above 4.71238898038469 and below
                    // 2π counts as left mono, an angle between 0 and π/2 counts as right mono, and
                    // any other angle is ignored. `_angle` keeps the angle of the last member that
                    // matched either range.
                    if (!member.IsVertical(false) && !member.IsHorizontal())
                    {
                        double angle = member.FindMemberAngle();
                        if (angle > 4.71238898038469 && angle < 2 * Math.PI)
                        {
                            _angle = angle;
                            isLeftMono = true;
                            leftMonoPayParts.Add(member.PartId);
                        }
                        else if (angle > 0 && angle < Math.PI / 2)
                        {
                            _angle = angle;
                            isRightMono = true;
                            rightMonoPayParts.Add(member.PartId);
                        }
                    }
                }
            }
            // When there are no sloped pay members in either range, both flags stay false and the
            // shape is classified as `Duo`.
            if (isLeftMono && !isRightMono)
            {
                _shapeDefinition = ShapeDefinition.LeftMono;
            }
            else if (!isLeftMono && isRightMono)
            {
                _shapeDefinition = ShapeDefinition.RightMono;
            }
            else
            {
                _shapeDefinition = ShapeDefinition.Duo;
            }

            //' Set shaepdefinitions for each web part
            _shapeDefinitions.Clear();
            // The per-part list is rebuilt from scratch on each call, with every entry starting as
            // `Unknown`. Sloped pay members must have a `PartId` of at least 1, because entries
            // are indexed by `PartId` − 1.
            for (int i = 0; i < numberOfParts; i++)
            {
                _shapeDefinitions.Add(ShapeDefinition.Unknown);
            }

            //add left mono to definitions
            foreach (int leftMonoPay in leftMonoPayParts)
            {
                _shapeDefinitions[leftMonoPay - 1] = ShapeDefinition.LeftMono;
            }

            //add right mono to definitions
            foreach (int rightMonoPay in rightMonoPayParts)
            {
                // Right-mono parts are applied after left-mono ones, so a part that has slopes in
                // both directions ends up as `Duo`.
                ShapeDefinition shapeDefinition = _shapeDefinitions[rightMonoPay - 1];
                if (shapeDefinition == ShapeDefinition.LeftMono || shapeDefinition == ShapeDefinition.Duo)
                {
                    _shapeDefinitions[rightMonoPay - 1] = ShapeDefinition.Duo;
                }
                else
                {
                    _shapeDefinitions[rightMonoPay - 1] = ShapeDefinition.RightMono;
                }
            }

            // External edges are assigned only for the two mono classifications; `Duo` leaves the
            // members' `ExternalEdge` untouched.
            if (_shapeDefinition != ShapeDefinition.Duo)
            {
                if (_shapeDefinition == ShapeDefinition.LeftMono)
                {
                    // Collects every vertical pay member together with its rightmost extremity
                    // point, with the edge type starting as `Unknown`.
                    List<EndVerticalInfo> endVerticalInfo = new List<EndVerticalInfo>();
                    foreach (Member member in _members)
                    {
                        if (member.IsVertical(false) && member.MemberType == CutMemberType.pay)
                        {
                            endVerticalInfo.Add(new EndVerticalInfo(member.Id, member.GetExtremity(ExtremityType.Rightmost, true), ExternalEdge.Unknown));
                        }
                    }

                    if (endVerticalInfo.Count > 0)
                    {
                        // Finds the entry with the largest X; on a tie the earlier entry is kept.
                        // Example: X values 100, 500 and 500 give index 1.
                        int indexOfRightMostEnd = 0;

                        bool isFirst = true;
                        double x = 0;
                        for (int i = 0; i < endVerticalInfo.Count; i++)
                        {
                            EndVerticalInfo endVertical = endVerticalInfo[i];
                            if (isFirst)
                            {
                                isFirst = false;
                                x = endVertical.EdgePoint.X;
                            }
                            else if (endVertical.EdgePoint.X > x)
                            {
                                x = endVertical.EdgePoint.X;
                                indexOfRightMostEnd = i;
                            }
                        }
                        // With several verticals, the rightmost one becomes the `Right` edge and
                        // all others become `Left`. A single vertical is handed to
                        // `SingleEVEdgeCheck` instead.
                        if (endVerticalInfo.Count > 1)
                        {
                            for (int i = 0; i < endVerticalInfo.Count; i++)
                            {
                                EndVerticalInfo endVertical = endVerticalInfo[i];
                                if (i == indexOfRightMostEnd)
                                {
                                    endVertical.EdgeType = ExternalEdge.Right;
                                }
                                else
                                {
                                    endVertical.EdgeType = ExternalEdge.Left;
                                }
                                // The modified copy is stored back at index `i`, so the new edge
                                // type is what the member loop below reads.
                                endVerticalInfo[i] = endVertical;
                            }
                        }
                        else
                        {
                            SingleEVEdgeCheck(endVerticalInfo);
                        }
                        // Copies the edge type onto every member whose `Id` matches an entry,
                        // ignoring case. Members without an entry keep their current
                        // `ExternalEdge`.
                        foreach (Member member in _members)
                        {
                            string memberId = member.Id;
                            foreach (EndVerticalInfo endInfo in endVerticalInfo)
                            {
                                if (string.Compare(endInfo.MemberId, memberId, true) == 0)
                                {
                                    member.ExternalEdge = endInfo.EdgeType;
                                }
                            }
                        }
                    }
                }
                else if (_shapeDefinition == ShapeDefinition.RightMono)
                {
                    // Mirror of the left-mono case: each vertical pay member is recorded with its
                    // leftmost extremity, the smallest X becomes the `Left` edge, and all others
                    // become `Right`.
                    List<EndVerticalInfo> endVerticalInfo = new List<EndVerticalInfo>();
                    foreach (Member member in _members)
                    {
                        if (member.IsVertical(false) && member.MemberType == CutMemberType.pay)
                        {
                            endVerticalInfo.Add(new EndVerticalInfo(member.Id, member.GetExtremity(ExtremityType.Leftmost, true), ExternalEdge.Unknown));
                        }
                    }

                    if (endVerticalInfo.Count > 0)
                    {
                        int indexOfLeftMostEnd = 0;

                        bool isFirst = true;
                        double x = 0;
                        for (int i = 0; i < endVerticalInfo.Count; i++)
                        {
                            EndVerticalInfo endVertical = endVerticalInfo[i];
                            if (isFirst)
                            {
                                isFirst = false;
                                x = endVertical.EdgePoint.X;
                            }
                            else if (endVertical.EdgePoint.X < x)
                            {
                                x = endVertical.EdgePoint.X;
                                indexOfLeftMostEnd = i;
                            }
                        }
                        if (endVerticalInfo.Count > 1)
                        {
                            for (int i = 0; i < endVerticalInfo.Count; i++)
                            {
                                EndVerticalInfo endVertical = endVerticalInfo[i];
                                if (i == indexOfLeftMostEnd)
                                {
                                    endVertical.EdgeType = ExternalEdge.Left;
                                }
                                else
                                {
                                    endVertical.EdgeType = ExternalEdge.Right;
                                }
                                endVerticalInfo[i] = endVertical;
                            }
                        }
                        else
                        {
                            SingleEVEdgeCheck(endVerticalInfo);
                        }
                        foreach (Member member in _members)
                        {
                            string memberId = member.Id;
                            for (int i = 0; i < endVerticalInfo.Count; i++)
                            {
                                EndVerticalInfo endInfo = endVerticalInfo[i];
                                if (string.Compare(endInfo.MemberId, memberId, true) == 0)
                                {
                                    member.ExternalEdge = endInfo.EdgeType;
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// determine are given point is within distance of a mesmber
        /// </summary>
        /// <param name="point"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public bool CanLocateMember(Vector2 point, double tolerance, bool flip)
        {
            // With `flip` set, the query point is mirrored in the X axis before testing, for
            // callers whose Y runs the other way.
            if (flip)
            {
                point.Y *= -1;
            }

            // Each member is tested against the segment from `FindLineEnd(…, true)` and, if that
            // misses, against the one from `FindLineEnd(…, false)`. The method returns true on the
            // first hit, and false when no member is within `tolerance`, including when there are
            // no members.
            foreach (Member member in _members)
            {
                Vector2 point00 = member.FindLineEnd(0, true);
                Vector2 point01 = member.FindLineEnd(1, true);
                bool isPointOnLineSegment = Legacy.IsPointOnLseg(point, point00, point01, tolerance);
                if (!isPointOnLineSegment)
                {
                    point00 = member.FindLineEnd(0, false);
                    point01 = member.FindLineEnd(1, false);
                    isPointOnLineSegment = Legacy.IsPointOnLseg(point, point00, point01, tolerance);
                }
                if (isPointOnLineSegment)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The first joint with a matching id decides the result. When no joint has the id, the
        /// result is false.
        /// </summary>
        public bool IsJointPart(int jointId, int partId)
        {
            foreach (Joint joint in _joints)
            {
                if (joint.Id == jointId)
                {
                    return joint.IsPartPresent(partId);
                }
            }
            return false;
        }

        /// <summary>
        /// Find bottom cord Point and perpendicular web point for drawing to- and from- distances of a web.
        /// </summary>
        /// <param name="partId">Identifier for web</param>
        /// <param name="pointMembers">list containg web point and bottom cord point (in that order)</param>
        /// <param name="offset">distance between first list point and second list point or zero other-wise</param>
        /// <returns>True if pointMembers contains two points, else false</returns>
        public bool TryFindWebPerpendicularTCPoints(int partId, out List<PointMember> pointMembers, out double offset)
        {
            // The reference chord is the longest pay member of the part on layer 0; on equal
            // lengths the first one is kept. Only members longer than 0 can be chosen, so with
            // none of them the result is false.
            bool result = false;
            Member member0 = null;
            double maxLength = 0;

            pointMembers = new List<PointMember>();
            offset = 0;

            foreach (Member member in _members)
            {
                if ((member.PartId == partId) && (member.LayerId == 0) && (member.MemberType == CutMemberType.pay))
                {
                    double length = member.CalculateLength();
                    if (length > maxLength)
                    {
                        member0 = member;
                        maxLength = length;
                    }
                }
            }

            LineEquation2 bottomChord = new LineEquation2();
            if (member0 != null)
            {
                Vector2 point00 = member0.FindLineEnd(0, false);
                Vector2 point01 = member0.FindLineEnd(1, false);
                // A zero return from building the chord line means the two ends give no usable
                // line, so nothing is found.
                if (Legacy.CalcLinePointPoint2D(ref bottomChord, point00, point01) != 0)
                {
                    Vector2 webPoint = Vector2.Origin;
                    Member webMember = null;
                    double maxDist = 0;
                    double distance;
                    // Searches every point of the part's layer-0 members that have more than one
                    // point, and keeps the point farthest from the chord line, measured as an
                    // absolute value, together with its member.
                    foreach (Member member in _members)
                    {
                        if ((member.PartId == partId) && (member.LayerId == 0) && (member.NumberOfPoints > 1))
                        {
                            foreach (Vector2 point in member.Points)
                            {
                                distance = Math.Abs(Legacy.GetLineDistAbovePoint(bottomChord, point));
                                if (distance > maxDist)
                                {
                                    maxDist = distance;
                                    webPoint = point;
                                    webMember = member;
                                }
                            }
                        }
                    }
                    if (maxDist > 0)
                    {
                        // Only horizontal or vertical web members qualify, and then only if the
                        // part's classification allows it.
                        if (webMember.IsHorizontal() || webMember.IsVertical(false))
                        {
                            bool useRule = false;
                            // The rule applies for `LeftMono` or `Unknown` parts, and for `Duo`
                            // parts only when the web member is neither pay nor whole; `RightMono`
                            // never applies. When `_shapeDefinitions` is shorter than `partId`,
                            // the rule does not apply.
                            if (_shapeDefinitions.Count >= partId)
                            {
                                if (_shapeDefinitions[partId - 1] == ShapeDefinition.LeftMono
                                    || _shapeDefinitions[partId - 1] == ShapeDefinition.Unknown)
                                {
                                    useRule = true;
                                }
                                else if (_shapeDefinitions[partId - 1] == ShapeDefinition.Duo
                                        && webMember.MemberType != CutMemberType.pay && webMember.MemberType != CutMemberType.whole)
                                {
                                    useRule = true;
                                }
                            }

                            if (useRule)
                            {
                                PointMember pm = new PointMember(webPoint, webMember);
                                pointMembers.Add(pm);

                                LineEquation2 perp = new LineEquation2();
                                // The second point is where a perpendicular from the web point
                                // meets the chord line.
                                Legacy.CalcLinePerpPointD(ref perp, bottomChord, webPoint, 0);
                                Vector2 vect0 = new Vector2();
                                if (Legacy.IntersectLines(ref vect0, bottomChord, perp) == true)
                                {
                                    pm = new PointMember(vect0, member0);
                                    pointMembers.Add(pm);

                                    // For a centre piece, the offset is the distance between the
                                    // perpendicular foot and the point where a horizontal line
                                    // through the web point meets the chord. Otherwise the offset
                                    // is −2 × `Depth`, so a depth of 35 gives −70.
                                    if (webMember.MemberType == CutMemberType.centerPiece)
                                    {
                                        LineEquation2 horz = new LineEquation2();
                                        Legacy.CalcLineHorz(ref horz, webPoint.Y);
                                        Vector2 vect1 = new Vector2();
                                        Legacy.IntersectLines(ref vect1, horz, bottomChord);
                                        offset = Legacy.GetDistPointPoint(vect0, vect1);
                                    }
                                    else
                                    {
                                        offset = webMember.Depth * -2;
                                    }

                                    result = true;
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Find wall Point and perpendicular bottom cord point for drawing to- and from- distances of a left or right side bottom cord.
        /// </summary>
        /// <param name="isRight">true for right side, false for left side</param>
        /// <param name="isInterior">true to use the interior side of the wall, false for the exterior side</param>
        /// <param name="points">list containg bottom cord point and a perpendicular wall point (in that order), or empty</param>
        /// <param name="offset">distance between first list point and second list point  or zero</param>
        /// <returns>True if pointMembers contains two points, else false</returns>
        public bool TryFindWallPerpendicularTCPoints(bool isRight, bool isInterior, out Vector2Collection points, out double offset)
        {
            // Finds the outermost vertical web member (the wall) on the requested side of `_apex`,
            // taking the interior or exterior side points and keeping whichever of the two has the
            // smaller |Y|. It then finds the sloped pay member crossed by a vertical line through
            // that wall point, and returns the perpendicular foot on that chord together with the
            // wall point.
            bool result = false;
            bool isFirst = true;
            bool wallFound = false;
            Vector2 wallPoint = Vector2.Origin;
            List<Member> payMembers = new List<Member>();

            points = new Vector2Collection();
            offset = 0;

            //find the lowest or highest point on the left or right vertical wall
            foreach (Member member in _members)
            {
                if ((member.MemberType == CutMemberType.web) && (member.IsVertical(false)))
                {
                    Vector2 point0;
                    Vector2 point1;
                    if (isInterior)
                    {
                        point0 = member.FindInteriorSidePoint(1, _apex);
                        point1 = member.FindInteriorSidePoint(2, _apex);
                    }
                    else
                    {
                        point0 = member.GetExteriorSide(1, _apex);
                        point1 = member.GetExteriorSide(2, _apex);
                    }
                    // Walls are filtered by which side of the apex X their first side point lies
                    // on, and compared against the current best by that same point's X.
                    if ((isRight == false && point0.X < _apex.X) || (isRight && point0.X > _apex.X))
                    {
                        if (isFirst || (isRight == false && point0.X < wallPoint.X) || (isRight && point0.X > wallPoint.X))//isFirst cannot be "||", it must go first
                        {
                            wallFound = true;
                            wallPoint = Math.Abs(point0.Y) < Math.Abs(point1.Y) ? point0 : point1;
                            isFirst = false;
                        }
                    }
                }
                else if ((member.MemberType == CutMemberType.pay) && !member.IsVertical(false))
                {
                    payMembers.Add(member);
                }
            }

            LineEquation2 line = new LineEquation2();
            if (wallFound)
            {
                Vector2 payPoint = new Vector2();

                // A vertical line through the wall point is intersected with each sloped pay
                // member's segment. The crossing with the smallest |Y| is kept, along with that
                // member's end points.
                Legacy.CalcLineVert(ref line, wallPoint.X);

                isFirst = true;
                bool distFound = false;
                Vector2 closestPayPoint = Vector2.Origin;
                Vector2 point00 = Vector2.Origin;
                Vector2 point01 = Vector2.Origin;
                foreach (Member payMember in payMembers)
                {
                    Vector2 point00a = payMember.FindLineEnd(0, false);
                    Vector2 point01a = payMember.FindLineEnd(1, false);
                    if (Legacy.IntersectLineLseg(ref payPoint, point00a, point01a, line))
                    {
                        if (isFirst || Math.Abs(payPoint.Y) < Math.Abs(closestPayPoint.Y))
                        {
                            isFirst = false;
                            distFound = true;
                            closestPayPoint = payPoint;
                            point00 = point00a;
                            point01 = point01a;
                        }
                    }
                }

                if (distFound)
                {
                    // Here `line` is rebuilt as the chord line through the chosen member.
                    // `bottomChordPoint` is the foot of the perpendicular from the wall point, and
                    // `payPoint` is where the vertical through the wall meets the chord. The
                    // offset is the negated distance between those two points.
                    if (Legacy.CalcLinePointPoint2(ref line, point00, point01) > 0)
                    {
                        Vector2 bottomChordPoint = closestPayPoint;

                        LineEquation2 perp = new LineEquation2();
                        Legacy.CalcLinePerpPoint(ref perp, line, wallPoint, 0);
                        Legacy.IntersectLines(ref bottomChordPoint, perp, line);

                        LineEquation2 vert = new LineEquation2();
                        Legacy.CalcLineVert(ref vert, wallPoint.X);
                        Legacy.IntersectLines(ref payPoint, vert, line);
                        offset = -Legacy.GetDistPointPoint(bottomChordPoint, payPoint);

                        points.Add(bottomChordPoint);
                        points.Add(wallPoint);
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Find collar Point and perpendicular bottom cord point for drawing to- and from- distances of a left or right side bottom cord.
        /// </summary>
        /// <param name="useLowEnds">True to use low ends if ends are angled, use high ends if false</param>
        /// <param name="isRight">true for right side, false for left side</param>
        /// <param name="points">list containg bottom cord point and a perpendicular wall point (in that order), or empty</param>
        /// <param name="offset">distance between first list point and second list point or zero</param>
        /// <returns>True if pointMembers contains two points, else false</returns>
        public bool TryFindCollarPerpendicularTCPoints(bool useLowEnds,
                                                       bool isRight,
                                                       out Vector2Collection points,
                                                       out double offset)
        {
            // Uses the part-1 centre piece whose first end has the largest |Y|. For the left side,
            // its larger-X end becomes the wall point and its smaller-X end the collar point; for
            // the right side this is reversed. `useLowEnds` chooses which flag is passed to
            // `FindLineEnd`.
            bool result = false;
            bool isFirst = true;
            bool wallFound = false;
            Vector2 wallPoint = Vector2.Origin;
            Vector2 collarPoint = Vector2.Origin;
            List<Member> payMembers = new List<Member>();

            points = new Vector2Collection();
            offset = 0;

            //find the lowest or highest point on the left or right vertical wall
            foreach (Member member in _members)
            {
                if ((member.MemberType == CutMemberType.centerPiece) && (member.PartId == 1))
                {
                    Vector2 point0;
                    Vector2 point1;
                    if (useLowEnds)
                    {
                        point0 = member.FindLineEnd(0, false);
                        point1 = member.FindLineEnd(1, false);
                    }
                    else
                    {
                        point0 = member.FindLineEnd(0, true);
                        point1 = member.FindLineEnd(1, true);
                    }
                    if (isFirst || Math.Abs(point0.Y) > Math.Abs(wallPoint.Y))
                    {
                        wallFound = true;
                        isFirst = false;
                        if (isRight == false)
                        {
                            wallPoint = point0.X > point1.X ? point0 : point1;
                            collarPoint = point0.X < point1.X ? point0 : point1;
                        }
                        else
                        {
                            wallPoint = point0.X < point1.X ? point0 : point1;
                            collarPoint = point0.X > point1.X ? point0 : point1;
                        }
                    }
                }
                else if ((member.MemberType == CutMemberType.pay) && !member.IsVertical(false) && (member.PartId == 1))
                {
                    payMembers.Add(member);
                }
            }

            LineEquation2 line = new LineEquation2();
            if (wallFound)
            {
                // A horizontal line at the wall point's height is intersected with the part-1
                // sloped pay members. The first member whose crossing lies on the requested side
                // of `_apex` becomes the chord.
                Legacy.CalcLineHorz(ref line, wallPoint.Y);

                bool distFound = false;
                Vector2 point00 = Vector2.Origin;
                Vector2 point01 = Vector2.Origin;
                foreach (Member payMember in payMembers)
                {
                    Vector2 point00a = payMember.FindLineEnd(0, false);
                    Vector2 point01a = payMember.FindLineEnd(1, false);
                    Vector2 payPoint = new Vector2();
                    if (Legacy.IntersectLineLseg(ref payPoint, point00a, point01a, line) == true)
                    {
                        if ((isRight == false && payPoint.X < _apex.X) || (isRight && payPoint.X > _apex.X))
                        {
                            distFound = true;
                            point00 = point00a;
                            point01 = point01a;
                            break;
                        }
                    }
                }

                if (distFound)
                {
                    if (Legacy.CalcLinePointPoint2(ref line, point00, point01) > 0)
                    {
                        Vector2 wallIntersection = new Vector2();

                        LineEquation2 perp = new LineEquation2();
                        Legacy.CalcLinePerpPoint(ref perp, line, wallPoint, 0);
                        Legacy.IntersectLines(ref wallIntersection, perp, line);

                        LineEquation2 end = new LineEquation2();
                        // The far end is taken one third of the way from the collar point towards
                        // the wall point, projected vertically onto the chord. Example: collar X
                        // 1000 and wall X 1600 give X 1200. The offset is the distance from the
                        // perpendicular foot to that point.
                        Legacy.CalcLineVert(ref end, collarPoint.X + ((wallPoint.X - collarPoint.X) / 3.0));
                        Vector2 endPoint = new Vector2();
                        Legacy.IntersectLines(ref endPoint, end, line);
                        offset = Legacy.GetDistPointPoint(wallIntersection, endPoint);

                        points.Add(wallIntersection);
                        points.Add(wallPoint);
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Used to validate the truss is missing a bottom cord
        /// </summary>
        public bool Is2MonoConcreteFloorAttic(TrussApplicationType trussApplicationType)
        {

            // mono concrete floor attic detection
            // >>>>>>>>>                 <<<<<<<
            //        >>>>>>>         <<<<<<<
            //               >>>>>> <<<<<<
            //                       <
            //                       |
            //                       |

            if (trussApplicationType == TrussApplicationType.ConcreteFloorAttic)
            {
                // Counts centre-piece members, building a line from the first one into
                // `leftMonoLine` and from the second into `rightMonoLine`. When a line cannot be
                // built, the count is rolled back so the next centre piece takes that slot.
                LineEquation2 leftMonoLine = new LineEquation2();

                LineEquation2 rightMonoLine = new LineEquation2();

                int foundCutMembers = 0;
                foreach (Member payMember in _members)//find the pay of each mono calculate angle
                {
                    if (payMember.MemberType == CutMemberType.centerPiece)
                    {
                        Vector2 point00a = payMember.FindLineEnd(0, true);
                        Vector2 point01a = payMember.FindLineEnd(1, true);

                        foundCutMembers++;
                        // Once two lines are built, any further centre piece pushes the count past
                        // 2, and the method then returns false.
                        if (foundCutMembers == 1)
                        {
                            if (Legacy.CalcLinePointPoint2(ref leftMonoLine, point00a, point01a) <= 0)
                            {
                                foundCutMembers = 0;
                            }
                        }
                        else if (foundCutMembers == 2)
                        {
                            if (Legacy.CalcLinePointPoint2(ref rightMonoLine, point00a, point01a) <= 0)
                            {
                                foundCutMembers = 1;
                            }
                        }
                    }
                }

                // The result is true only when exactly two valid centre pieces were found and
                // their lines' `Distance` values agree within 0.1.
                if (foundCutMembers == 2)
                {
                    return Tolerance.IsNearEqual(leftMonoLine.Distance, rightMonoLine.Distance, 0.1);// sufficient to determien that this is faulty
                }

            }
            return false;
        }

        /// <summary>
        /// Used to detect mono concrete floor attic where the truss is missing the horizontal bottom cord
        /// </summary>
        public bool IsMonoConcreteFloorAttic(TrussApplicationType trussApplicationType)
        {

            // mono concrete floor attic detection
            // >>>>>>>>>
            //        >>>>>>>
            //               >>>>>>
            //                       <
            //                       |
            //                       |
            if (trussApplicationType == TrussApplicationType.ConcreteFloorAttic)
            {
                Vector2Collection wallPoints;
                bool found = TryFindWallPoints(false, out wallPoints);//locate the right vertical wall
                // Continues only when exactly one wall point is found.
                if (found && wallPoints.Count == 1) // the given mono concrete floor attic does not meet these criteria
                {
                    List<PointMember> webPoints = new List<PointMember>();
                    // Collects end points of the web members using the `LowerCentroids` option.
                    FindMemberEndPoints(false, null, MemberEndPoints.LowerCentroids, false, false, 0, false, false, out webPoints);//find the highest points of all the webs
                    if (webPoints.Count > 0)
                    {
                        bool first = true;
                        double maxY = 0;
                        Vector2Collection collection = new Vector2Collection();
                        // Keeps every web point whose Y is within 0.001 of the running maximum,
                        // and starts over whenever a clearly higher Y appears. `maxY` follows the
                        // last near-equal point that was added. Example: Y values 10, 30 and
                        // 30.0005 leave the two points near 30.
                        foreach (PointMember webPoint in webPoints)
                        {
                            if (first || Tolerance.IsNearEqual(webPoint.Point.Y, maxY, 0.001))
                            {
                                first = false;
                                maxY = webPoint.Point.Y;
                                collection.Add(webPoint.Point);
                            }
                            else if (webPoint.Point.Y > maxY)
                            {
                                maxY = webPoint.Point.Y;
                                collection.Clear();
                                collection.Add(webPoint.Point);//reset to -y most point
                            }
                        }

                        if (found)
                        {
                            Vector2 wallPoint = wallPoints[0];
                            foreach (Vector2 currentweb in collection)
                            {
                                // Returns false if any kept top point lies on the apex side of the
                                // wall. The result is true only when every top point is level with
                                // the wall or beyond it, away from the apex.
                                if ((wallPoint.X < _apex.X && currentweb.X > wallPoint.X) || (wallPoint.X > _apex.X && currentweb.X < wallPoint.X))
                                {
                                    return false;
                                }
                            }
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
