/*
 * Models one strip of sheathing at a butting wall corner: it is drawn at an end of its parent
 * wall, but its depth, material and heights come from a second, butting-corner wall. All geometry
 * starts in CalculatePlanStartPoints, which intersects the butting wall's primary line with two
 * lines of the parent wall. PlanPolygon, PrimaryPlanPolygon and SecondaryPlanPolygon project those
 * points onto offset lines to build four-corner plan outlines. TopHeight and BottomHeight clip the
 * vertical extent against both walls and any beam pockets. The drawing code turns these outlines
 * into plan polylines, elevation rectangles, bottom-plate-view polylines or 3D solids, and the
 * cut-list entry and label reuse the same end choice and heights. Many members cast the parent
 * directly to CommonWall, WoodWall, IWoodWall and IElevationViewCommonWall, so the parent must
 * support all of them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using LormeNix.Settings;
using Daldaren.Drawing;
using Daldaren.Fabrication;
using Daldaren.FabricationInterfaces;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Wall;
using Daldaren.Woodwall.Utilities;
using Daldaren.Woodwall.WoodPlugin.Localizable.Strings;
using Daldaren.Entity;
using IEntity = Daldaren.ServiceInterfaces.IEntity;
using Strings = Daldaren.LocalizedStrings.Strings;
using Stacking = Daldaren.ServiceInterfaces.Stacking;

namespace Daldaren.Entity
{
    /// <summary>
    /// Edge sheathing was created due to secondary sheets mating up with each other on a
    /// butting corner.  This entity will become the edge sheathing when secondary sheets are present.
    /// Need to have getter setter for entity label since the ILabel 
    /// interface requires serialized labels to implement ISerializable with a constructor with arguments
    /// </summary>
    [Serializable]
    partial class EdgeSheathing :
        EntityBase, IEdgeSheathing, IDisplayInWallCutList, IBelongInWall, IStructural, IDraw, IEntityLabel
    {
        #region Data Members
        /// <summary>
        /// The butting-corner wall whose sheathing properties, lines and heights size and colour
        /// this piece. The public and copy constructors set it, the protected parameterless one
        /// leaves it null, and nearly every geometry, drawing and cut-list member dereferences it.
        /// </summary>
        private IWoodWall buttingCornerWall = null;

        // Entity fields, which are necessary for serialization.
        private ILabel label = null;

        #endregion

        /////////////////////////////////////////////////////////////////////
        // Constructors, Cloners, Init methods.
        /////////////////////////////////////////////////////////////////////

        protected EdgeSheathing()
            : base()
        {
        }

        /// <summary>
        /// Stores only the butting wall. ParentWall reads the inherited Parent, which this
        /// constructor does not set, so geometry and drawing members need a parent assigned before
        /// they can work.
        /// </summary>
        public EdgeSheathing(IWoodWall wall)
            : this()
        {
            buttingCornerWall = wall;
        }

        /// <summary>
        /// Both fields are copied as references, so the copy and the source share the same butting
        /// wall object and the same label object.
        /// </summary>
        protected EdgeSheathing(EdgeSheathing source)
            : base(source)
        {
            this.buttingCornerWall = source.buttingCornerWall;
            this.label = source.label;
        }

        /// <summary>
        ///  Gets the properties type of the EdgeSheathingLableSettings
        /// </summary>
        public override Type LabelSettingsType
        {
            get
            {
                return typeof(DisplayEdgeSheathingLabelSettings);
            }
        }

        #region IEntityLabel implmentation

        public ILabel Label
        {
            get
            {
                return this.label;
            }

            set
            {
                this.label = value;
            }
        }

        /// <summary>
        /// Returns null for every label and view type, so no segment is supplied to constrain where
        /// the label may sit.
        /// </summary>
        public Daldaren.Geometry.LineSeg GetLabelPositionConstraintSegment(ILabel label, ViewType vt)
        {
            return null;
        }

        /// <summary>
        /// Both operands are interface-typed, so == compares references: it is true only for the
        /// very label object held here, and it is also true when both the argument and the stored
        /// label are null.
        /// </summary>
        public bool IsMyLabel(ILabel labelArg)
        {
            return labelArg == this.Label;
        }

        /// <summary>
        /// The default location is the label's own location.
        /// </summary>
        /// <returns></returns>
        public LocationLabel GetDefaultLabelLocation(ILabel labelArg)
        {
            // Wraps the label's current Location unchanged, so the default position is wherever
            // the label already is; a null argument throws when Location is read.
            return new LocationLabel(labelArg.Location);
        }

        /// <summary>
        /// Returns whether you are the host to this type of label
        /// </summary>
        public EntityLabelAppCat LabelApplicationCategory
        {
            get { return EntityLabelAppCat.EdgeSheathing; }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Gives the leader's start point in elevation coordinates. y is the midpoint of the parent
        /// wall's sheathing bottom and top heights at the end where this piece sits; for example, a
        /// bottom of 0 and a top of 96 give y = 48.
        /// </summary>
        private PointF GetLabelOrigin()
        {
            PolygonN wallPoly = ((CommonWall)this.ParentWall).GetWallElevPolygon(0.0f);
            WallInputEnd wallEnd = GetWallEnd((IWoodWall)this.ParentWall);

            float y = ((((WoodWall)ParentWall).GetSheathingBottomHeight(wallEnd) + 
                ((IWoodWall)this.ParentWall).GetSheathingTopHeight(wallEnd)) / 2.0f);
            
            // The leader starts on the wall edge where the piece lies: the left edge when the
            // piece is at the START of an unmirrored elevation or the END of a mirrored one;
            // otherwise the right edge.
            return new PointF(
                (((IElevationViewCommonWall)ParentWall).StartsAtRightEnd == (wallEnd == WallInputEnd.END)) ?
                    wallPoly.Left() : wallPoly.Right(), y);
        }

        /// <summary>
        /// Uses the same y and the same left/right test as GetLabelOrigin, but pushes x outward by
        /// the label's font size so the text sits beyond the wall edge. Example: right edge at 120
        /// with font size 8 gives x = 128; left edge at 0 gives x = -8. It reads this.Label, so the
        /// label must already be assigned.
        /// </summary>
        private PointF GetLabelLocation()
        {
            PolygonN wallPoly = ((CommonWall)this.ParentWall).GetWallElevPolygon(0.0f);
            WallInputEnd wallEnd = GetWallEnd((IWoodWall)this.ParentWall);

            float y = ((((WoodWall)ParentWall).GetSheathingBottomHeight(wallEnd) + 
                ((IWoodWall)this.ParentWall).GetSheathingTopHeight(wallEnd)) / 2.0f);

            return new PointF( 
                (((IElevationViewCommonWall)ParentWall).StartsAtRightEnd == (wallEnd == WallInputEnd.END)) ? 
                    wallPoly.Left() - this.Label.Font.Size : wallPoly.Right() + this.Label.Font.Size, y );
        }

        /// <summary>
        /// Decides which end of the given wall this piece touches by comparing squared distances
        /// from plan corner 3 to the two endpoints of the wall's SecondaryLineSegment. END is
        /// returned only when corner 3 is strictly closer to endpoint 1; for example, squared
        /// distances 25 and 4 give END, while a tie gives START. It is called with both the parent
        /// wall and the butting wall, and each call rebuilds PlanPolygon.
        /// </summary>
        private WallInputEnd GetWallEnd(IWoodWall wall)
        {
            WallInputEnd wallEnd = WallInputEnd.START;
            PolygonN planPolygon = PlanPolygon;
            if (planPolygon[3].DistanceSq(wall.SecondaryLineSegment[0]) > planPolygon[3].DistanceSq(wall.SecondaryLineSegment[1]))
            {
                wallEnd = WallInputEnd.END;
            }
            return wallEnd;
        }
        #endregion

        /// <summary>
        /// Agreed on visibility along with Primary Sheet zone
        /// </summary>
        private Mask EdgeSheathingVisibilityMask
        {
            get
            {
                // In panel stacking mode, visibility follows the parent's stacked state, and the
                // cast requires the parent to implement IStackable. Otherwise the sheet-zone mask
                // is chosen from the parent's load-bearing and field-framed flags.
                if (ApplicationModeSettings.IsInputModeValid(StructureInputMode.Panel_Stacking))
                {
                    return ((Stacking.IStackable)ParentWall).IsStacked ? DrawingMaskCache.StackedSheetZone :
                        DrawingMaskCache.UnStackedSheetZone;
                }
                return DrawingMaskCache.SheetZoneVisibility(ParentWall.IsLoadBearing,
                                                              ((IWoodWall)ParentWall).IsFieldFramed);

            }
        }

        /// <summary>
        /// A locked parent wall overrides the colour with the locked-member mask in plan,
        /// projection and elevation views. Unlocked, plan and elevation use the sheet-zone plan
        /// colour for the given attachment, while projection uses the 3D sheathing colour. Any
        /// other view type gets the plan colour whatever the lock state; the bottom-plate buffer
        /// avoids that branch by passing Elevation.
        /// </summary>
        public Mask GetColorMask(ViewType viewType, Attachment attachment)
        {
            Mask retMask;
            if (viewType == ViewType.Plan)
            {
                if (ParentWall.IsLocked)
                {
                    retMask = DrawingMaskCache.WoodWallMemberLocked;
                }
                else
                {
                    retMask = DrawingMaskCache.SheetZonePlanColor(attachment);
                }
            }
            else if (viewType == ViewType.ProjectionView)
            {
                if (ParentWall.IsLocked)
                {
                    retMask = DrawingMaskCache.WoodWallMemberLocked;
                }
                else
                {
                    retMask = DrawingMaskCache.Sheathing3DColor(attachment);
                }
            }
            else if (viewType == ViewType.Elevation)                      // sheathing uses cutlist color in elevation
            {
                if (ParentWall.IsLocked)
                {
                    retMask = DrawingMaskCache.WoodWallMemberLocked;
                }
                else
                {
                    retMask = DrawingMaskCache.SheetZonePlanColor(attachment);
                }
            }
            else
                retMask = DrawingMaskCache.SheetZonePlanColor(attachment);
            return retMask;
        }

        #region IDisplayInWallCutList

        MaterialListItem IDisplayInWallCutList.MaterialListEntry
        {
            get
            {
                // Builds the cut-list area item from the piece's geometry and the butting wall's
                // secondary sheathing settings.
                MaterialListAreaItem item = new MaterialListAreaItem(ID);
                if (item != null)
                {
                    item.orientation = MemberOrientation.Vertical;
                    item.type = MemberType.SHEATHING;
                    item.reductions = MemberReduction.NORMAL_L;

                    PolygonN planPolygon = PlanPolygon;
                    // In PlanPolygon, corners 1 and 2 run from the butting wall's primary line to
                    // its sheathing line, which gives the full sheathing depth. Corners 0 and 1
                    // both lie on the butting primary line between the parent wall's two lines,
                    // which gives the piece's width.
                    item.depth = planPolygon[1].Distance(planPolygon[2]);
                    // TopHeight and BottomHeight both include the level height, so their
                    // difference is the clipped vertical extent; for example, 216 - 120 gives a
                    // length of 96.
                    item.length = this.TopHeight - this.BottomHeight;
                    item.width = planPolygon[1].Distance(planPolygon[0]);
                    // The material name comes from the butting wall's secondary picker and is
                    // trimmed of surrounding whitespace.
                    item.material = this.buttingCornerWall.Properties.SheathingProps.SheetZoneProps.SecondaryMaterialPicker.SelectedMaterialName.Trim();

                    // Empty bevels.  No hardware associated with sheathing.
                    item.startBevelCuts = string.Empty;
                    item.endBevelCuts = string.Empty;
                    item.startAngleCuts = string.Empty;
                    item.endAngleCuts = string.Empty;

                    // Always draw a partial sheathing, current explosion not valid for secondary sheathing.
                    item.fullSheet = false;
                    // Only Loose maps to Loose; every other secondary attachment value is listed
                    // as Attached.
                    if (this.buttingCornerWall.Properties.SheathingProps.SheetZoneProps.AttachmentSecondary == Attachment.Loose)
                    {
                        item.attachment = Daldaren.Shared.DisplayProperties.Attachment.Loose;
                    }
                    else
                    {
                        item.attachment = Daldaren.Shared.DisplayProperties.Attachment.Attached;
                    }

                    // Draw the label on the cutlist.
                    WallInputEnd end = this.GetWallEnd((IWoodWall)this.ParentWall);
                    PolygonN wallPoly = ((CommonWall)this.ParentWall).GetWallElevPolygon(0.0f);
                    float left = wallPoly.Left();
                    float right = wallPoly.Right();
                    float thickness = planPolygon[1].Distance(planPolygon[2]);
                    FPoint point = end == WallInputEnd.START ?
                        new FPoint(left - thickness / 2.0f, (this.TopHeight + this.BottomHeight) / 2.0f) :
                        new FPoint(right + thickness / 2.0f, (TopHeight + BottomHeight) / 2.0f);


                    // The segment is centred on the anchor and spans the item width; with the
                    // anchor at x = -0.25 and a width of 4 it runs from -2.25 to 1.75.
                    item.labelLineSegment = new LineSeg(new FPoint(point.X - item.width * 0.5f, point.Y),
                        new FPoint(point.X + item.width * 0.5f, point.Y));

                    // When the elevation starts at the right end, both endpoints are mirrored so
                    // the label segment matches the side on which the elevation draws the piece.
                    if (((IElevationViewCommonWall)ParentWall).StartsAtRightEnd)
                    {
                        item.labelLineSegment[0] = ((IElevationViewCommonWall)ParentWall).MirrorElevation(item.labelLineSegment[0]);
                        item.labelLineSegment[1] = ((IElevationViewCommonWall)ParentWall).MirrorElevation(item.labelLineSegment[1]);
                    }

                }

                return item;
            }
        }
        #endregion

        // When you create a new label for this entity, you will need to cause it
        // to be added the the containined jobs collection of entities.
        public void CreateLabel()
        {
            // The factory result may be null, in which case nothing further happens and the label
            // field stays null. The field is assigned first because GetLabelLocation reads
            // this.Label.Font. The text is fixed (not editable), rotated a quarter turn, and made
            // of the butting wall's primary material name and the localized edge-sheathing suffix.
            label = LabelFactory.NewInstance_Label(this, this.ContainingJob);
            if (label != null)
            {
                label.TextEditable = false;
                label.ViewTypeCreatedIn = ViewType.Elevation;
                label.TextAngle = (float)(Math.PI / 2);
                label.Text = this.buttingCornerWall.Properties.SheathingProps.SheetZoneProps.PrimaryMaterialPicker.MaterialSelectionName +
                    " " + Daldaren.LocalizedStrings.Strings.Text(Strings.ID.WDPLUGIN_EDGE_SHEATHING_LABEL);
                // BottomHeight includes the level height, so a piece on an upper level gets the
                // height suffix even when its local bottom is zero. For example, a level height of
                // 120 with a local bottom of 0 gives 120, which exceeds the tolerance.
                if (this.BottomHeight > Units.ToleranceDistance)
                {
                    label.Text += " @" + UnitsFactory.DefaultInstance.InternalToDisplayString(this.BottomHeight, Units.Type.Distance, true);
                }
                label.Parent = this;
                label.ColorMask = label.Mask = DrawingMaskCache.WoodWallMaterialListSheathingLabel;
                // The location must be set after the label is stored in the field, since the
                // offset uses the label's font size; the leader then starts on the wall edge
                // computed by GetLabelOrigin.
                label.SetLocation(GetLabelLocation());
                label.LeaderStartPt = (FPoint)GetLabelOrigin();
                label.VJust = LabelProperties.VJustification.Bottom;
                label.HJust = LabelProperties.HJustification.Right;
                EntityAdded(label);
            }
        }

        #region ISerializable Members

        /// <summary>
        /// Called by the serializer to deserialize this object's fields and create an instance
        /// with the data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private EdgeSheathing(SerializationInfo info, StreamingContext context)
        {
            // Restores fields through SerializeHelper instead of the wall or copy constructors, so
            // the butting wall and label come back only through what the helper reads.
            SerializeHelper.DataIn(this, info, context);
        }

        #endregion

        /// <summary>
        /// Returns null for every call, so no copy is produced through this method; the protected
        /// copy constructor is the only copying path shown here.
        /// </summary>
        public IEntity CreateCopy()
        {
            return null;
        }

        /// <summary>
        /// Returns null when Parent is not an IWall; members here cast the result directly to
        /// concrete wall types.
        /// </summary>
        public IWall ParentWall
        {
            get
            {
                return Parent as IWall;
            }
        }

        #region IEntity Members

        /// <summary>
        /// The instance name is the same localized type name for every edge sheathing piece.
        /// </summary>
        public override string EntityName
        {
            get
            {
                return this.EntityTypeName;
            }
        }

        public override string EntityTypeName
        {
            get
            {
                return Daldaren.LocalizedStrings.Strings.Text(Strings.ID.WDPLUGIN_EDGE_SHEATHING_ENTITY_NAME);
            }
        }

        public override bool RegisterLocalMaskEnums()
        {
            // This entity should use the common wall's flags, so there is no need
            // to register an enumeration of masks here.
            return false;
        }

        /// <summary>
        /// The listed view flags are combined with bitwise OR into one value that marks every view
        /// in which this entity is not drawn.
        /// </summary>
        public override ViewType ViewsNotValidForDrawing
        {
            get
            {
                return ViewType.SNAP_ONLY | ViewType.TUTORIAL_SNAP
                    | ViewType.MATERIALLIST | ViewType.INTERIORELEV | ViewType.USERDEFINED
                    | ViewType.CONTOURS_CORNERS | ViewType.FRAMING_SHAPED_BY_BOTTOM;
            }
        }

        /// <summary>
        /// Called to draw this object in a particular drawing context.
        /// Assigned color and visibilty masks have been compared to the current viewing masks, but
        /// it is still in the buffer.
        /// </summary>
        /// <param name="viewType"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
        {
            // Snap-only requests get the shared read-only buffer, so nothing is allocated for
            // them.
            if (viewType == ViewType.SNAP_ONLY)
            {
                return DrawingBuffer.ReadonlySingleton;
            }
            // One group primitive keyed by this entity's ID collects everything. Plan, elevation
            // (with the label, when one exists), projection and tutorial snap views add geometry.
            // Bottom plate and any other view leave the group empty; bottom-plate geometry is
            // built separately by GetBottomPlateViewDrawingBuffer.
            DrawingBuffer buffer = new DrawingBuffer();
            GroupPrimitive gp = new GroupPrimitive(this.ID, Primitive.VisibilityCheckType.DoNotCheckVisibility);
            switch (viewType)
            {
                case ViewType.Plan:
                    // Regular sheet zone
                    this.AddPlanPrimitives(gp);
                    break;

                case ViewType.Elevation:
                    // Regular sheet zone
                    this.AddElevationPrimitives(gp);
                    if (this != null && this.Label != null)
                    {
                        EntityLabelExtensions.AddLabelPrimitives(this as IEntityLabel, 
                            gp, viewType, args);
                    }
                    break;

                case ViewType.ProjectionView:
                case ViewType.TUTORIAL_SNAP:
                    this.AddProjectionPrimitives(gp);
                    break;

                case ViewType.BOTTOM_PLATE_PLAN:
                    // Bottom Plate View doesn't need edge sheathing.
                    break;

                default:
                    break;
            }
            // The group's mask is derived from whatever primitives were added, and the group is
            // added to the buffer even when it is empty.
            gp.SetMaskFromPrimitives();
            buffer.Add(gp);
            return buffer;
        }

        /// <summary>
        /// Turns one plan layer into an elevation rectangle beside the wall's elevation outline.
        /// Width is the layer's depth from corner 1 to corner 2. Thickness is the distance from the
        /// butting primary line to corner 1: zero for the primary layer and the primary sheet
        /// thickness for the secondary layer, which pushes the secondary rectangle further out.
        /// Example with START, left edge 0, both layers 0.5 deep: primary spans -0.5 to 0 and
        /// secondary spans -1.0 to -0.5.
        /// </summary>
        private void AddElevPrimitivePoly(GroupPrimitive gp, PolygonN planPolygon, Mask colorMask)
        {
            float width = planPolygon[2].Distance(planPolygon[1]);
            float thickness = buttingCornerWall.PrimaryLine.Distance(planPolygon[1]);

            PolygonN wallPoly = ((CommonWall)this.ParentWall).GetWallElevPolygon(0.0f);
            var lft = wallPoly.Left() - thickness;
            var rt = wallPoly.Right() + thickness;

            WallInputEnd end = this.GetWallEnd((IWoodWall)this.ParentWall);

            // Heights subtract the parent's level height, converting the absolute TopHeight and
            // BottomHeight back into the elevation's local coordinates.
            PolygonN elevPoly = new PolygonN();
            if (end == WallInputEnd.START)
            {
                elevPoly.AddPoint(new FPoint(lft - width, this.BottomHeight -
                    ((CommonWall)this.ParentWall).LevelHeight));
                elevPoly.AddPoint(new FPoint(lft - width, this.TopHeight -
                    ((CommonWall)this.ParentWall).LevelHeight));
                elevPoly.AddPoint(new FPoint(lft, this.TopHeight -
                    ((CommonWall)this.ParentWall).LevelHeight));
                elevPoly.AddPoint(new FPoint(lft, this.BottomHeight -
                    ((CommonWall)this.ParentWall).LevelHeight));
            }
            else
            {
                elevPoly.AddPoint(new FPoint(rt, this.BottomHeight -
                    ((CommonWall)this.ParentWall).LevelHeight));
                elevPoly.AddPoint(new FPoint(rt, this.TopHeight -
                    ((CommonWall)this.ParentWall).LevelHeight));
                elevPoly.AddPoint(new FPoint(rt + width, this.TopHeight -
                    ((CommonWall)this.ParentWall).LevelHeight));
                elevPoly.AddPoint(new FPoint(rt + width, this.BottomHeight -
                    ((CommonWall)this.ParentWall).LevelHeight));
            }
            // Mirroring is applied after the rectangle is built on the unmirrored side, so START
            // and END placement stays consistent when the elevation runs from the right.
            if (((IElevationViewCommonWall)ParentWall).StartsAtRightEnd)
            {
                elevPoly = ((IElevationViewCommonWall)ParentWall).MirrorElevation(elevPoly);
            }

            // Fill and outline share the attachment-based colour, and snapping is turned off so
            // the elevation rectangle gives no snap points.
            PolyLine line = new PolyLine(this.EdgeSheathingVisibilityMask, elevPoly);
            line.FillMask = line.ColorMask = colorMask;

            line.DrawOrderHint = Primitive.DrawingOrderHint.SHEATHING;
            line.SnapTypes = Primitive.SnapType.None;
            gp.Primitives.Add(line);
        }

        /// <summary>
        /// The primary layer is drawn before the secondary, and each is skipped when its material
        /// is None. If the properties are missing, neither layer is drawn, but the group still
        /// receives the sheathing draw-order hint.
        /// </summary>
        private void AddElevationPrimitives(GroupPrimitive gp)
        {
            // Check for null sheathing properties, material picker, etc.
            AutoSheetZoneProperties props = this.buttingCornerWall.Properties.SheathingProps;
            if ((props != null) && (props.SheetZoneProps != null))
            {
                if (!props.SheetZoneProps.SelectedPrimaryMaterialIsNone)
                {
                    this.AddElevPrimitivePoly(gp, this.PrimaryPlanPolygon(), GetColorMask(ViewType.Elevation,
                        props.SheetZoneProps.AttachmentPrimary));
                }
                if (!props.SheetZoneProps.SelectedSecondaryMaterialIsNone)
                {
                    this.AddElevPrimitivePoly(gp, this.SecondaryPlanPolygon(),
                        GetColorMask(ViewType.Elevation, props.SheetZoneProps.AttachmentSecondary));
                }
            }
            gp.DrawOrderHint = Primitive.DrawingOrderHint.SHEATHING;
        }

        /// <summary>
        /// Plan polygons are drawn in plan coordinates as they are, with no mirroring, and both the
        /// polyline and the group get the sheet-zone draw order.
        /// </summary>
        private void AddPlanPrimitivePoly(GroupPrimitive gp, PolygonN planPolygon, Mask colorMask)
        {
            PolyLine polyLine = new PolyLine(this.EdgeSheathingVisibilityMask, planPolygon);
            polyLine.FillMask = polyLine.ColorMask = colorMask;

            polyLine.DrawOrderHint = Primitive.DrawingOrderHint.WOOD_WALL_SHEET_ZONE;
            gp.Primitives.Add(polyLine);
            gp.DrawOrderHint = Primitive.DrawingOrderHint.WOOD_WALL_SHEET_ZONE;
        }

        /// <summary>
        /// Same layer selection as in elevation: primary and secondary plan outlines, each skipped
        /// when its material is None or when the properties are missing.
        /// </summary>
        private void AddPlanPrimitives(GroupPrimitive gp)
        {
            // Check for null sheathing properties, material picker, etc.
            AutoSheetZoneProperties props = this.buttingCornerWall.Properties.SheathingProps;
            if ((props != null) && (props.SheetZoneProps != null))
            {
                if (!props.SheetZoneProps.SelectedPrimaryMaterialIsNone)
                {
                    this.AddPlanPrimitivePoly(gp, this.PrimaryPlanPolygon(), GetColorMask(ViewType.Plan,
                        props.SheetZoneProps.AttachmentPrimary));
                }
                if (!props.SheetZoneProps.SelectedSecondaryMaterialIsNone)
                {
                    this.AddPlanPrimitivePoly(gp, this.SecondaryPlanPolygon(),
                        GetColorMask(ViewType.Plan, props.SheetZoneProps.AttachmentSecondary));
                }
            }
        }

        /// <summary>
        /// Unlike plan drawing, bottom-plate-view outlines are mirrored through the elevation
        /// mirror when the elevation starts at the right end. No draw order is set on the polyline,
        /// so ordering comes from the group.
        /// </summary>
        private void AddBottomPlateViewPrimitivePoly(GroupPrimitive gp, PolygonN planPolygon, Mask colorMask)
        {
            if (((IElevationViewCommonWall)ParentWall).StartsAtRightEnd)
            {
                planPolygon = ((IElevationViewCommonWall)ParentWall).MirrorElevation(planPolygon);
            }

            PolyLine polyLine = new PolyLine(this.EdgeSheathingVisibilityMask, planPolygon);
            polyLine.FillMask = polyLine.ColorMask = colorMask;

            gp.Primitives.Add(polyLine);
        }

        /// <summary>
        /// Called to draw this object in a particular drawing context.
        /// Assigned color and visibilty masks have been compared to the current viewing masks, but
        /// it is still in the buffer.
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public DrawingBuffer GetBottomPlateViewDrawingBuffer(DrawingBufferArgs args)
        {
            // Draws the layers in the bottom plate view's frame by temporarily rewriting the
            // butting wall's geometry. It saves the reference, right and left segments, alters
            // them with the view transform, builds both layer polygons (which read the altered
            // lines), then restores the saved segments and resets the transformer. Reordering
            // these steps would draw in plan coordinates or leave the butting wall altered. If the
            // properties are missing, the parent is not a WoodWall, or no transform is available,
            // an empty group is returned.
            DrawingBuffer buffer = new DrawingBuffer();
            GroupPrimitive gp = new GroupPrimitive(this.ID, Primitive.VisibilityCheckType.DoNotCheckVisibility);
            gp.DrawOrderHint = Primitive.DrawingOrderHint.SHEATHING;

            AutoSheetZoneProperties props = buttingCornerWall.Properties.SheathingProps;
            WoodWall wall = this.ParentWall as WoodWall;
            PlanViewTransformer viewTransform;
            float viewRotation;
            if ((props != null) && (props.SheetZoneProps != null) && wall != null &&
                wall.GetBottomPlateViewTransform(out viewTransform, out viewRotation))
            {
                LineSeg refSegment = buttingCornerWall.RefSegment;
                LineSeg rightSegment = buttingCornerWall.RightSegment;
                LineSeg leftSegment = buttingCornerWall.LeftSegment;
                // Resetting the transformer right after altering the segments makes the polygon
                // calculations below see the transformed lines.
                buttingCornerWall.AlterWallSegmentsForBottomPlateView(viewTransform, viewRotation);
                buttingCornerWall.ResetPlanViewTransformer();

                if (!props.SheetZoneProps.SelectedPrimaryMaterialIsNone)
                {
                    AddBottomPlateViewPrimitivePoly(gp, PrimaryPlanPolygon(), GetColorMask(ViewType.Elevation,
                        props.SheetZoneProps.AttachmentPrimary));
                }
                if (!props.SheetZoneProps.SelectedSecondaryMaterialIsNone)
                {
                    AddBottomPlateViewPrimitivePoly(gp, SecondaryPlanPolygon(),
                        GetColorMask(ViewType.Elevation, props.SheetZoneProps.AttachmentSecondary));
                }

                // Restoring the saved segments and resetting again puts the butting wall back in
                // plan coordinates for every later caller.
                buttingCornerWall.RefSegment = refSegment;
                buttingCornerWall.RightSegment = rightSegment;
                buttingCornerWall.LeftSegment = leftSegment;
                buttingCornerWall.ResetPlanViewTransformer();
            }

            gp.SetMaskFromPrimitives();
            buffer.Add(gp);
            return buffer;
        }

        #endregion

        #region IHardware Members

        /// <summary>
        /// Returns null for every call, so this entity supplies no material object through this
        /// method.
        /// </summary>
        public Daldaren.Materials.IMaterial GetMaterial()
        {
            return null;
        }

        #endregion

        #region Projection view drawing

        /// <summary>
        /// Each contact surface becomes one face of a single Solid3D, and its vertices are copied
        /// point by point. A null collection adds nothing, and an empty one adds a solid with no
        /// faces.
        /// </summary>
        private void AddProjectionPrimitiveSurfaces(GroupPrimitive gp, ContactSurfaceCollection contactCollection, Mask colorMask)
        {
            Mask viewableMask = this.EdgeSheathingVisibilityMask;
            if (contactCollection != null)
            {
                Solid3D solid = new Solid3D(viewableMask, colorMask);
                foreach (ContactSurface surface in contactCollection)
                {
                    List<Point3D> facePoints = new List<Point3D>();
                    for (int i = 0; i < surface.Length; i++)
                    {
                        facePoints.Add(new Point3D(surface[i].X, surface[i].Y, surface[i].Z));
                    }
                    solid.AddFace(facePoints);
                }
                gp.Primitives.Add(solid);
            }

        }


        /// <summary>
        /// Projection solids are built per layer from the primary and secondary polygons, not from
        /// the full PlanPolygon, so each layer can carry its own attachment colour.
        /// </summary>
        private void AddProjectionPrimitives(GroupPrimitive gp)
        {
            // Check for null sheathing properties, material picker, etc.
            AutoSheetZoneProperties props = this.buttingCornerWall.Properties.SheathingProps;
            if ((props != null) && (props.SheetZoneProps != null))
            {
                if (!props.SheetZoneProps.SelectedPrimaryMaterialIsNone)
                {
                    this.AddProjectionPrimitiveSurfaces(gp,
                        CalcContactSurfaces(this.PrimaryPlanPolygon()),
                        GetColorMask(ViewType.ProjectionView, props.SheetZoneProps.AttachmentPrimary));
                }
                if (!props.SheetZoneProps.SelectedSecondaryMaterialIsNone)
                {
                    this.AddProjectionPrimitiveSurfaces(gp,
                        CalcContactSurfaces(this.SecondaryPlanPolygon()),
                        GetColorMask(ViewType.ProjectionView, props.SheetZoneProps.AttachmentSecondary));
                }
            }
        }
        #endregion

        #region IStructural Members

        /// <summary>
        /// Always false: this piece never offers external ceiling support.
        /// </summary>
        bool IStructural.CanProvideExternalCeilingSupport
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the label's text directly, so CreateLabel must have produced a label first.
        /// </summary>
        public string GetLabel()
        {
            return this.Label.Text;
        }

        public IAllowTrussInput AutoEndTrussInputEntity
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Calculate the start points of the polygon.  These points are needed to calculate the
        /// 3D structural contact surfaces, drawing primitives, and material list input lengths.
        /// </summary>
        /// <param name="point1">First start point.</param>
        /// <param name="point2">Second start point.</param>
        private void CalculatePlanStartPoints(out FPoint point1, out FPoint point2)
        {
            // Finds the two plan points where this piece meets the parent wall along the butting
            // wall's primary line. When the walls' primary lines are perpendicular, the parent's
            // sheathing lines are chosen so the piece reaches the face of the parent's sheathing;
            // otherwise its primary and secondary framing lines are used. point1 comes from the
            // parent's primary side and point2 from its secondary side.
            IWoodWall otherWall = (IWoodWall)this.ParentWall;

            LineEq otherWallLine = (otherWall.SheathingLine != null) && ((ISimpleWall)otherWall).PrimaryLine.IsPerpendicular(((ISimpleWall)this.buttingCornerWall).PrimaryLine) ? otherWall.SheathingLine : ((ISimpleWall)otherWall).PrimaryLine;
            LineEq otherWallLine2 = ((ISimpleWall)otherWall).SecondaryLine != null && ((ISimpleWall)otherWall).PrimaryLine.IsPerpendicular(((ISimpleWall)this.buttingCornerWall).PrimaryLine) ? otherWall.SecondarySheathingLine : ((ISimpleWall)otherWall).SecondaryLine;
            point1 = ((ISimpleWall)this.buttingCornerWall).PrimaryLine.Intersect(otherWallLine);
            point2 = ((ISimpleWall)this.buttingCornerWall).PrimaryLine.Intersect(otherWallLine2);
        }

        /// <summary>
        /// Returns the plan polygon.
        /// </summary>
        /// <returns></returns>
        public PolygonN PlanPolygon
        {
            // Corners are ordered point1, point2, then the projections of point2 and point1 onto
            // the butting wall's sheathing line, giving a quad that runs along the primary line
            // and back along the sheathing line. Corners 0 and 3 are on the point1 side and
            // corners 1 and 2 are on the point2 side. GetWallEnd, the cut-list entry and the
            // contact surfaces rely on this order.
            get
            {
                FPoint point1, point2;
                this.CalculatePlanStartPoints(out point1, out point2);

                FPoint otherPoint = buttingCornerWall.SheathingLine.Project(point2);
                FPoint otherPoint2 = buttingCornerWall.SheathingLine.Project(point1);
                PolygonN ret = new PolygonN();
                ret.AddPoint(point1);
                ret.AddPoint(point2);
                ret.AddPoint(otherPoint);
                ret.AddPoint(otherPoint2);
                return ret;
            }
        }

        /// <summary>
        /// Offsets the butting wall's primary line by the primary sheet thickness toward the side
        /// where its sheathing segment starts. Example: a thickness of 0.5 with the sheathing on
        /// the negative side gives ParallelDis(-0.5). Missing properties give a thickness of 0, so
        /// the line coincides with the primary line and the primary polygon has zero depth.
        /// </summary>
        private LineEq SheathingLinePrimary()
        {
            float sign = ((ISimpleWall)buttingCornerWall).PrimaryLine.Fsign(buttingCornerWall.SheathingSeg.StartPoint);
            AutoSheetZoneProperties props = buttingCornerWall.Properties.SheathingProps;
            float thickness = (props != null) && (props.SheetZoneProps != null) ? props.SheetZoneProps.PrimarySheetThickness :
                0.0f;
            return ((ISimpleWall)buttingCornerWall).PrimaryLine.ParallelDis(thickness * sign);
        }

        /// <summary>
        /// Spans from the butting primary line to the primary sheathing line, in the same corner
        /// order as PlanPolygon, so corners 0 and 1 stay on the primary line.
        /// </summary>
        private PolygonN PrimaryPlanPolygon()
        {
            FPoint point1, point2;
            this.CalculatePlanStartPoints(out point1, out point2);

            // Project the start points onto the primary sheathing line.
            LineEq sheathingLinePrimary = this.SheathingLinePrimary();
            FPoint otherPoint = sheathingLinePrimary.Project(point2);
            FPoint otherPoint2 = sheathingLinePrimary.Project(point1);

            PolygonN ret = new PolygonN();
            ret.AddPoint(point1);
            ret.AddPoint(point2);
            ret.AddPoint(otherPoint);
            ret.AddPoint(otherPoint2);
            return ret;
        }

        /// <summary>
        /// The start points are first moved onto the primary sheathing line and then projected to
        /// the full sheathing line. This layer therefore begins where the primary layer ends, and
        /// the two layers split PlanPolygon's depth at the primary sheathing line.
        /// </summary>
        private PolygonN SecondaryPlanPolygon()
        {
            FPoint point1, point2;
            this.CalculatePlanStartPoints(out point1, out point2);

            // Move the start points to the primary sheathing line.
            LineEq sheathingLinePrimary = this.SheathingLinePrimary();
            point1 = sheathingLinePrimary.Project(point1);
            point2 = sheathingLinePrimary.Project(point2);

            // Measure from the primary sheathing line to the sheathing line to get the width of the
            // secondary sheet.
            FPoint otherPoint = buttingCornerWall.SheathingLine.Project(point2);
            FPoint otherPoint2 = buttingCornerWall.SheathingLine.Project(point1);
            PolygonN ret = new PolygonN();
            ret.AddPoint(point1);
            ret.AddPoint(point2);
            ret.AddPoint(otherPoint);
            ret.AddPoint(otherPoint2);
            return ret;
        }

        public StructuralType StructureType
        {
            get
            {
                return StructuralType.Sheathing;
            }
        }

        public StructuralSubTypeFlag StructureSubTypeFlags
        {
            get
            {
                return StructuralSubTypeFlag.REMOVE_CONTRIBUTION_FROM_YOUNGEST;
            }
        }

        /// <summary>
        /// Uses the parent wall's secondary sheathing segment, raised to TopHeight, which already
        /// includes the level height.
        /// </summary>
        public LineSeg3D ReferenceEdge
        {
            get
            {
                LineSeg seg = this.ParentWall.SecondarySheathingSeg;
                float z = this.TopHeight;
                return new LineSeg3D(new Point3D(seg[0], z), new Point3D(seg[1], z));
            }
        }

        public bool Earthed
        {
            get
            {
                return false;
            }
        }

        public Personality GetMyPersonality
        {
            get
            {
                return Personality.MALE_ONLY;
            }
        }

        /// <summary>
        /// Ignores the other entity and returns the same fixed personality as GetMyPersonality.
        /// </summary>
        Personality IStructural.GetMyPersonalityWithRefernceToEntity(IEntity otherEntity)
        {
            return this.GetMyPersonality;
        }

        public bool IsStructural
        {
            get
            {
                return false;
            }
        }

        public int Weight()
        {
            return 0;
        }

        /// <summary>
        /// Never splits a connection into islands: it always reports false and leaves the output
        /// list null.
        /// </summary>
        public bool BreakConnIntoIslands(Daldaren.Geometry.Point3D[] poly, ContactSurface breakingFace,
            IStructural otherStructural, ContactSurface otherFace, out List<IslandData> islands)
        {
            islands = null;
            return false;
        }

        public float TopHeight
        {
            get
            {
                // Starts from the butting wall's sheathing top at its own end, lowers it to the
                // parent wall's local top when that is lower, then lowers it to the bottom of any
                // beam pocket that belongs to the parent's matching end. Level height is added at
                // the end. Example: a sheathing top of 100, a wall top of 96, a START pocket with
                // bottom 90 at a START end, and a level of 120 give 210. Pockets at the other end
                // are ignored.
                WallInputEnd thisEnd = this.GetWallEnd(buttingCornerWall);
                WallInputEnd wallEnd = this.GetWallEnd((IWoodWall)this.ParentWall);

                // Calculating the top of the sheathing on main wall is sometimes complicated.
                // If you have steel beam pockets, for instance, there is a hole in the sheathing where
                // the beam pocket is.  So we need to check if we are located where one of those beam
                // pockets are, and if so, adjust the top height of sheathing to take that into account.
                // That's what the below calculations are basically doing.
                float top = buttingCornerWall.GetSheathingTopHeight(thisEnd);
                if (this.ParentWall.GetWallTopHeight(wallEnd, CoordinateSystem.LOCAL) < top)
                    top = this.ParentWall.GetWallTopHeight(wallEnd, CoordinateSystem.LOCAL);

                foreach (BeamPocket pocket in this.ParentWall.Entities.GetAllEntitiesOfType(typeof(BeamPocket), false))
                {
                    if (wallEnd == WallInputEnd.START && pocket.StartComponent)
                    {
                        if (pocket.BeamRegion.YBtm < top)
                            top = pocket.BeamRegion.YBtm;
                    }
                    else if (wallEnd == WallInputEnd.END && pocket.EndComponent)
                    {
                        if (pocket.BeamRegion.YBtm < top)
                            top = pocket.BeamRegion.YBtm;
                    }
                }

                return ((CommonWall)ParentWall).LevelHeight + top;
            }
        }

        public float BottomHeight
        {
            get
            {
                // Takes the higher of the butting wall's sheathing bottom and the parent wall's
                // local bottom, then adds the level height. Example: -1 and 0 at level 120 give
                // 120.
                WallInputEnd thisEnd = this.GetWallEnd(buttingCornerWall);
                WallInputEnd wallEnd = this.GetWallEnd((IWoodWall)this.ParentWall);

                float bottom = buttingCornerWall.GetSheathingBottomHeight(thisEnd);
                if (this.ParentWall.GetWallBottomHeight(wallEnd, CoordinateSystem.LOCAL) > bottom)
                    bottom = this.ParentWall.GetWallBottomHeight(wallEnd, CoordinateSystem.LOCAL);

                return ((CommonWall)ParentWall).LevelHeight + bottom;
            }
        }

        /// <summary>
        /// Recomputed from the full PlanPolygon on every access; nothing is cached, so the result
        /// follows any change to either wall.
        /// </summary>
        public ContactSurfaceCollection ContactSurfaces
        {
            get
            {
                return CalcContactSurfaces();
            }
        }

        #endregion

        private ContactSurfaceCollection CalcContactSurfaces()
        {
            return CalcContactSurfaces(PlanPolygon);
        }

        /// <summary>
        /// Order of assembly: the outer and inner faces are built first, then the four faces
        /// bridging them, and finally the reversed outer face and the inner face are appended.
        /// </summary>
        private ContactSurfaceCollection CalcContactSurfaces(PolygonN planPolygon)
        {
            ContactSurface outerSurface, innerSurface;
            GetOuterAndInnerContactSurfaces(planPolygon, out outerSurface, out innerSurface);

            var surfaces = GetTopBottomStartEndSurfaces(outerSurface, innerSurface);
            AddOuterAndInnerContactSurfaces(ref surfaces, outerSurface, innerSurface);

            return surfaces;
        }

        /// <summary>
        /// The outer face uses plan corners 3 and 0 and the inner face uses corners 2 and 1, each
        /// listed top, top, bottom, bottom. Because the index order matches,
        /// GetTopBottomStartEndSurfaces can pair their vertices one to one.
        /// </summary>
        private void GetOuterAndInnerContactSurfaces(PolygonN planPolygon,
            out ContactSurface outerSurface, out ContactSurface innerSurface)
        {
            Point3DArray outerSurfacePoints = new Point3DArray();
            Point3DArray innerSurfacePoints = new Point3DArray();

            float top = TopHeight;
            float bottom = BottomHeight;
            Point3D point3D;


            point3D = new Point3D(planPolygon[3].X, planPolygon[3].Y, top);
            outerSurfacePoints.Add(point3D);
            point3D = new Point3D(planPolygon[0].X, planPolygon[0].Y, top);
            outerSurfacePoints.Add(point3D);
            point3D = new Point3D(planPolygon[0].X, planPolygon[0].Y, bottom);
            outerSurfacePoints.Add(point3D);
            point3D = new Point3D(planPolygon[3].X, planPolygon[3].Y, bottom);
            outerSurfacePoints.Add(point3D);
            
            outerSurface = new ContactSurface(outerSurfacePoints);

            point3D = new Point3D(planPolygon[2].X, planPolygon[2].Y, top);
            innerSurfacePoints.Add(point3D);
            point3D = new Point3D(planPolygon[1].X, planPolygon[1].Y, top);
            innerSurfacePoints.Add(point3D);
            point3D = new Point3D(planPolygon[1].X, planPolygon[1].Y, bottom);
            innerSurfacePoints.Add(point3D);
            point3D = new Point3D(planPolygon[2].X, planPolygon[2].Y, bottom);
            innerSurfacePoints.Add(point3D);

            innerSurface = new ContactSurface(innerSurfacePoints);
        }

        /// <summary>
        /// Only faces with more than two vertices are added. Both faces here have four, so both are
        /// always appended: the outer one with its vertices reversed as an exterior face of weight
        /// -3, and the inner one as built as an interior face of weight 4.
        /// </summary>
        private void AddOuterAndInnerContactSurfaces(ref ContactSurfaceCollection surfaces, 
            ContactSurface outerSurface, ContactSurface innerSurface)
        {
            // Remove surface created on the opposite direction of the outer surface.
            if (outerSurface.Length > 2)
            {
                Point3DArray outerSurfacePoints = outerSurface.Vertices;
                Point3DArray outerSurfaceReversePoints = new Point3DArray();
                for (int i = outerSurfacePoints.Count - 1; i >= 0; i--)
                {
                    outerSurfaceReversePoints.Add(outerSurfacePoints[i]);
                }

                ContactSurface outerSurface2 = new ContactSurface(outerSurfaceReversePoints);
                outerSurface2.Face = ContactFaceType.Exterior;
                outerSurface2.Weight = -3;
                surfaces.Add(outerSurface2);
            }

            // Make the inner surface always intersect.
            if (innerSurface.Length > 2)
            {
                innerSurface.Face = ContactFaceType.Interior;
                innerSurface.Weight = 4;
                surfaces.Add(innerSurface);
            }
        }

        /// <summary>
        /// For each edge i to i+1 (the last wraps to 0), builds a quad from inner i, inner i+1,
        /// outer i+1 and outer i. A vertical inner edge makes a side face of weight 0; otherwise a
        /// positive normal Z component makes a top face of weight 7, and anything else a bottom
        /// face of weight -8. With four-vertex faces this yields two sides and two horizontal
        /// faces. If the vertex counts differ, the collection is empty.
        /// </summary>
        private ContactSurfaceCollection GetTopBottomStartEndSurfaces(ContactSurface outerSurface,
            ContactSurface innerSurface)
        {
            ContactSurfaceCollection retCollection = new ContactSurfaceCollection();
            int surfaceCnt = outerSurface.Length;
            if (innerSurface.Length == surfaceCnt)
            {
                for (int i = 0; i < surfaceCnt; i++)
                {
                    int x = i < surfaceCnt - 1 ? i + 1 : 0;

                    Point3DArray contacts = new Point3DArray();
                    Point3D inner1 = innerSurface[i];
                    Point3D inner2 = innerSurface[x];
                    Point3D outer1 = outerSurface[i];
                    Point3D outer2 = outerSurface[x];

                    contacts.Add(inner1);
                    contacts.Add(inner2);
                    contacts.Add(outer2);
                    contacts.Add(outer1);

                    ContactSurface contactSurface = new ContactSurface(contacts);
                    LineSeg3D lineSeg = new LineSeg3D(inner1, inner2);
                    if (lineSeg.IsVertical())
                    {
                        contactSurface.Face = ContactFaceType.Side;
                        contactSurface.Weight = 0;
                    }
                    else if (contactSurface.Plane.C > 0)
                    {
                        contactSurface.Face = ContactFaceType.Top;
                        contactSurface.Weight = 7;
                    }
                    else
                    {
                        contactSurface.Face = ContactFaceType.Bottom;
                        contactSurface.Weight = -8;
                    }
                    retCollection.Add(contactSurface);
                }
            }
            return retCollection;
        }
    }

}
