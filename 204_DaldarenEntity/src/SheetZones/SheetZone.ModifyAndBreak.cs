/*
 * Manages a sheet zone's labels and the editing of its shape inside a wood wall. The plan label is
 * the source: the elevation and bottom-plate-view labels are lazily copied from it, and their
 * drawing masks follow the zone type and the parent wall's state. Edits made in elevation view
 * (line moves, point moves, drag-drops) all end in CompleteElevationEdit, which validates the new
 * polygon and stores it in zone coordinates. Wall break, merge, move into a new wall and shift
 * operations change ZonePolygon directly, and can split a zone into a new entity or fold two zones
 * into one. The ledger members report fixed values or defer to the parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Stacking;
using Daldaren.Interfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using static Daldaren.Shared.CommandStep;
using Daldaren.Woodwall.Utilities;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Utilities;
using LormeNix.Settings;

namespace Daldaren.Entity.SheetZones
{
    using Configuration = LormeNix.Settings.Configuration;
    /// <summary>
    /// The wood wall sheet zone component renders a polygon based area to a wall entity that is
    /// similar to the existing sheathing creation in prior releases of the software.
    /// </summary>
    internal partial class SheetZone : WoodWallComponentEntity, ISheetZone, IWoodWallComponent, IModify, IContainsMultipleLabels,
        IAreaModify, IDragDropMovePoint, IDragDropMoveSegment, IDistributableOnWoodWallBreak, IAllowLedgerInput, ILedgerElevationReferenceObject
    {
        #region ISheetZone Implementation

        /// <summary>
        /// Each midpoint is the average of the zone polygon's extents on that axis; for example,
        /// left 0 and right 48 give a horizontal midpoint of 24, and top 96 and bottom 0 give a
        /// vertical midpoint of 48.
        /// </summary>
        private void GetElevationMidPoints(out float horizontalMidPoint, out float verticalMidPoint)
        {
            var left = ZonePolygon.Left();
            var right = ZonePolygon.Right();
            horizontalMidPoint = (left + right) /2;

            var top = ZonePolygon.Top();
            var bottom = ZonePolygon.Bottom();
            verticalMidPoint = (top + bottom) / 2;
        }

        #endregion

        #region ILabelLocationConstraints Implementation

        /// <summary>
        /// In plan view the label is held to whichever of the inner or outer plan segments lies
        /// nearer its location. In any other view, only labels created in the elevation
        /// bottom-plate sub-view get a constraint; every other label gets null.
        /// </summary>
        public LineSeg GetLabelPositionConstraintSegment(ILabel label, ViewType vt)
        {
            if (vt == ViewType.Plan)
            {
                if (label != null)
                {
                   
                    FPoint point = label.Location;
                    // Squared distances are compared because only their order matters; the
                    // comparison is strict, so a tie goes to the outer segment.
                    if (this.PlanInnerSegment.DistanceSq(point) < this.PlanOuterSegment.DistanceSq(point))
                        return this.PlanInnerSegment;
                }
                // return default
                return this.PlanOuterSegment;
            }
            else
            {
                if (label.ViewTypeCreatedIn == ViewType.Elevation && label.SubViewCreatedIn == SubViewType.BottomPlateView)
                {
                    // The segment spans the full width of the elevation polygon at the anchor's
                    // height, so the label can slide horizontally but keeps its Y.
                    return new LineSeg(
                        ElevationViewPolygon.Left(),
                        label.Anchor.Y,
                        ElevationViewPolygon.Right(),
                        label.Anchor.Y
                        );
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Determine if the passed in label is a dimension label that this entity owns
        /// </summary>
        /// <param name="label"></param>
        /// <returns></returns>
        public bool IsMyLabel(ILabel label)
        {
            // Passing false makes the lookup read the backing fields, so this check never creates
            // an elevation or bottom-plate label as a side effect.
            bool initializeLabels = false;
            return GetLabelsForView(ViewType.AllViews, initializeLabels).Contains(label);
        }


        #endregion

        #region Data Members and Properties

        /// <summary>
        /// The main label for this SheetZone.
        /// </summary>
        public ILabel Label
        {
            get { return label; }
            // Masks are applied only when a label is actually assigned; clearing the label leaves
            // the masks alone.
            set
            {
                label = value;
                if (label != null)
                    SetLabelMasks();
            }
        }

        /// <summary>
        /// The label for this SheetZone that should appear in the elevation view
        /// </summary>
        protected ILabel ElevationLabel
        {
            // Reading this property can change state: InitElevationLabel may create and attach a
            // copy of the plan label, or, for sheathing zones, detach the existing one.
            get
            {
                InitElevationLabel();
                return elevationLabel;
            }
            // The old label is removed from this entity's children before the swap, so only one
            // elevation label is ever attached; the field is set before AddEntity and
            // SetLabelMasks run.
            set
            {
                if (elevationLabel != null)
                    RemoveEntity(elevationLabel);
                elevationLabel = value;
                if (elevationLabel != null)
                {
                    AddEntity(elevationLabel);
                    SetLabelMasks();
                }
            }
        }


        /// <summary>
        /// The label for this SheetZone that should appear in the elevation view when the sheetzone is located at the bottom of the wall.
        /// </summary>
        protected ILabel BottomPlateViewLabel
        {
            // Like ElevationLabel, reading this runs the lazy initialiser first, so the result
            // reflects the current zone type.
            get
            {
                InitBottomPlateViewLabel();
                return bottomPlateViewLabel;
            }
            // The Contains check keeps a label that is already a child from being added twice.
            // This label always gets the bottom-plate dimension mask directly, not the masks
            // chosen in SetLabelMasks.
            set
            {
                if (bottomPlateViewLabel != null)
                    RemoveEntity(bottomPlateViewLabel);
                bottomPlateViewLabel = value;
                if (bottomPlateViewLabel != null)
                {
                    if (Entities.Contains(bottomPlateViewLabel) == false)
                        AddEntity(bottomPlateViewLabel);
                    bottomPlateViewLabel.Mask = DrawingMaskCache.SheetZoneBottomPlateViewDimensionLabel;
                }
            }
        }
        /// <summary>
        /// Shear brace and framing view zones get an elevation label copied once from the plan
        /// label, placed by the parent wall with no sub-view, then masked. Sheathing zones have any
        /// elevation label removed. Other zone types are left as they are.
        /// </summary>
        void InitElevationLabel()
        {
            if (this.Properties.ZoneType == Shared.DisplayProperties.SheetZoneType.ShearBraceSheet
                || this.Properties.ZoneType == Shared.DisplayProperties.SheetZoneType.FramingView)
            {
                if (elevationLabel == null && this.Label != null)
                {
                    // Assigning through the property, not the field, is what attaches the copy as
                    // a child entity.
                    this.ElevationLabel = this.Label.CreateCopy(this);
                    if (this.ParentWall != null)
                        this.ParentWall.InitElevationLabel(this.ElevationLabel, SubViewType.None);
                    SetLabelMasks();
                }
            }
            else if (this.Properties.ZoneType == SheetZoneType.SheathingSheet)
            {
                this.ElevationLabel = null;
            }
        }

        /// <summary>
        /// Works like InitElevationLabel for brace and framing zones, but it also asks the parent
        /// wall to initialise the label whenever its SubViewCreatedIn is not yet BottomPlateView,
        /// including right after the copy. The mask is reapplied on every call.
        /// </summary>
        void InitBottomPlateViewLabel()
        {
            if (this.Properties.ZoneType == Shared.DisplayProperties.SheetZoneType.ShearBraceSheet
                || this.Properties.ZoneType == Shared.DisplayProperties.SheetZoneType.FramingView)
            {
                if (bottomPlateViewLabel == null && this.Label != null)
                {
                    this.BottomPlateViewLabel = this.Label.CreateCopy(this);
                    this.bottomPlateViewLabel.Mask = DrawingMaskCache.SheetZoneBottomPlateViewDimensionLabel;
                }
                if (this.bottomPlateViewLabel != null
                    && this.bottomPlateViewLabel.SubViewCreatedIn != SubViewType.BottomPlateView
                    && this.ParentWall != null)
                {
                    this.ParentWall.InitElevationLabel(this.bottomPlateViewLabel, SubViewType.BottomPlateView);
                }
                if (this.bottomPlateViewLabel != null)
                {
                    this.bottomPlateViewLabel.Mask = DrawingMaskCache.SheetZoneBottomPlateViewDimensionLabel;

                }
            }
            else if (this.Properties.ZoneType == SheetZoneType.SheathingSheet)
            {
                this.BottomPlateViewLabel = null;
            }

        }

        /// <summary>
        /// Does nothing until the zone has a parent wall. Sheathing and brace zones use separate
        /// mask families. In panel-stacking input mode the mask depends on whether the wall is
        /// stacked; otherwise it depends on the wall being load-bearing and field-framed.
        /// </summary>
        void SetLabelMasks()
        {
            if (parentWall != null)
            {
                if (this.Properties.ZoneType == SheetZoneType.SheathingSheet)
                {
                    if (ApplicationModeSettings.IsInputModeValid(StructureInputMode.Panel_Stacking))
                    {

                        this.Label.Mask = parentWall.IsStacked ?
                            DrawingMaskCache.StackedSheetZoneLabel : DrawingMaskCache.UnStackedSheetZoneLabel;
                    }
                    else
                        this.Label.Mask = DrawingMaskCache.SheetZoneLabels(parentWall.IsLoadBearing, parentWall.IsFieldFramed);
                    this.Label.ColorMask = DrawingMaskCache.SheetZoneLabelsColor;
                    // The early return means elevation-label masks are synced only for
                    // non-sheathing zones, which are the only ones InitElevationLabel gives an
                    // elevation label.
                    return;
                }
                else
                {
                    if (ApplicationModeSettings.IsInputModeValid(StructureInputMode.Panel_Stacking))
                    {

                        this.Label.Mask = parentWall.IsStacked ?
                            DrawingMaskCache.StackedSheetBraceLabel : DrawingMaskCache.UnStackedSheetBraceLabel;
                    }
                    else
                        this.Label.Mask = DrawingMaskCache.SheetBraceLabels(parentWall.IsLoadBearing, parentWall.IsFieldFramed);
                    this.Label.ColorMask = DrawingMaskCache.SheetBraceLabelsColor;
                }
                // The field is checked first, so the property getter below finds an existing label
                // and cannot start a new copy. This also stops the chain setter → SetLabelMasks →
                // getter from recursing.
                if (this.elevationLabel != null)
                {
                    this.ElevationLabel.Mask = this.Label.Mask;
                    this.ElevationLabel.ColorMask = this.Label.ColorMask;
                }
            }
        }

        /// <summary>
        /// Sheathing zones use the sheet zone label settings; every other zone type uses the
        /// bracing label settings.
        /// </summary>
        public override Type LabelSettingsType
        {
            get
            {
                return this.Properties.ZoneType == SheetZoneType.SheathingSheet ?
                    typeof(DisplaySheetZoneLabelSettings) :
                    typeof(DisplaySheetBracingLabelSettings);
            }
        }

        #endregion

        #region IModify Implementation

        bool IAreaModify.OffsetLine(HitTestDetail detail, ITransform transform)
        {
            return false;
        }
        /// <summary>
        /// Works only in elevation view. When the transformed segment stays parallel to the
        /// original within the angle tolerance, the matching polygon side is shifted onto the new
        /// segment's line. Otherwise each vertex matching either end of the segment is transformed
        /// on its own. The result is committed through CompleteElevationEdit, so false means
        /// nothing moved or validation rejected the shape.
        /// </summary>
        bool IAreaModify.MoveLine(HitTestDetail detail, ITransform transform)
        {
            bool modified = false;
            if (detail.ViewType == ViewType.Elevation)
            {
                PolygonN polyN = this.ElevationViewPolygon;
                LineSeg rawNewLine = transform.TransformLineSeg(detail.ClosestSelectedSegment);
                if (rawNewLine.IsParallel(detail.ClosestSelectedSegment, Units.ToleranceAngle))
                    modified = SheetMember.ShiftPolygonSide(ref polyN, detail.ClosestSelectedSegment, new LineEq(rawNewLine));
                else
                {
                    // Vertices are matched by position within the distance tolerance, not by
                    // index, so every vertex lying on a segment end is moved.
                    for (int i = 0; i < polyN.NumPoints; i++)
                    {
                        FPoint pt = polyN[i];
                        if (detail.ClosestSelectedSegment[0].Equal(pt, Units.ToleranceDistance) ||
                            detail.ClosestSelectedSegment[1].Equal(pt, Units.ToleranceDistance))
                        {
                            polyN[i] = transform.TransformPoint(pt);
                            modified = true;
                        }
                    }
                }

                if (modified)
                    modified = CompleteElevationEdit(polyN);
            }
            return modified;
        }

        /// <summary>
        /// Every elevation-polygon vertex within the distance tolerance of the picked point is
        /// transformed; the edit is kept only if CompleteElevationEdit accepts the result.
        /// </summary>
        bool IAreaModify.MovePoint(HitTestDetail detail, ITransform transform)
        {
            bool modified = false;
            if (detail.ViewType == ViewType.Elevation)
            {
                PolygonN polyN = this.ElevationViewPolygon;
                for (int i = 0; i < polyN.NumPoints; i++)
                {
                    FPoint pt = polyN[i];
                    if (detail.ClosestSelectedPoint.Equal(pt, Units.ToleranceDistance))
                    {
                        polyN[i] = transform.TransformPoint(pt);
                        modified = true;
                    }
                }

                if (modified)
                    modified = CompleteElevationEdit(polyN);
            }
            return modified;
        }

        bool IAreaModify.Split(HitTestDetail detail, float distance)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        bool IAreaModify.SplitEqually(HitTestDetail detail, int numSegs)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        bool IAreaModify.DeleteLine(HitTestDetail detail)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        bool IAreaModify.AddPoint(HitTestDetail detail, FPoint pointToAdd)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        bool IAreaModify.DeletePoint(HitTestDetail detail)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// ValidateArea has to produce a valid polygon first, and that polygon must then overlap
        /// the wall's elevation outline. Only then is it stored as ZonePolygon, mirrored through
        /// the wall's MirrorElevation when the wall starts at its right end. Each failure shows its
        /// own high-priority message and returns false, leaving ZonePolygon as it was.
        /// </summary>
        private bool CompleteElevationEdit(PolygonN newElevationViewPoly)
        {
            bool success = false;
            PolygonN validateArea;
            if (newElevationViewPoly.ValidateArea(out validateArea, true))
            {
                if (ValidateEditedPolygon(validateArea))
                {
                    // For walls that start at the right end, the elevation-view coordinates are
                    // passed through MirrorElevation before they are stored in the zone's own
                    // frame.
                    if (((IElevationViewCommonWall)this.ParentWall).StartsAtRightEnd)
                        validateArea = ((IElevationViewCommonWall)this.ParentWall).MirrorElevation(validateArea);
                    this.ZonePolygon = validateArea;
                    // Only framing view zones record that their polygon was user-modified; this
                    // flag is cleared again when a system-generated zone is broken or merged.
                    if (this.Properties.ZoneType == SheetZoneType.FramingView)
                        this.ZonePolyUserModified = true;
                    success = true;
                }
            }
            else
            {
                DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.High,
                    Strings.Text(Strings.ID.SheetZone_ValidateEditedPolygon_InvalidMessage),
                    Strings.Text(Strings.ID.Action_Cancelled),
                    MessageSettings.MessageButtons.OK,
                    Strings.ID.SheetZone_ValidateEditedPolygon_InvalidMessage.ToString());
            }

            return success;
        }

        private bool ValidateEditedPolygon(PolygonN newZonePoly)
        {
            bool success = false;
            // The edited zone is accepted only if it overlaps the wall's elevation polygon; a zone
            // dragged entirely off the wall is refused.
            if (newZonePoly.Overlaps(((ISimpleWall)this.parentWall).GetWallElevPolygon(0)))
            {
                success = true;
            }
            else
            {
                DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.High,
                    Strings.Text(Strings.ID.SheetZone_ValidateEditedPolygon_DistanceMessage),
                    Strings.Text(Strings.ID.Action_Cancelled),
                    MessageSettings.MessageButtons.OK,
                    Strings.ID.SheetZone_ValidateEditedPolygon_DistanceMessage.ToString());
            }
            return success;
        }

        #endregion

        #region IGeometricModify Implementation

        /// <summary>
        /// The copy is made with the copy constructor.
        /// </summary>
        IModify IModify.Copy()
        {
            return new SheetZone(this);
        }

        bool IModify.Cut()
        {
            return false;
        }

        bool IModify.Elevate(float distance)
        {
            return false;
        }

        /// <summary>
        /// Moves the plan label and every IModify child by the transform, but does not change
        /// ZonePolygon, and reports false.
        /// </summary>
        bool IModify.GeometricTransform(ITransform transform)
        {
            if (this.label != null)
                this.label.GeometricTransform(transform);

            foreach (IModify childEntity in
                InternalEntities.Filter<IModify>(false))
            {
                childEntity.GeometricTransform(transform);
            }

            return false;
        }

        /// <summary>
        /// pointIndex must be a valid index into the elevation polygon. Only that one vertex is
        /// transformed, and the result goes through the same validation as other edits.
        /// </summary>
        bool IDragDropMovePoint.DragDropMovePointTransform(int pointIndex, ITransform transform)
        {
            PolygonN polyN = this.ElevationViewPolygon;
            polyN[pointIndex] = transform.TransformPoint(polyN[pointIndex]);
            
            return CompleteElevationEdit(polyN);
        }

        /// <summary>
        /// Side i runs from vertex i to vertex i+1, and the last side wraps to vertex 0. For
        /// example, with 4 sides and segmentIndex 3, vertices 3 and 0 are moved.
        /// </summary>
        bool IDragDropMoveSegment.DragDropMoveSegmentTransform(int segmentIndex, ITransform transform, TransformSegmentArgs args)
        {
            PolygonN polyN = this.ElevationViewPolygon;
            polyN[segmentIndex] = transform.TransformPoint(polyN[segmentIndex]);
            if (polyN.NumberOfSides == segmentIndex + 1)
            {
                polyN[0] = transform.TransformPoint(polyN[0]);
            }
            else
            {
                polyN[segmentIndex + 1] = transform.TransformPoint(polyN[segmentIndex + 1]);
            }

            return CompleteElevationEdit(polyN);
        }
        #endregion

        #region IDistributableOnWoodWallBreak Implementation

        /// <summary>
        /// Asks this entity to determine how to be properly distributed to destination
        /// while the destination and source are used to aid in the process.
        /// </summary>
        /// <param name="source">wall that is currently parent to this entity</param>
        /// <param name="destination">wall that is being broken and needs its share of the components</param>
        /// <param name="breakData">contains information regarding the wall break that has occurred</param>
        public bool DistributeOnWoodWallBreak(IWoodWall source, IWoodWall destination, WallBreakData breakData)
        {
            // A low-priority notice appears when the absolute break offset falls within the zone's
            // horizontal extent. This applies under PanelPro, or under SpacePlanner when the
            // source's zone type is shear brace; && binds tighter than ||, which groups that pair.
            // The notice does not stop the distribution.
            if (FloatingPointExtensions.IsBetweenOrEqual(Math.Abs(breakData.offsetAdjustment), ZonePolygon.Left(), ZonePolygon.Right(), Units.ToleranceDistance)
                && (ProgramConfiguration.IsCurrentConfiguration(Configuration.PanelPro) ||
                ProgramConfiguration.IsCurrentConfiguration(Configuration.SpacePlanner) && source.Properties.SheathingProps.SheetZoneProps.ZoneType == SheetZoneType.ShearBraceSheet))
                DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.Low,
                    Strings.Text(Strings.ID.SheetZone_DistributeOnWoodWallBreak_Title),
                    Strings.Text(Strings.ID.SheetZone_DistributeOnWoodWallBreak_Message),
                    MessageSettings.MessageButtons.OK,
                    Strings.ID.SheetZone_DistributeOnWoodWallBreak_Message.ToString());

            // user drawn - break it up!
            if (!this.SystemGenerated)
            {
                // The zone is split first so that the distributor then works on the reduced
                // polygon and places this entity in the right wall.
                this.BreakSheetZone(source, destination, breakData);

                WoodWall.WoodWallBreakDistributor.DistributeComponentOnBreak(this, source, destination, breakData);

            }
            else
            {
                // A system-generated zone is not split; both user-modified flags are cleared
                // instead.
                this.UserModified = this.ZonePolyUserModified = false;
            }

            return true;
        }
        /// <summary>
        /// Handles the breaking of the sheet zone.  Breaks happen when a wall is spliced in between an existing
        /// wall and is attached at the end.  Both walls thus inherit some quality of the existing wall, prior 
        /// to the splice.
        /// </summary>
        /// <param name="source">The source wall.</param>
        /// <param name="destination">The destination wall.</param>
        /// <param name="breakData">The break data describes how the wall was spliced together.</param>
        private void BreakSheetZone(IWoodWall source, IWoodWall destination, WallBreakData breakData)
        {
            // The plan start and end are projected onto the source wall's sheathing segment. A
            // split happens only when the start lands on that segment and the end does not,
            // meaning the zone runs past the segment's end.
            FPoint zoneStart = this.PlanLineSeg.StartPoint;
            FPoint zoneEnd = this.PlanLineSeg.EndPoint;
            LineSeg sheathing = ((IWall)source).SheathingSeg;
            zoneStart = sheathing.PerpPoint(zoneStart);
            zoneEnd = sheathing.PerpPoint(zoneEnd);
            if (sheathing.PointOn(zoneStart) && sheathing.PointOn(zoneEnd) == false)
            {
                PolygonN p = this.ZonePolygon;
                // The sheathing segment is brought back from plan coordinates into the zone's
                // coordinate frame, so the cut line perpendicular at its end point lines up with
                // ZonePolygon.
                sheathing = ((IElevationViewCommonWall)this.ParentWall).PlanViewTransformer.Reverse(sheathing);
                List<PolygonN> polys = p.BreakAlongLine(new LineEq(sheathing).Perpendicular(sheathing.EndPoint)).Cast<PolygonN>().ToList();
                int iCnt = 0;
                // After sorting, the piece at index 0 goes to the destination wall. Every later
                // piece is assigned to this zone in turn, so the last one assigned is kept.
                polys.Sort((PolygonN one, PolygonN two) => { return one.Left() > two.Left() ? 0 : 1; });
                foreach (PolygonN poly in polys)
                {
                    if (iCnt == 0)
                    {
                        float left = poly.Left();
                        // The destination piece is shifted so its left edge sits at x = 0; a piece
                        // with Left 120 is translated by -120.
                        PolygonN newPoly = poly.Translation(-left, 0);
                        SheetZone newSheetZone = this.CreateCopy() as SheetZone;
                        newSheetZone.ZonePolygon = newPoly;
                        destination.AddEntity(newSheetZone);
                    }
                    else
                        this.ZonePolygon = poly;
                    iCnt++;
                }
            }
        }

        #endregion

        #region IDistributableOnWoodWallMerge Implementation

        /// <summary>
        /// Used during wall merge to give this entity a chance to determime its proper orientation within the
        /// provided destination.  This is used for the sheathing type sheet zone.
        /// </summary>
        /// <param name="destination"></param>
        /// <param name="source"></param>
        /// <param name="reversed"></param>
        public override bool DistributeOnWoodWallMerge(IWoodWall destination,
                                                        IWoodWall source,
                                                        WallMergeData mergeData,
                                                        bool reversed)
        {
            // A user-drawn zone is first distributed into the destination and then combined with
            // compatible neighbours there. A system-generated zone only has its user-modified
            // flags cleared.
            if (!this.SystemGenerated)
            {
                CommonWall.CommonWallMergeDistributor.DistributeComponentOnMerge(this,
                         destination,
                         source,
                         mergeData,
                         reversed);
                this.CombineSheetZones(destination, mergeData);
            }
            else
            {
                this.UserModified = this.ZonePolyUserModified = false;
            }
            return true;
        }

        /// <summary>
        /// Takes the sheet zones on the destination and look for sheet zones on the source and any close to each other
        /// combine them
        /// </summary>
        /// <param name="destination"></param>
        /// <param name="mergeData"></param>
        private void CombineSheetZones(IWoodWall destination, WallMergeData mergeData)
        {
            // Each pair of destination zones is compared once, from the highest index down. A zone
            // removed after merging always has a higher index than any zone compared later, so it
            // is never visited again. The merged zone, sheetZone2, stays in the list and can
            // absorb further zones.
            List<SheetZone> sheetZones = destination.Entities.Filter<SheetZone>(false).ToList();
            for (int iCnt = sheetZones.Count - 1; iCnt > -1; iCnt--)
            {
                SheetZone sheetZone = sheetZones[iCnt];
                for (int iCnt2 = iCnt - 1; iCnt2 > -1; iCnt2--)
                {
                    SheetZone sheetZone2 = sheetZones[iCnt2];
                    // there must be no overlap for combining to be possible and the zone type(sheathing or shear brace) must be the same
                    if (!sheetZone.SystemGenerated && !sheetZone2.SystemGenerated
                        && sheetZone.Properties.SameContents(sheetZone2.Properties))
                    {
                        // check to see if the sheet zone polygons share a common edge at the match point (ignoring the deltaX) 
                        // we just need to know this and we can combine the zones, since distrubution handled the rest
                        bool combinable = false;
                        foreach (LineSeg line in sheetZone.ZonePolygon.Sides)
                        {
                            if (line.IsVertical(Units.ToleranceDistance))
                            {
                                // The negated comparison means the distance is within tolerance: a
                                // vertical side counts only if its start X matches either end X of
                                // the old reference segment.
                                if (!(Math.Abs(line.StartPoint.X - mergeData.oldRefSeg.StartPoint.X) > Units.ToleranceDistance)
                                    || !(Math.Abs(line.StartPoint.X - mergeData.oldRefSeg.EndPoint.X) > Units.ToleranceDistance))
                                {

                                    foreach (LineSeg line2 in sheetZone2.ZonePolygon.Sides)
                                    {
                                        if (line2.IsVertical(Units.ToleranceDistance))
                                        {
                                            if (!(Math.Abs(line2.StartPoint.X - mergeData.oldRefSeg.StartPoint.X) > Units.ToleranceDistance)
                                            || !(Math.Abs(line2.StartPoint.X - mergeData.oldRefSeg.EndPoint.X) > Units.ToleranceDistance))
                                            {
                                                if (line.EquivalentSegment(line2))
                                                {
                                                    combinable = true;
                                                    // This exits only the inner loop; the outer loop
                                                    // over the sides keeps running, but combinable stays
                                                    // true.
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (combinable)
                        {
                            // use Polygon ArrayList Union to make the union of the two polygons
                            ArrayList collectionPoly = sheetZone.ZonePolygon + sheetZone2.ZonePolygon;
                            // The pair is merged only when the union gives exactly one polygon; a
                            // union in several pieces leaves both zones unchanged.
                            if (collectionPoly.Count == 1)
                            {
                                PolygonN newPoly = collectionPoly[0] as PolygonN;
                                // The vertex nearest the union's top-left corner becomes index
                                // zero, so the merged polygon gets a predictable starting vertex.
                                FPoint compareStart = new FPoint(newPoly.Left(), newPoly.Top());
                                int closest = -1;
                                float closestDist = float.MaxValue;
                                for (int x = 0; x < newPoly.NumPoints; x++)
                                {
                                    float dist = newPoly.Points[x].DistanceSq(compareStart);
                                    if (dist < closestDist)
                                    {
                                        closestDist = dist;
                                        closest = x;
                                    }
                                }
                                newPoly.ShiftIndexToZero(closest);
                                sheetZone2.ZonePolygon = newPoly;
                                // The higher-index zone is removed and the lower-index one keeps
                                // the union; break stops comparing the removed zone.
                                destination.RemoveEntity(sheetZone);
                                break;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region ITranslatableIntoNewParent Implementation

        /// <summary>
        /// Typical shift up in the case of the moveFromWall functionality.  This also handles flipping the shape
        /// of the polygon to conform to directional changes.
        /// </summary>
        /// <param name="distance"></param>
        /// <param name="reversed"></param>
        public override void TranslatePositionIntoNewWall(float distance, bool reversed)
        {
            // When the wall is reversed each X is negated before the shift. For example, x = 10
            // with distance 100 becomes -10 and then 90; without reversal it becomes 110.
            if (reversed && this.ZonePolygon != null)
            {
                for (int iCnt = 0; iCnt < ZonePolygon.NumPoints; iCnt++)
                    ZonePolygon[iCnt] = new FPoint(-ZonePolygon[iCnt].X, ZonePolygon[iCnt].Y);
            }
            for (int iCnt = 0; iCnt < ZonePolygon.NumPoints; iCnt++)
                ZonePolygon[iCnt] = ZonePolygon[iCnt].Translation(distance, 0);

            base.TranslatePositionIntoNewWall(distance, reversed);
        }

        #endregion

        #region OffsetAllEntitiesOnSameParentAsThisEntity Implementation

        /// <summary>
        /// Entity has been asked to shift all of its pertinent information.  It is also given the chance to say no
        /// to any shiftage which can happen if the bounds of the entity pass the start or end points of the wall.
        /// </summary>
        public override bool Shift(float distance,
            float wallStart,
            float wallEnd)
        {
            // Zones not contained in the job refuse to shift. Otherwise the shift always happens
            // and returns true, though it may be clamped to fit the wall.
            if (!this.ContainedInJob)
                return false;

            float minDist, maxDist;
            this.Extents(out minDist, out maxDist);
            float newMinDist = minDist + distance;
            float newMaxDist = maxDist + distance;
            if (FloatingPointExtensions.IsLessThan(newMinDist, wallStart, Units.ToleranceDistance) ||
                FloatingPointExtensions.IsLessThan(newMaxDist, wallStart, Units.ToleranceDistance) ||
                FloatingPointExtensions.IsGreaterThan(newMinDist, wallEnd, Units.ToleranceDistance) ||
                FloatingPointExtensions.IsGreaterThan(newMaxDist, wallEnd, Units.ToleranceDistance))
            {
                // If the new minimum would fall below wallStart, the zone is moved so its minimum
                // sits exactly on wallStart; otherwise its maximum is placed on wallEnd. For
                // example, min 10, max 40, distance -20 and wallStart 0 clamp the distance to -10,
                // giving 0..30.
                distance = (newMinDist < wallStart) ?
                    wallStart - minDist :
                    wallEnd - maxDist;

                newMinDist = minDist + distance;
                newMaxDist = maxDist + distance;
            }

            this.Shift(distance);

            return true;
        }
        #endregion

        #region IWoodWallComponent Implementation
        public override bool ShiftEnabled(ViewType viewType)
        {
            return true;
        }
        #endregion

        #region IEntity Implementation
        public override bool CanBePartiallyMovedOutsideWall()
        {
            return false;
        }

        /// <summary>
        /// Informs that sheet zone does not need model validation
        /// </summary>
        public override bool NeedsValidation
        {
            get { return false; }
        }
       #endregion

        #region IContainsMultipleLabels Implementation

        /// <summary>
        /// Every label of the zone uses the same settings type, chosen by zone type.
        /// </summary>
        Type IContainsMultipleLabels.LabelSettingsTypeForLabel(ILabel label)
        {
            return LabelSettingsType;
        }

        /// <summary>
        /// Returns a list of the labels contained in the specified view
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        public IList<ILabel> GetLabelsForView(ViewType view)
        {
            bool initializeLabels = true; 
            return GetLabelsForView(view, initializeLabels);
        }

        /// <summary>
        /// With forceInitalization set, the properties run the lazy initialisers and may create or
        /// remove labels; otherwise only labels that already exist are returned. The order is plan,
        /// elevation, bottom plate.
        /// </summary>
        private IList<ILabel> GetLabelsForView(ViewType view, bool forceInitalization)
        {
            List<ILabel> labels = new List<ILabel>();
            if ((view & ViewType.Plan) == ViewType.Plan)
            {
                ILabel planViewLabel = forceInitalization ? this.Label : this.label;
                if (planViewLabel != null)
                {
                    labels.Add(planViewLabel);
                }
            }
            if ((view & ViewType.Elevation) == ViewType.Elevation)
            {
                ILabel elevationViewLabel = forceInitalization ? this.ElevationLabel : this.elevationLabel;
                ILabel bottomPlateViewLabel = forceInitalization ? this.BottomPlateViewLabel : this.bottomPlateViewLabel;
                if (elevationViewLabel != null)
                {
                    labels.Add(elevationViewLabel);
                }
                if (bottomPlateViewLabel != null)
                {
                    labels.Add(bottomPlateViewLabel);
                }
            }
            return labels;
        }

        /// <summary>
        /// Sheet zone does not support user edits to label text
        /// </summary>
        /// <param name="view"></param>
        /// <param name="labelTemplate"></param>
        /// <returns></returns>
        public string GetLabelTemplateForView(ViewType view, string labelTemplate)
        {
            return string.Empty;
        }

        /// <summary>
        /// Force all other labels to match the passed in one
        /// </summary>
        /// <param name="oldLabel"></param>
        /// <param name="newLabelProperties"></param>
        public void LabelPropertyChanged(ILabel oldLabel, ILabelProperties newLabelProperties)
        {
            bool initializeLabels = false;
            foreach (ILabel label in GetLabelsForView(ViewType.AllViews, initializeLabels))
            {
                if (!ReferenceEquals(oldLabel, label))
                {
                    // apply new text and flag only
                    if (label.Text != newLabelProperties.Text)
                    {
                        label.Text = newLabelProperties.Text;
                    }

                    if (label.LockedFlag != newLabelProperties.LockedFlag)
                    {
                        // user can lock existing label so they may disagree on the lock flag
                        // just sets the value in the label as its own IsLockFlag is false
                        // so it will neither pick this up nor run it through the if.
                        label.LockedFlag = newLabelProperties.LockedFlag;
                    }
                    // quick check to make sure user already pinned this label before allowing this to happen.
                    // otherwise wait until the user selects it then it will be pinned in OnLabelMove
                    if (label.EditedByUser != oldLabel.EditedByUser)
                    {
                        label.EditedByUser |= oldLabel.EditedByUser;
                    }
                    label.Parent.EntityChanged(label, EntityChangeType.UPDATE);
                }
            }
        }

        /// <summary>
        /// Move all dimensions clear of overlapping text
        /// </summary>
        /// <param name="view"></param>
        public void ResetLabelPositions(ViewType view)
        {
            bool initializeLabof = false;
            foreach (ILabel label in GetLabelsForView(view, initializeLabof))
            {
                if (!label.IsPinned)
                {
                    label.MoveLocation();
                    this.EntityChanged(label, EntityChangeType.UPDATE);
                }
            }
        }
        /// <summary>
        /// Applies only when the view includes the elevation bit. Both elevation labels are
        /// initialised, then passed to the parent wall; either field may be null, for example for
        /// sheathing zones, whose elevation labels are cleared.
        /// </summary>
        public void PrepareLabelsForView(ViewType view)
        {
            if ((view & ViewType.Elevation) == ViewType.Elevation)
            {
                InitElevationLabel();
                InitBottomPlateViewLabel();
                if (ParentWall != null)
                {
                    ParentWall.PrepareElevationLabels(this.elevationLabel);
                    ParentWall.PrepareElevationLabels(this.bottomPlateViewLabel);
                }
            }
        }

        /// <summary>
        /// Sheet zone does not support user edits to label text
        /// </summary>
        public bool LabelsTextCanDiffer
        {
            get { return false; }
        }

        /// <summary>
        /// This is not a dynamically labeled entity.
        /// </summary>
        /// <param name="labelSettingsType"></param>
        /// <returns></returns>
        public bool IsDynamicallyLabelled(Type labelSettingsType)
        {
            return false;
        }

        #endregion

        #region ILedgerLocationSupport implementation

        /// <summary>
        /// The height comes from the parent only when it implements both ledger interfaces;
        /// otherwise it is 0.
        /// </summary>
        public float ElevationReferenceHeight
        {
            get
            {
                ILedgerElevationReferenceObject elevationRefObj = this.Parent as ILedgerElevationReferenceObject;
                if (elevationRefObj is IAllowLedgerInput)
                    return elevationRefObj.ElevationReferenceHeight;
                return 0.0f;
            }
        }

        /// <summary>
        /// No islands are produced; an empty list is returned for any input.
        /// </summary>
        public List<IslandData> GetIslandsForSupportingLedgerLocations(Point3D[] polygon, float defaultSpacing, float supportWidth, float startOffset, float endOffset)
        {
            List<IslandData> islands = new List<IslandData>();
            return islands;
        }

        /// <summary>
        /// Combines all four sheet zone visibility masks with the outside and inside line masks, so
        /// every sheet zone line can be picked.
        /// </summary>
        public Mask GetSelectableLedgerLines()
        {
            return DrawingMaskCache.SheetZoneVisibility(true, true)
                | DrawingMaskCache.SheetZoneVisibility(true, false)
                | DrawingMaskCache.SheetZoneVisibility(false, true)
                | DrawingMaskCache.SheetZoneVisibility(false, false)
                | DrawingMaskCache.sheetZoneOutside
                | DrawingMaskCache.sheetZoneInside;
        }

        public bool SelectableElevationReferenceObject
        {
            get { return false; }
        }

        public PolygonN EntityPlanPolygon
        {
            get { return this.PlanPolygon; }
        }

        public IAllowLedgerInput LinkingParent
        {
            get 
            {
                if (this.Parent is IAllowLedgerInput)
                    return this.Parent as IAllowLedgerInput;
                return null;
            }
        }
        #endregion

        #region IAllowLedgerInput

        /// <summary>
        /// The detail is converted through its integer value into a SheathingLineID. Outside and
        /// inside swap, and any other value falls back to the outside line.
        /// </summary>
        public Enum GetOppositeDetail(Enum definingLineDetail)
        {
            switch ((SheathingLineID)Convert.ToInt32(definingLineDetail))
            {
                case SheathingLineID.SheetZoneOutside:
                    return SheathingLineID.SheetZoneInside;

                case SheathingLineID.SheetZoneInside:
                    return SheathingLineID.SheetZoneOutside;

                default:
                    return SheathingLineID.SheetZoneOutside;
            }
        }
        #endregion
    }
}
