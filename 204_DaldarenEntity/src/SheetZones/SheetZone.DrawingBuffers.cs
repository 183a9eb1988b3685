/*
 * Builds the drawing output and material layers for one sheet zone. AddCourtesyCutPrimitives marks
 * the wall's rough openings, as flat circles or polylines in cut view or as extruded solids in 3D.
 * The label, bottom-plate and projection methods collect primitives from child entities into group
 * primitives. Nailing regions for fabrication are built lazily, both at once, from the parent
 * wall's vertical members. UpdateMaterialLayers rebuilds each layer from the parent wall's layer
 * properties. It reuses existing layers matched by side and number, keeps user-modified ones,
 * carries over their manual strapping and attached sheet members, and deletes layers nothing
 * matched.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.DisplayProperties;
using System.Drawing;
using Daldaren.Geometry;
using Daldaren.BuildingCode;
using System.Windows.Forms;
using Daldaren.Design;
using System.Linq;
using Daldaren.LocalizedStrings;
using Daldaren.PaneledWoodWall.PriceCalculators;

namespace Daldaren.Entity.SheetZones
{
    /// <summary>
    /// the SheetZone
    /// </summary>
    internal partial class SheetZone : WoodWallComponentEntity, ISheetZone
    {
        #region Add CourtesyCut Primitives

        /// <summary>
        /// Adds primitives only when openings are cutouts and a courtesy cut type is set. In cut
        /// view each opening polygon becomes one flat Circle or PolyLine. In Model3D the outlines
        /// are collected and extruded into one Solid3D per opening, placed on one side of the wall.
        /// The group is transformed by the parent wall and its mask rebuilt only when at least one
        /// primitive was produced, so an unchanged gp comes back when there are no openings.
        /// </summary>
        private void AddCourtesyCutPrimitives(GroupPrimitive gp, ViewType viewType)
        {
            if (Properties != null && (Properties.SheetOpenings == SheetZoneProperties.SheetOpeningsType.Cutouts) && (Properties.CourtesyCut != SheetZoneProperties.CourtesyType.None))
            {
                var primitiveList = new List<Primitive>();
                var polyPoints = new List<FPoint[]>();

                // The same fill mask and colour/line style serve every cut, so all courtesy cuts
                // share one appearance whatever their shape.
                var fillMask = Woodwall.Utilities.DrawingMaskCache.WallCavityFillerOverOpenings;
                var courtesyCutMask = GetSwitchMask(viewType);
                var colorLineStyleInfo = RuntimeDrawingDataManager.GetColorLineStyle(fillMask).GetColorLineStyleInfo();

                // A round cut takes its size from the properties and its position from the opening
                // polygon's centre. For example, a diameter of 3 gives a radius of 1.5 around that
                // centre, whatever the polygon's own size.
                float radius = Properties.CourtesyCutDiameter / 2;

                // Asks the parent wall for its entities that implement IContainRoughOpenings, and
                // asks each one below for the polygons to mark.
                var roughOpenings = EntityEnumerableUtilities.GetAllEntitiesOfType(parentWall as IEntityParent, typeof(IContainRoughOpenings), false).Cast<IContainRoughOpenings>();

                foreach (var openingWall in roughOpenings)
                {
                    var polys = GetCourtesyCutPolygons(openingWall);

                    foreach (var poly in polys)
                    {
                        Primitive prim;
                        if (Properties.CourtesyCut == SheetZoneProperties.CourtesyType.Round)
                        {
                            var circ = new Circle(courtesyCutMask, poly.Centre(), radius);
                            circ.FillMask = fillMask;
                            // View types other than CutView and Model3D match no case, so they add
                            // nothing for this polygon.
                            switch (viewType)
                            {
                                case ViewType.CutView:
                                    prim = circ;
                                    prim.ColorLineStyle = colorLineStyleInfo;
                                    prim.DrawOrderHint = Primitive.DrawingOrderHint.LateMember;
                                    primitiveList.Add(prim);
                                    break;
                                case ViewType.Model3D:
                                    bool filled = false;
                                    // In 3D the circle is flattened to an outline of points so the
                                    // extrusion loop below can treat it like a rectangle. The
                                    // filled result is not used.
                                    polyPoints.Add(FPoint.ToFPointArray(circ.ConvertToPoints(out filled)));
                                    break;
                            }
                        }
                        else if (Properties.CourtesyCut == SheetZoneProperties.CourtesyType.Rectangular ||
                                 Properties.CourtesyCut == SheetZoneProperties.CourtesyType.RectangularNoBorder ||
                                 Properties.CourtesyCut == SheetZoneProperties.CourtesyType.RectangularWithBorder)
                        {
                            var rect = new PolyLine(courtesyCutMask, new PolygonN(poly));
                            rect.FillMask = fillMask;
                            // Both Rectangular and RectangularWithBorder draw a border; only
                            // RectangularNoBorder suppresses it.
                            rect.DrawBorder = (Properties.CourtesyCut != SheetZoneProperties.CourtesyType.RectangularNoBorder);
                            switch (viewType)
                            {
                                case ViewType.CutView:
                                    prim = rect;
                                    prim.DrawOrderHint = Primitive.DrawingOrderHint.LateMember;
                                    prim.ColorLineStyle = colorLineStyleInfo;
                                    primitiveList.Add(prim);
                                    break;
                                case ViewType.Model3D:
                                    polyPoints.Add(poly.Points);
                                    break;
                            }
                        }
                    }

                    // polyPoints is cleared after each opening's solid, so a solid holds only the
                    // faces of its own opening.
                    if (viewType == ViewType.Model3D && polyPoints.Count() > 0)
                    {
                        var solid = new Solid3D(courtesyCutMask, fillMask);
                        // Picks which wall face the solid sits on. With a ManualEntry primary
                        // side, Secondary placement goes to the negative side; otherwise Primary
                        // placement does. On the negative side the slab spans -Offset-Thickness to
                        // -Offset; on the other it starts at wall thickness plus Offset. Example:
                        // Offset 0.5, Thickness 0.75, wall 5.5 gives -1.25..-0.5 or 6.0..6.75.
                        float yStart = (ParentWall.PrimarySide == WallPrimarySide.ManualEntry)
                            ? (PlacementReferenceSide == ComponentPlacementReferenceSide.Secondary) ? -Offset - Thickness : (parentWall as ISimpleWall).Thickness + Offset
                            : (PlacementReferenceSide == ComponentPlacementReferenceSide.Primary) ? -Offset - Thickness : (parentWall as ISimpleWall).Thickness + Offset;
                        float yEnd = yStart + Thickness;

                        foreach (var circPoints in polyPoints)
                        {
                            List<Point3D> frontPoints = new List<Point3D>();
                            List<Point3D> backPoints = new List<Point3D>();

                            // Each edge from point i to the next, with the last wrapping to point
                            // 0, becomes a four-corner side face ordered front i, back i, back
                            // next, front next. A 4-point rectangle gives 4 side faces plus the
                            // front and back caps, 6 faces in all.
                            for (int i = 0; i < circPoints.Count(); i++)
                            {
                                FPoint circPoint = circPoints[i];
                                // The 2D outline's X stays X and its Y becomes Z. The 3D Y axis
                                // runs through the wall thickness between yStart and yEnd.
                                Point3D pt1 = new Point3D(circPoint.X, yStart, circPoint.Y);
                                Point3D pt2 = new Point3D(circPoint.X, yEnd, circPoint.Y);
                                frontPoints.Add(new Point3D(pt1.X, pt1.Y, pt1.Z));
                                backPoints.Add(new Point3D(pt2.X, pt2.Y, pt2.Z));

                                List<Point3D> pts = new List<Point3D>();
                                pts.Add(new Point3D(pt1.X, pt1.Y, pt1.Z));
                                pts.Add(new Point3D(pt2.X, pt2.Y, pt2.Z));
                                int nextPointIndex = (i < circPoints.Count() - 1) ? i + 1 : 0;
                                FPoint pt = circPoints[nextPointIndex];
                                pt1 = new Point3D(pt.X, yStart, pt.Y);
                                pt2 = new Point3D(pt.X, yEnd, pt.Y);
                                pts.Add(new Point3D(pt2.X, pt2.Y, pt2.Z));
                                pts.Add(new Point3D(pt1.X, pt1.Y, pt1.Z));

                                solid.AddFace(pts);
                            }
                            solid.AddFace(frontPoints);
                            solid.AddFace(backPoints);
                        }
                        solid.DrawOrderHint = Primitive.DrawingOrderHint.LateMember;
                        primitiveList.Add(solid);
                        polyPoints.Clear();
                    }
                }

                // Transforming and re-masking happen only after all cuts are in the group, so the
                // mask covers every added primitive.
                if (primitiveList.Count > 0)
                {
                    gp.Primitives.AddRange(primitiveList);
                    (ParentWall as ISimpleWall).TransformMemberPrimitives(viewType, gp);
                    gp.SetMaskFromPrimitives();
                }
            }
        }
        #endregion

        #region Label View Drawing Buffers

        /// <summary>
        /// Draws the zone's shared Label in elevation view by changing its state for one call and
        /// then restoring it. The label is centred on the zone polygon, unrotated, left/top
        /// justified and has its design tag blanked. Leaders are moved to the new point before
        /// drawing and back to the original anchor afterwards. Start locations are updated before
        /// end locations each time.
        /// </summary>
        public PrimitiveBuffer GetLabelElevationViewDrawingBuffer(DrawingBufferArgs args)
        {
            float zoneLeft = ZonePolygon.Left();
            float zoneRight = ZonePolygon.Right();
            // Example: a zone from 10 to 30 gives labelX 20, which is mirrored through
            // MirrorElevation when the wall starts at its right end. Y is never mirrored.
            float labelX = (zoneLeft + zoneRight) / 2;
            if ((ParentWall as IElevationViewCommonWall).StartsAtRightEnd)
            {
                labelX = (ParentWall as ISimpleWall).MirrorElevation(labelX);
            }
            float zoneTop = ZonePolygon.Top();
            float zoneBottom = ZonePolygon.Bottom();
            float labelY = (zoneTop + zoneBottom) / 2;

            Label usedLabel = Label as Label;
            // Every property changed below is saved here first, because the Label object belongs
            // to the zone and is drawn in other views as well.
            PointF origLoc = usedLabel.Location;
            PointF origAnchor = usedLabel.Anchor;
            LabelProperties.HJustification origHJust = usedLabel.HJust;
            LabelProperties.VJustification origVJust = usedLabel.VJust;
            float origAngle = usedLabel.TextAngle;
            string origTag = usedLabel.DesignTag;
            usedLabel.Location = new PointF(labelX, labelY);
            usedLabel.TextAngle = 0;
            usedLabel.HJust = LabelProperties.HJustification.Left;
            usedLabel.VJust = LabelProperties.VJustification.Top;
            usedLabel.DesignTag = string.Empty;     // don't show number in label
            usedLabel.UpdateLeaderStartLocs(new PointF(labelX, labelY));
            usedLabel.UpdateLeaderEndLocs();
            PrimitiveBuffer primBuffer = usedLabel.GetDrawingBuffer(ViewType.ElevationView, args);
            usedLabel.Location = origLoc;
            usedLabel.TextAngle = origAngle;
            usedLabel.HJust = origHJust;
            usedLabel.VJust = origVJust;
            usedLabel.DesignTag = origTag;
            // The leaders go back to the saved anchor, not the saved location, so the label's
            // leader geometry returns to its pre-call shape.
            usedLabel.UpdateLeaderStartLocs(origAnchor);
            usedLabel.UpdateLeaderEndLocs();
            return primBuffer;
        }

        #endregion

        #region Additional Drawing Buffers

        /// <summary>
        /// Adds this zone's 3D courtesy-cut solids first, then the Model3D buffer of every IDraw
        /// under parentEntity that is not an IWoodWallComponent. Each buffer is also stored in that
        /// entity's LastDrawnPrimitives for Model3D, which assumes every such entity is an
        /// EntityBase.
        /// </summary>
        private void AddProjectionPrimitives(GroupPrimitive gp, IEntityParent parentEntity, DrawingBufferArgs args)
        {
            AddCourtesyCutPrimitives(gp, ViewType.Model3D);
            foreach (IDraw idraw in EntityEnumerableUtilities.GetAllEntitiesOfType(parentEntity, typeof(IDraw), false))
            {
                if (!(idraw is IWoodWallComponent))
                {
                    var db = idraw.GetDrawingBuffer(ViewType.Model3D, args);
                    gp.Primitives.AddRange(db);
                    ((EntityBase)idraw).LastDrawnPrimitives.SetBuffer(ViewType.Model3D, db);
                }
            }
        }

        #endregion

        #region Bottom Plate View Drawing Buffers
        /// <summary>
        /// Collects sheet members first, then strapping, then a label for Auto zones only, all into
        /// one group checked by its children. When nothing was collected, the returned buffer is
        /// empty rather than holding an empty group.
        /// </summary>
        public override DrawingBuffer GetBottomPlateViewDrawingBuffer(DrawingBufferArgs args)
        {
            DrawingBuffer mainDrawingBuffer = new DrawingBuffer();
            GroupPrimitive gp = new GroupPrimitive(ID, Primitive.VisibilityCheckType.CheckChildren);

            foreach (SheetMember member in EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(SheetMember), true).Cast<SheetMember>())
            {
                gp.Primitives.AddRange(member.GetBottomPlateViewDrawingBuffer());
            }

            PrimitiveBuffer labelDrawingBuffer = null;
            foreach (StrappingEntity strapping in EntityEnumerableUtilities.GetAllEntitiesOfType(Entities, typeof(StrappingEntity), true).Cast<StrappingEntity>())
            {
                gp.Primitives.AddRange(strapping.GetBottomPlateViewDrawingBuffer());
            }

            if (Properties.ZoneType == SheetZoneType.Auto)
            {
                labelDrawingBuffer = GetLabelBottomPlateViewDrawingBuffer();
            }

            if (labelDrawingBuffer != null && labelDrawingBuffer.Count > 0)
            {
                gp.Primitives.AddRange(labelDrawingBuffer);
            }
            if (gp.Primitives.Count > 0)
            {
                gp.SetMaskFromPrimitives();
                mainDrawingBuffer.Add(gp);
            }

            return mainDrawingBuffer;
        }

        #endregion
        #region Late Fabrication Data

        public override int LateFabricationSortValue => 4000;

        /// <summary>
        /// Late fabrication is flagged only once zone fabrication data exists.
        /// </summary>
        public override bool LateFabricationFlag => zoneFabricationData != null;

        /// <summary>
        /// Clearing both caches means the next read of either property rebuilds both collections
        /// from the wall's current members.
        /// </summary>
        private void ClearCachedFabricationVariables()
        {
            adequateVerticalNailingRegions = null;
            inadequateNailingRegions = null;
        }

        /// <summary>
        /// Walks the parent wall's vertical members. A member counts when its component is user
        /// modified, sorts before this zone (lower SortValue), or is a nailer CriticalStuds while
        /// the wall's common studs are user modified. Valid nailing members add their regions to
        /// the adequate set and the rest to the inadequate set. Only the inadequate set is sorted
        /// and cleaned afterwards.
        /// </summary>
        private void SetupCachedFabricationVariables()
        {
            adequateVerticalNailingRegions = new Woodwall.Utilities.Region2DCollection();
            inadequateNailingRegions = new Woodwall.Utilities.Region2DCollection();
            foreach (WoodWallMember member in parentWall.Entities.Filter(true, typeof(WoodWallMember)).Cast<WoodWallMember>())
            {
                if (member.IsVertical)
                {
                    IWoodWallComponent component = member.ParentComponent;
                    if (component.UserModified || component.SortValue < this.SortValue ||
                        (component is CriticalStuds && (component as CriticalStuds).IsNailer && parentWall.CommonStudsComponent.UserModified))
                    {
                        if (SheetMember.IsValidNailingMember(member))
                        {
                            adequateVerticalNailingRegions.__AddFast(member.Regions);
                        }
                        else
                        {
                            inadequateNailingRegions.__AddFast(member.Regions);
                        }
                    }
                }
            }
            inadequateNailingRegions.SortAndClean();
        }

        private Woodwall.Utilities.Region2DCollection InadequateNailingRegions
        {
            get
            {
                // A null cache triggers a full setup that replaces both collections, not just this
                // one.
                if (inadequateNailingRegions == null)
                {
                    SetupCachedFabricationVariables();
                }
                return inadequateNailingRegions;
            }
        }

        private Woodwall.Utilities.Region2DCollection AdequateVerticalNailingRegions
        {
            get
            {
                if (adequateVerticalNailingRegions == null)
                {
                    SetupCachedFabricationVariables();
                }
                return adequateVerticalNailingRegions;
            }
        }
        #endregion

        #region Material Layer

        /// <summary>
        /// The localized side name has the layer number appended with no separator, so layer 2 on
        /// the primary side reads as the PrimaryLayer text followed by "2".
        /// </summary>
        private string GetMaterialLayerName(bool isPrimaryLayer, int layerNumber) => (isPrimaryLayer ? Strings.Text(Strings.ID.PrimaryLayer) : Strings.Text(Strings.ID.SecondaryLayer)) + layerNumber;

        /// <summary>
        /// Same pattern without localization, e.g. "SecondaryLayer3" for secondary layer 3.
        /// </summary>
        private string GetMaterialLayerEnumName(bool isPrimaryLayer, int layerNumber) => (isPrimaryLayer ? "PrimaryLayer" : "SecondaryLayer") + layerNumber;



        /// <summary>
        /// Checks if the user has set a material on the material layer and return it,
        /// </summary>
        /// <param name="currentProperty">Currently created sheetmember properties that has set of Material Layer properties</param>
        /// <returns>Only Material Layer material is returned if used.</returns>
        private Materials.NonDesignMaterialSelection UsedLayerMaterial(MaterialLayerProperties currentProperty)
        {
            Materials.NonDesignMaterialSelection material = currentProperty.Material;
            // A strapping layer takes its material from its strapping settings rather than the
            // layer's own Material, but only when those settings exist.
            if (currentProperty.IsStrapping && currentProperty.StrappingProperties != null)
            {
                material = currentProperty.StrappingProperties.GetStrappingStruct().StrappingMaterial;
            }
            return material;
        }

        /// <summary>
        /// Finds dimension with layer number
        /// </summary>
        /// <param name="currentProperty">A sheathing / gypsum material layer</param>
        /// <returns>A list of associated dimensions, for example start and end dimension of a material.</returns>
        private List<IDimension> GetLayerAssociatedDimensions(MaterialLayerProperties currentProperty)
        {
            var layerDimensions = new List<IDimension>();

            // Dimensions are taken from the zone's existing layer with the same side and number,
            // so a rebuilt layer can take them over through AddLayerAssociatedDimensions.
            foreach (IMaterialLayer matLayer in InternalEntities.Filter<IMaterialLayer>(false))
            {
                if ((matLayer.IsPrimaryLayer == currentProperty.IsPrimaryLayer) && (matLayer.LayerNumber == currentProperty.LayerNumber))
                {
                    foreach (IDimension dimension in matLayer.InternalEntities.Filter<IDimension>(false))
                    {
                        layerDimensions.Add(dimension);
                    }
                }
            }
            return layerDimensions;
        }

        /// <summary>
        /// Gets the layer associated zones
        /// </summary>
        /// <param name="layer">Current Sheathing Layer</param>
        /// <param name="currentProperty">A set of sheathing / gypsum properties.</param>
        /// <returns></returns>
        private List<ILayerZone> GetAssociatedLayerZones(IMaterialLayer layer, MaterialLayerProperties currentProperty)
        {
            // Strapping layers and a null layer give an empty list. Otherwise a zone is kept when
            // its properties ID appears among currentProperty.LayerZones.
            if ((layer != null) && !currentProperty.IsStrapping)
            {
                Func<ILayerZone, bool> whereZoneExists = layerZone => currentProperty.LayerZones.Any(zoneProps => zoneProps.ID == layerZone.Properties.ID);
                return layer.Entities.OfType<ILayerZone>().Where(whereZoneExists).ToList();
            }
            return new List<ILayerZone>();
        }

        private void AddLayerAssociatedDimensions(IMaterialLayer layer, List<IDimension> dimensions)
        {
            // A null list is tolerated and adds nothing.
            if (dimensions != null)
            {
                foreach (IDimension dim in dimensions)
                {
                    layer.AddEntity(dim);
                }
            }
        }

        /// <summary>
        /// Update Material Layers
        /// </summary>
        public void UpdateMaterialLayers()
        {
            // Runs only for system-generated zones. Each side keeps a running offset, so every
            // layer's plan polygon starts where the previous layer on that side ended. Example:
            // primary thicknesses 0.5 then 0.625 start at 0 and 0.5, leaving the front offset at
            // 1.125. Existing layers matched by side and number are updated in place or kept when
            // user modified.
            if (SystemGenerated)
            {
                float frontLayerStartingPront = 0f;
                float backLayerStartingPoint = 0f;

                // cache off sheathing layers here. If the sheathing layer still exists we just
                // update it and delete it from this cached list at the end we delete all
                // sheathing layers that are left. This allows us to keep user defined labels in place
                var sheathingLayers = new List<IMaterialLayer>(InternalEntities.Filter<IMaterialLayer>(true));

                // The stepped-overlap path walks the list once in order for both sides. It clips
                // each layer's plan polygon against the connecting walls' polygons and stores the
                // remaining pieces as layer regions.
                if (IsSteppedOverlap)
                {
                    /*
                    We need to get the connecting wall polygons for all next and previous walls
                    Send these polygons to the Polygon Operation project to get our region out of it
                    Then using the region we can generate our material layers using SecondaryPlanPolygon   
                    */
                    var wallPolygons = GetConnectingWallPolygons();
                    foreach (var matLayerProps in parentWall.Properties.MaterialLayersPropertiesList)
                    {
                        List<IShortPlus> manualOrShortPlusEntities = null;
                        var layerMaterial = GetMaterialLayer(matLayerProps, sheathingLayers);

                        // A kept user-modified layer still advances its side's offset. Here the
                        // existing layer's MaterialThickness is used, while the non-stepped paths
                        // use the property's thickness.
                        if (VerifyUserDefinedLayer(layerMaterial, sheathingLayers, out manualOrShortPlusEntities))
                        {
                            if (matLayerProps.IsPrimaryLayer)
                                frontLayerStartingPront += layerMaterial.MaterialThickness;
                            else
                                backLayerStartingPoint += layerMaterial.MaterialThickness;
                        }
                        else
                        {
                            // A fresh MaterialLayer is always built. When an existing layer
                            // matches, it only carries the new values into that layer through
                            // Update below.
                            MaterialLayer matLayer = new MaterialLayer(UsedLayerMaterial(matLayerProps), matLayerProps.LayerNumber, matLayerProps.IsPrimaryLayer);
                            matLayer.StartOverlapOffset = matLayerProps.StartOverlapOffset;
                            matLayer.EndOverlapOffset = matLayerProps.EndOverlapOffset;
                            matLayer.IsStartShortPlus = matLayerProps.IsStartShortPlus;
                            matLayer.IsEndShortPlus = matLayerProps.IsEndShortPlus;
                            AddLayerAssociatedDimensions(matLayer, GetLayerAssociatedDimensions(matLayerProps));
                            AddManualOrShortPlusStrappings(matLayer, manualOrShortPlusEntities);

                            // A layer with its own template uses that template's sheathing
                            // properties; otherwise the zone's automatic properties apply.
                            AutoSheetZoneProperties sheetZoneProps = matLayerProps.ContainsTemplate ? matLayerProps.SheathingProperties : AutoSheetZoneProps;

                            if (matLayerProps.IsPrimaryLayer)
                            {
                                matLayer.PlanPolygon = PrimaryPlanPolygon(frontLayerStartingPront, matLayerProps.MaterialThickness, matLayer, sheetZoneProps);
                                frontLayerStartingPront += matLayerProps.MaterialThickness; //Update to get our new starting point
                            }
                            else
                            {
                                matLayer.PlanPolygon = SecondaryPlanPolygon(backLayerStartingPoint, matLayerProps.MaterialThickness, matLayer, sheetZoneProps);
                                backLayerStartingPoint += matLayerProps.MaterialThickness; //Update to get our new starting point
                            }

                            //Subtract the next and previous wall polygons, to get our main region
                            List<PolygonN> subtractedPolys = SubtractPolygons(matLayer.PlanPolygon, wallPolygons, matLayer);
                            // When subtraction leaves no region, the whole plan polygon becomes
                            // the single region, so every rebuilt layer has at least one region.
                            if (subtractedPolys.Count() == 0) //If no region then the region is the parent wall polygon
                            {
                                subtractedPolys.Add(matLayer.PlanPolygon);
                            }

                            //Now add the polygons as a region to the current sheathing layer
                            AddLayerRegions(matLayer, matLayerProps, subtractedPolys);

                            // A new layer is added without setting its parent container and then
                            // parented to this zone directly. This differs from the AddEntity
                            // calls in the non-stepped path.
                            if (layerMaterial == null)
                            {
                                AddEntityWithoutSettingParentContainer(matLayer);
                                matLayer.Parent = this;
                            }
                            else
                            {
                                layerMaterial.Update(matLayer);
                            }
                        }
                    }
                }
                //Non-stepped Overlap method
                else
                {
                    //Update Primary Sheating Layers
                    foreach (var matLayerProps in parentWall.Properties.MaterialLayersPropertiesList)
                    {
                        // Primary layers are built in list order, so the first primary layer in
                        // the list sits at offset 0.
                        if (matLayerProps.IsPrimaryLayer)
                        {
                            List<IShortPlus> manualOrShortPlusEntities = null;
                            var layerMaterial = GetMaterialLayer(matLayerProps, sheathingLayers);

                            if (VerifyUserDefinedLayer(layerMaterial, sheathingLayers, out manualOrShortPlusEntities))
                            {
                                frontLayerStartingPront += matLayerProps.MaterialThickness;
                            }
                            else
                            {
                                MaterialLayer matLayer = new MaterialLayer(UsedLayerMaterial(matLayerProps), matLayerProps.LayerNumber, matLayerProps.IsPrimaryLayer);
                                matLayer.IsStartShortPlus = matLayerProps.IsStartShortPlus;
                                matLayer.IsEndShortPlus = matLayerProps.IsEndShortPlus;
                                AutoSheetZoneProperties sheetZoneProps = matLayerProps.ContainsTemplate ? matLayerProps.SheathingProperties : AutoSheetZoneProps;
                                matLayer.PlanPolygon = PrimaryPlanPolygon(frontLayerStartingPront, matLayerProps.MaterialThickness, matLayer, sheetZoneProps);
                                AddLayerAssociatedDimensions(matLayer, GetLayerAssociatedDimensions(matLayerProps));
                                AddManualOrShortPlusStrappings(matLayer, manualOrShortPlusEntities);

                                if (layerMaterial == null)
                                {
                                    AddEntity(matLayer);
                                }
                                else
                                {
                                    layerMaterial.Update(matLayer);
                                }
                                frontLayerStartingPront += matLayerProps.MaterialThickness;
                                // The wall's sheathing thickness is written only when a layer is
                                // rebuilt here, taking the running total at that point.
                                parentWall.WallProperties.SheathingThickness = frontLayerStartingPront;
                            }
                        }
                    }

                    //Update Secondary Sheating Layers.
                    for (int index = parentWall.Properties.MaterialLayersPropertiesList.Count() - 1; index > -1; index--)
                    {
                        MaterialLayerProperties matLayerProps = parentWall.Properties.MaterialLayersPropertiesList[index];

                        if (!matLayerProps.IsPrimaryLayer)
                        {
                            List<IShortPlus> manualOrShortPlusEntities = null;
                            var layerMaterial = GetMaterialLayer(matLayerProps, sheathingLayers);

                            if (VerifyUserDefinedLayer(layerMaterial, sheathingLayers, out manualOrShortPlusEntities))
                            {
                                backLayerStartingPoint += matLayerProps.MaterialThickness;
                            }
                            else
                            {
                                MaterialLayer matLayer = new MaterialLayer(UsedLayerMaterial(matLayerProps), matLayerProps.LayerNumber, matLayerProps.IsPrimaryLayer);
                                matLayer.IsStartShortPlus = matLayerProps.IsStartShortPlus;
                                matLayer.IsEndShortPlus = matLayerProps.IsEndShortPlus;
                                AutoSheetZoneProperties sheetZoneProps = matLayerProps.ContainsTemplate ? matLayerProps.SheathingProperties : AutoSheetZoneProps;
                                matLayer.PlanPolygon = SecondaryPlanPolygon(backLayerStartingPoint, matLayerProps.MaterialThickness, matLayer, sheetZoneProps);
                                AddManualOrShortPlusStrappings(matLayer, manualOrShortPlusEntities);
                                AddLayerAssociatedDimensions(matLayer, GetLayerAssociatedDimensions(matLayerProps));

                                // The secondary offset is advanced by this layer's thickness after
                                // the add or update, and the running total is written to
                                // SecondarySheathingThickness once this layer is in place.

                                if (layerMaterial == null)
                                {
                                    AddEntity(matLayer);
                                }
                                else
                                {
                                    layerMaterial.Update(matLayer);
                                }
                                backLayerStartingPoint += matLayerProps.MaterialThickness;

                                //Update actual wall thickness with secondary layers
                                parentWall.WallProperties.SecondarySheathingThickness = backLayerStartingPoint;
                            }
                        }
                    }
                }

                // delete any remaining sheathing layers there were not reused.
                foreach (IMaterialLayer layer in sheathingLayers)
                {
                    layer.Delete();
                }
            }
        }

        /// <summary>
        /// Each leftover polygon becomes one region with four corners. Each of the layer plan
        /// polygon's first four corners snaps to the nearest vertex of the leftover polygon, which
        /// assumes the plan polygon has at least four points. Example: corner (0,0) against
        /// vertices (0.1,0) and (5,0) takes (0.1,0).
        /// </summary>
        private void AddLayerRegions(IMaterialLayer layer, MaterialLayerProperties props, List<PolygonN> list)
        {
            foreach (var leftoverPolygon in list)
            {
                PolygonN subtractedPolygon = new PolygonN();
                subtractedPolygon.AddPoint(FindNearestPoint(layer.PlanPolygon[0], leftoverPolygon));
                subtractedPolygon.AddPoint(FindNearestPoint(layer.PlanPolygon[1], leftoverPolygon));
                subtractedPolygon.AddPoint(FindNearestPoint(layer.PlanPolygon[2], leftoverPolygon));
                subtractedPolygon.AddPoint(FindNearestPoint(layer.PlanPolygon[3], leftoverPolygon));
                layer.AddEntity(new MaterialLayerRegion(subtractedPolygon, props));
            }
        }

        private FPoint FindNearestPoint(FPoint pnt, PolygonN polygon)
        {
            // Squared distances keep the same ordering without square roots. A tie keeps the
            // earlier vertex, and an empty polygon returns a default FPoint.
            float currentMinDist = float.MaxValue;
            FPoint minPnt = new FPoint();
            foreach (var currentPnt in polygon.Points)
            {
                float currentDist = currentPnt.DistanceSq(pnt);
                if (currentDist < currentMinDist)
                {
                    currentMinDist = currentDist;
                    minPnt = currentPnt;
                }
            }
            return minPnt;
        }

        private void AddLayerZones(IMaterialLayer layer, List<ILayerZone> layerZones)
        {
            foreach (ILayerZone zone in layerZones)
            {
                layer.AddEntity(zone);
            }
        }

        private void AddManualOrShortPlusStrappings(IMaterialLayer layer, List<IShortPlus> manualOrShortPlusEntities)
        {
            // The list must not be null. VerifyUserDefinedLayer always supplies one, even when
            // empty.
            foreach (IShortPlus manualOrShortPlusEntity in manualOrShortPlusEntities)
            {
                layer.AddEntity(manualOrShortPlusEntity);
            }
        }

        private IMaterialLayer GetMaterialLayer(MaterialLayerProperties props, IEnumerable<IMaterialLayer> layers)
        {
            // Layers match on side and number only. The first match wins, and null means a new
            // layer must be added.
            return layers.FirstOrDefault(layer => layer.IsPrimaryLayer == props.IsPrimaryLayer && layer.LayerNumber == props.LayerNumber);
        }

        /// <summary>
        /// Takes a found layer out of the cache so the final delete pass spares it. A user-modified
        /// layer is re-added to this zone as is and true tells the caller to skip rebuilding it.
        /// Otherwise manual strapping, loose-end strapping and attached sheet members are copied
        /// out for the rebuilt layer and removed from the old one, and false is returned. A null
        /// layer gives false with an empty list.
        /// </summary>
        private bool VerifyUserDefinedLayer(IMaterialLayer layer, List<IMaterialLayer> cachedLayers, out List<IShortPlus> manualOrShortPlusEntities)
        {
            manualOrShortPlusEntities = new List<IShortPlus>();
            if (layer != null)
            {
                cachedLayers.Remove(layer);
                if (((WoodWallComponentEntity)layer).UserModified)
                {
                    ((IEntity)layer).RemoveFromParentContainer();
                    AddEntity(layer);
                    return true;
                }
                else
                {
                    List<IShortPlus> allItems = layer.InternalEntities.Filter<IShortPlus>(false).ToList();
                    // The snapshot list is walked from its end, so removing an entity from the
                    // layer's container cannot disturb the loop.
                    for (int i = allItems.Count - 1; i > -1; i--)
                    {
                        IShortPlus shortPlus = allItems[i];
                        var strapping = shortPlus as StrappingEntity;
                        // Strapping at a left or right tee is never copied or removed, so it stays
                        // on the old layer.
                        if ((strapping == null) ||
                            ((strapping.StrappingType != StrappingEntity.StrappingLocation.LeftAtTee) &&
                             (strapping.StrappingType != StrappingEntity.StrappingLocation.RightAtTee)))
                        {
                            // Loose-end strapping is carried over only under the
                            // Joint_Studs_At_EWS_Corners corner method; manual strapping always
                            // is.
                            if ((strapping != null) && ((strapping.StrappingType == StrappingEntity.StrappingLocation.Manual) ||
                                                           (strapping.IsLooseEndMember && 
                                                           AutoSheetZoneProps.ExternalMaterialLayerCornerMethod == ExternalCornerMaterialLayerMethod.Joint_Studs_At_EWS_Corners)))
                            {
                                //we cache the manual strapping instead of just moving it because we then
                                //need to pass it into the add material layers method
                                //so that it can be part of the drawing and the polygon sort method
                                manualOrShortPlusEntities.Add((StrappingEntity)strapping.Copy());
                                strapping.RemoveFromParentContainer();
                            }
                            else
                            {
                                var sheetMember = shortPlus as SheetMember;
                                // Sheet members are carried over only under the same corner method
                                // and only when attached at the start or end; other sheet members
                                // stay on the old layer.
                                if ((sheetMember != null) && 
                                    AutoSheetZoneProps.ExternalMaterialLayerCornerMethod == ExternalCornerMaterialLayerMethod.Joint_Studs_At_EWS_Corners)
                                {
                                    if (sheetMember.IsAttachedStart || sheetMember.IsAttachedEnd)
                                    {
                                        manualOrShortPlusEntities.Add((SheetMember)sheetMember.CreateCopy());
                                        shortPlus.RemoveFromParentContainer();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }        
        #endregion
    }
}
