using Daldaren.Entity.SheetZones;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using System;
using System.Collections.Generic;
using static Daldaren.LocalizedStrings.Strings;

namespace Daldaren.Entity
{
  internal partial class WoodWall : CommonWall, IWoodWall, IWoodWallShared, IInteractiveWoodWall
  {
    private void AddHeaderExtensionDimensions(AutoDimensionProfile result, PolygonN polyElev, WallAutoDimensionProperties dimProps)
    {
      foreach (OpeningAssembly opening in EntityEnumerableUtilities.Filter<OpeningAssembly>(Entities))
      {
        LineSeg leftLine, rightLine;
        if (opening.GetHeaderExtensionLineSeg(out leftLine, out rightLine))
        {
          if (leftLine != null)
          {
            // Segments whose length is within tolerance of zero are skipped, so openings without a
            // real header extension get no dimension.
            if (leftLine.Length().IsGreaterThan(0.0f, Units.ToleranceDistance))
            {
              // Segments are mirrored when the wall starts at the right end, so the dimensions
              // match the elevation's direction. This is done for each side separately, after the
              // length check.
              if (StartsAtRightEnd)
              {
                leftLine = MirrorElevation(leftLine);
              }
              result.Add(new AutoDimensionSegment(leftLine[0], leftLine[1], AutoDimensionOrientation.Horizontal, nestLevelHeaderExtension, false, DimensionFormat.Normal, true, true, DimensionPurpose.HeaderHeight));
            }
          }

          if (rightLine != null)
          {
            if (rightLine.Length().IsGreaterThan(0.0f, Units.ToleranceDistance))
            {
              if (StartsAtRightEnd)
              {
                rightLine = MirrorElevation(rightLine);
              }
              result.Add(new AutoDimensionSegment(rightLine[0], rightLine[1], AutoDimensionOrientation.Horizontal, nestLevelHeaderExtension, false, DimensionFormat.Normal, true, true, DimensionPurpose.HeaderHeight));
            }
          }
        }
      }
    } // AddHeaderExtensionDimensions

    /// <summary>Adds header cripple chaing dimensions</summary>
    /// <param name="dimProps">Dimension props</param>
    /// <param name="result">Dimension profile</param>
    /// <param name="polyElev">Polygon elevation</param>
    private void AddHeaderCrippleChainDimensions(AutoDimensionProfile result, PolygonN polyElev, WallAutoDimensionProperties dimProps)
    {
      foreach (OpeningAssembly opening in EntityEnumerableUtilities.Filter<OpeningAssembly>(Entities))
      {
        List<MemberType> types = new List<MemberType>();

        types.Add(MemberType.HeaderUnderCrippleLeft);
        types.Add(MemberType.HeaderUnderCrippleRight);
        foreach (MemberType type in types)
        {
          foreach (LineSeg line in opening.GetCrippleChainDimensionLineSegs(type))
          {
            // In these cripple chains the mirrored segment is copied into a new LineSeg, while
            // segments that are not mirrored are used as they are.
            LineSeg orientedLine = StartsAtRightEnd ? new LineSeg(MirrorElevation(line)) : line;
            result.Add(new AutoDimensionSegment(orientedLine.StartPoint, orientedLine.EndPoint, AutoDimensionOrientation.Horizontal, 0, true, DimensionFormat.Normal, false, true, DimensionPurpose.HeaderCrippleHeight));
          }
        }
      }
    } // AddHeaderCrippleChainDimensions

    /// <summary>Adds sill cripple chaing dimensions</summary>
    /// <param name="dimProps">Dimension props</param>
    /// <param name="result">Dimension profile</param>
    /// <param name="polyElev">Polygon elevation</param>
    private void AddSillCrippleChainDimensions(AutoDimensionProfile result, PolygonN polyElev, WallAutoDimensionProperties dimProps)
    {
      foreach (OpeningAssembly opening in EntityEnumerableUtilities.Filter<OpeningAssembly>(Entities))
      {
        foreach (LineSeg line in opening.GetCrippleChainDimensionLineSegs(MemberType.SillCripple))
        {
          LineSeg orientedLine = StartsAtRightEnd ? new LineSeg(MirrorElevation(line)) : line;
          result.Add(new AutoDimensionSegment(orientedLine.StartPoint, orientedLine.EndPoint, AutoDimensionOrientation.Horizontal, 0, true, DimensionFormat.Normal, false, true, DimensionPurpose.SillCrippleHeight));
        }
      }
    } // AddSilLCrippleChainDimensions

    /// <summary>Determine if a member type is counted as a common type for stud chain dimension</summary>    
    /// <param name="memberType">MemberType</param>
    /// <returns>True if member type is counted as a common type for stud chain dimension, false otherwise</returns>
    private static bool IsCommonStudForChainStudDim(MemberType memberType)
    {
      // ValleyInnerStud is tested twice, which does not change the result.
      return memberType == MemberType.CommonStud || memberType == MemberType.Stud || memberType == MemberType.ValleyStud ||
             memberType == MemberType.HalfStud || memberType == MemberType.ValleyInnerStud || memberType == MemberType.CornerInnerStud ||
             memberType == MemberType.CornerKingStudRight || memberType == MemberType.King || memberType == MemberType.CornerKingStudLeft ||
             memberType == MemberType.ValleyInnerStud || memberType == MemberType.Jack;
    }

    /// <summary>Determines if a WoodWallMember is a member of an opening which is counted as an open side stud for chain stud dimension</summary>
    /// <param name="member">WoodWallMember to determine if it is a member of an opening counted as an open side member for the chain stud dimension</param>
    /// <returns>True if the wood wall member's parent is an opening component and the member type is either a King Stud or Jack Stud</returns>
    private static bool IsOpenSideStudForChainStudDim(IWoodWallMember member)
    {
      // Only king and jack studs whose parent is an opening assembly count as opening side studs.
      // These are checked before the common stud test, so an opening king stud takes the opening
      // path.
      return member.ParentComponent is IOpeningAssembly && (member.Type == MemberType.King || member.Type == MemberType.Jack);
    }

    /// <summary>Adds chain stud dimensions</summary>
    /// <param name="dimProps">Dimension props</param>
    /// <param name="result">Dimension profile</param>
    /// <param name="polyElev">Polygon elevation</param>
    private void AddChainStudDimensions(AutoDimensionProfile result, PolygonN polyElev, WallAutoDimensionProperties dimProps)
    {
      float top, bottom;
      List<ChainStudDimensionData> studData = new List<ChainStudDimensionData>();

      GetElevationExtents(out top, out bottom);

      // create list of vertical stud and jack members for dimension, excluding studs in a corner

      foreach (IWoodWallMember member in EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(IWoodWallMember)))
      {
        // Members of corner junctions are excluded from the stud chain.
        if (member.ParentComponent.ComponentTypeName == WoodWallComponent.Junction && (member.ParentComponent as Junction).IsCornerType)
          continue;

        if (!member.IsVertical)
          continue;

        float left, right;

        // When the wall starts at the right end, the mirrored X of the right face becomes the left
        // edge. The swap below still makes sure that left is never greater than right.
        if (StartsAtRightEnd)
        {
          left = MirrorElevation(member.RightSegment.StartPoint.X);
          right = MirrorElevation(member.LeftSegment.StartPoint.X);
        }
        else
        {
          left = member.LeftSegment.StartPoint.X;
          right = member.RightSegment.StartPoint.X;
        }

        if (left > right)
        {
          float t = left;
          left = right;
          right = t;
        }

        float center = (left + right) / 2.0f;

        if (IsOpenSideStudForChainStudDim(member))
        {
          float openingOffsetLeft, openingOffsetRight;

          GetOpeningAutoDimOffsets(member.ParentComponent as IContainRoughOpenings, dimProps, out openingOffsetLeft, out openingOffsetRight);

          bool foundLeftOpeningMember = false;
          bool foundRightOpeningMember = false;
          float openOffset;

          // Scans the entries already collected for an opening side entry at each offset. Only one
          // stud per offset is dimensioned, so later king or jack studs at the same side are not
          // added again.
          foreach (ChainStudDimensionData data in studData)
          {
            if (data.IsOpeningSide)
            {
              if (System.Math.Abs(data.OpenOffset - openingOffsetLeft) < Units.ToleranceDistance)
                foundLeftOpeningMember = true;
              else if (System.Math.Abs(data.OpenOffset - openingOffsetRight) < Units.ToleranceDistance)
                foundRightOpeningMember = true;
            }
          }

          // calculate open offset
          openOffset = (Math.Abs(center - openingOffsetLeft) < Math.Abs(center - openingOffsetRight)) ? openingOffsetLeft : openingOffsetRight;

          // The strict less-than comparisons here and below mean a stud exactly halfway between
          // the two offsets is added on neither side.
          if (!foundLeftOpeningMember && Math.Abs(center - openingOffsetLeft) < Math.Abs(center - openingOffsetRight))
          {
            ChainStudDimensionData data = new ChainStudDimensionData(left, right, member.Type, member.ParentComponent.ComponentTypeName, true, openOffset);
            studData.Add(data);
          }
          if (!foundRightOpeningMember && Math.Abs(center - openingOffsetRight) < Math.Abs(center - openingOffsetLeft))
          {
            ChainStudDimensionData data = new ChainStudDimensionData(left, right, member.Type, member.ParentComponent.ComponentTypeName, true, openOffset);
            studData.Add(data);
          }

          // add jack members for the same openings, but only mark them as them as used so any adjacent non-used members will have
          // their overlap removed. the D&B dimension logic does not dimension jack members
          if (member.Type == MemberType.Jack)
          {
            ChainStudDimensionData data = new ChainStudDimensionData(left, right, member.Type, member.ParentComponent.ComponentTypeName, true, openOffset);
            data.IsDimensioned = false;
            studData.Add(data);
          }
        }
        else if (IsCommonStudForChainStudDim(member.Type))
        {
          ChainStudDimensionData data = new ChainStudDimensionData(left, right, member.Type, member.ParentComponent.ComponentTypeName, false, 0.0f);
          studData.Add(data);
        }
      }

      // add a bottom plate from zero left to right
      if (studData.Count > 0)
      {
        // The zero-width entry at 'bottom' is sorted in with the studs, but the merge loop skips
        // it and it is never used as master. Only the later loop, which checks IsDimensioned, can
        // emit a segment ending at it.
        studData.Add(new ChainStudDimensionData(bottom, bottom, MemberType.BottomPlate, WoodWallComponent.BottomPlate, false, 0.0f));
        studData.Sort(ChainStudDimensionData.CompareDimensionData);

        // now go through each one and remove overlaps. Any overloaps are not dimensioned
        ChainStudDimensionData master = null;

        foreach (ChainStudDimensionData member in studData)
        {
          // isDimension flag already true only for members that are
          // header supports, stud, jack and open side studs
          // don't dimension bottom plates
          if (member.Type == MemberType.BottomPlate && member.ComponentType == WoodWallComponent.BottomPlate)
            continue;

          if (master == null)
            master = member;
          else if (System.Math.Abs(master.Right - member.Left) < Units.ToleranceDistance)
          {
            // overlap
            // mark the masterl as used and the current one as not to be used.
            // unless the master is an open header component and the the member is an open stud, so first priority is the sheet stud

            member.IsDimensioned = false;
            master.IsDimensioned = true;

            // now stretch the right of the master to encompass the bigger of the two and retain size
            master.Right = member.Right;

            // To remove the star start for the opening stud, do not set the flag back to false if one of then is an opening
            if (member.ComponentType != WoodWallComponent.Opening ||
                master.ComponentType != WoodWallComponent.Opening)
            {
              //Do not adjust the master's isOpeningSide data member if the dimensioning data to the right has member for the opening, and member types
              // are either King Stud or Jacks otherwise the Star Start graphic will be incorrect for this case.

              master.IsOpeningSide = false;
            }
          }
          else
          {
            // no overlap
            // use it as master for next overlap check
            master = member;
          }
        }

        int nestLevel = NestLevelChainStuds(dimProps);
        var yelev = (dimProps.ChainStudDimLocation == AutoDimElevLocation.Top) ? polyElev.Top() : polyElev.Bottom();
        // The chain starts at the smaller of 'top' and the first sorted left edge. If the leftmost
        // member starts before the extent, the chain starts at the member instead.
        var pos = Math.Min(top, studData[0].Left);
        FPoint lastPoint = null;

        foreach (ChainStudDimensionData member in studData)
        {
          if (member.IsDimensioned)
          {
            // AutoDimensionProfile cannot handle adjacent but not connected segments
            float offset = member.Offset(dimProps);
            // Positions within tolerance of the previous one are skipped, so no zero-length
            // segments are emitted. Example: with offsets 0, 0.0001 and 16, only the segment from
            // 0 to 16 is added.
            if (System.Math.Abs(offset - pos) > Units.ToleranceDistance)
            {
              FPoint ptStart = new FPoint(pos, yelev);
              FPoint ptEnd = new FPoint(offset, yelev);

              result.Add(new AutoDimensionSegment(ptStart, ptEnd, AutoDimensionOrientation.Horizontal,
                                                         nestLevel, false, DimensionFormat.Normal, true, false, DimensionPurpose.ChainStud));
              pos = offset;
              // lastPoint is set only when a segment is actually added. If no segment is added,
              // the heading below is left out.
              lastPoint = ptEnd;
            }
          }
        }

        // Add the heading of the chain dimensions
        if (lastPoint != null)
        {
          // The heading extends AdditionalDimensionOffset past the last chain point, and its text
          // is placed one tenth of that distance in. Example: with an offset of 10 and a last X of
          // 100, the note runs from 100 to 110 and the text sits at 101.
          FPoint textPoint = new FPoint(lastPoint.X + (AdditionalDimensionOffset * 0.1f), lastPoint.Y);
          FPoint leftPoint = lastPoint;
          FPoint rightPoint = new FPoint(lastPoint.X + AdditionalDimensionOffset, lastPoint.Y);
          string text = "";
          // The heading text follows the chain stud setting, and Centers and CenterToOpenings
          // share the same text. Any other value leaves the text empty, but the note segment is
          // still added.
          switch (dimProps.AutodimChainStuds)
          {
            case ChainStudsDimension.Centers:
            case ChainStudsDimension.CenterToOpenings:
              text = Strings.Text(Strings.ID.DimensionCommentCenterStud);
              break;

            case ChainStudsDimension.Edges:
              text = Strings.Text(Strings.ID.DimensionCommentEdgeStud);
              break;

            case ChainStudsDimension.Opening:
              text = Strings.Text(Strings.ID.DimensionCommentOpeningStud);
              break;
          }

          result.Add(new AutoDimensionSegment(leftPoint, rightPoint, AutoDimensionOrientation.Horizontal,
                                              nestLevel, false, DimensionFormat.Note, true, false, textPoint, text, DimensionPurpose.ChainStud));
        }
      }
    }     // AddChainStudDimensions()

    private void AddChainStrappingDimensions(AutoDimensionProfile result, PolygonN polyElev, WallAutoDimensionProperties dimProps, bool isPrimaryLayer)
    {
      // Returns early when strapping dimensions are switched off in the properties, before any
      // layer is looked at.
      if (!dimProps.AutodimStrapping)          // don't show strapping if dimensioning not wanted
        return;

      float farTop;
      float farLeft;
      float farRight;
      float farBottom;

      // Without a SheetZone there is no dimension mask or adjusted polygon, so no strapping
      // dimensions are produced.
      SheetZone sheetZone = AutoSheetZone as SheetZone;
      if (ReferenceEquals(sheetZone, null))
        return;

      foreach (MaterialLayerProperties layerProps in this.Properties.MaterialLayersPropertiesList)
      {
        Mask mask = sheetZone.MaterialLayerDimensionMask(layerProps);

        List<ChainStudDimensionData> dataHorizontal = new List<ChainStudDimensionData>();
        List<ChainStudDimensionData> dataLeft = new List<ChainStudDimensionData>();
        List<ChainStudDimensionData> dataRight = new List<ChainStudDimensionData>();
        List<ChainStudDimensionData> dataTop = new List<ChainStudDimensionData>();

        if (layerProps.StrappingProperties != null)
        {
          StrappingStruct strapping = layerProps.StrappingProperties.GetStrappingStruct();

          GetElevationExtents(out farLeft, out farRight);
          farBottom = polyElev.Bottom();
          farTop = polyElev.Top();

          bool firstTime = true;

          foreach (StrappingEntity strap in EntityEnumerableUtilities.GetAllEntitiesOfType(this.Entities, typeof(StrappingEntity)))
          {
            if (strap.IsPrimaryLayer == layerProps.IsPrimaryLayer && strap.LayerNumber == layerProps.LayerNumber)
            {
              // Bottom and top are taken from the adjusted sheathing polygon of the first matching
              // strap that has a material layer parent. Until such a strap is found, the elevation
              // polygon's bottom and top are used.
              if (firstTime)
              {
                IMaterialLayer parentLayer = strap.Parent as IMaterialLayer;

                if (parentLayer != null)
                {
                  PolygonN polygon = CalcSheathingPolygon(0.0f, 0.0f, 0.0f, 0.0f, false, parentLayer);
                  PolygonN polygon2 = sheetZone.WallAdjustedPolygon(polygon, strapping, true, false);
                  farBottom = polygon2.Bottom();
                  farTop = polygon2.Top();
                  firstTime = false;
                }
              }

              // These three nested tests keep straps that fit the strapping direction. For
              // vertical strapping the strap location must be Left, Right or Internal, and for
              // parallel strapping it must be Top, Bottom or Internal. For any other direction the
              // strap must have one of the five listed locations.
              if ((strapping.StrappingDirection != StrappingDirectionOption.Vertical) ||
                  ((strap.StrappingType == StrappingEntity.StrappingLocation.Left) || (strap.StrappingType == StrappingEntity.StrappingLocation.Right) ||
                   (strap.StrappingType == StrappingEntity.StrappingLocation.Internal)))
              {
                if ((strapping.StrappingDirection != StrappingDirectionOption.Horizontal) ||
                    ((strap.StrappingType == StrappingEntity.StrappingLocation.Top) || (strap.StrappingType == StrappingEntity.StrappingLocation.Bottom) ||
                     (strap.StrappingType == StrappingEntity.StrappingLocation.Internal)))
                {
                  if ((strapping.StrappingDirection == StrappingDirectionOption.Vertical) ||
                      (strapping.StrappingDirection == StrappingDirectionOption.Horizontal) ||
                      (strap.StrappingType == StrappingEntity.StrappingLocation.Left) || (strap.StrappingType == StrappingEntity.StrappingLocation.Right) ||
                      (strap.StrappingType == StrappingEntity.StrappingLocation.Top) || (strap.StrappingType == StrappingEntity.StrappingLocation.Bottom) ||
                      (strap.StrappingType == StrappingEntity.StrappingLocation.Internal))
                  {
                    if (strapping.StrappingDirection == StrappingDirectionOption.Vertical)
                    {
                      AddHorizontalDimensionData(strap, dataHorizontal, farLeft, farRight, true);
                    }
                    else if (strapping.StrappingDirection == StrappingDirectionOption.Horizontal)
                    {
                      // For parallel strapping the same strap is added to both the left and right
                      // lists, so it is dimensioned on each side of the wall.
                      AddVerticalDimensionData(strap, dataLeft, farBottom, farTop);
                      AddVerticalDimensionData(strap, dataRight, farBottom, farTop);
                    }
                    else
                    {
                      // For any other direction, each kept strap adds entries to all four sides.
                      // The top list is horizontal and the right and left lists are vertical.
                      AddAngleDimensionData(strap, layerProps, dataHorizontal, farLeft, farRight, StrappingEntity.StrappingLocation.Bottom);
                      AddAngleDimensionData(strap, layerProps, dataTop, farLeft, farRight, StrappingEntity.StrappingLocation.Top);
                      AddAngleDimensionData(strap, layerProps, dataRight, farBottom, farTop, StrappingEntity.StrappingLocation.Right);
                      AddAngleDimensionData(strap, layerProps, dataLeft, farBottom, farTop, StrappingEntity.StrappingLocation.Left);
                    }
                  }
                }
              }
            }
          }

          dataHorizontal.Sort(ChainStudDimensionData.CompareDimensionData);
          dataTop.Sort(ChainStudDimensionData.CompareDimensionData);
          dataLeft.Sort(ChainStudDimensionData.CompareDimensionData);
          dataRight.Sort(ChainStudDimensionData.CompareDimensionData);

          // The bottom and top chains use nest levels of opposite sign, and so do the left and
          // right chains, which places each pair on opposite sides. The side lists swap places
          // when the wall starts at the right end.
          FinalizeChainDimensionsForStrappings(result, dataHorizontal, dimProps, mask, farLeft, farRight, polyElev, true, -NestLevelChainHorizontalStrappings(dimProps), true);
          FinalizeChainDimensionsForStrappings(result, dataTop, dimProps, mask, farLeft, farRight, polyElev, true, NestLevelChainHorizontalStrappings(dimProps), true);

          FinalizeChainDimensionsForStrappings(result, StartsAtRightEnd ? dataRight : dataLeft, dimProps, mask, farBottom, farTop, polyElev, false, -NestLevelChainVerticalStrappings(dimProps), true);
          FinalizeChainDimensionsForStrappings(result, StartsAtRightEnd ? dataLeft : dataRight, dimProps, mask, farBottom, farTop, polyElev, false, NestLevelChainVerticalStrappings(dimProps), false);
        }
      }
    }

    private void FinalizeChainDimensionsForStrappings(AutoDimensionProfile result, List<ChainStudDimensionData> dimensionData, WallAutoDimensionProperties dimProps, Mask mask,
      float farStart, float farEnd, PolygonN polyElev, bool horizontalDimension, int nestLevel, bool left)
    {
      if (dimensionData.Count > 0)         // anything to do?
      {
        // Appends a zero-width entry at farEnd so the chain runs out to the far edge. It is added
        // after the caller's sort, so it stays last in the list. Its component is Sheathing rather
        // than BottomPlate, so the skip test below does not drop it.
        dimensionData.Add(new ChainStudDimensionData(farEnd, farEnd, MemberType.BottomPlate, WoodWallComponent.Sheathing, false, 0.0f));

        // now go through each one and remove overlaps. Any overloaps are not dimensioned
        ChainStudDimensionData master = null;

        foreach (ChainStudDimensionData member in dimensionData)
        {
          // don't dimension bottom plates
          if (member.Type == MemberType.BottomPlate && member.ComponentType == WoodWallComponent.BottomPlate)
            continue;

          if (master == null)          // first one
            master = member;
          else if (Math.Abs(master.Right - member.Left) < Units.ToleranceDistance)            // overlap
          {
            // mark the master as used and the current one as not to be used.
            // unless the master is an open header component and the the member is an open stud, so first priority is the sheet stud
            member.IsDimensioned = false;
            master.IsDimensioned = true;

            // now stretch the right of the master to encompass the bigger of the two and retain size
            master.Right = member.Right;

            // To remove the star start for the opening stud, do not set the flag back to false if one of then is an opening
            if (member.ComponentType != WoodWallComponent.Opening ||
                master.ComponentType != WoodWallComponent.Opening)
            {
              //Do not adjust the master's isOpeningSide data member if the dimensioning data to the right has member for the opening, and member types
              // are either King Stud or Jacks otherwise the Star Start graphic will be incorrect for this case.

              master.IsOpeningSide = false;
            }
          }
          else          // no overlap
                        // use it as master for next overlap check
            master = member;
        }

        float bottomAvg;
        if (dimProps.ChainStudDimLocation == AutoDimElevLocation.Top)
          bottomAvg = polyElev.Top();
        else
          bottomAvg = polyElev.Bottom();
        // Vertical chains are placed on the left or right edge of the polygon, depending on the
        // 'left' argument.
        float leftBack = left ? polyElev.Left() : polyElev.Right();

        var pos = Math.Min(farStart, dimensionData[0].Left);
        FPoint lastPoint = null;

        foreach (ChainStudDimensionData member in dimensionData)
        {
          if (member.IsDimensioned)
          {
            // AutoDimensionProfile cannot handle adjacent but not connected segments
            float offset = member.Offset(dimProps);
            if (System.Math.Abs(offset - pos) > Units.ToleranceDistance)
            {
              FPoint ptStart, ptEnd;
              if (horizontalDimension)
              {
                ptStart = new FPoint(pos, bottomAvg);
                ptEnd = new FPoint(offset, bottomAvg);
                result.Add(new AutoDimensionSegment(ptStart, ptEnd, AutoDimensionOrientation.Horizontal,
                                                           nestLevel, false, DimensionFormat.Normal, true, false, DimensionPurpose.ChainStrapping, mask, mask));
              }
              else
              {
                ptStart = new FPoint(leftBack, pos);
                ptEnd = new FPoint(leftBack, offset);

                result.Add(new AutoDimensionSegment(ptStart, ptEnd, AutoDimensionOrientation.Vertical,
                                                           nestLevel, false, DimensionFormat.Normal, true, false, DimensionPurpose.ChainStrapping, mask, mask));
              }
              pos = offset;
              lastPoint = ptEnd;
            }
          }
        }

        // Add the heading of the chain dimensions
        if (lastPoint != null)
        {
          FPoint textPoint = new FPoint(lastPoint.X + (AdditionalDimensionOffset * 0.1f), lastPoint.Y);
          FPoint leftPoint = lastPoint;
          FPoint rightPoint = new FPoint(lastPoint.X + AdditionalDimensionOffset, lastPoint.Y);

          string text = "";
          switch (dimProps.AutodimChainStuds)
          {
            case ChainStudsDimension.Centers:
            case ChainStudsDimension.CenterToOpenings:
              text = Strings.Text(Strings.ID.DimensionCommentCenterStud);
              break;

            case ChainStudsDimension.Edges:
              text = Strings.Text(Strings.ID.DimensionCommentEdgeStud);
              break;

            case ChainStudsDimension.Opening:
              text = Strings.Text(Strings.ID.DimensionCommentOpeningStud);
              break;
          }

          if (horizontalDimension)
          {
            result.Add(new AutoDimensionSegment(leftPoint, rightPoint, AutoDimensionOrientation.Horizontal,
                                                        nestLevel, false, DimensionFormat.Note, true, false, textPoint, text, DimensionPurpose.ChainStud, mask, mask));
          }
          else
          {
            result.Add(new AutoDimensionSegment(leftPoint, rightPoint, AutoDimensionOrientation.Vertical,
                                                        nestLevel, false, DimensionFormat.Note, true, false, textPoint, text, DimensionPurpose.ChainStud, mask, mask));
          }
        }

        // This sort runs only after all segments have been emitted, so it has no effect on the
        // output. It only leaves the caller's list reordered, now including the appended end
        // entry.
        dimensionData.Sort(ChainStudDimensionData.CompareDimensionData);
      }
    }

    private void AddAngleDimensionData(StrappingEntity member, MaterialLayerProperties layerProps, List<ChainStudDimensionData> dimensionData,
      float farBottomY, float farTopY, StrappingEntity.StrappingLocation strappingType)
    {
      foreach (StrappingEntity strap in EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(StrappingEntity)))
      {
        // Every strap of the same layer and of the requested location is paired with the given
        // member. Internal location has no case here, so it adds nothing.
        if (strap.StrappingType == strappingType &&
            strap.IsPrimaryLayer == layerProps.IsPrimaryLayer && strap.LayerNumber == layerProps.LayerNumber)
        {
          switch (strappingType)
          {
            case StrappingEntity.StrappingLocation.Left:
              AddAngleLeftAndRightDimensionData(member, dimensionData, strap, true);
              break;

            case StrappingEntity.StrappingLocation.Right:
              AddAngleLeftAndRightDimensionData(member, dimensionData, strap, false);
              break;

            case StrappingEntity.StrappingLocation.Bottom:
              AddAngleTopAndBottomDimensionData(member, dimensionData, strap, false);
              break;

            case StrappingEntity.StrappingLocation.Top:
              AddAngleTopAndBottomDimensionData(member, dimensionData, strap, true);
              break;
          }
        }
      }
    }
  }
}
