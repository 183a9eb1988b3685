/*
 * Builds the plan, elevation and 3D drawing primitives for a wood wall and appends them to a
 * GroupPrimitive supplied by the caller. The plan view gets the wall outline, the gaps between the
 * wall and its fabricated outline, and optional triangular markers for panel breaks and panel ends
 * whose sizes come from the job's plate-interference display settings. Components are drawn
 * depth-first. Each drawn buffer is stored as the entity's last drawn primitives. Several adders
 * then call SetMaskFromPrimitives so the group's mask covers what was added. A separate helper
 * gathers polygons for placing material labels and drops degenerate ones.
 */
using LormeNix.Settings;
using Daldaren.ServiceManager.PanelLifting;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Woodwall.Utilities;

#nullable disable
namespace Daldaren
{
  namespace Entity
  {
    internal partial class WoodWall : CommonWall, IWoodWall, IWall, ISelectableWithOthers, ISelectable, IEntity, ICloneable, ISupportedModes, IEntityID, ILinearEntityLabel, IEntityLabel, IEntityParent, ISharedWall, IEntityContainer, IMemberReportable, IMemberReportableBase, IExposesMemberProblem, IDesignTag, IDesignStatus, IEngErrorsAndWarnings, IParticipateInEngineering, IOptionsEntity, ISelectableEx, IDraw, ILinearStructural, IStructural, ICommonWall, IDimensionContainer, ICheck3DInterior, IElevationViewOffset, ILinearQuickLevelInput, IModify, IGeometricModifyBase, IElevationViewCommonWall, IComparisonDataProvider, IWallEntityLabel, IExposesMemberProblemDesignSettable, ISimpleWall, IContainCreationTagData, IExportTBK, IMergeableWall, IStackableWallPanel, IStackable, IDragDropMove, IAutoDimensionable, IOptionableEntityHighlight, IWallGlobalStudReference, IProvideProductionNote, IWallPlanCheckerEntity, IPlanCheckerEntity, ILinkToEntity, ICanProvideCuttingList, IPanelMaterialEntity, IRebuildWall, IAttachToLayer, IToolWindowDisplay, IComplexStructuralMaterial, IAutomationTraceOutputEntity, IReviewable, IModelDataProvider, IValidBOMLicensing, IBeamPocketLocation, IElevationViewDisplayer, IModelDataComplexProvider, IModelDataSelectionProvider, IWoodWallShared, ICommonWallShared, IProvideAdditionalBuildingEnvelopeSurfaces, IExposesWeight, IPanelLifting, IExposesEngineeredConstruct, IProvideNailingRegionComponents, IInteractiveWoodWall, IAutomationXmlWallOutput, IDrawOrthogonalConnections
    {
      /// <summary>
      /// Draws an isosceles triangle at a break with a collinear wall. LeftEnd is a single value
      /// and each pass tests a different end, so at most one marker is added per call.
      /// </summary>
      protected override void AddWallBreakPrimitives(GroupPrimitive gp)
      {
        // Marker sizes come from job-level display settings. When break markers are turned off,
        // nothing is drawn.
        PlateInterferenceSettings properties = ((IPropertiesContainer<ICommonJobSettings>) this.ContainingJob).CreatePropertiesType<DisplayPlateInterferenceSettings>().Properties;
        if (!properties.CreatePanelBreakMarkers)
          return;
        // Both are passed by ref so IsCollinearWallBreak can fill in the neighbouring wall and its
        // end. They are declared outside the loop, so a later pass starts with whatever the
        // previous pass left.
        IWall collinearWall = null;
        WallInputEnd end = default (WallInputEnd);
        for (WallInputEnd breakEnd = WallInputEnd.Left; breakEnd <= WallInputEnd.Right; ++breakEnd)
        {
          // The && chain reads collinearWall only after IsCollinearWallBreak has returned true for
          // this end.
          if (this.IsCollinearWallBreak(breakEnd, ref collinearWall, ref end) && this.LeftEnd == breakEnd && collinearWall.RightEnd == end)
          {
            float panelBreakMarkerOffset = properties.PanelBreakMarkerOffset;
            float width = properties.PanelBreakMarkerWidth * 0.5f;
            float num1 = properties.PanelBreakMarkerLength;
            // a1 is the angle between a triangle leg and the base, and num2 is the leg length. For
            // a half width of 3 and a length of 4, a1 = atan(4/3) ≈ 53.13° and num2 = 5.
            float a1 = (float) Math.Atan((double) (num1 / width));
            float num2 = (float) Math.Sqrt((double) (width * width + num1 * num1));
            float angleToHorizontal = this.RefLine.FindAngleToHorizontal();
            FPoint primaryLineSegment = this.PrimaryLineSegment[(int) breakEnd];
            LineEq lineEq1 = this.PrimaryLine.Perpendicular(primaryLineSegment);
            // Flips the marker offset and the leg directions to the other side of the primary line
            // when the wall starts at its right end.
            int num3 = this.StartsAtRightEnd ? -1 : 1;
            LineEq lineEq2 = this.PrimaryLine.ParallelVectorDis(panelBreakMarkerOffset * (float) num3);
            // The apex is where the perpendicular through this end's primary-segment point meets
            // the offset parallel line.
            FPoint fpoint1 = lineEq1.Intersect(lineEq2);
            float a2 = angleToHorizontal + a1;
            float p2 = (float) num3 * num2 * (float) Math.Cos((double) a2);
            float q2 = (float) num3 * num2 * (float) Math.Sin((double) a2);
            FPoint fpoint2 = new FPoint(fpoint1.X + p2, fpoint1.Y + q2);
            // Mirrors the first leg about the perpendicular, since 1.57079637 is π/2. With a wall
            // angle of 0 and a1 = 53.13°, the legs sit at 53.13° and 126.87°, giving corners (3,4)
            // and (-3,4) from the apex: a base of full width 6 at height 4.
            float a3 = a2 + (1.57079637f - a1) * 2f;
            float p3 = (float) num3 * num2 * (float) Math.Cos((double) a3);
            float q3 = (float) num3 * num2 * (float) Math.Sin((double) a3);
            FPoint fpoint3 = new FPoint(fpoint1.X + p3, fpoint1.Y + q3);
            Mask panelBreakSymbolColor = DrawingMaskCache.PanelBreakSymbolColor;
            // The outline mask depends on the wall being load-bearing and field-framed. The fill
            // and colour come from the shared break-symbol colour.
            Mask panelBreakSymbol = DrawingMaskCache.PanelBreakSymbol(this.IsLoadBearing, this.IsFieldFramed);
            PolygonN poly = new PolygonN(new FPoint[] { fpoint1, fpoint2, fpoint3 });
            PolyLine polyLine = new PolyLine(panelBreakSymbol, poly);
            ((Primitive) polyLine).ColorMask = panelBreakSymbolColor;
            polyLine.FillMask = panelBreakSymbolColor;
            ((Primitive) polyLine).SnapTypes = Primitive.SnapType.None;
            ((Primitive) polyLine).DrawOrderHint = Primitive.DrawingOrderHint.PanelBreakMarker;
            ((Primitive) polyLine).NeverDrawnSelected = true;
            gp.Primitives.Add((Primitive) polyLine);
          }
        }
      }

      /// <summary>
      /// Draws a triangle plus an "L" letter near the wall's starting end, placed from the centre
      /// line and rotated by a configured angle. The letter is positioned from the unrotated apex,
      /// so the rotation affects only the triangle.
      /// </summary>
      protected override void AddPanelEndIndicator(GroupPrimitive gp)
      {
        PlateInterferenceSettings properties = ((IPropertiesContainer<ICommonJobSettings>) this.ContainingJob).CreatePropertiesType<DisplayPlateInterferenceSettings>().Properties;
        if (!properties.CreatePanelEndIndicators)
          return;
        float panelEndIndicatorOffset = properties.PanelEndIndicatorOffset;
        float panelLeftEndIndicatorOffset = properties.PanelLeftEndIndicatorOffset;
        float endIndicatorWidth = properties.PanelEndIndicatorWidth;
        float endIndicatorLength = properties.PanelEndIndicatorLength;
        // num is -1 for walls that start at the right end, so every offset below is mirrored along
        // and across the wall.
        float num = this.StartsAtRightEnd ? -1f : 1f;
        WallInputEnd startEnd = this.StartsAtRightEnd ? WallInputEnd.Right : WallInputEnd.Left;
        FPoint centerSegment = this.CenterSegment[(int) startEnd];
        // lineEq1 is the perpendicular at the starting end's centre-segment point, shifted along
        // the wall by the left-end offset.
        LineEq lineEq1 = this.CenterLine.Perpendicular(centerSegment).ParallelVectorDis(panelLeftEndIndicatorOffset * num);
        LineEq lineEq2 = this.CenterLine.ParallelVectorDis(-panelEndIndicatorOffset * num);
        float num1 = endIndicatorLength * 2f / 3f;
        // Shifts the offset centre line back by two-thirds of the indicator length. The apex is
        // placed on this line.
        LineEq lineEq3 = lineEq2.ParallelVectorDis(num1 * -num);
        FPoint fpoint1 = this.CenterLine.LineDirection * endIndicatorWidth * num;
        FPoint fpoint2 = lineEq1.Intersect(lineEq3);
        // From the apex, moves one full length across the wall and half a width back along it.
        // With fpoint4 a full width further on, the base is centred under the apex.
        FPoint fpoint3 = fpoint2 - this.RefLine.Perpendicular(fpoint2).LineDirection * endIndicatorLength * num - fpoint1 / 2f;
        FPoint fpoint4 = fpoint3 + fpoint1;
        Mask panelEndIndicator = DrawingMaskCache.PanelEndIndicator;
        PolygonN poly = new PolygonN(new FPoint[] { fpoint2, fpoint3, fpoint4 });
        Transform transform = new Transform();
        // Rotates about the polygon centre, so the triangle keeps its position and only turns.
        transform.Rotate(poly.Centre(), properties.PanelLeftEndIndicatorRotation);
        PolygonN p = transform.TransformPolygon(poly);
        PolyLine polyLine1 = new PolyLine(panelEndIndicator, p);
        ((Primitive) polyLine1).ColorMask = panelEndIndicator;
        polyLine1.FillMask = panelEndIndicator;
        ((Primitive) polyLine1).SnapTypes = Primitive.SnapType.None;
        ((Primitive) polyLine1).DrawOrderHint = Primitive.DrawingOrderHint.PanelEndIndicator;
        ((Primitive) polyLine1).NeverDrawnSelected = true;
        gp.Primitives.Add((Primitive) polyLine1);
        // The letter height scales with the indicator proportions. For length 6 and width 2, a =
        // (6 − 0.3) / 8 × 2 = 1.425.
        float a = (endIndicatorLength - 0.05f * endIndicatorLength) / (endIndicatorLength + endIndicatorWidth) * endIndicatorWidth;
        // Places the letter a fraction of the length from the apex toward the base. With the
        // numbers above, the factor is 1 − (0.05 + 1.425 / 6 / 2) ≈ 0.831, about 4.99 units from
        // the apex.
        FPoint fpoint5 = fpoint2 - this.RefLine.Perpendicular(fpoint2).LineDirection * endIndicatorLength * (1f - (0.05f + a / endIndicatorLength / 2f)) * num;
        // Converts the wall angle to degrees and folds it into the range −90..90 so the letter is
        // never upside down. For example, 135° becomes −45° and −135° becomes 45°. An exact −90°
        // is then turned into +90°.
        float p2 = this.RefLine.FindAngleToHorizontal() / 3.1415927f * 180f;
        if ((double) p2 > 90.0 || (double) p2 < -90.0)
          p2 -= (float) (180 * Math.Sign(p2));
        if (p2.IsEqual(-90f, Units.ToleranceAngle))
          p2 = -p2;
        TextString textString = new TextString(panelEndIndicator, a, new PointF(fpoint5.X, fpoint5.Y), "L", p2, FontStyle.Regular, TextJustificationStyles.Right, true, TextVerticalJustificationStyles.Bottom);
        ((Primitive) textString).ColorMask = panelEndIndicator;
        ((Primitive) textString).DrawOrderHint = Primitive.DrawingOrderHint.PanelEndIndicator;
        ((Primitive) textString).NeverDrawnSelected = true;
        gp.Primitives.Add((Primitive) textString);
      }

      /// <summary>
      /// Draws, in elevation, the labels held by each consolidated material list item. Sheathing
      /// items get a dedicated label mask, and all other items keep each label's own mask.
      /// </summary>
      private void AddMaterialListDrawingPrimitives(
        ref GroupPrimitive gp,
        DrawingBufferArgs args)
      {
        foreach (ConsolidatedMaterialListItem materialListItem in this.materialListItems)
        {
          IEntityParent parent = materialListItem;
          // Null entries in the list are skipped.
          if (parent == null)
            continue;
          foreach (ILabel label in parent.Entities)
          {
            DrawingBuffer labelDrawingBuffer = ((IDraw) label).GetDrawingBuffer(ViewType.Elevation, args);
            foreach (Primitive primitive in labelDrawingBuffer)
            {
              if (materialListItem.type == MemberType.WALL_SHEATHING)
                primitive.Mask = DrawingMaskCache.WoodWallMaterialListSheathingLabel;
              else
                primitive.Mask = label.Mask;
            }
            ((EntityBase) (Label) label).LastDrawnPrimitives.SetBuffer(ViewType.Elevation, labelDrawingBuffer);
            gp.Primitives.AddRange((IEnumerable<Primitive>) labelDrawingBuffer);
          }
        }
      }

      /// <summary>
      /// Builds the display name from the member type and its reductions. Only notched-out blocking
      /// gets the localized suffix added.
      /// </summary>
      private string GetTypeName(ConsolidatedMaterialListItem cmli)
      {
        string str = WoodWallUtilities.MemberTypeDisplayName(cmli.type, cmli.reductions);
        if (cmli.type == MemberType.Blocking && cmli.attachment == Attachment.NotchedOut)
          str = str + " " + Strings.Text(Strings.ID.NotchedOut);
        return str;
      }

      /// <summary>
      /// Fills two outputs for finding free spots for material labels. The first is the elevation
      /// polygons of wood wall members, excluding wall and backer sheathing. The second maps each
      /// label-placement participant to its interference polygon.
      /// </summary>
      private void GetPolygonsToCheckForMaterialLabelInterference(
        out List<PolygonN> allMaterialPolygons,
        out Dictionary<IUsedInFindVacantMaterialLabelLocation, PolygonN> allOtherPolygonsTable)
      {
        allMaterialPolygons = new List<PolygonN>();
        allOtherPolygonsTable = new Dictionary<IUsedInFindVacantMaterialLabelLocation, PolygonN>();
        foreach (IWoodWallMember woodWallMember in EntityEnumerableUtilities.Filter(this.Entities, true, typeof (IWoodWallMember)))
        {
          IWallMember wallMember = (IWallMember) woodWallMember;
          if (wallMember.Type != MemberType.WALL_SHEATHING && wallMember.Type != MemberType.BACKER_SHEATHING)
            allMaterialPolygons.AddRange((IEnumerable<PolygonN>) (PolygonN[]) wallMember.GetElevationPolys(true).ToArray(typeof (PolygonN)));
        }
        foreach (IUsedInFindVacantMaterialLabelLocation inFindVacantMaterialLabelLocation in EntityEnumerableUtilities.Filter(this.Entities, true, typeof (IUsedInFindVacantMaterialLabelLocation)))
        {
          EntityBase entityBase = inFindVacantMaterialLabelLocation as EntityBase;
          // Participants whose elevation view is marked invalid for drawing are left out, as are
          // polygons that fail IsInterferencePolygonValid.
          if (entityBase != null && (entityBase.ViewsNotValidForDrawing & ViewType.Elevation) == ViewType.None)
          {
            PolygonN polygonN = inFindVacantMaterialLabelLocation.InterferencePolygon;
            if (this.IsInterferencePolygonValid(polygonN))
              allOtherPolygonsTable[inFindVacantMaterialLabelLocation] = polygonN;
          }
        }
      }

      /// <summary>
      /// A two-point polygon is treated as a segment and rejected only when both points coincide
      /// within distance tolerance. Any other point count depends on ValidateArea.
      /// </summary>
      private bool IsInterferencePolygonValid(PolygonN poly)
      {
        bool flag = true;
        if (poly.NumPoints == 2)
        {
          FPoint fpoint1 = poly[0];
          FPoint fpoint2 = poly[1];
          if (fpoint1.Equal(fpoint2, Units.ToleranceDistance))
            flag = false;
        }
        else if (!poly.ValidateArea())
          flag = false;
        return flag;
      }

      /// <summary>
      /// Draws the wall's internal entities into gp. It returns the direct internal entities of
      /// each wood wall component; only the first level is collected, even though drawing recurses
      /// deeper.
      /// </summary>
      private ArrayList AddComponentPrimitives(
        ref GroupPrimitive gp,
        ViewType viewType,
        DrawingBufferArgs args)
      {
        ArrayList arrayList1 = new ArrayList();
        foreach (IEntity internalEntity in ((IEntityContainer) this).InternalEntities)
        {
          // When the wall holds a standalone shear component, only shear components are drawn.
          if (!((CommonWallProperties) this.Properties).ContainsStandaloneShearComponent || internalEntity is IShearComponent)
          {
            if (!(internalEntity is IJunctionLabel) && internalEntity is IDraw && ApplicationModeSettings.IsInputModeValid(((ISupportedModes) internalEntity).SupportedInputModes))
            {
              if (internalEntity is IWoodWallComponent component)
              {
                this.GetComponentDrawingBuffer(component, viewType, args, gp);
                if (((IEntityContainer) component).InternalEntities.Count > 0)
                  arrayList1.AddRange((ICollection) ((IEntityContainer) component).InternalEntities);
              }
              else
              {
                // In elevation, labels tied to wall-belonging entities or material list items are
                // skipped here. Material list labels are drawn by
                // AddMaterialListDrawingPrimitives.
                if (viewType == ViewType.Elevation && internalEntity is ILabel label && (label.AssociatedEntity is IBelongInWall || label.AssociatedEntity is ConsolidatedMaterialListItem))
                  continue;
                IDraw idraw = internalEntity as IDraw;
                if ((idraw.ViewsNotValidForDrawing & viewType) == ViewType.None)
                {
                  DrawingBuffer drawingBuffer = idraw.GetDrawingBuffer(viewType, args);
                  if (drawingBuffer.Count > 0)
                    gp.Primitives.AddRange((IEnumerable<Primitive>) drawingBuffer);
                  (idraw as EntityBase).LastDrawnPrimitives.SetBuffer(viewType, drawingBuffer);
                }
              }
            }
          }
        }
        // Recomputes the group mask after all additions, so it covers every primitive added here.
        gp.SetMaskFromPrimitives();
        return arrayList1;
      }

      /// <summary>
      /// Depth-first recursion: a component's primitives go into gp before those of its nested wood
      /// wall components.
      /// </summary>
      private void GetComponentDrawingBuffer(
        IWoodWallComponent component,
        ViewType viewType,
        DrawingBufferArgs args,
        GroupPrimitive gp)
      {
        DrawingBuffer componentBuffer = ((IDraw) component).GetDrawingBuffer(viewType, args);
        this.AddComponentDrawingBuffer((IEntity) component, componentBuffer, viewType, gp);
        foreach (IWoodWallComponent component1 in EntityEnumerableUtilities.Filter<IWoodWallComponent>((IEnumerable<IEntity>) ((IEntityContainer) component).InternalEntities, false))
          this.GetComponentDrawingBuffer(component1, viewType, args, gp);
      }

      /// <summary>
      /// Always records the component's buffer as its last drawn primitives, but adds it to the
      /// group only when it is non-empty.
      /// </summary>
      private void AddComponentDrawingBuffer(
        IEntity component,
        DrawingBuffer componentBuffer,
        ViewType viewType,
        GroupPrimitive gp)
      {
        (component as EntityBase).LastDrawnPrimitives.SetBuffer(viewType, componentBuffer);
        if (componentBuffer.Count <= 0)
          return;
        gp.Primitives.AddRange((IEnumerable<Primitive>) componentBuffer);
      }

      /// <summary>
      /// The 3D faces are built with the colour mask, then get the switch mask as their Mask. The
      /// group mask is then ORed over every primitive in gp, including ones added earlier.
      /// </summary>
      private ArrayList AddOutlinePrimitives(ref GroupPrimitive gp, Mask colorMask, Mask switchMask)
      {
        ArrayList arrayList = this.Get3DPolygonPrimitives(colorMask);
        foreach (Polygon3D polygon3D in arrayList)
        {
          ((Primitive) polygon3D).Mask = switchMask;
          gp.Primitives.Add((Primitive) polygon3D);
        }
        foreach (Primitive primitive in gp.Primitives)
          ((Primitive) gp).Mask |= primitive.Mask;
        return arrayList;
      }

      /// <summary>
      /// Builds a closed 3D shell: a polygon for each end, from the left and right segments shaped
      /// by the top and bottom rake segments and the level height, plus quads joining them. The
      /// segments are converted into local coordinates for GetLocalSidePoints and the results are
      /// moved back.
      /// </summary>
      private ArrayList Get3DPolygonPrimitives(Mask mask)
      {
        ArrayList arrayList = new ArrayList();
        ArrayList rakeSegments1 = this.BottomRakeSegments;
        ArrayList rakeSegments2 = this.TopRakeSegments;
        PlanViewTransformer planViewTransformer = this.PlanViewTransformer;
        Point3DArray p = CommonWall.GetLocalSidePoints(planViewTransformer.Reverse(this.LeftSegment), rakeSegments2, rakeSegments1, this.LevelHeight);
        Point3DArray extended = planViewTransformer.Move(p);
        Point3DArray q = CommonWall.GetLocalSidePoints(planViewTransformer.Reverse(this.RightSegment), rakeSegments2, rakeSegments1, this.LevelHeight);
        Point3DArray source = planViewTransformer.Move(q);
        Polygon3D polygon3D1 = new Polygon3D(extended.Count, mask);
        foreach (Point3D point3D in extended)
          polygon3D1.AddPoint(point3D);
        arrayList.Add((object) polygon3D1);
        Polygon3D polygon3D2 = new Polygon3D(source.Count, mask);
        foreach (Point3D point3D in source)
          polygon3D2.AddPoint(point3D);
        arrayList.Add((object) polygon3D2);
        int count = source.Count;
        // Side quads are made only when both end polygons have the same point count. Otherwise
        // just the two end faces are returned.
        if (count == extended.Count)
        {
          for (int index = 0; index < count; ++index)
          {
            // Wraps the last point to the first. With 4 points, the quads join pairs (0,1), (1,2),
            // (2,3) and (3,0).
            int num = index == count - 1 ? 0 : index + 1;
            Polygon3D polygon3D3 = new Polygon3D(4, mask);
            polygon3D3.AddPoint(source[index]);
            polygon3D3.AddPoint(source[num]);
            polygon3D3.AddPoint(extended[num]);
            polygon3D3.AddPoint(extended[index]);
            arrayList.Add((object) polygon3D3);
          }
        }
        return arrayList;
      }

      /// <summary>
      /// The outline stays visible at small zoom, and the group mask is refreshed to include it.
      /// </summary>
      private void AddWallPlanPrimitive(ref GroupPrimitive gp, bool inactiveManager)
      {
        PolyLine wallPlanPolyLine = this.GetWallPlanPolyLine(inactiveManager);
        wallPlanPolyLine.VisibleWhenTiny = true;
        gp.Primitives.Add((Primitive) wallPlanPolyLine);
        gp.SetMaskFromPrimitives();
      }

      /// <summary>
      /// Adds the start and end gap shapes, both visible at small zoom, then refreshes the group
      /// mask.
      /// </summary>
      private void AddWallEndGapPrimitives(ref GroupPrimitive gp)
      {
        PolyLine gapPolyLine1 = this.GetWallStartEndGapPolyLine();
        gapPolyLine1.VisibleWhenTiny = true;
        gp.Primitives.Add((Primitive) gapPolyLine1);
        PolyLine gapPolyLine2 = this.GetWallEndEndGapPolyLine();
        gapPolyLine2.VisibleWhenTiny = true;
        gp.Primitives.Add((Primitive) gapPolyLine2);
        gp.SetMaskFromPrimitives();
      }

      private PolyLine GetWallStartEndGapPolyLine()
      {
        Polygon4 startEndGapPolygon = this.GetWallStartEndGapPolygon();
        PointF[] points = new PointF[4];
        for (int index = 0; index < 4; ++index)
          points[index] = (PointF) startEndGapPolygon[index];
        PolyLine polyLine = new PolyLine(this.SwitchMask, points, true);
        ((Primitive) polyLine).ColorMask = polyLine.FillMask = DrawingMaskCache.WallEndGap;
        // The array is sized by the polyline, and four masks are set: the wall mask on the two
        // long edges, with the left-start detail mask and commonWallStart on the two ends.
        Mask[] masks = new Mask[polyLine.NumberOfSegmentMasks];
        masks[0] = DrawingMaskCache.Wall(this.IsLoadBearing, this.IsFieldFramed);
        masks[1] = Types.MaskDetail((Enum) FamilyType.CommonWall, (Enum) WallLineExtID.LeftStart);
        masks[2] = DrawingMaskCache.Wall(this.IsLoadBearing, this.IsFieldFramed);
        masks[3] = DrawingMaskCache.commonWallStart;
        polyLine.SetSegmentMasks(masks);
        return polyLine;
      }

      /// <summary>
      /// The start gap lies between corners 0 and 3 of the plan polygon and the same corners of the
      /// fabricated polygon. GetWallPlanPolyLine gives the 3→0 edge the start mask, so those
      /// corners are at the start.
      /// </summary>
      private Polygon4 GetWallStartEndGapPolygon()
      {
        Polygon4 wallPlanPolygon = this.GetWallPlanPolygon();
        Polygon4 fabricatedWallPlanPolygon = this.GetFabricatedWallPlanPolygon();
        return new Polygon4(wallPlanPolygon[0], fabricatedWallPlanPolygon[0], fabricatedWallPlanPolygon[3], wallPlanPolygon[3]);
      }

      private PolyLine GetWallEndEndGapPolyLine()
      {
        Polygon4 endEndGapPolygon = this.GetWallEndEndGapPolygon();
        PointF[] points = new PointF[4];
        for (int index = 0; index < 4; ++index)
          points[index] = (PointF) endEndGapPolygon[index];
        PolyLine polyLine = new PolyLine(this.SwitchMask, points, true);
        ((Primitive) polyLine).ColorMask = polyLine.FillMask = DrawingMaskCache.WallEndGap;
        Mask[] masks = new Mask[polyLine.NumberOfSegmentMasks];
        masks[0] = DrawingMaskCache.Wall(this.IsLoadBearing, this.IsFieldFramed);
        masks[1] = DrawingMaskCache.commonWallEnd;
        masks[2] = DrawingMaskCache.Wall(this.IsLoadBearing, this.IsFieldFramed);
        masks[3] = Types.MaskDetail((Enum) FamilyType.CommonWall, (Enum) WallLineExtID.RightEnd);
        polyLine.SetSegmentMasks(masks);
        return polyLine;
      }

      /// <summary>
      /// The end gap uses corners 1 and 2, the edge GetWallPlanPolyLine masks as the wall end.
      /// Fabricated corners come first, keeping the same winding as the start gap.
      /// </summary>
      private Polygon4 GetWallEndEndGapPolygon()
      {
        Polygon4 wallPlanPolygon = this.GetWallPlanPolygon();
        Polygon4 fabricatedWallPlanPolygon = this.GetFabricatedWallPlanPolygon();
        return new Polygon4(fabricatedWallPlanPolygon[1], wallPlanPolygon[1], wallPlanPolygon[2], fabricatedWallPlanPolygon[2]);
      }

      /// <summary>
      /// The fill and colour use the wall's colour mask, replaced by the inactive colour when
      /// inactiveManager is set. Edge masks in index order are right side, end, left side, start.
      /// </summary>
      private PolyLine GetWallPlanPolyLine(bool inactiveManager = false)
      {
        Polygon4 wallPlanPolygon = this.GetWallPlanPolygon();
        PointF[] points = new PointF[4];
        for (int index = 0; index < 4; ++index)
          points[index] = (PointF) wallPlanPolygon[index];
        PolyLine polyLine = new PolyLine(this.SwitchMask, points, true);
        ((Primitive) polyLine).ColorMask = polyLine.FillMask = this.ColorMask;
        if (inactiveManager)
          ((Primitive) polyLine).ColorMask = polyLine.FillMask = this.InactiveColorMask();
        Mask[] masks = new Mask[polyLine.NumberOfSegmentMasks];
        masks[0] = DrawingMaskCache.commonWallRight;
        masks[1] = DrawingMaskCache.commonWallEnd;
        masks[2] = DrawingMaskCache.commonWallLeft;
        masks[3] = DrawingMaskCache.commonWallStart;
        polyLine.SetSegmentMasks(masks);
        return polyLine;
      }

      /// <summary>
      /// Copies the polygon's points into a PointF array and adds one polyline whose colour and
      /// fill both use colorMask, with switchMask as its main mask.
      /// </summary>
      private void AddPolyDrawingPrimitive(
        ref GroupPrimitive gp,
        PolygonN polyToDraw,
        Mask colorMask,
        Mask switchMask)
      {
        PointF[] points = new PointF[polyToDraw.NumPoints];
        for (int index = 0; index < polyToDraw.NumPoints; ++index)
          points[index] = new PointF(polyToDraw[index].X, polyToDraw[index].Y);
        PolyLine polyLine = new PolyLine(switchMask, points, true);
        ((Primitive) polyLine).ColorMask = polyLine.FillMask = colorMask;
        gp.Primitives.Add((Primitive) polyLine);
      }
    }
  }
}
