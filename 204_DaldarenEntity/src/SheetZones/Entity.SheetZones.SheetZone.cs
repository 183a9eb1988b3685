/*
 * Builds the drawing primitives for a wood-wall sheet zone in plan and elevation views, and works
 * out the courtesy-cut polygons around the rough openings it covers. The plan path draws primary
 * sheets, then secondary sheets. One layer counter is passed by reference through both groups. The
 * elevation path adds courtesy-cut primitives first, then outlines, then the buffer of each
 * drawable child. GetCourtesyCutPolygons visits each opening and finds its inset corners, with the
 * bottom raised to any intermediate stud beneath it. It then hands those corners to the circle,
 * slot or safety helper. Each helper emits a cut only where a sheet member of this zone contains
 * the corner point.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ModeledWall;
using Daldaren.ModeledWall.Interface;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.WallManager;
using Daldaren.ServiceInterfaces;
using Daldaren.TreeService;
using Daldaren.UtilityService;

using DynamicDisplayPropertiesLoaders;

namespace Daldaren.Entity.SheetZones
{
    /// <summary>
    /// Sheet zone for wood walls
    /// </summary>
    internal partial class SheetZone : WoodWallComponentEntity, ISheetZone
    {
        #region Methods

        /// <summary>
        /// Uses per-layer drawing when the zone has material layers. Otherwise it falls back to one
        /// polygon per side, sized from the Properties thicknesses, and skips a side whose selected
        /// material is none.
        /// </summary>
        private void AddPlanPrimitives(GroupPrimitive gp, DrawingBufferArgs args)
        {
            // Passed by reference to both per-layer routines, so whatever the primary pass
            // advances it to becomes the starting index for the secondary layers.
            int layerCount = 0;
            #region Primary sheets
            if (PrimaryMaterialLayers != null && PrimaryMaterialLayers.Any())
            {
                AddMaterialLayerPlanPrimitives(gp, args, PrimaryMaterialLayers, ref layerCount);
            }
            else
            {
                if (!Properties.SelectedPrimaryMaterialIsNone)
                {
                    // The fallback primary sheet starts at offset 0 and is as thick as
                    // PrimarySheetThickness.
                    AddPlanPrimitivePoly(gp, PrimaryPlanPolygon(0, Properties.PrimarySheetThickness)
                                , ZoneColorMask(Properties.AttachmentPrimary));
                }
            }
            #endregion
            #region Secondary sheets
            if (SecondaryMaterialLayers != null && SecondaryMaterialLayers.Any())
            {
                // Both butt-to-diagonal corner methods, including the obsolete value, use the same
                // per-layer routine as the primary sheets.
                if (AutoSheetZoneProps.InternalMaterialLayerCornerMethod == InternalCornerMaterialLayerMethod.ButtToDiagCutting
                    || AutoSheetZoneProps.InternalMaterialLayerCornerMethod == InternalCornerMaterialLayerMethod.ObsoleteButtToDiagCutting)
                {
                    AddMaterialLayerPlanPrimitives(gp, args, SecondaryMaterialLayers, ref layerCount);
                }
                else
                {
                    // For any other corner method, offsets are computed by first summing all
                    // thicknesses and then subtracting each layer before drawing it. This places
                    // the first listed layer outermost. For thicknesses 0.5 then 0.75, the total
                    // is 1.25. The first layer is drawn at offset 0.75 with thickness 0.5, and the
                    // second at offset 0 with thickness 0.75.
                    float sheetThicknessSum = 0;
                    for (int i = 0; i < SecondaryMaterialLayers.Count(); i++)
                    {
                        IMaterialLayer secondary = SecondaryMaterialLayers[i];
                        sheetThicknessSum += secondary.MaterialThickness;
                    }
                    for (int i = 0; i < SecondaryMaterialLayers.Count(); i++)
                    {
                        IMaterialLayer secondary = SecondaryMaterialLayers[i];
                        sheetThicknessSum -= secondary.MaterialThickness;
                        AddPlanPrimitivePoly(gp, args,
                            SecondaryPlanPolygon(sheetThicknessSum, secondary.MaterialThickness, secondary),
                            ZoneColorMask((AttachmentBitMask)Properties.AttachmentSecondary), GetColorPaletteID(secondary), secondary, layerCount);
                        layerCount++;
                    }
                }
            }
            else
            {
                if (!Properties.SelectedSecondaryMaterialIsNone)
                {
                    // The fallback secondary sheet starts at PrimarySheetThickness, so it stacks
                    // just outside the fallback primary sheet.
                    AddPlanPrimitivePoly(gp, SecondaryPlanPolygon(Properties.PrimarySheetThickness, Properties.SecondarySheetThickness),
                                    ZoneColorMask((AttachmentBitMask)Properties.AttachmentSecondary));
                }
            }
            #endregion


            // Set after every child primitive is added; it applies to the group as a whole.
            gp.DrawOrderHint = Primitive.DrawingOrderHint.Secondary;
        }

        /// <summary>
        /// Maps a layer to a palette index. Primary layers use LayerNumber - 1, and secondary
        /// layers continue after the wall's primary layer count. For example, with 2 primary layers
        /// on the wall, secondary layer 1 gives 1 + 2 - 1 = 2. If the parent is not an IWoodWall,
        /// the result stays at 1.
        /// </summary>
        public int GetColorPaletteID(IMaterialLayer layer)
        {
            int colorPaletteID = 1;
            if (Parent is IWoodWall)
            {
                var wall = Parent as IWoodWall;
                if (layer.IsPrimaryLayer == true)
                {
                    colorPaletteID = layer.LayerNumber - 1;
                }
                else
                {
                    colorPaletteID = layer.LayerNumber + wall.Properties.PrimaryMaterialLayerCount - 1;
                }
            }
            return colorPaletteID;
        }

        /// <summary>
        /// Order matters here: courtesy cuts go in first, then the zone outline, then one outline
        /// per material layer, then each drawable child's own elevation buffer. Later primitives
        /// can cover earlier ones.
        /// </summary>
        private void AddElevationPrimitives(GroupPrimitive gp, IEntityParent parentEntity, DrawingBufferArgs args)
        {
            // add courtesy cuts first so any entities added later can cover them up
            AddCourtesyCutPrimitives(gp, ViewType.Elevation);

            // The whole-zone outline is drawn only when the parent wall has both primary and
            // secondary material layers.
            if (parentWall.Properties.PrimaryMaterialLayerCount > 0 && parentWall.Properties.SecondaryMaterialLayerCount > 0)
            {
                var polyN = ElevationViewPolygon;
                PolyLine polyN_Line = new PolyLine(ZoneVisibilityMask, polyN);
                polyN_Line.ColorMask = ZoneColorMask(Properties.AttachmentPrimary);
                polyN_Line.DrawOrderHint = Daldaren.Shared.DrawingPrimitives.Primitive.DrawingOrderHint.Sixth;
                polyN_Line.SnapTypes = Primitive.SnapType.None;
                gp.Primitives.Add(polyN_Line);
            }

            // The group hint matches the Sixth hint given to every outline added here.
            gp.DrawOrderHint = Primitive.DrawingOrderHint.Sixth;

            // for each entity, generate its own elevation view
            foreach (IDraw entity in parentEntity.GetAllEntitiesOfType(typeof(IDraw), false))
            {
                // A material layer gets an outline in its own mask. It uses the whole zone polygon
                // unless its properties contain a template, in which case the polygon comes from
                // its sheathing properties.
                if (entity is IMaterialLayer)
                {
                    IMaterialLayer layer = (IMaterialLayer)entity;
                    PolygonN poly = (layer.Properties.ContainsTemplate == false) ? ElevationViewPolygon
                        : GetLayerElevationPolygon(layer.SheathingProperties, layer);
                    PolyLine line = new PolyLine(layer.MaterialLayerMask, poly);
                    line.DrawOrderHint = Primitive.DrawingOrderHint.Sixth;
                    line.SnapTypes = Primitive.SnapType.None;
                    gp.Primitives.Add(line);
                }

                // Labels and wood-wall components are skipped. Every other drawable renders its
                // own elevation buffer, which is appended here and also stored as that entity's
                // last drawn elevation primitives.
                if (!(entity is ILabel) && !(entity is IWoodWallComponent))
                {
                    DrawingBuffer entity_gp = entity.GetDrawingBuffer(ViewType.Elevation, args);
                    gp.Primitives.AddRange(entity_gp);
                    ((EntityBase)entity).LastDrawnPrimitives.SetBuffer(ViewType.Elevation, entity_gp);
                }
            }
        }
        #region CourtesyCutStuff
        /// <summary>
        /// Returns the cut polygons for every rough opening of the given container. An opening
        /// yields cuts only if it is not a customized custom-component opening and some sheet
        /// member's elevation polygon intersects it. An empty opening list gives an empty result.
        /// </summary>
        private List<Polygon4> GetCourtesyCutPolygons(IContainRoughOpenings roughOpenings)
        {
            List<Polygon4> CourtesyCutPolygons = new List<Polygon4>();

            foreach (IRoughOpening opening in roughOpenings.ContainedRoughOpenings)
            {
                // do not do courtesy cuts if this opening has been customized
                bool openingIsModified = false;
                // Only CustomComponentRoughOpening instances can be flagged as modified; all other
                // openings count as unmodified.
                if (opening is CustomComponentRoughOpening)
                {
                    CustomComponentRoughOpening customOpening = opening as CustomComponentRoughOpening;
                    openingIsModified = ((RoughOpeningProperties)customOpening.Properties).IsCustomized;
                }

                // make note of the polygon for this opening
                PolygonN openingPolygon = GetOpeningPolygon(opening, Properties);

                // if sheet zone is not open here, do not draw courtesy cuts for this opening (00-I0056)
                if (!openingIsModified
                    && this.GetAllEntitiesOfType(typeof(ISheetMember), false).Any(x => x is ISheetMember
                    && ((ISheetMember)x).ElevationViewPolygon.Intersect(openingPolygon)))
                {
                    // Reached only when sheeting overlaps the opening. The offset insets all four
                    // corners toward the opening's interior.
                    float cutOffset = Properties.CourtesyCutOffset;

                    // store the bottom of the opening so we can check for obstructions
                    float openingBtm = openingPolygon.Bottom();
                    // Raises openingBtm to the top of each intermediate member that overlaps the
                    // opening horizontally and rises above the current bottom. Each test uses the
                    // value updated so far, so the loop ends at the highest such top. Only the
                    // first elevation polygon of each member is examined.
                    foreach (IWoodWallMember intStud in ((IEntityParent)parentWall).Entities.Filter(true, typeof(IWoodWallMember)))
                    {
                        // Ignore Jacks and kings for this calculation
                        if (intStud.Type != MemberType.IntermediateMember) continue;

                        // Intermediate members can have more than one polygon in Elev for each ICC so check them all
                        ArrayList intStudElevPolys = intStud.GetElevationPolys(true);
                        // A member with no elevation polygons is skipped, which also keeps the
                        // index below from failing.
                        if (intStudElevPolys.Count <= 0) continue;

                        // Horizontal overlap is strict: a member that only touches the opening's
                        // left or right edge is ignored.
                        PolygonN polyN = intStudElevPolys[0] as PolygonN;

                        // Ignore polygons that do not cover this opening directly
                        if (polyN.Right() <= openingPolygon.Left() || polyN.Left() >= openingPolygon.Right()) continue;

                        // Ignore studs that are not above the bottom of the opening
                        if (openingBtm >= polyN.Top()) continue;

                        // Left over polygons are directly underneath the opening and will be either a jack or IStud.
                        // IStuds in examiniation will have a top higher than the current bottom, make a note of that
                        openingBtm = polyN.Top();
                    }

                    // openingBtm only ever grows, so this is true exactly when no stud raised it.
                    // For an opening with its bottom at 0 and a stud top at 36, openingBtm becomes
                    // 36 and openingIsDoor is false.
                    bool openingIsDoor = openingPolygon.Bottom() >= openingBtm;

                    // find the four corners of the opening
                    FPoint leftTop = new FPoint(openingPolygon.Left() + cutOffset,
                                                openingPolygon.Top() - cutOffset);
                    // Left and right corners move inward by cutOffset. Top corners move down from
                    // the opening top, and bottom corners move up from the stud-adjusted bottom,
                    // not from the opening's own bottom.
                    FPoint leftBtm = new FPoint(openingPolygon.Left() + cutOffset,
                                                openingBtm + cutOffset);
                    FPoint rightTop = new FPoint(openingPolygon.Right() - cutOffset,
                                                openingPolygon.Top() - cutOffset);
                    FPoint rightBtm = new FPoint(openingPolygon.Right() - cutOffset,
                                                openingBtm + cutOffset);
                    // find courtesy cuts to draw
                    switch (Properties.CourtesyCut)
                    {
                        // none
                        case SheetZoneProperties.CourtesyType.None:
                            // CourtesyType.None adds nothing; any value not listed in the switch
                            // also adds nothing.
                            break;
                        // circles
                        case SheetZoneProperties.CourtesyType.Circle:
                            CourtesyCutPolygons.AddRange(GetCircleCourtesyCutPolygon(leftTop, leftBtm, rightTop, rightBtm));
                            break;
                        // slots
                        case SheetZoneProperties.CourtesyType.Slot:
                            CourtesyCutPolygons.AddRange(GetSlotCourtesyCutPolygon(leftTop, leftBtm, rightTop, rightBtm, openingIsDoor));
                            break;
                        // safety cuts
                        case SheetZoneProperties.CourtesyType.SafetyCut:
                            CourtesyCutPolygons.AddRange(GetSafetyCourtesyCutPolygon(leftTop, leftBtm, rightTop, rightBtm, openingPolygon.Bottom(), openingIsDoor));
                            break;
                    }
                }
            }

            return CourtesyCutPolygons;
        }

        /// <summary>
        /// Moves each corner inward by the radius to get a circle centre. It then emits the square
        /// of side CourtesyCutDiameter around that centre, built with Units.ToleranceDistance. For
        /// example, with diameter 2 and leftTop (10,50), the centre is (11,49) and the square spans
        /// (10,48) to (12,50), touching the inset corner.
        /// </summary>
        private List<Polygon4> GetCircleCourtesyCutPolygon(Daldaren.Geometry.FPoint leftTop, Daldaren.Geometry.FPoint leftBtm, Daldaren.Geometry.FPoint rightTop, Daldaren.Geometry.FPoint rightBtm)
        {
            List<Polygon4> CourtesyCuts = new List<Polygon4>();
            float radius = Properties.CourtesyCutDiameter / 2;

            // Collected once and reused for all four corner tests.
            EntityCollection allEnts = this.GetAllEntitiesOfType(typeof(ISheetMember), false);

            // Corners are reassigned to circle centres; the point-inside tests below check the
            // centre, not the original corner.
            leftTop = new FPoint(leftTop.X + radius, leftTop.Y - radius);
            leftBtm = new FPoint(leftBtm.X + radius, leftBtm.Y + radius);
            rightTop = new FPoint(rightTop.X - radius, rightTop.Y - radius);
            rightBtm = new FPoint(rightBtm.X - radius, rightBtm.Y + radius);

            // top left
            if (allEnts.Any(x => x is ISheetMember && ((ISheetMember)x).ElevationViewPolygon.IsPointInside(leftTop)))
                CourtesyCuts.Add(new Polygon4(
                    new FPoint(leftTop.X - radius, leftTop.Y - radius),
                    new FPoint(leftTop.X - radius, leftTop.Y + radius),
                    new FPoint(leftTop.X + radius, leftTop.Y + radius),
                    new FPoint(leftTop.X + radius, leftTop.Y - radius),
                    Units.ToleranceDistance));

            // bottom left
            if (allEnts.Any(x => x is ISheetMember && ((ISheetMember)x).ElevationViewPolygon.IsPointInside(leftBtm)))
                CourtesyCuts.Add(new Polygon4(
                    new FPoint(leftBtm.X - radius, leftBtm.Y - radius),
                    new FPoint(leftBtm.X - radius, leftBtm.Y + radius),
                    new FPoint(leftBtm.X + radius, leftBtm.Y + radius),
                    new FPoint(leftBtm.X + radius, leftBtm.Y - radius),
                    Units.ToleranceDistance));

            // top right
            if (allEnts.Any(x => x is ISheetMember && ((ISheetMember)x).ElevationViewPolygon.IsPointInside(rightTop)))
                CourtesyCuts.Add(new Polygon4(
                    new FPoint(rightTop.X - radius, rightTop.Y - radius),
                    new FPoint(rightTop.X - radius, rightTop.Y + radius),
                    new FPoint(rightTop.X + radius, rightTop.Y + radius),
                    new FPoint(rightTop.X + radius, rightTop.Y - radius),
                    Units.ToleranceDistance));

            // bottom right
            if (allEnts.Any(x => x is ISheetMember && ((ISheetMember)x).ElevationViewPolygon.IsPointInside(rightBtm)))
                CourtesyCuts.Add(new Polygon4(
                    new FPoint(rightBtm.X - radius, rightBtm.Y - radius),
                    new FPoint(rightBtm.X - radius, rightBtm.Y + radius),
                    new FPoint(rightBtm.X + radius, rightBtm.Y + radius),
                    new FPoint(rightBtm.X + radius, rightBtm.Y - radius),
                    Units.ToleranceDistance));
            return CourtesyCuts;
        }

        /// <summary>
        /// Each top corner gets an L of two rectangles. One runs horizontally (length by width) and
        /// one vertically (width by length). A corner gets cuts only if some sheet member contains
        /// it.
        /// </summary>
        private List<Polygon4> GetSlotCourtesyCutPolygon(Daldaren.Geometry.FPoint leftTop, Daldaren.Geometry.FPoint leftBtm, Daldaren.Geometry.FPoint rightTop, Daldaren.Geometry.FPoint rightBtm, bool openingIsDoor)
        {
            List<Polygon4> CourtesyCuts = new List<Polygon4>();
            EntityCollection allEnts = this.GetAllEntitiesOfType(typeof(ISheetMember), false);

            float width = Properties.CourtesyCutWidthSize;
            float length = Properties.CourtesyCutLengthSize;

            // top left
            if (allEnts.Any(x => x is ISheetMember && ((ISheetMember)x).ElevationViewPolygon.IsPointInside(leftTop)))
            {
                // The horizontal leg runs right from the top-left corner and downward by width.
                CourtesyCuts.Add(new Polygon4(
                    leftTop,
                    new FPoint(leftTop.X + length, leftTop.Y),
                    new FPoint(leftTop.X + length, leftTop.Y - width),
                    new FPoint(leftTop.X, leftTop.Y - width)));

                CourtesyCuts.Add(new Polygon4(
                    leftTop,
                    new FPoint(leftTop.X + width, leftTop.Y),
                    new FPoint(leftTop.X + width, leftTop.Y - length),
                    new FPoint(leftTop.X, leftTop.Y - length)));
            }
            // top right
            if (allEnts.Any(x => x is ISheetMember && ((ISheetMember)x).ElevationViewPolygon.IsPointInside(rightTop)))
            {
                // Same L shape, mirrored to run left and down from the top-right corner.
                CourtesyCuts.Add(new Polygon4(
                    rightTop,
                    new FPoint(rightTop.X, rightTop.Y - width),
                    new FPoint(rightTop.X - length, rightTop.Y - width),
                    new FPoint(rightTop.X - length, rightTop.Y)));

                CourtesyCuts.Add(new Polygon4(
                    rightTop,
                    new FPoint(rightTop.X, rightTop.Y - length),
                    new FPoint(rightTop.X - width, rightTop.Y - length),
                    new FPoint(rightTop.X - width, rightTop.Y)));
            }
            // bottom left
            if (allEnts.Any(x => x is ISheetMember && ((ISheetMember)x).ElevationViewPolygon.IsPointInside(leftBtm)))
            {
                // The vertical leg at a bottom corner is always added when the corner lies on
                // sheeting.
                CourtesyCuts.Add(new Polygon4(
                    leftBtm,
                    new FPoint(leftBtm.X, leftBtm.Y + length),
                    new FPoint(leftBtm.X + width, leftBtm.Y + length),
                    new FPoint(leftBtm.X + width, leftBtm.Y)));

                // The horizontal leg along the bottom is left out when openingIsDoor is true.
                if (!openingIsDoor)
                {
                    CourtesyCuts.Add(new Polygon4(
                        leftBtm,
                        new FPoint(leftBtm.X, leftBtm.Y + width),
                        new FPoint(leftBtm.X + length, leftBtm.Y + width),
                        new FPoint(leftBtm.X + length, leftBtm.Y)));
                }
            }
            // bottom right
            if (allEnts.Any(x => x is ISheetMember && ((ISheetMember)x).ElevationViewPolygon.IsPointInside(rightBtm)))
            {
                CourtesyCuts.Add(new Polygon4(
                    rightBtm,
                    new FPoint(rightBtm.X, rightBtm.Y + length),
                    new FPoint(rightBtm.X - width, rightBtm.Y + length),
                    new FPoint(rightBtm.X - width, rightBtm.Y)));

                // Mirrors the bottom-left rule: the horizontal leg is added only for non-door
                // openings.
                if (!openingIsDoor)
                {
                    CourtesyCuts.Add(new Polygon4(
                        rightBtm,
                        new FPoint(rightBtm.X - length, rightBtm.Y),
                        new FPoint(rightBtm.X - length, rightBtm.Y + width),
                        new FPoint(rightBtm.X, rightBtm.Y + width)));
                }
            }
            return CourtesyCuts;
        }

        /// <summary>
        /// Builds one rectangle spanning the opening's width, down from the top corners. Bottom
        /// slots are added beside it where they do not overlap it.
        /// </summary>
        private List<Polygon4> GetSafetyCourtesyCutPolygon(Daldaren.Geometry.FPoint leftTop, Daldaren.Geometry.FPoint leftBtm, Daldaren.Geometry.FPoint rightTop, Daldaren.Geometry.FPoint rightBtm, float btmOfOpening, bool openingIsDoor)
        {
            List<Polygon4> CourtesyCuts = new List<Polygon4>();
            EntityCollection allEnts = this.GetAllEntitiesOfType(typeof(ISheetMember), false);
            float width = Properties.CourtesyCutWidthSize;
            float length = Properties.CourtesyCutLengthSize;
            float safetyCutBottomHeight = Properties.SafetyCutBottomHeight;

            // Returns an empty list unless at least one top corner lies on a sheet member; the
            // bottom corners are not checked in that case.
            if (!(allEnts.Any(x => x is ISheetMember && ((ISheetMember)x).ElevationViewPolygon.IsPointInside(leftTop))
                || allEnts.Any(x => x is ISheetMember && ((ISheetMember)x).ElevationViewPolygon.IsPointInside(rightTop))))
                return CourtesyCuts;
            // get the polygon which circumscribes the safety cut
            FPoint topLeft = (ElevationViewPolygon.IsPointInside(leftTop)) ? leftTop
                : new FPoint(ElevationViewPolygon.Left(), leftTop.Y);
            // A top corner outside this zone's elevation polygon keeps its Y but takes the zone's
            // left or right edge as its X.
            FPoint topRight = (ElevationViewPolygon.IsPointInside(rightTop)) ? rightTop
                : new FPoint(ElevationViewPolygon.Right(), rightTop.Y);
            FPoint bottomLeft;
            FPoint bottomRight;

            // The rectangle's bottom is the opening's own bottom, not the stud-adjusted one, but
            // it is kept no lower than the wall bottom plus SafetyCutBottomHeight. With the wall
            // bottom at 0, a height of 6 and the opening bottom at 2, the bottom is 6.
            if (btmOfOpening < parentWall.GetWallElevPolygon().Bottom() + safetyCutBottomHeight)
            {
                bottomLeft = new FPoint(topLeft.X, parentWall.GetWallElevPolygon().Bottom() + safetyCutBottomHeight);
                bottomRight = new FPoint(topRight.X, parentWall.GetWallElevPolygon().Bottom() + safetyCutBottomHeight);
            }
            else
            {
                bottomLeft = new FPoint(topLeft.X, btmOfOpening);
                bottomRight = new FPoint(topRight.X, btmOfOpening);
            }

            // Vertices run top-left, top-right, bottom-right, bottom-left.
            Polygon4 safetyCutPoly = new Polygon4(topLeft, topRight, bottomRight, bottomLeft);
            // add cuts
            if (ElevationViewPolygon.IsAnyPointInsideOrTouching(new PolygonN(safetyCutPoly)))
            {
                // center cut if poly is drawn below top of sheet zone
                if (topLeft.Y > bottomLeft.Y)
                {
                    // Added only when the rectangle has positive height. If the clamped bottom
                    // rises to or above the inset top, the rectangle is dropped, but it is still
                    // used in the overlap tests below.
                    CourtesyCuts.Add(safetyCutPoly);
                }
                // bottom left
                Polygon4 bottomLeftCut1 = new Polygon4(
                    leftBtm,
                    new FPoint(leftBtm.X, leftBtm.Y + length),
                    new FPoint(leftBtm.X + width, leftBtm.Y + length),
                    new FPoint(leftBtm.X + width, leftBtm.Y));

                // These are the same bottom-corner slot shapes that the slot method builds:
                // vertical legs are Cut1 and horizontal legs are Cut2.
                Polygon4 bottomRightCut1 = new Polygon4(
                    rightBtm,
                    new FPoint(rightBtm.X, rightBtm.Y + length),
                    new FPoint(rightBtm.X - width, rightBtm.Y + length),
                    new FPoint(rightBtm.X - width, rightBtm.Y));

                Polygon4 bottomLeftCut2 = new Polygon4(
                    leftBtm,
                    new FPoint(leftBtm.X, leftBtm.Y + width),
                    new FPoint(leftBtm.X + length, leftBtm.Y + width),
                    new FPoint(leftBtm.X + length, leftBtm.Y));

                Polygon4 bottomRightCut2 = new Polygon4(
                    rightBtm,
                    new FPoint(rightBtm.X - length, rightBtm.Y),
                    new FPoint(rightBtm.X - length, rightBtm.Y + width),
                    new FPoint(rightBtm.X, rightBtm.Y + width));

                // A bottom slot is added only when its corner lies on sheeting and the slot does
                // not intersect the safety rectangle. Horizontal slots are also skipped for doors.
                if (allEnts.Any(x => x is ISheetMember && ((ISheetMember)x).ElevationViewPolygon.IsPointInside(leftBtm)))
                {
                    if (!(safetyCutPoly.PolygonsIntersect(bottomLeftCut1)))
                        CourtesyCuts.Add(bottomLeftCut1);
                    if (!openingIsDoor && !(safetyCutPoly.PolygonsIntersect(bottomLeftCut2)))
                        CourtesyCuts.Add(bottomLeftCut2);
                }

                if (allEnts.Any(x => x is ISheetMember && ((ISheetMember)x).ElevationViewPolygon.IsPointInside(rightBtm)))
                {
                    if (!(safetyCutPoly.PolygonsIntersect(bottomRightCut1)))
                        CourtesyCuts.Add(bottomRightCut1);
                    if (!openingIsDoor && !(safetyCutPoly.PolygonsIntersect(bottomRightCut2)))
                        CourtesyCuts.Add(bottomRightCut2);
                }
            }

            // Can still be empty if no part of the safety rectangle lies inside or touches this
            // zone's elevation polygon.
            return CourtesyCuts;
        }
        #endregion
        #endregion
    }
}
