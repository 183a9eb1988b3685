/*
 * Builds a wood wall's material-list callout labels, moves labels to open spots, finds vertical
 * sheet seams and puts critical studs on them. AddMaterialListItem wraps a material list item in a
 * consolidated item with its own label and carries over a pinned label from the previous list. It
 * registers the label and then calls AddRepeatingLabels to copy the callout onto the item's other
 * members. FindVacantMaterialLabelLocation tries a label in place and then in rings of eight
 * directions, driven by GetVector, GetNextMaterialLabelDirection and the two overlap tests.
 * GetVerticalSeams builds the seam array that CreateCriticalStudAtSheetSeam reads, and
 * CalcStudExtents gives each stud's horizontal span.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using Daldaren.Commonwall.Utilities;
using Daldaren.Entity.SheetZones;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Woodwall.Utilities;
using ObjectJustification = Daldaren.Shared.DisplayProperties.ObjectJustification;

namespace Daldaren.Entity
{
    partial class WoodWall
    {
        #region Input handlers

        /// <summary>
        /// Gives each other member of the item its own copy of the callout, skipping the member
        /// that already holds the main label at labelStartPt. RepeatCalloutLabel decides for each
        /// member whether a copy is wanted, using locationOccupied, which starts with the main
        /// label's position. A pinned repeating label from oldCmli anchored at the same point is
        /// reused so its placement survives a rebuild. Otherwise a new centred label with a
        /// zero-length leader is made with cmli's masks. Each result is appended to
        /// cmli.RepeatingCalloutLabels.
        /// </summary>
        private void AddRepeatingLabels(MaterialListItem mli, string calloutLabelText, FPoint labelStartPt, ConsolidatedMaterialListItem cmli,
          ConsolidatedMaterialListItem oldCmli, MemberTypeLabelProperties labelProps)
        {
            // repeat the label
            if (labelProps.RepeatingCalloutLabel == RepeatingCalloutLabelType.NoRepeat)
                return;

            // Positions that already carry a label for this item; passed to RepeatCalloutLabel for
            // every candidate member.
            List<float> locationOccupied = new List<float>();
            IDisplayInWallCutList memberGettingLabelText = null;

            // First, find the member that is getting the label text.
            foreach (Guid memberID in mli.IDList)
            {
                IDisplayInWallCutList iwcl = EntityEnumerableUtilities.FindChildEntity(Entities, memberID, true) as IDisplayInWallCutList;
                // The main label's member is the first one whose callout location lies within
                // tolerance of labelStartPt; IDs that do not resolve to IDisplayInWallCutList are
                // skipped.
                if (iwcl != null && iwcl.MaterialListEntry.LabelLocation(MemberLabelLocation.CalloutLabel).DistanceSq(labelStartPt) < Daldaren.Shared.Units.ToleranceDistance)
                {
                    memberGettingLabelText = iwcl;
                    break;
                }
            }

            // If no member matches, locationOccupied stays empty and the loop below treats no
            // member as the main one.
            if (memberGettingLabelText != null)
            {
                float memberGettingLabelTextLocation = EntityLocation(memberGettingLabelText, labelStartPt, labelProps);
                locationOccupied.Add(memberGettingLabelTextLocation);                
            }
            
            // Now, for each other member, create a repeating label.
            foreach (Guid memberID in mli.IDList)
            {
                IDisplayInWallCutList iwcl = EntityEnumerableUtilities.FindChildEntity(Entities, memberID, true) as IDisplayInWallCutList;
                if (iwcl == null)
                    continue;

                // The main member already shows the callout, so it gets no copy.
                if (iwcl == memberGettingLabelText)
                    continue;

                // Make the label text with the repeating delimiters
                FPoint labelPoint = iwcl.MaterialListEntry.LabelLocation(MemberLabelLocation.CalloutLabel);

                if (RepeatCalloutLabel(iwcl, labelPoint, labelProps, locationOccupied))
                {
                    ILabel calloutLabel = null;
                    // With no previous item, every copy is made new.
                    if (oldCmli != null)
                    {
                        foreach (ILabel oldRepeatLabel in oldCmli.RepeatingCalloutLabels)
                        {
                            // Only pinned old labels are reused, matched by an anchor within
                            // tolerance of this member's callout point.
                            if (oldRepeatLabel.IsPinned && labelPoint.DistanceSq(oldRepeatLabel.Anchor) < Daldaren.Shared.Units.ToleranceDistance)
                            {
                                calloutLabel = oldRepeatLabel;
                                break;
                            }
                        }
                    }
                    if (calloutLabel != null)
                    {
                        // A reused label keeps its pinned position but takes the new text and is
                        // re-bound to this wall and the new consolidated item.
                        calloutLabel.Text = calloutLabelText;
                        calloutLabel.Parent = this;
                        (calloutLabel as Label).AssociatedEntity = cmli;
                    }
                    else
                    {
                        // Masks come from cmli's main label so the copies draw like it; the leader
                        // starts and ends at the label point.
                        calloutLabel = LabelFactory.NewInstance_Label(cmli, ContainingJob);
                        calloutLabel.Text = calloutLabelText;
                        calloutLabel.Parent = this;
                        calloutLabel.ViewTypeCreatedIn = ViewType.PowerDraw;
                        calloutLabel.ColorMask = cmli.Label.ColorMask;
                        calloutLabel.Mask = cmli.Label.Mask;
                        calloutLabel.SetLocation(labelPoint);
                        calloutLabel.TextAngle = 0.0f;
                        calloutLabel.HJust = LabelProperties.HJustification.Center;
                        calloutLabel.VJust = LabelProperties.VJustification.Center;
                        calloutLabel.CreateLeader(labelPoint, labelPoint);
                    }
                    cmli.RepeatingCalloutLabels.Add(calloutLabel);
                }
            }
        }

        /// <summary>
        /// Add label for the MaterialListItem mli
        /// </summary>
        private ConsolidatedMaterialListItem AddMaterialListItem(MaterialListItem mli, string memberLabelText,
            string calloutLabelText, ConsolidatedMaterialListItemCollection oldMaterialList, MemberTypeLabelProperties labelProps, bool initializeDrawingData)
        {
            // add the item, the label will be added by EntityAdded
            ConsolidatedMaterialListItem consolidatedmli = new ConsolidatedMaterialListItem(mli);
            // A fresh label is always built first at the item's callout point; a pinned label from
            // the old list may replace it below.
            consolidatedmli.Label = LabelFactory.NewInstance_Label(consolidatedmli, ContainingJob);
            consolidatedmli.Label.Parent = this;
            consolidatedmli.Label.Text = calloutLabelText;
            consolidatedmli.MemberLabel = memberLabelText;
            consolidatedmli.Label.ViewTypeCreatedIn = ViewType.PowerDraw;

            //  Using LabelProperty.CenterJustifyText property value to update  Label.UseTextJustificationProperty
            (consolidatedmli.Label as Label).UseTextJustificationProperty = labelProps.CenterJustifyText;
            
            // When initializeDrawingData is false the label keeps whatever masks the factory gave
            // it; sheathing panels get their own mask, and every other member type gets the
            // general material-list mask.
            if (initializeDrawingData)
            {
                if (consolidatedmli.type == MemberType.SheathingPanel)
                {
                    consolidatedmli.Label.ColorMask = DrawingMaskCache.WoodWallMaterialListSheathingLabel;
                    consolidatedmli.Label.Mask = DrawingMaskCache.WoodWallMaterialListSheathingLabel;
                }
                else
                {
                    consolidatedmli.Label.ColorMask = DrawingMaskCache.WoodWallMaterialListLabel;
                    consolidatedmli.Label.Mask = DrawingMaskCache.WoodWallMaterialListLabel;
                }
            }
            FPoint labelPoint = mli.LabelLocation(MemberLabelLocation.CalloutLabel);
            consolidatedmli.Label.SetLocation(labelPoint);
            consolidatedmli.Label.TextAngle = 0.0f;
            consolidatedmli.Label.HJust = LabelProperties.HJustification.Center;
            consolidatedmli.Label.VJust = LabelProperties.VJustification.Center;
            // The leader runs from the label point to itself, so it has zero length, like the
            // repeating copies.
            consolidatedmli.Label.CreateLeader(labelPoint, labelPoint);
            ConsolidatedMaterialListItem retVal = consolidatedmli;

            ConsolidatedMaterialListItem old;
            // Contains matches this item against the previous material list; only a pinned old
            // label is carried over, so the existing label object and its placement persist.
            if (oldMaterialList.Contains(consolidatedmli, false, out old) && old.Label.IsPinned)
            {
                // With a mirrored segment on the old item, the new item takes that segment and
                // labelPoint is re-read from the item's labelLocation, so the move and the repeats
                // below use the mirrored spot.
                if (old.MirroredLabelLineSeg != null)
                {
                    consolidatedmli.labelLineSegment = old.MirroredLabelLineSeg;
                    labelPoint = consolidatedmli.labelLocation;
                    consolidatedmli.MirroredLabelLineSeg = old.MirroredLabelLineSeg;
                }

                // The old label is moved from its anchor to labelPoint only when the segments
                // differ; otherwise its pinned position stays.
                if (old.labelLineSegment != consolidatedmli.labelLineSegment)
                {
                    old.Label.MoveLocation(old.Label.Anchor, labelPoint);
                }

                if (old.Label.Text != consolidatedmli.Label.Text)
                {
                    old.Label.Text = consolidatedmli.Label.Text;
                }
                // From here the new item owns the old label object, which is re-pointed at the new
                // item and at this wall.
                consolidatedmli.Label = old.Label;
                (consolidatedmli.Label as Label).AssociatedEntity = consolidatedmli;

                consolidatedmli.Label.Parent = this;
            }

            // retVal and consolidatedmli are the same object; it joins the list before EntityAdded
            // registers its label.
            MaterialListItems.Add(retVal);

            this.EntityAdded(consolidatedmli.Label);

            // old is whatever Contains returned, even when its main label was unpinned, so pinned
            // repeating labels of the previous item can still be reused; labelPoint may be the
            // mirrored point.
            AddRepeatingLabels(mli, calloutLabelText, labelPoint, consolidatedmli, old, labelProps);
            return retVal;
        }

        /// <summary>
        /// 从初始偏移位置开始,在最坏情况下最多绕标签五圈，找到材料标签的空缺位置。
        /// </summary>
        /// <param name="label">要定位的材料标签。</param>
        /// <param name="labelPoly">标签近似的凸包（多边形）。</param>
        /// <param name="labelText">这个多边形所代表的标签的文本。</param>
        /// <param name="allMaterialPolygons">这不包括材料标签的所有板边框</param>
        /// <param name="allOtherPolygonsTable">这不包括已定位的材料标签的多边形以及驾驶舱标签的查找表。</param>
        private FPoint FindVacantMaterialLabelLocation(
            ILabel label,
            PolygonN labelPoly,
            string labelText,
            List<PolygonN> allMaterialPolygons,
            Dictionary<IUsedInFindVacantMaterialLabelLocation, PolygonN> allOtherPolygonsTable)
        {
            // The step and tolerance scale with the label's smaller side: for a 40 by 10 label
            // minDimension is 10, leader clashes are judged at 2.5, and each ring moves 5 further
            // out.
            float minDimension = Math.Min(labelPoly.Top() - labelPoly.Bottom(), labelPoly.Right() - labelPoly.Left());
            float toleranceToDetectLabelInterference = minDimension / 4.0f; // 尝试用这么少/大的间隙来确保不会出现任何问题。
            float movementAmount = minDimension / 2.0f;
            // With zero offset and zero direction, the first pass tests the label where it already
            // is.
            float offset = 0.0f;
            FPoint offsetDirection = new FPoint(0.0f, 0.0f);//启动上移

            PolygonN currentLabelPoly;
            WoodWall.Direction currentDirection = WoodWall.Direction.Up;

            bool isVacant;
            int timesAround = 0;
            // Directions cycle Up, Down, RightUp, RightDown, LeftUp, LeftDown, Right, Left. Offset
            // grows by movementAmount only on leaving Up, so each ring tries all directions at one
            // distance (5, then 10 and so on in the example). The loop ends on a vacant spot or
            // once timesAround reaches 5.
            do
            {
                // 检查多边形是否空缺
                Transform offsetTransform = new Transform();
                // The shifted polygon is rebuilt from the original labelPoly on each pass, so
                // offsets never accumulate.
                FPoint movement = offsetDirection * offset;
                offsetTransform.Translate(movement);
                currentLabelPoly = offsetTransform.TransformPolygon(labelPoly);

                // A spot is vacant only if it neither covers most of a wall member nor clashes
                // with another label; the label test runs only when the first test passes.
                isVacant = !DoesLabelHideWallMember(currentLabelPoly, allMaterialPolygons);
                if (isVacant)
                    isVacant = !OverlapsOtherLabel(label, currentLabelPoly, allOtherPolygonsTable, toleranceToDetectLabelInterference);

                // The vector is read from currentDirection before it advances, so the next pass
                // tests that direction while the following one is queued.
                if (!isVacant)
                {
                    // 如果不是，则获得偏移方向的下一个值
                    offsetDirection = GetVector(currentDirection);
                    currentDirection = GetNextMaterialLabelDirection(currentDirection, ref timesAround, movementAmount, ref offset);
                }
            } while (!isVacant && timesAround < 5);

            // If no vacant spot is found, the label stays at its original centre.
            if (!isVacant)
                return labelPoly.Centre();

            // offset is still zero here only when the original spot was already vacant.
            Debug.WriteLineIf(offset == 0.0f, "Material label not offset for: " + labelText + " . Normally this label overlaps a wall member.");

            return currentLabelPoly.Centre();
        }

        /// <summary>
        /// 获得单位向量
        /// </summary>
        /// <param name="direction">材料标签的当前方向。</param>
        /// <returns>单位向量。</returns>
        private FPoint GetVector(WoodWall.Direction direction)
        {
            // Diagonals are normalized so every direction moves the label the same distance for a
            // given offset; any unlisted value falls back to straight up.
            switch (direction)
            {
                case WoodWall.Direction.Up:
                    return new FPoint(0.0f, 1.0f);
                case WoodWall.Direction.Down:
                    return new FPoint(0.0f, -1.0f);
                case WoodWall.Direction.RightUp:
                    return new FPoint(1.0f, 1.0f).NormalizedVector();
                case WoodWall.Direction.RightDown:
                    return new FPoint(1.0f, -1.0f).NormalizedVector();
                case WoodWall.Direction.LeftUp:
                    return new FPoint(-1.0f, 1.0f).NormalizedVector();
                case WoodWall.Direction.LeftDown:
                    return new FPoint(-1.0f, -1.0f).NormalizedVector();
                case WoodWall.Direction.Right:
                    return new FPoint(1.0f, 0.0f);
                case WoodWall.Direction.Left:
                    return new FPoint(-1.0f, 0.0f);
                default:
                    return new FPoint(0.0f, 1.0f);
            }
        }

        /// <summary>
        /// 判断材料标签下一个方向
        /// </summary>
        /// <param name="currentDirection">材料标签的当前方向。</param>
        /// <param name="timesAround">物料标签已绕过圆的次数。</param>
        /// <param name="offsetIncrement">用于增加偏移量的常数值。</param>
        /// <param name="offset">现在的偏移量。</param>
        /// <returns>返回下一个方向。</returns>
        private WoodWall.Direction GetNextMaterialLabelDirection(WoodWall.Direction currentDirection,
            ref int timesAround, float offsetIncrement, ref float offset)
        {
            // Only leaving Up increases the offset, which starts a new ring; Left and any unlisted
            // value complete a ring, increment timesAround and restart at Up.
            switch (currentDirection)
            {
                case WoodWall.Direction.Up:
                    offset += offsetIncrement;
                    return WoodWall.Direction.Down;
                case WoodWall.Direction.Down:
                    return WoodWall.Direction.RightUp;
                case WoodWall.Direction.RightUp:
                    return WoodWall.Direction.RightDown;
                case WoodWall.Direction.RightDown:
                    return WoodWall.Direction.LeftUp;
                case WoodWall.Direction.LeftUp:
                    return WoodWall.Direction.LeftDown;
                case WoodWall.Direction.LeftDown:
                    return WoodWall.Direction.Right;
                case WoodWall.Direction.Right:
                    return WoodWall.Direction.Left;
                default:
                    //绕过一圈。。。
                    ++timesAround;
                    return WoodWall.Direction.Up;
            }
        }

        /// <summary>
        /// Subtracts the label from each overlapping member polygon and sums the area left visible;
        /// a member counts as hidden when under 20% of it remains. For a panel of area 100 with 15
        /// still showing, 15 &lt; 20, so the label hides it. The first hidden member ends the
        /// search, and a null difference leaves that member counted as not hidden.
        /// </summary>
        private bool DoesLabelHideWallMember(PolygonN labelPoly, List<PolygonN> allMaterialPolygons)
        {
            bool doesLabelHideWallMember = false;
            // 只要隐藏超过80% 就认为标签要挡住隔离板边了。
            foreach (PolygonN materialPoly in allMaterialPolygons)
            {
                if (materialPoly.Overlaps(labelPoly))
                {
                    ArrayList alNViewsLeft = materialPoly - labelPoly;
                    float viewArea = 0.0f;
                    if (alNViewsLeft != null)
                    {
                        foreach (PolygonN nv in alNViewsLeft)
                            viewArea += nv.Area();

                        if (viewArea < 0.2f * materialPoly.Area())
                        {
                            doesLabelHideWallMember = true;
                            break;
                        }
                    }
                }
            }

            return doesLabelHideWallMember;
        }

        /// <summary>
        /// Compares the candidate against every other entry, skipping the label being placed.
        /// Two-point polygons are leaders: only the candidate's centre is tested, and it clashes
        /// when it lies on the leader within the interference tolerance less ToleranceDistance. Any
        /// other polygon clashes when it overlaps the candidate, and the first clash ends the scan.
        /// </summary>
        private bool OverlapsOtherLabel(ILabel label, PolygonN labelPoly, Dictionary<IUsedInFindVacantMaterialLabelLocation, PolygonN> allOtherPolygonsTable, float toleranceToDetectLabelInterference)
        {
            bool overlapsOtherLabel = false;
            FPoint labelPolyCentre = labelPoly.Centre();
            foreach (KeyValuePair<IUsedInFindVacantMaterialLabelLocation, PolygonN> v in allOtherPolygonsTable)
            {
                if (v.Key != label)
                {
                    PolygonN poly = v.Value;
                    if (poly.NumPoints == 2)
                    {
                        // 对于标签(Leader)，只需检查是否在它的线段中点上
                        LineSeg leaderSegment = new LineSeg(poly[0], poly[1]);
                        if (leaderSegment.PointOn(labelPolyCentre, toleranceToDetectLabelInterference - Daldaren.Shared.Units.ToleranceDistance))
                        {
                            overlapsOtherLabel = true;
                            break;
                        }
                    }
                    else if (poly.Overlaps(labelPoly))
                    {
                        overlapsOtherLabel = true;
                        break;
                    }
                }
            }

            return overlapsOtherLabel;
        }

        #region Helpers for regenerating studs at sheet seams

        /// <summary>
        /// Scans sheet zones of this wall and of the collinear walls joined at either end. Each
        /// vertical sheet edge that lies within the wall, shrunk by half the stud width at each
        /// end, becomes a seam, shifted into the middle of any gap between sheets. An edge found
        /// again marks the existing seam as joined instead of adding a second one, and unjoined gap
        /// seams return to their sheet edge at the end.
        /// </summary>
        private EntityWoodWall.SheetSeam.SheetSeamArray GetVerticalSeams()
        {
            // studLateralOffset is half the stud's full width: for 2 plies of 1.5-wide stock, 2 *
            // 1.5 * 0.5 = 1.5, and edges nearer the wall ends than this do not count as within the
            // wall.
            int ply = Properties.AutoStudProps.GetNailingMaterialPly(false, CriticalStudsCreationType.BetweenSheetsWithEdgeNailing);
            NonDesignMaterialSelection material = Properties.AutoStudProps.GetNailingMaterial(false, CriticalStudsCreationType.BetweenSheetsWithEdgeNailing);

            //left and right offset of the stud can be 1/2 of the full width of the stud or 2 for staggered nailing schedule.
            float studLateralOffset = ply * CommonWallUtilities.GetMaterialWidth(material.SelectedInstanceMaterial) * 0.5f;
           
#region Local Variables
            EntityWoodWall.SheetSeam.SheetSeamArray seams = new EntityWoodWall.SheetSeam.SheetSeamArray();
            // Maps a seam's index in seams to the sheet-edge line it came from when it was moved
            // into a gap.
            Dictionary<int, LineSeg> seamsWithAlignmentLine = new Dictionary<int, LineSeg>();
            EntityCollection sheetZones = EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(ISheetZone), true);
            IWall precedenceRight = GetConnectingCollinearWall(WallInputEnd.RightEnd);
            IWall precedenceLeft = GetConnectingCollinearWall(WallInputEnd.LeftEnd);
           
            // Zones on the connecting collinear walls are added so that the filter below can keep
            // the ones that overlap this wall.
            if (precedenceRight != null)
            {
                sheetZones.Add(EntityEnumerableUtilities.GetAllEntitiesOfType(precedenceRight, typeof(ISheetZone), true));
            }
            if (precedenceLeft != null)
            {
                sheetZones.Add(EntityEnumerableUtilities.GetAllEntitiesOfType(precedenceLeft, typeof(ISheetZone), true));
            }
#endregion

            foreach (ISheetZone sheetZone in sheetZones)
            {
                // Zones of this wall are always used; a zone from a connecting wall is used only
                // when it is not system generated and its OverlappedWall is this wall.
                if (!sheetZone.ParentWall.Equals(this) && (sheetZone.SystemGenerated
                    || sheetZone.OverlappedWall == null || !sheetZone.OverlappedWall.Equals(this)))
                    continue;

                // Half the gap is the distance from a sheet edge to the middle of the gap.
                float halfGapBetweenSheets = 0.5f * sheetZone.Properties.GapBetweenSheets;
                bool hasGapBetweenSheets = halfGapBetweenSheets.IsNotZero(Daldaren.Shared.Units.ToleranceDistance);

                // include sheet members in the sheet zones
                EntityCollection sheetses = EntityEnumerableUtilities.GetAllEntitiesOfType(sheetZone, typeof(ISheetMember), true);
                foreach (ISheetMember sheets in sheetses)
                {

                    //look at the collection of points that make up the polygon of the sheet.
                    //for each point, look at the point after it.
                    //if both are in a vertical orientation, then its a seam.
                    for (int index = 0; index < sheets.SheetPolygon.NumPoints; index++)
                    {
                        // postindex wraps to 0 so that the closing edge from the last point back
                        // to the first is checked too.
                        int postindex = (index == sheets.SheetPolygon.NumPoints - 1) ? 0 : index + 1;

                        //if the x values are the same, then its a straight up/down orientation line.
                        //we only want these lines (seams for the wall to generate critical studs
                        if (Math.Abs(sheets.SheetPolygon[index].X - sheets.SheetPolygon[postindex].X) < Daldaren.Shared.Units.ToleranceDistance)
                        {
                            // Whether the edge is the sheet's left or right side is judged against
                            // the sheet polygon's centre X.
                            float beamSeamMid = sheets.SheetPolygon.Centre().X;
                            bool atLeftEnd = sheets.SheetPolygon[index].X < beamSeamMid;
                            bool atRightEnd = sheets.SheetPolygon[index].X > beamSeamMid;

                            // The ends of the sheet's plan outer segment are projected onto the
                            // wall line, taken back to wall coordinates and tested against the
                            // wall range shrunk by studLateralOffset at each end.
                            FPoint left = base.PrimaryLine.Project(sheets.PlanOuterSheetSegment.StartPoint);
                            bool leftWithinWall = PlanViewTransformer.Reverse((PointF)left).X.IsBetweenOrEqual(this.WallRegions.StartMostX + studLateralOffset, this.WallRegions.EndMostX - studLateralOffset, Daldaren.Shared.Units.ToleranceDistance);

                            FPoint right = base.PrimaryLine.Project(sheets.PlanOuterSheetSegment.EndPoint);
                            bool rightWithinWall = PlanViewTransformer.Reverse((PointF)right).X.IsBetweenOrEqual(this.WallRegions.StartMostX + studLateralOffset, this.WallRegions.EndMostX - studLateralOffset, Daldaren.Shared.Units.ToleranceDistance);

                            // A left edge counts when the sheet's start lies in the wall, and a
                            // right edge when its end does.
                            bool crossLeftEnd = (atLeftEnd && leftWithinWall);
                            bool crossRightEnd = (atRightEnd && rightWithinWall);

                            //or the seam lies lengthwise within the wall
                            bool touchLengthwise = sheets.SheetPolygon[index].X >= this.WallRegions.StartMostX + studLateralOffset && sheets.SheetPolygon[index].X <= this.WallRegions.EndMostX - studLateralOffset;

                            // Passing any one of the three tests is enough to keep the edge.
                            if (crossLeftEnd || crossRightEnd || touchLengthwise)
                            {
                                LineSeg seamLine = new LineSeg(sheets.SheetPolygon[index], sheets.SheetPolygon[postindex]);
                                // For a sheet from a connecting wall, the side centre comes from
                                // its plan segment in this wall's coordinates, and the line is
                                // moved parallel through the plan start or end point.
                                if (!sheetZone.ParentWall.Equals(this))
                                {
                                    PointF mid = PlanViewTransformer.Reverse((PointF)sheets.PlanOuterSheetSegment.MidPoint);
                                    beamSeamMid = mid.X;
                                    if (atLeftEnd)
                                        seamLine = seamLine.ParallelPoint((FPoint)PlanViewTransformer.Reverse((PointF)sheets.PlanOuterSheetSegment.StartPoint));
                                    else if (atRightEnd)
                                        seamLine = seamLine.ParallelPoint((FPoint)PlanViewTransformer.Reverse((PointF)sheets.PlanOuterSheetSegment.EndPoint));
                                }

                                // with a gap between sheets, the seam moves to the middle of the gap; the sheet edge is kept for alignment
                                LineSeg alignmentLineSegment = null;
                                if (hasGapBetweenSheets)
                                {
                                    alignmentLineSegment = seamLine;
                                    // The seam moves half the gap away from the sheet centre: with
                                    // a gap of 0.25, a right edge at x = 48 gives a seam at 48.125
                                    // and a left edge at 0 gives one at -0.125.
                                    float gapOffset = seamLine.StartPoint.X < beamSeamMid ? -halfGapBetweenSheets : halfGapBetweenSheets;
                                    seamLine = new LineSeg(seamLine[0].X + gapOffset, seamLine[0].Y, seamLine[1].X + gapOffset, seamLine[1].Y, seamLine.Tolerance);
                                }

                                // now check to make sure there isn't already a seam there.
                                // # of seams should generally be very small (<50)
                                // so n^2 search isn't a problem.
                                bool jointTrue = true;
                                // Every equivalent existing seam is marked Join, and the new line
                                // is then dropped.
                                for (int i = 0; i < seams.Count; i++)
                                {
                                    if (seams[i].LineSegment.EquivalentSegment(seamLine))
                                    {
                                        seams[i].Join = true;
                                        jointTrue = false;
                                    }
                                        
                                }
                                //if there isn't an existing seam, add sheet zone properties to the Seams array
                                if (jointTrue)
                                {
                                    // A seam right of the sheet centre is Left justified and one
                                    // left of centre is Right justified; in CalcStudExtents, Left
                                    // makes a stud end at the location and Right makes it start
                                    // there, so the stud falls on this sheet's side.
                                    ObjectJustification.LateralPosition lateralPosition = seamLine[0].X > beamSeamMid
                                                                          ? ObjectJustification.LateralPosition.Left
                                                                          : ObjectJustification.LateralPosition.Right;

                                    bool ignorePanelBreaks = false;
                                    // When panel breaks are ignored, the seam is centred and
                                    // flagged.
                                    if (IgnorePanelBreaks)
                                    {
                                        lateralPosition = ObjectJustification.LateralPosition.Center;
                                        ignorePanelBreaks = true;
                                    }
                                    var newSeam = new EntityWoodWall.SheetSeam.SheetSeam(seamLine,lateralPosition,ignorePanelBreaks,IsPrimarySideSheetZone(sheetZone));

                                    seams.Add(newSeam);

                                    if (alignmentLineSegment != null)
                                    {
                                        // The key is the index just used, so the alignment line
                                        // can be matched to this seam after the loop.
                                        seamsWithAlignmentLine.Add(seams.Count - 1, alignmentLineSegment);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // This runs after every sheet is seen because a later sheet can mark a seam as joined;
            // only seams still unjoined return to their sheet edge, while joined ones keep the
            // line in the gap's middle.
            foreach (KeyValuePair<int, LineSeg> seamAlignmentLine in seamsWithAlignmentLine)
            {
                EntityWoodWall.SheetSeam.SheetSeam seam = seams[seamAlignmentLine.Key];
                if (!seam.Join)
                    seam.LineSegment = seamAlignmentLine.Value;
            }
            return seams;
        }

        /// <summary>
        /// True when value lies strictly between min and max widened by ToleranceDistance on each
        /// side, so a value equal to min or max counts as in range.
        /// </summary>
        private bool InRange(float value, float min, float max)
        {
            return (((min - Daldaren.Shared.Units.ToleranceDistance) < value) && (value < (max + Daldaren.Shared.Units.ToleranceDistance)));
        }

        /// <summary>
        /// Computes stud's left and right bounding coordinate
        /// </summary>
        private void CalcStudExtents(float location, ObjectJustification.LateralPosition justify, int ply, float studWidth, out float xLeft, out float xRight)
        {
            // The stud width is plies times one ply's width. For location 48, ply 2 and width 1.5,
            // the span is 45 to 48 for Left, 46.5 to 49.5 for Center and 48 to 51 for Right. Any
            // other justification leaves xLeft at 0, giving a span from 0 to width.
            float width = ply * studWidth;
            xLeft = 0;
            switch (justify)
            {
                case ObjectJustification.LateralPosition.Left:
                    xLeft = location - width;
                    break;

                case ObjectJustification.LateralPosition.Center:
                    xLeft = location - width / 2;
                    break;

                case ObjectJustification.LateralPosition.Right:
                    xLeft = location;
                    break;
            }

            xRight = xLeft + width;
        }

        /// <summary>
        /// Create critical stud at seam.
        /// </summary>
        /// <returns>true if successfully create critical stud at seam, false otherwise.</returns>
        bool CreateCriticalStudAtSheetSeam(EntityWoodWall.SheetSeam.SheetSeam seam, EntityCollection components)
        {
            bool createCriticalStud = false;
            float location = seam.Offset;
            AutoStudProperties props = Properties.AutoStudProps;

            ObjectJustification.LateralPosition studJustification = ObjectJustification.LateralPosition.Center;
            CriticalStudsCreationType creationType;

            // A seam found more than once uses the main-member creation type and is always
            // centred. An unjoined seam uses the edge-nailing type and follows the seam's side
            // only when joining and edge nailing is on and edge studs are not set to centred.
            if (seam.Join)
            {
                creationType = CriticalStudsCreationType.BetweenSheetsWithEdgeNailingMainMember;
            }
            else
            {
                creationType = CriticalStudsCreationType.BetweenSheetsWithEdgeNailing;
                if (props.UseJoiningAndEdgeNailing && props.EdgeStudAlignment != AlignmentEdgeStud.Centered)
                    studJustification = seam.Side;
            }
            // Ply comes from the nailing material for this creation type; with ply 0 or less no
            // stud is made and false is returned.
            int ply = props.GetNailingMaterialPly(false, creationType);

            //create the critical stud if the screw/nail count is nonzero
            if (ply > 0)
            {
                NonDesignMaterialSelection material = props.GetNailingMaterial(false, creationType);
                float studWidth = CommonWallUtilities.GetMaterialWidth(material.SelectedInstanceMaterial);
                float xLeft, xRight;

                CalcStudExtents(location, studJustification, ply, studWidth, out xLeft, out xRight);

                // Make sure an existing stud doesn't already exist at this location
                bool okToCreate = true;

                // Creation is blocked only when an existing vertical member, other than common
                // studs and bottom plates, fully contains the new span within tolerance. Partial
                // overlap is allowed: an existing 46.5 to 49.5 member does not block a new 48 to
                // 51 stud, because 51 is past 49.5.
                foreach (IWoodWallMember exStud in EntityEnumerableUtilities.GetAllEntitiesOfType(this, typeof(IWoodWallMember), true))
                {
                    // The "Beneath" checkbox create bottom plates, if previous bottom plates exist skip the critical checker.
                    bool aBottomPlate = (exStud.Type == MemberType.BottomPlateFlat || exStud.Type == MemberType.BottomPlateVertical || exStud.Type == MemberType.RailAndPlateAssembly);

                    if (exStud.IsVertical && !(exStud.Parent is CommonStuds) && !aBottomPlate)
                    {
                        float left, right;

                        exStud.XExtents(out left, out right);

                        //	It's ok if critical stud is perfectly beside the common stud
                        if ((left - Daldaren.Shared.Units.ToleranceDistance) < xLeft && xRight < (right + Daldaren.Shared.Units.ToleranceDistance))
                        {
                            okToCreate = false;
                            break;
                        }
                    }
                }

                if (okToCreate)
                {
                    Region2DCollection regions = GetWallRegionsMinusPlates();

                    var studData = CriticalStudProperties.New(ply, MemberType.CriticalStud, material);

                    // The stud spans the wall regions minus plates and is built on the same side
                    // as the sheet zone that produced the seam.
                    CriticalStuds criticalStud = new CriticalStuds(regions, studData, location, studJustification, creationType);
                    criticalStud.BuildOnPrimary = seam.IsPrimarySide;

                    // Parent is set before Shift; the stud is added, and also listed in components
                    // when that is given, only if Shift succeeds.
                    criticalStud.Parent = this;

                    float startY = LocalStartX;
                    float endY = LocalEndX;
                    if (criticalStud.Shift(0,startY,endY))
                    {
                        AddEntity(criticalStud);
                        createCriticalStud = true;
                        if (components != null)
                        {
                            components.Add(criticalStud);
                        }
                    }
                        
                }
            }

            return createCriticalStud;
        }

        #endregion
        /// <summary>
        /// Returns the sheathing hold-back where this wall meets the collinear connWall. When this
        /// wall's right end meets connWall's left end, it uses CalculateHoldbackLeftRight if layout
        /// starts at the wall editor (with or without an alignment segment), and minus
        /// _leftEdgePanelHoldBack otherwise. When this wall's left end meets connWall's right end,
        /// the two values are swapped. Any other pairing of ends gives 0.
        /// </summary>
        private float  GetWallEndHoldBackCollinearWalls( WallInputEnd wallEnd, WallInputEnd connWallEnd, WoodWall connWall)
        {
            float distance = 0;
            SheetZoneProperties.LayoutStartLocationType layoutZoneLocation = Properties.SheathingProps.SheetZoneProps.LayoutStartLocation;
            bool LayoutStartsAtWallEditor = layoutZoneLocation == SheetZoneProperties.LayoutStartLocationType.LayoutStartsAtWallEditor || layoutZoneLocation == SheetZoneProperties.LayoutStartLocationType.LayoutStartsAtWallEditorWithAlignmentSegment;
            if (wallEnd == RightEnd && connWallEnd == connWall.LeftEnd)
            {
                if (LayoutStartsAtWallEditor)
                {
                    distance = CalculateHoldbackLeftRight(connWall);
                }
                else
                {
                    distance = -_leftEdgePanelHoldBack;
                }
            }
            else if (wallEnd == LeftEnd && connWallEnd == connWall.RightEnd)
            {
                if (LayoutStartsAtWallEditor)
                {
                    distance = -_leftEdgePanelHoldBack;
                }
                else
                {
                    distance = CalculateHoldbackLeftRight(connWall);
                }
            }
            return distance;
        }

        #endregion Input handlers
    }
}
