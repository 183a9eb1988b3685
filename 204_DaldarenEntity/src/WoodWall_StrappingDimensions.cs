/*
 * Builds dimension data for a wood wall's elevation. Strapping members become
 * ChainStudDimensionData spans, and openings, bracing, top-plate members and the wall square
 * become AutoDimensionSegment entries in an AutoDimensionProfile. Most methods read X or Y extents
 * from member segments or polygons. When StartsAtRightEnd is set they pass those values through
 * MirrorElevation, then order them so the smaller value comes first. The two chain builders, for
 * openings and bracing, collect positions into a FloatCollection and sort it. They then emit
 * consecutive horizontal segments from a start X, merge points that lie within ToleranceDistance,
 * and finish with a short trailing segment of length AdditionalDimensionOffset.
 * GetElevationExtents supplies the wall's X range to several of these builders, and SquarePoints
 * feeds both AddWallSquareDimension and SquareLength.
 */
using Daldaren.Geometry;
using Daldaren.Member;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using Daldaren.ServiceInterfaces;
using Daldaren.Entity.SheetZones;

namespace Daldaren.Entity 
{
	internal partial class WoodWall : CommonWall, IWoodWall, IMergeableWall, IRebuildWall
    {
        /// <summary>
        /// Records the X span where one strapping edge crosses the member's two side segments. The
        /// strapping edge is the reference line, and the member is what gets measured. Nothing is
        /// added unless both intersections succeed.
        /// </summary>
        private void AddAngleTopAndBottomDimensionData(StrappingEntity member, List<ChainStudDimensionData> dimensionData, StrappingEntity strapping, bool topDimensions)
        {
            Daldaren.Geometry.LineSeg segRef;

            // With topDimensions set, the edge whose start point has the smaller Y is chosen;
            // otherwise the one with the larger Y is chosen. On equal Y the right segment wins in
            // both cases.
            if (topDimensions)
                segRef = strapping.LeftSegment.StartPoint.Y < strapping.RightSegment.StartPoint.Y ? strapping.LeftSegment : strapping.RightSegment;
            else
                segRef = strapping.LeftSegment.StartPoint.Y > strapping.RightSegment.StartPoint.Y ? strapping.LeftSegment : strapping.RightSegment;

            // Normalises the reference so its start point has the smaller X before any
            // intersection is taken.
            if (segRef.StartPoint.X > segRef.EndPoint.X)
                segRef = segRef.GetReversedSegment();

            FPoint ptX;
            // Needs a null initialiser because the short-circuit below may skip the call that
            // would assign it, so the compiler cannot prove it assigned.
            FPoint ptXx = null;
            bool bIntX = segRef.Intersect(member.LeftSegment, out ptX, false);
            bool bIntXx = bIntX && segRef.Intersect(member.RightSegment, out ptXx, false);

            if (bIntX && bIntXx)
            {
                float farLeft = ptX.X;
                float farRight = ptXx.X;

                // Only the resulting X values are converted here. The intersection itself is taken
                // in unconverted coordinates, unlike the left/right variant.
                if (StartsAtRightEnd)
                {
                    farLeft = MirrorElevation(farLeft);
                    farRight = MirrorElevation(farRight);
                }

                // Keeps the span ordered whatever the conversion did to the two values; for
                // example, 30 and 12 are stored as 12..30.
                if (farLeft > farRight)
                {
                    float temp = farLeft;
                    farLeft = farRight;
                    farRight = temp;
                }

				ChainStudDimensionData data = new ChainStudDimensionData(farLeft, farRight, member.Type, member.ParentComponent.ComponentTypeName, false, 0.0f);

				dimensionData.Add(data);
            }
        }

        /// <summary>
        /// Vertical counterpart of the top/bottom method: records the Y span where a side edge of
        /// the strapping crosses the member's left and right segments. For left it picks the edge
        /// whose start point has the larger X; otherwise it picks the smaller. Equal X picks the
        /// right segment.
        /// </summary>
        private void AddAngleLeftAndRightDimensionData(StrappingEntity member, List<ChainStudDimensionData> dimensionData, StrappingEntity strapping, bool left)
        {
            Daldaren.Geometry.LineSeg segRef;

            if (left)
				segRef = strapping.LeftSegment.StartPoint.X > strapping.RightSegment.StartPoint.X ? strapping.LeftSegment : strapping.RightSegment;
            else
				segRef = strapping.LeftSegment.StartPoint.X < strapping.RightSegment.StartPoint.X ? strapping.LeftSegment : strapping.RightSegment;

            // The reference edge and both member segments are all converted before intersecting,
            // so every intersection is computed in one coordinate space.
            if (StartsAtRightEnd)
            {
                segRef = this.MirrorElevation(segRef);
            }

            // Orients the reference bottom to top, so its start point has the smaller Y.
            if (segRef.StartPoint.Y > segRef.EndPoint.Y)
                segRef = segRef.GetReversedSegment();

            Daldaren.Geometry.LineSeg lineSegL = member.LeftSegment;
            Daldaren.Geometry.LineSeg lineSegR = member.RightSegment;

            if (StartsAtRightEnd)
            {
                lineSegL = this.MirrorElevation(lineSegL);
                lineSegR = this.MirrorElevation(lineSegR);
            }

            FPoint ptX;
            FPoint ptXx = null;
            bool bIntX = segRef.Intersect(lineSegL, out ptX, false);
            bool bIntXx = bIntX && segRef.Intersect(lineSegR, out ptXx, false);

            if (bIntX && bIntXx)
            {
                float farTop, farBottom;

                // Orders the two intersection heights; for example, 48 and 36 give farBottom 36
                // and farTop 48.
                if (ptX.Y < ptXx.Y)
                {
                    farBottom = ptX.Y;
                    farTop = ptXx.Y;
                }
                else
                {
                    farBottom = ptXx.Y;
                    farTop = ptX.Y;
                }

                dimensionData.Add(new ChainStudDimensionData(farBottom, farTop, member.Type, member.ParentComponent.ComponentTypeName, false, 0.0f));
            }
        }

        /// <summary>
        /// Uses the start Y of the member's left and right segments as its vertical extent. A
        /// member that lies wholly above farTopY or wholly below farBottomY is dropped. A member
        /// that straddles a limit is kept unclipped. With limits 0..96, a member at 100..110 is
        /// skipped and one at 90..100 is added as 90..100.
        /// </summary>
        private void AddVerticalDimensionData(StrappingEntity member, List<ChainStudDimensionData> dimensionData, float farBottomY, float farTopY)
        {
            float farBottom = member.LeftSegment.StartPoint.Y;
            float farTop = member.RightSegment.StartPoint.Y;

            // Both ends must be past the same limit for the member to be dropped.
            if (farBottom > farTopY && farTop > farTopY)
                return;

            if (farBottom < farBottomY && farTop < farBottomY)
                return;

            if (farBottom > farTop)
            {
                float temp = farBottom;
                farBottom = farTop;
                farTop = temp;
            }

			ChainStudDimensionData data = new ChainStudDimensionData(farBottom, farTop, member.Type, member.ParentComponent.ComponentTypeName, false, 0.0f);

            dimensionData.Add(data);
        }
        
        /// <summary>
        /// Records a member's X span. If the span lies wholly outside the farLeftX..farRightX
        /// range, a zero-length marker at that boundary is added first. The member's own span is
        /// added in every case.
        /// </summary>
        private void AddHorizontalDimensionData(StrappingEntity member, List<ChainStudDimensionData> dimensionData, float farLeftX, float farRightX, bool bottom)
        {
            float farLeft;
            float farRight;

            FPoint rSegStPt = member.RightSegment.StartPoint;
            FPoint lSegStPt = member.LeftSegment.StartPoint;

            // The choice between start and end points is taken from the right segment alone, then
            // applied to both segments. It applies only when bottom is false and that segment runs
            // downward.
            if (!bottom && member.RightSegment.StartPoint.Y > member.RightSegment.EndPoint.Y)
            {
                rSegStPt = member.RightSegment.EndPoint;
                lSegStPt = member.LeftSegment.EndPoint;
            }

            // Under StartsAtRightEnd the right segment's X feeds farLeft and the left segment's X
            // feeds farRight.
            if (StartsAtRightEnd)
            {
                farLeft = MirrorElevation(rSegStPt.X);
                farRight = MirrorElevation(lSegStPt.X);
            }
            else
            {
                farLeft = lSegStPt.X;
                farRight = rSegStPt.X;
            }

            if (farLeft > farRight)
            {
                float temp = farLeft;
                farLeft = farRight;
                farRight = temp;
            }

            if (farLeft > farRight)
            {
                float temp = farLeft;
                farLeft = farRight;
                farRight = temp;
            }

            // For example, with farLeftX 0 and a member spanning -10..-4, a 0..0 record is added
            // and then the -10..-4 record.
            if (farLeft < farLeftX && farRight < farLeftX)
            {
                dimensionData.Add(new ChainStudDimensionData(farLeftX, farLeftX, member.Type, member.ParentComponent.ComponentTypeName, false, 0.0f));
            }

            if (farLeft > farRightX && farRight > farRightX)
            {
                dimensionData.Add(new ChainStudDimensionData(farRightX, farRightX, member.Type, member.ParentComponent.ComponentTypeName, false, 0.0f));
            }

			ChainStudDimensionData data = new ChainStudDimensionData(farLeft, farRight, member.Type, member.ParentComponent.ComponentTypeName, false, 0.0f);

			dimensionData.Add(data);
        }


        /// <summary>
        /// Finds the X positions an opening chain should measure to inside one opening component.
        /// It scans the container's IWoodWallMember entities for RigidBeamMember or
        /// DoubledRigidMember pieces. It picks one X per piece according to the sloped or
        /// non-sloped side setting, and keeps the minimum in offset1 and the maximum in offset2.
        /// Without such pieces it falls back to the container's Extents.
        /// </summary>
        private void OpeningChainSideDimensions(Daldaren.Shared.DisplayProperties.SlopedPieceDimensionSide slopedPieceDimensionSide,
            Daldaren.Shared.DisplayProperties.LeftOrRight nonSlopedPieceDimensionSide,
            IWoodWallComponent openContainer, out float offset1, out float offset2)
        {
            // The extremes start inverted so the first measured piece sets both bounds.
            offset1 = float.MaxValue;
            offset2 = float.MinValue;
            bool slopedFound = false;

            foreach (IWoodWallMember openCapMem in
                openContainer.Entities.GetAllEntitiesOfType(typeof(IWoodWallMember), false))
            {
                if (openCapMem.Type == MemberType.RigidBeamMember ||
                    openCapMem.Type == MemberType.DoubledRigidMember)
                {
                    slopedFound = true;
                    float leftLength = openCapMem.LeftSegment.Length();
                    float rightLength = openCapMem.RightSegment.Length();
                    // asrc takes the start X of the longer edge and adst that of the shorter edge.
                    // With equal lengths both take the right edge; ShortEnd later selects asrc and
                    // LongEnd selects adst.
                    float asrc = leftLength > rightLength ? openCapMem.LeftSegment.StartPoint.X : openCapMem.RightSegment.StartPoint.X;
                    float adst = leftLength < rightLength ? openCapMem.LeftSegment.StartPoint.X : openCapMem.RightSegment.StartPoint.X;
                    // A piece counts as sloped when its two edge lengths differ by more than
                    // ToleranceDistance. Then the sloped-side setting applies; otherwise the
                    // Left/Right setting does.
                    bool lenDif = Math.Abs(leftLength - rightLength) > Daldaren.Shared.Units.ToleranceDistance;
                    float left;
                    float right;
                    // Under StartsAtRightEnd, left is read from the right segment and right from
                    // the left segment, and asrc/adst are converted the same way.
                    if (StartsAtRightEnd)
                    {
                        left = MirrorElevation(openCapMem.RightSegment.StartPoint.X);						
                        right = MirrorElevation(openCapMem.LeftSegment.StartPoint.X);
                        asrc = MirrorElevation(asrc);
                        adst = MirrorElevation(adst);
                    }
                    else
                    {
                        left = openCapMem.LeftSegment.StartPoint.X;
                        right = openCapMem.RightSegment.StartPoint.X;
                    }
                    // A setting value that no case matches leaves 0 here, and that 0 still takes
                    // part in the min/max below.
                    float measureTo = 0f;
                    if (lenDif)
                    {
                        switch (slopedPieceDimensionSide)
                        {
                            case Daldaren.Shared.DisplayProperties.SlopedPieceDimensionSide.Left:
                                measureTo = left;
                                break;
                            case Daldaren.Shared.DisplayProperties.SlopedPieceDimensionSide.Right:
                                measureTo = right;
                                break;
                            case Daldaren.Shared.DisplayProperties.SlopedPieceDimensionSide.ShortEnd:
                                measureTo = asrc;
                                break;
                            case Daldaren.Shared.DisplayProperties.SlopedPieceDimensionSide.LongEnd:
                                measureTo = adst;
                                break;
                        }
                    }
                    else
                    {
                        switch (nonSlopedPieceDimensionSide)
                        {
                            case Daldaren.Shared.DisplayProperties.LeftOrRight.Left:
                                measureTo = left;
                                break;
                            case Daldaren.Shared.DisplayProperties.LeftOrRight.Right:
                                measureTo = right;
                                break;
                        }
                    }
                    // For example, two pieces measuring to 40 and 88 give offset1 40 and offset2
                    // 88. A single piece gives equal offsets.
                    if (measureTo < offset1)
                        offset1 = measureTo;
                    if (measureTo > offset2)
                        offset2 = measureTo;
                }
            }
            // When no beam piece exists, the whole component's extents are used and converted like
            // the other X values.
            if (!slopedFound)
            {
                openContainer.Extents(out offset1, out offset2);
                if (StartsAtRightEnd)
                {
                    offset1 = MirrorElevation(offset1);
                    offset2 = MirrorElevation(offset2);
                }
            }
        }

        /// <summary>
        /// Chooses how an opening container's left and right offsets are computed from
        /// AutodimOpeningDimension. RoughOpeningGeometry unites the projected opening polygons.
        /// Member uses the component extents. SlopedAndNonSlopedPieces uses both side settings. Any
        /// other value measures sloped pieces to the same Left/Right side chosen for non-sloped
        /// pieces.
        /// </summary>
        private void GetOpeningAutoDimOffsets(IContainRoughOpenings openingContainer, Daldaren.Shared.DisplayProperties.WallAutoDimensionProperties dimProps, out float offset1, out float offset2)
        {
            if (dimProps.AutodimOpeningDimension == Daldaren.Shared.DisplayProperties.OpeningDimension.RoughOpeningGeometry)
            {
                // With no rough openings these would stay at MaxValue/MinValue; the opening chain
                // only calls this for containers that hold at least one opening.
                offset1 = float.MaxValue;
                offset2 = float.MinValue;
                foreach (IRoughOpening ro in openingContainer.ContainedRoughOpenings)
                {
                    // The polygon is computed against this wall, and its Left/Right are used
                    // without a further MirrorElevation step here.
                    Daldaren.Geometry.PolygonN poly = ro.CalcOpeningElevProjPolygon(true, this);
                    offset1 = Math.Min(poly.Left(), offset1);
                    offset2 = Math.Max(poly.Right(), offset2);
                }
            }
            else if (dimProps.AutodimOpeningDimension == Daldaren.Shared.DisplayProperties.OpeningDimension.Member)
            {
                (openingContainer as IWoodWallComponent).Extents(out offset1, out offset2);
                if (StartsAtRightEnd)
                {
                    offset1 = MirrorElevation(offset1);
                    offset2 = MirrorElevation(offset2);
                }
            }
            else if (dimProps.AutodimOpeningDimension == Daldaren.Shared.DisplayProperties.OpeningDimension.SlopedAndNonSlopedPieces)
            {
                OpeningChainSideDimensions(dimProps.SlopedPieceMeasureTo, dimProps.NonSlopedPieceMeasureTo, openingContainer as IWoodWallComponent, out offset1, out offset2);

            }
            else
            {
                Daldaren.Shared.DisplayProperties.SlopedPieceDimensionSide slopedPieceDimSide;
                // Any NonSlopedPieceMeasureTo other than Left maps to the Right side.
                if (dimProps.NonSlopedPieceMeasureTo == Daldaren.Shared.DisplayProperties.LeftOrRight.Left)
                    slopedPieceDimSide = Daldaren.Shared.DisplayProperties.SlopedPieceDimensionSide.Left;
                else
                    slopedPieceDimSide = Daldaren.Shared.DisplayProperties.SlopedPieceDimensionSide.Right;
                OpeningChainSideDimensions(slopedPieceDimSide, dimProps.NonSlopedPieceMeasureTo, openingContainer as IWoodWallComponent, out offset1, out offset2);
            }
        }

        /// <summary>
        /// Builds one horizontal chain across the wall through the left/right offsets of every
        /// opening container that holds rough openings. The chain ends at the wall's right extent,
        /// and a trailing leg segment follows. Nothing is added when no container has openings.
        /// </summary>
        private void AddOpeningChainDimensions(
                Daldaren.ServiceInterfaces.AutoDimension.AutoDimensionProfile result,
                Daldaren.Geometry.PolygonN polyElev,
                Daldaren.Shared.DisplayProperties.WallAutoDimensionProperties dimProps
                )
        {
            //We're going to produce a chain from the bottom left corner if the elv to the opening dims then out to the right edge of the wall
            float postLeft;
            float postRight;

            GetElevationExtents(out postLeft, out postRight);


            float offset1;
            float offset2;
            // The comparer below orders boxed floats through IComparable, so the en-US culture has
            // no effect on numeric order.
            FloatCollection offsets = new FloatCollection();//we'll put all the dims into a sorted list
            foreach (IContainRoughOpenings openingContainer in ((IEntityParent)this).GetAllEntitiesOfType(typeof(IContainRoughOpenings), false))
            {
                if (openingContainer.ContainedRoughOpenings.Count > 0)
                {
                    GetOpeningAutoDimOffsets(openingContainer, dimProps, out offset1, out offset2);
                    offsets.Add(offset1);
                    offsets.Add(offset2);
                }
            }
            if (offsets.Count > 0)
            {
                // Only the right extent is appended; the left extent serves as the chain's start
                // point instead.
                offsets.Add(postRight);
                offsets.Sort(new System.Collections.Comparer(new CultureInfo("en-US")));

                int nest = this.NestLevelOpeningChain(dimProps);
                // Inside places the chain on the elevation polygon's top; any other location uses
                // its bottom.
                float yLocation = (dimProps.OpeningChainDimLocation == Daldaren.Shared.DisplayProperties.AutoDimElevLocation.Inside)
                    ? polyElev.Top() : polyElev.Bottom();

                // For example, with postLeft 0 and sorted offsets 24, 60, 60, 120, 240, the
                // segments are 0-24, 24-60, 60-120 and 120-240. If the first offset lies left of
                // postLeft, the chain starts at that offset.
                float xPos = Math.Min(postLeft, offsets[0]);
                Daldaren.Geometry.FPoint prevOutPoint = null;

                foreach (float offsetFromCL in offsets)
                {
                    // xPos advances only when a segment is emitted, so duplicates and points
                    // within ToleranceDistance of the last emitted point are merged.
                    if (Math.Abs(offsetFromCL - xPos) > Daldaren.Shared.Units.ToleranceDistance)
                    {
                        var p1 = new Daldaren.Geometry.FPoint((float)xPos, (float)yLocation);
                        var p2 = new Daldaren.Geometry.FPoint((float)offsetFromCL, (float)yLocation);
                        result.Add(
                            new Daldaren.ServiceInterfaces.AutoDimension.AutoDimensionSegment(p1, p2,
                                Daldaren.ServiceInterfaces.AutoDimension.AutoDimensionOrientation.Horizontal,
                                    nest, false, Daldaren.ServiceInterfaces.AutoDimension.DimensionFormat.FractionalInches, true,
                                    false, Daldaren.ServiceInterfaces.AutoDimension.DimensionPurpose.OpeningChain)
                            );
                        xPos = offsetFromCL;
                        prevOutPoint = p2;
                    }
                }

                //add the last segment over plus the distance to outer leg of the side plate
                if (null != prevOutPoint)
                {
                    // The extra point sits one tenth of AdditionalDimensionOffset past the last
                    // chain point. With AdditionalDimensionOffset 12 and a last point at 240, the
                    // segment runs 240..252 and the extra point is at 241.2.
                    var p1 = new Daldaren.Geometry.FPoint(
                        prevOutPoint.X + AdditionalDimensionOffset * 0.1f,
                        prevOutPoint.Y);
                    var p2 = prevOutPoint;
                    var p3 = new Daldaren.Geometry.FPoint(
                        prevOutPoint.X + AdditionalDimensionOffset,
                        prevOutPoint.Y);
                    result.Add(
                        new Daldaren.ServiceInterfaces.AutoDimension.AutoDimensionSegment(p2, p3,
                            Daldaren.ServiceInterfaces.AutoDimension.AutoDimensionOrientation.Horizontal,
                                nest, false, Daldaren.ServiceInterfaces.AutoDimension.DimensionFormat.HalfWidth, true,
                                false, p1, Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.leg),
                                Daldaren.ServiceInterfaces.AutoDimension.DimensionPurpose.OpeningChain)
                        );
                }
            }
        }
       
        /// <summary>
        /// Builds a horizontal chain through the left and right edges of every BIDS sheet member
        /// and StripBrace member. Both searches include nested entities. Unlike the opening chain,
        /// no wall end is appended, so the chain stops at the last bracing edge before its trailing
        /// segment.
        /// </summary>
        private void AddBracingDimensions(
                         Daldaren.ServiceInterfaces.AutoDimension.AutoDimensionProfile result,
                         Daldaren.Geometry.PolygonN polyElev,
                         Daldaren.Shared.DisplayProperties.WallAutoDimensionProperties dimProps)
        {
            float wallStart;
            float wallEnd;

            GetElevationExtents(out wallStart, out wallEnd);

            FloatCollection bidsDims = new FloatCollection();//we'll put all the dims into a sorted list
            foreach (ISheetMember bidsMem in
                ((IEntityParent)this).GetAllEntitiesOfType(typeof(ISheetMember), true))
            {
                if (bidsMem.MemberType == Daldaren.Member.MemberType.BIDS)
                {
                    // Sheet and strip edges are converted with MirrorElevation under
                    // StartsAtRightEnd, just like the member extents elsewhere.
                    float bidsLeft = bidsMem.SheetPolygon.Left();
                    float bidsRight = bidsMem.SheetPolygon.Right();
                    if (StartsAtRightEnd)
                    {
                        bidsLeft = MirrorElevation(bidsLeft);
                        bidsRight = MirrorElevation(bidsRight);
                    }
                    bidsDims.Add(bidsLeft);
                    bidsDims.Add(bidsRight);
                }
            }
            foreach (IStripBraceMember strip in
                ((IEntityParent)this).GetAllEntitiesOfType(typeof(IStripBraceMember), true))
            {
                if (strip.MemberType == Daldaren.Member.MemberType.StripBrace)
                {
                    float stripLeft = strip.StripPolygon.Left();
                    float stripRight = strip.StripPolygon.Right();
                    if (StartsAtRightEnd)
                    {
                        stripLeft = MirrorElevation(stripLeft);
                        stripRight = MirrorElevation(stripRight);
                    }
                    bidsDims.Add(stripLeft);
                    bidsDims.Add(stripRight);
                }
            }
            if (bidsDims.Count > 0)
            {
                bidsDims.Sort(new System.Collections.Comparer(new CultureInfo("en-US")));

                int nest = this.NestLevelBracing(dimProps);
                float yLocation = (dimProps.BracingDimLocation == Daldaren.Shared.DisplayProperties.AutoDimElevLocation.Inside)
                    ? polyElev.Top() : polyElev.Bottom();

                Daldaren.Geometry.FPoint bidsEndPt = null;

                // The chain starts at whichever is further left: the wall start or the first
                // bracing edge.
                float xPos = Math.Min(wallStart, bidsDims[0]);
                foreach (float bidsOffset in bidsDims)
                {
                    // Edges within ToleranceDistance of the last emitted point, such as a shared
                    // edge between adjacent panels, yield no segment.
                    if (Math.Abs(bidsOffset - xPos) > Daldaren.Shared.Units.ToleranceDistance)
                    {
                        Daldaren.Geometry.FPoint p1 = new Daldaren.Geometry.FPoint(xPos, yLocation);
                        Daldaren.Geometry.FPoint p2 = new Daldaren.Geometry.FPoint(bidsOffset, yLocation);
                        result.Add(
                            new Daldaren.ServiceInterfaces.AutoDimension.AutoDimensionSegment(p1, p2,
                                Daldaren.ServiceInterfaces.AutoDimension.AutoDimensionOrientation.Horizontal,
                                    nest, false, Daldaren.ServiceInterfaces.AutoDimension.DimensionFormat.FractionalInches, true,
                                    false, Daldaren.ServiceInterfaces.AutoDimension.DimensionPurpose.Bracing)
                            );
                        xPos = bidsOffset;
                        bidsEndPt = p2;
                    }
                }

                //add the last segment over plus the distance to outer leg of the side plate
                if (null != bidsEndPt)
                {
                    // Same trailing construction as the opening chain, labelled with the localized
                    // height text instead of leg.
                    Daldaren.Geometry.FPoint p1 = new Daldaren.Geometry.FPoint(bidsEndPt.X + AdditionalDimensionOffset * 0.1f, bidsEndPt.Y);
                    Daldaren.Geometry.FPoint p2 = bidsEndPt;
                    Daldaren.Geometry.FPoint p3 = new Daldaren.Geometry.FPoint(bidsEndPt.X + AdditionalDimensionOffset, bidsEndPt.Y);
                    result.Add(
                        new Daldaren.ServiceInterfaces.AutoDimension.AutoDimensionSegment(p2, p3,
                            Daldaren.ServiceInterfaces.AutoDimension.AutoDimensionOrientation.Horizontal,
                                nest, false, Daldaren.ServiceInterfaces.AutoDimension.DimensionFormat.HalfWidth, true,
                                false, p1, Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.height),
                                Daldaren.ServiceInterfaces.AutoDimension.DimensionPurpose.Bracing)
                        );
                }
            }
        }//AddBracingDimensions

        /// <summary>
        /// Takes the wall's X range from the four points produced by
        /// TransformPlanPointsToElevationBP. It uses the smaller X of the first two points and the
        /// larger X of the last two. For example, X values 0 and -3.5 give farLeftX -3.5.
        /// </summary>
        private void GetElevationExtents(out float farLeftX, out float farRightX)
        {
            FPoint ctl, cbl, ctr, cbr;
            TransformPlanPointsToElevationBP(out ctl, out cbl, out ctr, out cbr);
            farLeftX = Math.Min(ctl.X, cbl.X);
            farRightX = Math.Max(ctr.X, cbr.X);
        }

        /// <summary>
        /// Adds a width dimension and, where allowed, a height dimension for each rough opening in
        /// each opening container. Each is placed a quarter of the way into the opening's projected
        /// polygon.
        /// </summary>
        private void AddOpeningSizeDimensions(
                Daldaren.ServiceInterfaces.AutoDimension.AutoDimensionProfile result, 
                Daldaren.Geometry.PolygonN polyElev, 
                Daldaren.Shared.DisplayProperties.WallAutoDimensionProperties dimProps,
                bool ignoreProgramSettings
                )
        {
            foreach (IContainRoughOpenings openingContainer in ((IEntityParent)this).GetAllEntitiesOfType(typeof(IContainRoughOpenings), false))
            {
                foreach (IRoughOpening op in openingContainer.ContainedRoughOpenings)
                {
                    Daldaren.Geometry.PolygonN opPolyElev = op.CalcOpeningElevProjPolygon(true, this);
                    // Quarter-point placement: with Left 10 and Right 50, xOffset is 20. yOffset
                    // is likewise a quarter of the height up from the bottom.
                    float xOffset = opPolyElev.Left() * 0.75f + opPolyElev.Right() * 0.25f;
                    float yOffset = opPolyElev.Bottom() * 0.75f + opPolyElev.Top() * 0.25f;

                    // ignoreProgramSettings forces the width dimension regardless of
                    // AutodimOpeningWidth.
                    if (ignoreProgramSettings || dimProps.AutodimOpeningWidth)
                    {
                        Daldaren.Geometry.FPoint pt0 = new Daldaren.Geometry.FPoint(opPolyElev.Left(), yOffset);
                        Daldaren.Geometry.FPoint pt1 = new Daldaren.Geometry.FPoint(opPolyElev.Right(), yOffset);
                        result.Add(
                            new Daldaren.ServiceInterfaces.AutoDimension.AutoDimensionSegment(pt0, pt1,
                                Daldaren.ServiceInterfaces.AutoDimension.AutoDimensionOrientation.Horizontal,
                                0, true, Daldaren.ServiceInterfaces.AutoDimension.DimensionFormat.FractionalInches,
                                    false, true, Daldaren.ServiceInterfaces.AutoDimension.DimensionPurpose.OpeningWidth)
                            );
                    }
                    // && binds tighter than ||, so ignoreProgramSettings adds a height for every
                    // opening type. Otherwise both AutodimWindowHeight and a WindowCollection type
                    // are required.
                    if (ignoreProgramSettings || dimProps.AutodimWindowHeight && op.Type == OpeningType.WindowCollection)
                    {
                        Daldaren.Geometry.FPoint pt2 = new Daldaren.Geometry.FPoint(xOffset, opPolyElev.Top());
                        Daldaren.Geometry.FPoint pt3 = new Daldaren.Geometry.FPoint(xOffset, opPolyElev.Bottom());
                        result.Add(
                            new Daldaren.ServiceInterfaces.AutoDimension.AutoDimensionSegment(pt2, pt3,
                                Daldaren.ServiceInterfaces.AutoDimension.AutoDimensionOrientation.Vertical,
                                0, true, Daldaren.ServiceInterfaces.AutoDimension.DimensionFormat.FractionalInches,
                                    false, true, Daldaren.ServiceInterfaces.AutoDimension.DimensionPurpose.WindowHeight)
                            );
                    }
                }
            }
        }

        /// <summary>
        /// Dimensions members of the top plates' outer row from one end of the wall along the top
        /// of the elevation polygon. It runs only when the top plate component is TopPlates with an
        /// attached outer plate and an Outer PlateRow. A member is dimensioned only if no other
        /// gathered member continues from its far edge.
        /// </summary>
        private void AddVTPDimensions(
            Daldaren.ServiceInterfaces.AutoDimension.AutoDimensionProfile result,
            Daldaren.Geometry.PolygonN polyElev,
            Daldaren.Shared.DisplayProperties.WallAutoDimensionProperties dimProps)
        {
            // we want to measure from the outside end of the top plate
            TopPlates tp = this.GetPlateComponent(true) as TopPlates;
            if (null != tp)
            {
                if (tp.HasAttachedOuterPlate())
                {
                    PlateRow pr = tp.GetPlateRow(Daldaren.Shared.DisplayProperties.PlateType.Outer);
                    if (null != pr)
                    {
                        // A setting of Right makes the chain start at the wall's end point. The
                        // dimension then runs to each member's right edge; otherwise it runs from
                        // the start point to each member's left edge.
                        bool measToLeft = dimProps.NonSlopedPanelMeasureFrom == Daldaren.Shared.DisplayProperties.LeftOrRight.Right;
                        float wallStart;
                        float wallEnd;
                        GetElevationExtents(out wallStart, out wallEnd);
                        Daldaren.Geometry.LineSeg dimLine = new Daldaren.Geometry.LineSeg(wallStart, polyElev.Top(), wallEnd, polyElev.Top(), Daldaren.Shared.Units.ToleranceDistance);

                        Daldaren.Geometry.FPoint firstPoint = measToLeft ? dimLine.EndPoint : dimLine.StartPoint;

                        // Gathers every member nested in the outer row and adds the ValleyTruss
                        // members found directly under the top plates.
                        ServiceInterfaces.EntityCollection vtpMemberGathering = pr.Entities.GetAllEntitiesOfType(typeof(WoodWallMember), true);
                        foreach (WoodWallMember plateMem in ((IEntityParent)tp).Entities.Filter(false, typeof(WoodWallMember)))
                        {
                            if (plateMem.Type == MemberType.ValleyTruss)
                                vtpMemberGathering.Add(plateMem);
                        }
                        foreach (WoodWallMember member in vtpMemberGathering)
                        {
                            // Only members whose CenterLine.A is below ToleranceAngle are
                            // considered.
                            if (member.CenterLine.A < Daldaren.Shared.Units.ToleranceAngle)
                            {
                                float farLeftX = 0f, farRightXx = 0f;
                                member.XExtents(out farLeftX, out farRightXx);
                                float left = StartsAtRightEnd ? this.MirrorElevation(farRightXx) : farLeftX;
                                float right = StartsAtRightEnd ? this.MirrorElevation(farLeftX) : farRightXx;

                                bool found = true;
                                // For example, when measuring to the left with members at 0..48
                                // and 48..96, the first member's right (48) matches the second
                                // member's left. Only the second member is dimensioned. The loop
                                // stops at the first match.
                                foreach (WoodWallMember member2 in vtpMemberGathering)
                                {

                                    float farLeftX2 = 0f, farRightXx2 = 0f;
                                    member2.XExtents(out farLeftX2, out farRightXx2);
                                    
                                    float left2 = StartsAtRightEnd ? this.MirrorElevation(farRightXx2) : farLeftX2;
                                    float right2 = StartsAtRightEnd ? this.MirrorElevation(farLeftX2) : farRightXx2;
                                    if ((measToLeft && (Math.Abs(right - left2) < Daldaren.Shared.Units.ToleranceDistance)))
                                        found = false;
                                    else if ((!measToLeft) && (Math.Abs(left - right2) < Daldaren.Shared.Units.ToleranceDistance))
                                        found = false;
                                    // handles two valley members that start at the same point
                                    if (!found)
                                        break;
                                }
                                if (found)
                                {
                                    float memberDimOffset = measToLeft ? right : left;
                                    // Skips a zero-length dimension when the member edge coincides
                                    // with the chain's first point.
                                    if (Math.Abs(memberDimOffset - firstPoint.X) > Daldaren.Shared.Units.ToleranceDistance)
                                    {
                                        Daldaren.Geometry.FPoint endPt = new Daldaren.Geometry.FPoint(memberDimOffset, dimLine[0].Y);
                                        result.Add(
                                            new Daldaren.ServiceInterfaces.AutoDimension.AutoDimensionSegment(firstPoint, endPt,
                                                Daldaren.ServiceInterfaces.AutoDimension.AutoDimensionOrientation.Horizontal,
                                                    1, false, Daldaren.ServiceInterfaces.AutoDimension.DimensionFormat.Inches, true,
                                                    false, Daldaren.ServiceInterfaces.AutoDimension.DimensionPurpose.NonSlopedTopPlate)
                                            );
                                    }
                                }// if found
                            }//if not sloped
                        }//for each top plate member
                    }//if outer chase row
                }//if attached outer plate
            }//if TopPlates
        }//AddVTPDimensions

        #region Square

        /// <summary>
        /// Adds a Square-format dimension between the two points from SquarePoints. Its extra point
        /// is placed at the larger of their X values on the elevation polygon's top. If either
        /// point is null, nothing is added.
        /// </summary>
        private void AddWallSquareDimension(
            Daldaren.ServiceInterfaces.AutoDimension.AutoDimensionProfile result,
            Daldaren.Geometry.PolygonN polyElev)
        {
                Daldaren.Geometry.FPoint ptTop;
                Daldaren.Geometry.FPoint ptBot;
                SquarePoints(out ptTop, out ptBot);

                if (ptTop != null && ptBot != null)
                {
                    float maxWallXStart = Math.Max(ptTop.X, ptBot.X);

                    var pt = new Daldaren.Geometry.FPoint(maxWallXStart, polyElev.Top());
                    result.Add(
                        new Daldaren.ServiceInterfaces.AutoDimension.AutoDimensionSegment(ptTop, ptBot,
                            Daldaren.ServiceInterfaces.AutoDimension.AutoDimensionOrientation.Horizontal,
                                105, false, Daldaren.ServiceInterfaces.AutoDimension.DimensionFormat.Square, true,
                                false, pt, null, Daldaren.ServiceInterfaces.AutoDimension.DimensionPurpose.WallSquare)
                        );
                }
        }

        /// <summary>
        /// Distance between the two square points, or 0 when either point could not be found.
        /// </summary>
        public float SquareLength
        {
            get
            {
                Daldaren.Geometry.FPoint ptTop;
                Daldaren.Geometry.FPoint ptBottom;
                SquarePoints(out ptTop, out ptBottom);

                if (ptTop != null && ptBottom != null)
                {
                    return ptTop.Distance(ptBottom);
                }
                return 0.0f;
            }
        }

        /// <summary>
        /// Finds the two ends of the wall-square diagonal. Each rake line is shifted by the plate
        /// offset, and its crossing with a vertical line through one end of the wall's reversed
        /// primary segment is taken. Top and bottom use opposite ends. Both outputs are null until
        /// the intersections assign them.
        /// </summary>
        public void SquarePoints(out Daldaren.Geometry.FPoint ptTop, out Daldaren.Geometry.FPoint ptBottom)
        {
            ptTop = ptBottom = null;

            TopPlates tp = this.GetPlateComponent(true) as TopPlates; //Top
            BottomPlates bp = this.GetPlateComponent(false) as BottomPlates;        //Bottom

            // Offset is the total plate width minus one material width; for example, 3 and 1.5
            // give 1.5.
            float tpOffset = (tp.TotalPlateWidth - tp.PlateMaterialWidth);
            float bpOffset = (bp.TotalPlateWidth - bp.PlateMaterialWidth);

            LineSeg WallSeg = PlanViewTransformer.Reverse(PrimaryFabricatedLineSegment);
            LineEq PrimarySeg1 = WallSeg[0].VerticalLine();
            LineEq PrimarySeg2 = WallSeg[1].VerticalLine();

            LineEq lineEq;
            // Under StartsAtRightEnd the first top rake segment meets the vertical at end 0 and
            // the last bottom rake segment meets end 1. Otherwise the last top segment meets end 1
            // and the first bottom segment meets end 0.
            if (StartsAtRightEnd)
            {
                //Top
                lineEq = new LineEq(TopRakeSegments[0] as LineSeg);
                // The top line is shifted by the negative offset and the bottom line by the
                // positive one.
                lineEq = lineEq.ParallelDis(-tpOffset);
                ptTop = lineEq.Intersect(PrimarySeg1);

                //Bottom
                lineEq = new LineEq(BottomRakeSegments[BottomRakeSegments.Count - 1] as LineSeg);
                lineEq = lineEq.ParallelDis(bpOffset);
                ptBottom = lineEq.Intersect(PrimarySeg2);
            }
            else
            {
                //Top
                lineEq = new LineEq(TopRakeSegments[TopRakeSegments.Count - 1] as LineSeg);
                lineEq = lineEq.ParallelDis(-tpOffset);
                ptTop = lineEq.Intersect(PrimarySeg2);

                //Bottom
                lineEq = new LineEq(BottomRakeSegments[0] as LineSeg);
                lineEq = lineEq.ParallelDis(bpOffset);
                ptBottom = lineEq.Intersect(PrimarySeg1);

            }
        }
        #endregion Square

    }//Class
}//Namespace
