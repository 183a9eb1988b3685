/*
 * Lays out strapping strips as polygons on a material layer for a sheathing zone, and turns each
 * accepted polygon into a StrappingEntity. ApplyTopAndBottomWallStrapping stacks strips along each
 * non-vertical edge, bounded by mitered lines and held back at inside corners, and returns the
 * polygons it accepts. ApplyLeftAndRightWallStrappings then stacks strips off each vertical edge
 * and trims them against those polygons, so the top and bottom pass must run first.
 * LeftAndRightStrappings and CreateBottomStrappingAroundOpening place strips beside and below
 * openings. Each strip is one StrappingStruct Width thick, and the number in each stack is the
 * element count of the matching StrappingStruct collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Geometry;
using Daldaren.Geometry;
using Daldaren.Materials;

using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Materials.ModelAccess;
using SheetZoneProperties = Daldaren.Shared.DisplayProperties.SheetZoneProperties;
using AutoSheetZoneProperties = Daldaren.Shared.DisplayProperties.AutoSheetZoneProperties;
using Daldaren.ServiceInterfaces;
using Daldaren.Interfaces;

namespace Daldaren.Entity.SheetZones
{
    /// <summary>
    /// The Customizable Sheathing Zone entity.
    /// </summary>
    internal partial class SheetZone: WoodWallComponentEntity, ISheetZone
    {

        #region Private methods
        /// <summary>
        ///  Create bottom Strapping
        /// </summary>
        /// <param name="regionPolygon"></param>
        /// <param name="layer"></param>
        /// <param name="strappingStruct"></param>
        /// <param name="autoSheetZoneProps"></param>
        /// <param name="poly"></param>
        /// <param name="offset"></param>
        /// <param name="countLeft"></param>
        /// <param name="countRight"></param>
        /// <param name="bottomMost"></param>
        private void CreateBottomStrappingAroundOpening(
        PolygonN regionPolygon, IMaterialLayer layer, StrappingStruct strappingStruct,
        AutoSheetZoneProperties autoSheetZoneProps, PolygonN poly, float offset,
            int countLeft, int countRight, float bottomMost)
        {
            // The number of rows below the opening is the element count of BottomOpeningStrapping;
            // each row is one Width tall and the rows stack downward.
            float leftAndRightCount = 0;
            leftAndRightCount = strappingStruct.BottomOpeningStrapping.Count();

            // Nothing is placed when there are no rows, or when the opening's bottom lies within
            // tolerance of the region's bottom, so an opening flush with the region bottom gets no
            // strips beneath it.
            if (leftAndRightCount > 0 && Math.Abs(regionPolygon.Bottom() - poly.Bottom()) > Units.ToleranceDistance)
            {
                float strappingWidthForOpening = strappingStruct.Width;
                PolygonN totalStrappingsForOpening = new PolygonN();
                // In the vertical direction the first row spans only the opening's own width.
                // Otherwise it is widened by countLeft and countRight strip widths so it also runs
                // under the side strips. Example: an opening from X 10 to 40 with its bottom at
                // 36, Width 1.5, countLeft 2 and countRight 1 gives a row from X 7 to 41.5 and
                // from Y 34.5 to 36.
                if (strappingStruct.StrappingDirection == StrappingDirectionOption.Vertical)
                {
                    // Points go left and right along the opening bottom, then right and left one
                    // Width lower, so Points[2].Y is the lower edge of the row.
                    totalStrappingsForOpening.AddPoint(new FPoint(poly.Left(), poly.Bottom()));
                    totalStrappingsForOpening.AddPoint(new FPoint(poly.Right(), poly.Bottom()));
                    totalStrappingsForOpening.AddPoint(new FPoint(poly.Right(), poly.Bottom() - strappingWidthForOpening));
                    totalStrappingsForOpening.AddPoint(new FPoint(poly.Left(), poly.Bottom() - strappingWidthForOpening));
                }
                else
                {
                    totalStrappingsForOpening.AddPoint(new FPoint(poly.Left() - strappingWidthForOpening * countLeft, poly.Bottom()));
                    totalStrappingsForOpening.AddPoint(new FPoint(poly.Right() + strappingWidthForOpening * countRight, poly.Bottom()));
                    totalStrappingsForOpening.AddPoint(new FPoint(poly.Right() + strappingWidthForOpening * countRight, poly.Bottom() - strappingWidthForOpening));
                    totalStrappingsForOpening.AddPoint(new FPoint(poly.Left() - strappingWidthForOpening * countLeft, poly.Bottom() - strappingWidthForOpening));
                }

                for (int i = 0; i < leftAndRightCount; ++i)
                {
                    bottomMost = totalStrappingsForOpening.Points[2].Y;
                    if (ValidStrappingPolygon(totalStrappingsForOpening, autoSheetZoneProps))
                    {
                        // A strip is created only when ValidStrappingPolygon accepts the row; a
                        // rejected row still moves the next row down.
                        StrappingEntity strapping = new StrappingEntity();
                        // The entity is added to the layer before Fabricate is called, the same
                        // order used at the other creation sites in this file.
                        layer.AddEntity(strapping);
                        Attachment attach = layer.Attachment;

                        // If it is the IsStrappingAroundOpening and the bottom attachment is set to "Top"
                        if (strappingStruct.IsStrappingAroundOpening && attach == Attachment.Bottom && strappingStruct.BottomOpeningStrappingAttachment == OpeningStrappingAttachmentOption.Top)
                        {
                            attach = Attachment.Top;
                        }

                        // Fabricate receives the local attach value, so the Top override above
                        // changes only this strap and leaves the layer's own Attachment as it was.
                        strapping.Fabricate(totalStrappingsForOpening, strappingStruct.StrappingMaterial, offset,
                            StrappingEntity.StrappingLocation.Opening, layer.IsPrimaryLayer, false, attach, true);
                    }

                    //Get points
                    PolygonN TotalStrappings = new PolygonN();
                    // Every row, valid or not, shifts the next row down by one Width, so a
                    // rejected row leaves a gap instead of pulling later rows up. Continuing the
                    // example, the second row covers Y 33 to 34.5.
                    foreach (FPoint fPoint in totalStrappingsForOpening.Points)
                    {
                        FPoint newpoint = new FPoint(fPoint.X, fPoint.Y - strappingWidthForOpening);
                        TotalStrappings.AddPoint(newpoint);
                    }
                    totalStrappingsForOpening = TotalStrappings;
                }
            }
        }

        /// <summary>
        ///  Get Strapping Attachment on Side
        /// </summary>
        /// <param name="strappingStruct"></param>
        /// <param name="isRightSide"></param>
        /// <returns></returns>
        private Attachment GetStrappingAttachment(StrappingStruct strappingStruct, bool isRightSide)
        {
            Attachment attachment;
            // Left and right here are relative to the polygon as drawn. When the parent wall
            // starts at its right end the sides are swapped, so the right side reads
            // LeftOpeningStrappingAttachment. Any option other than Top yields Bottom.
            if (isRightSide)
            {
                //Check for reverse wall
                if(ParentWall.StartsAtRightEnd)
                {
                    if (strappingStruct.LeftOpeningStrappingAttachment == OpeningStrappingAttachmentOption.Top)
                    {
                        attachment = Attachment.Top;
                    }
                    else
                    {
                        attachment = Attachment.Bottom;
                    }
                }
                else
                {
                    if (strappingStruct.RightOpeningStrappingAttachment == OpeningStrappingAttachmentOption.Top)
                    {
                        attachment = Attachment.Top;
                    }
                    else
                    {
                        attachment = Attachment.Bottom;
                    }
                }
            }
            else
            {
                // This mirrors the right-side branch: on a wall that starts at its right end, the
                // left side reads the right-side option.
                if (ParentWall.StartsAtRightEnd)
                {
                    if (strappingStruct.RightOpeningStrappingAttachment == OpeningStrappingAttachmentOption.Top)
                    {
                        attachment = Attachment.Top;
                    }
                    else
                    {
                        attachment = Attachment.Bottom;
                    }
                }
                else
                {
                    if (strappingStruct.LeftOpeningStrappingAttachment == OpeningStrappingAttachmentOption.Top)
                    {
                        attachment = Attachment.Top;
                    }
                    else
                    {
                        attachment = Attachment.Bottom;
                    }
                }
            }


            return attachment;

        }

		/// <summary>
		/// Apply the strapping on the left and right side
		/// </summary>
		/// <param name="wallPolygon">The polygon to apply strapping</param>
		/// <param name="layer">to add strapping to</param>
		/// <param name="line1">lineEquation to run the algorithim</param>
		/// <param name="isLeftSide">Strapping on the wall left side</param>
		/// <param name="count">Number of side strappings</param>
		/// <param name="dist">Distance between side strappings</param>
		/// <param name="mat">Material to make the strapping</param>
		/// <param name="type">Strapping location - Right or Left </param>
		/// <param name="strappingStruct">Contains all Wall Strapping Properties</param>
        /// <param name="autoSheetZoneProps"></param>
        /// <param name="openingSheetZoneProps"></param>
        /// <param name="polyOpn">Opening region</param>
        /// <param name="openingAround">Strapping Around opening</param>
        /// <param name="loose"></param>
        /// <param name="offset">Strapping thickness location - Exterior, Interior and Center</param>
        /// <returns>return the X distance of the corner from the previous line for resetting line X location</returns>
        private float LeftAndRightStrappings(PolygonN wallPolygon, IMaterialLayer layer, LineEq line1, bool isLeftSide,
            int count, float dist, NonDesignMaterialSelection mat, StrappingEntity.StrappingLocation type,
            StrappingStruct strappingStruct, AutoSheetZoneProperties autoSheetZoneProps,
            SheetZoneProperties openingSheetZoneProps, PolygonN polyOpn, bool openingAround, bool loose, float offset)
        {
            // xDist stays 0 when no strip passes the area check; otherwise it holds an edge of the
            // last strip laid, which the caller can use to reset its line position.
            float xDist = 0.0f;
            // Strip edges are clipped against the wall polygon adjusted with both flags false,
            // while the crossing points below come from the unadjusted wallPolygon.
            PolygonN adjustedPolygon = WallAdjustedPolygon(wallPolygon, strappingStruct, false, false);
            // Each pass lays one strip between line1 and a copy of it shifted dist along X, then
            // moves line1 to the strip's far edge so the strips abut. Example: line1 at X 50 and
            // dist -1.5 give a strip from X 48.5 to 50, and the next pass starts at X 48.5.
            for (int i = 0; i < count; ++i)
            {
                //Get points
                FPoint[] points = wallPolygon.GetIntersectPoints(line1);
                // Fewer than two crossings means line1 no longer passes through the wall polygon;
                // the pass does nothing and line1 is not advanced, so later passes find the same
                // result.
                if (points.Count() >= 2)
                {
                    //Create new line
                    LineEq line2 = new LineEq(new FPoint(points[0].X + dist, points[0].Y), new FPoint(points[1].X + dist, points[1].Y));

                    //Check for intensection of new line
                    FPoint[] points2 = wallPolygon.GetIntersectPoints(line2);

                    if (points2.Count() >= 2)
                    {
                        // seg and seg2 keep the unclipped crossing segments; they drive the
                        // top-extension checks and the advance of line1.
                        LineSeg seg = new LineSeg(points[0], points[1]);
                        LineSeg seg2 = new LineSeg(points2[0], points2[1]);

                        
                        LineEq l1 = new LineEq(new LineSeg(points[0], points[1]));
                        LineEq l2 = new LineEq(new LineSeg(points2[0], points2[1]));

						//Determine polygons
						List<LineSeg> line1Segments = new List<LineSeg>();
						List<LineSeg> line2Segments = new List<LineSeg>();
						List<PolygonN> polygons = new List<PolygonN>();

						//Clip each lineEqs
						if (ClipLineToPolygon(l1, adjustedPolygon, out line1Segments) &&
                                ClipLineToPolygon(l2, adjustedPolygon, out line2Segments))
						{
                            //convert back into their respective polygons
                            polygons = CreatePolygonsFromList(line1Segments, line2Segments);
						}

						if (polygons.Count > 0)
                        {
							PolygonN totalStrappings = polygons[0];
							// Strips with an area below the squared tolerance are dropped, and
							// they advance neither line1 nor xDist.
							if (totalStrappings.Area() >= Math.Pow(Units.ToleranceDistance,2))
							{
								//Strapping is in front or in back of the window opening
								if (openingAround)
                                {
                                    // With a top extension, the strip beside the opening is cut at
                                    // a horizontal line set TopEdgeOpeningHoldback above the
                                    // opening top, reaching TopOpeningExtend past each side of the
                                    // opening.
                                    if (strappingStruct.IsStrappingAroundOpening && strappingStruct.TopOpeningExtend>0)
                                    {
                                        LineSeg topStrapSide = new LineSeg(polyOpn.Left() - strappingStruct.TopOpeningExtend,
                                            polyOpn.Top() + openingSheetZoneProps.TopEdgeOpeningHoldback,
                                            polyOpn.Right() + strappingStruct.TopOpeningExtend,
                                            polyOpn.Top() + openingSheetZoneProps.TopEdgeOpeningHoldback,
                                            Units.ToleranceDistance);


										// If either strip edge crosses that line, vertices 1 and 2
										// are moved to the line's height, which trims the strip
										// where it meets the band above the opening.
										if (topStrapSide.Intersect(seg, out FPoint fp) ||
											topStrapSide.Intersect(seg2, out fp))
										{
											totalStrappings[2] = new FPoint(totalStrappings[2].X, topStrapSide[1].Y);
											totalStrappings[1] = new FPoint(totalStrappings[1].X, topStrapSide[1].Y);
										}


                                        // The extension piece runs from a base that sits above
                                        // that line by the full height of the top opening rows
                                        // (TopOpeningStrapping count times Width) up to the upper
                                        // ends of seg and seg2. Example: a line at Y 80 with two
                                        // rows of Width 1.5 puts the base at Y 83.
                                        PolygonN TopExtendStrappings = new PolygonN();
                                        float topStrapHoldBack = strappingStruct.TopOpeningStrapping.Count() * strappingStruct.Width;
                                        TopExtendStrappings.AddPoint(new FPoint(seg.Points[0].X, topStrapSide[1].Y + topStrapHoldBack));
                                        TopExtendStrappings.AddPoint(seg.Points[1]);
                                        TopExtendStrappings.AddPoint(seg2.Points[1]);
                                        TopExtendStrappings.AddPoint(new FPoint(seg2.Points[0].X, topStrapSide[1].Y + topStrapHoldBack));

                                        //might be possible that opening is very small, but the strapping is applied extensively
                                        if (TopExtendStrappings.Area() < Math.Pow(Units.ToleranceDistance, 2))
                                        {
                                            // continue skips the rest of this pass, including the
                                            // main strip and the advance of line1.
                                            continue;
                                        }

                                        // Add Top strapping entity
                                        if (TopExtendStrappings.Points[1].Y > TopExtendStrappings.Points[0].Y && TopExtendStrappings.Points[2].Y > TopExtendStrappings.Points[3].Y
                                            && ValidStrappingPolygon(TopExtendStrappings, autoSheetZoneProps))
                                        {
                                            StrappingEntity strapping = new StrappingEntity();
                                            layer.AddEntity(strapping);
                                            strapping.Fabricate(TopExtendStrappings, mat, offset, type, layer.IsPrimaryLayer, loose, layer.Attachment, true);

                                            // The parent entity is notified of a geometry change
                                            // only after Fabricate has given the strip its shape.
                                            strapping.Parent.EntityChanged(strapping, EntityChangeType.Geometry);
                                        }
                                    }
                                }

                                // adjust the strappig polygon to keep from overlapping
                                line1 = new LineEq(seg2);


                                // Add entity
                                if (ValidStrappingPolygon(totalStrappings, autoSheetZoneProps))
                                {
                                    StrappingEntity strapping = new StrappingEntity();
                                    layer.AddEntity(strapping);
                                    // Side strips keep the layer's attachment unchanged, unlike
                                    // the rows under an opening, which may switch to Top.
                                    Attachment attachment = layer.Attachment;
                                    strapping.Fabricate(totalStrappings, mat, offset, type, layer.IsPrimaryLayer, loose, attachment, true);

                                    strapping.Parent.EntityChanged(strapping, EntityChangeType.Geometry);
                                }

								// A positive step returns the strip's Left edge, and a zero or
								// negative step returns its Right edge; the value comes from the
								// last strip that passed the area check.
								if (dist > 0)
                                {
                                    xDist = totalStrappings.Left();
                                }
                                else
                                {
                                    xDist = totalStrappings.Right();
                                }
                            }
                        }
                    }
                }
            }

            return xDist;
        }

		/// <summary>
		/// Extra top plate adjustment for Loose vert **SUPER RARE**
		/// </summary>
		/// <param name="wall">Wood Wall or Shear Wall</param>
		/// <returns>width of the very top plate when the top plate is doubled, otherwise 0</returns>
		private float LooseVeryTopPlateAdjustment(IWoodWall wall)
		{
			//if top plate is doubled up
			var props = wall.Properties.TopPlateProps;
			// Only a Loose outer plate contributes. The result is the actual width of the selected
			// very-top-plate material instance, and any other plate type gives 0.
			if (props.OuterPlateProps.Type == OuterPlateProperties.OPType.Loose)
			{
				//very top plate material
				var item = wall.Properties.MaterialProperties.VeryTopPlateMaterialPicker;
				return item.SelectedInstanceMaterial.ActualWidth;
			}
			return 0;
		}


        /// <summary>
        /// Apply left and right strappings
        /// </summary>
        /// <param name="regionPolygon"></param>
        /// <param name="strappingStruct"></param>
        /// <param name="layer"></param>
        /// <param name="topAndBottomStrappingPolygons"></param>
        /// <param name="autoSheetZoneProps"></param>
        private void ApplyLeftAndRightWallStrappings(PolygonN regionPolygon, StrappingStruct strappingStruct, IMaterialLayer layer, List<PolygonN> topAndBottomStrappingPolygons, AutoSheetZoneProperties autoSheetZoneProps)
        {
			// This pass uses the polygon adjusted with the first flag true, while the top and
			// bottom pass sets the second flag instead.
			PolygonN adjustedPolygon = WallAdjustedPolygon(regionPolygon, strappingStruct, true, false);

			// Only vertical sides get side strips here; horizontal and sloped sides are handled by
			// ApplyTopAndBottomWallStrapping.
			foreach (LineSeg side in adjustedPolygon.Sides)
			{
				//check for vetical side
				if (side.IsVertical(Units.ToleranceDistance))
				{
                    //The side is extended past both ends so it can be clipped against the top and bottom strappings
                    float strappingWidth = strappingStruct.Width;
                    // Each end is lengthened by two Widths so the strip is longer than the side,
                    // and ClipSideStrapping then trims it back to the wall and to the top and
                    // bottom strips.
                    float offset = strappingStruct.Width * 2;

					//Check for Right facing side
					if (IsRightFacingSide(side, adjustedPolygon))
					{
                        // The segment is ordered bottom to top whatever the side's winding, so
                        // StartPoint is the lower end. Example: a side from (100,96) to (100,0)
                        // with Width 1.5 becomes (100,-3) to (100,99).
                        LineSeg lineSegment=( side.Points[0].Y < side.Points[1].Y ? new LineSeg(new FPoint(side.Points[0].X, side.Points[0].Y - offset),new FPoint(side.Points[1].X, side.Points[1].Y + offset)) : new LineSeg(new FPoint(side.Points[1].X, side.Points[1].Y - offset), new FPoint(side.Points[0].X, side.Points[0].Y + offset)));
						// Each RightStrapping entry adds one strip, shifted one Width further in
						// +X. With Width 1.5 and two entries, the strips cover X 100 to 101.5 and
						// 101.5 to 103.
						for (int i = 0; i < strappingStruct.RightStrapping.Count(); ++i)
						{
							//Create new segment
							LineSeg seg = new LineSeg(new FPoint(lineSegment.StartPoint.X + strappingWidth, lineSegment.StartPoint.Y), new FPoint(lineSegment.EndPoint.X + strappingWidth, lineSegment.EndPoint.Y));

							// Create polygon
							PolygonN sidePoly = CreateStrappingPolygonFromLineSegs(lineSegment, seg);

							// Check for collision with top and Bottom strappings and clip polygon if needed
							sidePoly = ClipSideStrapping(sidePoly, topAndBottomStrappingPolygons, regionPolygon, strappingStruct, StrappingEntity.StrappingLocation.Right);

							//Apply strapping to the layer.
							AddStrappingEntityToLayer(sidePoly, layer, strappingStruct, StrappingEntity.StrappingLocation.Right, autoSheetZoneProps);

							// The outer edge becomes the inner edge of the next strip, so the
							// strips stack without gaps.
							lineSegment = seg;
						}
					}
					else if (IsLeftFacingSide(side, adjustedPolygon))
					{
						//Check for Left facing side
						LineSeg lineSegment = (side.Points[0].Y < side.Points[1].Y ? new LineSeg(new FPoint(side.Points[0].X, side.Points[0].Y - offset), new FPoint(side.Points[1].X, side.Points[1].Y + offset)) : new LineSeg(new FPoint(side.Points[1].X, side.Points[1].Y - offset), new FPoint(side.Points[0].X, side.Points[0].Y + offset)));
						// Left strips step in -X, and the shifted segment is passed first so
						// CreateStrappingPolygonFromLineSegs receives the lower-X edge first, as
						// it does for right strips.
						for (int i = 0; i < strappingStruct.LeftStrapping.Count(); ++i)
						{
							//Create new segment
							LineSeg seg = new LineSeg(new FPoint(lineSegment.StartPoint.X - strappingWidth, lineSegment.StartPoint.Y), new FPoint(lineSegment.EndPoint.X - strappingWidth, lineSegment.EndPoint.Y));

							// Create polygon
							PolygonN sidePoly = CreateStrappingPolygonFromLineSegs(seg, lineSegment);

							// Check for collision with top and Bottom strappings and clip polygon if needed
							sidePoly = ClipSideStrapping(sidePoly, topAndBottomStrappingPolygons, regionPolygon,
							strappingStruct, StrappingEntity.StrappingLocation.Left);

							//Apply strapping to the layer.
							AddStrappingEntityToLayer(sidePoly, layer, strappingStruct, StrappingEntity.StrappingLocation.Left, autoSheetZoneProps);

							lineSegment = seg;
                        }
                    }
				}
			}
		}

        /// <summary>
        /// Apply top and botton strappings
        /// </summary>
        /// <param name="wallPolygon"></param>
        /// <param name="strappingStruct"></param>
        /// <param name="layer"></param>
        /// <param name="autoSheetZoneProps"></param>
        /// <returns></returns>
        private List<PolygonN> ApplyTopAndBottomWallStrapping(PolygonN wallPolygon, StrappingStruct strappingStruct, IMaterialLayer layer, AutoSheetZoneProperties autoSheetZoneProps)
        {
            // The returned polygons are what ApplyLeftAndRightWallStrappings clips the side strips
            // against, so this pass has to run before it.
            PolygonN adjustedPolygon = WallAdjustedPolygon(wallPolygon, strappingStruct, false, true);
            List<PolygonN> strappingPolygons = new List<PolygonN>();

            foreach (var side in adjustedPolygon.Sides)
            {
                if (side.IsVertical(Units.ToleranceDistance))
                {
                    continue;
                }

                //Get different sides
                LineSeg leftSide, rightSide;
                // A side without both neighbours is skipped, because both bounding lines are
                // needed to close the strip.
                GetAdjacentPolygonSides(adjustedPolygon, side, out leftSide, out rightSide);

                if (leftSide != null && rightSide != null)
                {
                    //Get Lineeq
                    LineEq leftLine = new LineEq(side.StartPoint, GetMiterAngle(side, leftSide));
                    LineEq rightLine = new LineEq(side.EndPoint, GetMiterAngle(side, rightSide));

                    // Each holdback is the total width of a side-strip stack, the strip count
                    // times Width; for example, three right strips of Width 1.5 give 4.5.
                    float RightStrappngHoldBack = strappingStruct.RightStrapping.Count() * strappingStruct.Width;
                    float leftStrappingHoldBack = strappingStruct.LeftStrapping.Count() * strappingStruct.Width;
                    //Check if we have an inside corner with a vertical side

                    if (leftSide.IsVertical(Units.ToleranceDistance) && IsInsideCorner(side, leftSide, adjustedPolygon))
                    {
                        if (IsLeftFacingSide(leftSide, adjustedPolygon))
                        {
                            leftLine = leftLine.ParallelDis(leftStrappingHoldBack);
                        }
                        else if (IsRightFacingSide(leftSide, adjustedPolygon))
                        {
                            leftLine = leftLine.ParallelDis(-RightStrappngHoldBack);
                        }
                    }

                    if (rightSide.IsVertical(Units.ToleranceDistance) && IsInsideCorner(side, rightSide, adjustedPolygon))
                    {
                        if (IsLeftFacingSide(rightSide, adjustedPolygon))
                        {
                            rightLine = rightLine.ParallelDis(leftStrappingHoldBack);
                        }
                        else if (IsRightFacingSide(rightSide, adjustedPolygon))
                        {
                            rightLine = rightLine.ParallelDis(-RightStrappngHoldBack);
                        }
                    }
					

                    //Create new polygon
                    PolygonN poly = new PolygonN();
                    LineEq lineSeq = new LineEq(side);
                    // line is the side trimmed or extended to the two bounding lines, and each
                    // strip is built outward from it.
                    LineSeg line = new LineSeg(lineSeq.Intersect(leftLine), lineSeq.Intersect(rightLine));

                    //Check for bottom/top side
                    if (IsTopFacingSide(side, adjustedPolygon))
                    {
                        //Add top strapping
                        for (int i = 0; i < strappingStruct.TopStrapping.Count(); ++i)
                        {
                            //Ofset
                            LineEq offset = new LineEq(line.ParallelDis(strappingStruct.Width));

                            //Add to polygon
                            poly.AddPoint(offset.Intersect(leftLine));
                            poly.AddPoint(offset.Intersect(rightLine));
                            poly.AddPoint(line.EndPoint);
                            poly.AddPoint(line.StartPoint);

                            // Only strips accepted by AddStrappingEntityToLayer are returned for
                            // clipping the side strips.
                            if(AddStrappingEntityToLayer(poly, layer, strappingStruct, StrappingEntity.StrappingLocation.Top, autoSheetZoneProps))
                            {
                                strappingPolygons.Add(poly);
                            }

                            //Reset
                            line = new LineSeg(offset.Intersect(leftLine), offset.Intersect(rightLine));
                            // A new polygon is required because the previous one may now be held
                            // in the returned list, and further AddPoint calls would change it.
                            poly = new PolygonN();
						}
					}
                    else if (IsBottomFacingSide(side, adjustedPolygon))
                    {
                        //Add bottom strapping
                        for (int i = 0; i < strappingStruct.BottomStrapping.Count(); ++i)
                        {
                            //Ofset
                            LineEq offset = new LineEq(line.ParallelDis(-strappingStruct.Width));

                            //Add to polygon
                            poly.AddPoint(line.StartPoint);
                            poly.AddPoint(line.EndPoint);
                            poly.AddPoint(offset.Intersect(rightLine));
                            poly.AddPoint(offset.Intersect(leftLine));

                            if (AddStrappingEntityToLayer(poly, layer, strappingStruct, StrappingEntity.StrappingLocation.Bottom, autoSheetZoneProps))
                            {
                                strappingPolygons.Add(poly);
                            }

                            //Reset
                            line = new LineSeg(offset.Intersect(leftLine), offset.Intersect(rightLine));
                            poly = new PolygonN();
                        }
                    }
                }
            }

            return strappingPolygons;
        }

        // Top strapping might need to be removed
        private bool IsInsideCorner(LineSeg side, LineSeg adjacentSide, PolygonN polygon)
        {
            // Only a horizontal side meeting a vertical one can form an inside corner; every other
            // pair returns false. For a top-facing side the corner is inside when the neighbour's
            // midpoint lies above the side, and for a bottom-facing side when it lies below.
            // Example: a top side at Y 60 whose neighbour runs from Y 60 to 96 (midpoint 78) is an
            // inside corner.
            if (side.IsHorizontal(Units.ToleranceDistance) && adjacentSide.IsVertical(Units.ToleranceDistance))
            {
                if (IsTopFacingSide(side, polygon))
                {
                    if (FloatingPointExtensions.IsGreaterThan(adjacentSide.MidPoint.Y,side.MidPoint.Y,Units.ToleranceDistance))
                    {
                        return true;
                    }
                }
                else if (IsBottomFacingSide(side, polygon))
                {
                    if (FloatingPointExtensions.IsGreaterThan(side.MidPoint.Y, adjacentSide.MidPoint.Y, Units.ToleranceDistance))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private float GetMiterAngle(LineSeg side, LineSeg adjacentSide)
        {
            // A vertical neighbour gives ninety degrees, which makes the bounding line
            // perpendicular to a horizontal side.
            if (adjacentSide.IsVertical(Units.ToleranceDistance))
            {
                return Units.TolNinetyDegreesToInternal;
            }

            // Otherwise the angle is the average of the two sides' normal directions (each angle
            // to horizontal plus ninety), which bisects the corner. Example in degree terms: a
            // side at 0 and a neighbour at 30 give (120 + 90) / 2 = 105.
            return (adjacentSide.FindAngleToHorizontal() + Daldaren.Shared.Units.TolNinetyDegreesToInternal + side.FindAngleToHorizontal() + Units.TolNinetyDegreesToInternal) / 2;
        }
     

        private void GetAdjacentPolygonSides(PolygonN polygon, LineSeg side, out LineSeg startSide, out LineSeg endSide)
        {
            // Neighbours are matched by exact point equality, without tolerance, and an out value
            // stays null when no side shares that endpoint. When several sides match, the last one
            // in Sides wins.
            startSide = null;
            endSide = null;
            FPoint startPoint = side.StartPoint;
            FPoint endPoint = side.EndPoint;
            foreach (var adjSide in polygon.Sides.Where(adjSide => adjSide != side))
            {
                if (adjSide.StartPoint == startPoint || adjSide.EndPoint == startPoint)
                {
                    startSide = adjSide;
                }
                if (adjSide.StartPoint == endPoint || adjSide.EndPoint == endPoint)
                {
                    endSide = adjSide;
                }
            }
        }

        /// <summary>
        /// Clip Side strapping with top and bottom strapping
        /// </summary>
        /// <param name="strappingPoly"></param>
        /// <param name="topAndBottomStrappingPolygons"></param>
        /// <param name="wallPolygon"></param>
        /// <param name="strappingStruct"></param>
        /// <param name="location"></param>
        /// <returns></returns>
        private PolygonN ClipSideStrapping(PolygonN strappingPoly, List<PolygonN> topAndBottomStrappingPolygons, PolygonN wallPolygon, StrappingStruct strappingStruct, StrappingEntity.StrappingLocation location)
        {
            // The strip is first trimmed to the wall polygon, then cut by each top and bottom
            // strip, then cut at edges that carry no top or bottom strapping.
            PolygonN newStrappingPoly = strappingPoly;
            PolygonN adjustedPolygon = WallAdjustedPolygon(wallPolygon, strappingStruct, false, true);

            newStrappingPoly = ClipStrappingToWallPolygon(newStrappingPoly, wallPolygon, strappingStruct, false, true);

            foreach (var strapping in topAndBottomStrappingPolygons)
            {
                foreach (var lineSeg in strapping.Sides)
                {
                    if (!lineSeg.IsVertical(Units.ToleranceDistance))
                    {
                        // Only non-vertical edges of the top and bottom strips act as cutters,
                        // since they are the edges that cross a vertical side strip.
                        if (newStrappingPoly.IsLineIntersecting(lineSeg))
                        {
                            LineEq lineEq = new LineEq(lineSeg);
                            PolygonN polygon1 = null;
                            PolygonN polygon2 = null;

                            BreakPolygonHelper.SplitPolygon(lineEq, newStrappingPoly, out polygon1, out polygon2);

                            // The piece kept must have its centre inside the adjusted wall, must
                            // not overlap the cutting strip, and must share an edge with the wall;
                            // polygon1 is tried first. If neither piece qualifies, the strip is
                            // left as it was.
                            if (polygon1 != (PolygonN)null && adjustedPolygon.IsPointInside(polygon1.Centre()) && !strapping.Overlaps(polygon1)
                                && IsSideOverlapping(polygon1, adjustedPolygon))
                            {
                                newStrappingPoly = polygon1;
                            }
                            else if (polygon2 != (PolygonN)null && adjustedPolygon.IsPointInside(polygon2.Centre()) && !strapping.Overlaps(polygon2)
                                && IsSideOverlapping(polygon2, adjustedPolygon))
                            {
                                newStrappingPoly = polygon2;
                            }

                        }
                    }
                }
            }

            // For top-facing edges with no top strapping, or bottom-facing edges with no bottom
            // strapping, the edge itself serves as the cutter.
            foreach (var side in adjustedPolygon.Sides)
            {
                if ((IsTopFacingSide(side, adjustedPolygon) && strappingStruct.TopStrapping.Count() == 0) || (IsBottomFacingSide(side, adjustedPolygon) && strappingStruct.BottomStrapping.Count() == 0))
                {
                    // The edge is lengthened past its left end by LeftStrappingHoldBack plus the
                    // right stack width, and past its right end by RightStrappingHoldBack plus the
                    // left stack width, so it still crosses side strips that lie beyond the edge's
                    // ends.
                    float leftStrappingHoldBack = strappingStruct.LeftStrappingHoldBack + (strappingStruct.RightStrapping.Count() * strappingStruct.Width);
                    float RightStrappngHoldBack = strappingStruct.RightStrappingHoldBack + (strappingStruct.LeftStrapping.Count() * strappingStruct.Width);

                    // The endpoints are ordered by X, so the left extension always goes on the
                    // lower-X end.
                    LineSeg lineSeg = new LineSeg(side.Points[0].X < side.Points[1].X ? new FPoint(side.Points[0].X - leftStrappingHoldBack, side.Points[0].Y) : new FPoint(side.Points[1].X - leftStrappingHoldBack, side.Points[1].Y), side.Points[0].X < side.Points[1].X ? new FPoint(side.Points[1].X + RightStrappngHoldBack, side.Points[1].Y) : new FPoint(side.Points[0].X + RightStrappngHoldBack, side.Points[0].Y));

                    if (newStrappingPoly.IsLineIntersecting(lineSeg))
                    {
                        LineEq lineEq = new LineEq(lineSeg);
                        PolygonN polygon1 = null;
                        PolygonN polygon2 = null;

                        BreakPolygonHelper.SplitPolygon(lineEq, newStrappingPoly, out polygon1, out polygon2);

                        var sideMaxY = side.Points[0].Y > side.Points[1].Y ? side.Points[0].Y : side.Points[1].Y;
                        var sideMinY = side.Points[0].Y < side.Points[1].Y ? side.Points[0].Y : side.Points[1].Y;

                        // A top-facing edge keeps the piece whose centre lies above the edge's
                        // highest point; a bottom-facing edge keeps the piece below its lowest
                        // point.
                        if (IsTopFacingSide(side, adjustedPolygon))
                        {
                            if (polygon1 != (PolygonN)null && polygon1.Centre().Y > sideMaxY )
                            {
                                newStrappingPoly = polygon1;
                            }
                            else if (polygon2 != (PolygonN)null && polygon2.Centre().Y > sideMaxY)
                            {
                                newStrappingPoly = polygon2;
                            }

                        }
                        else if (IsBottomFacingSide(side, adjustedPolygon))
                        {
                            if (polygon1 != (PolygonN)null && polygon1.Centre().Y < sideMinY)
                            {
                                newStrappingPoly = polygon1;
                            }
                            else if (polygon2 != (PolygonN)null && polygon2.Centre().Y < sideMinY)
                            {
                                newStrappingPoly = polygon2;
                            }
                        }
                    }

                }
            }
            // The polygon comes back unchanged when nothing crosses it.
            return newStrappingPoly;
        }

        /// <summary>
        /// Check whether a side of the strapping overlaps a parallel side of the adjusted wall polygon
        /// </summary>
        /// <param name="strapping"></param>
        /// <param name="adjustedWallPoly"></param>
        /// <returns></returns>
        private static bool IsSideOverlapping(PolygonN strapping, PolygonN adjustedWallPoly)
        {
            // Returns true at the first strip side that runs along a parallel wall side for at
            // least ToleranceDistance; a strip that touches the wall only at a corner gives false.
            foreach (var polySide in strapping.Sides)
            {
                foreach (var seg2 in adjustedWallPoly.Sides.Where(w => w.IsParallel(polySide, Units.ToleranceDistance)))
                {
                    LineSeg overlapSeg;
                    if (polySide.Overlap(seg2, 0.001f, out overlapSeg, 0.0025f) && overlapSeg.Length() >= Units.ToleranceDistance)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion
    }
}
