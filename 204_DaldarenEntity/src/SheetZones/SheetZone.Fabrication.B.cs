using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity.SheetZones
{
    /// <summary>
    /// The zone's sheet fabrication: the holes of the openings as the sheets meet them, the areas
    /// the sheets leave out, the sheets laid in rows over the zone's regions (in the zone itself or
    /// in a material layer), the strapping of a strapping layer, and a layer's outline in the
    /// elevation. Written from the zone's callers (DoZoneFabrication, FabricateLayerRegions, the
    /// strapping passes and the elevation drawing).
    /// </summary>
    internal partial class SheetZone
    {
        // A guard against a layout that never ends (a sheet of no size).
        private const int MaxSheetsPerRow = 1000;

        /// <summary>
        /// The opening's hole as the zone's sheets meet it. Where the sheets stop at the opening's
        /// framing (SheetOpenings is Framing) and the hole is to be adjusted, it grows to the outer
        /// edges of the opening's framing members that line it (jack studs at its sides, the header
        /// above, the sill below); else it stays as given.
        /// </summary>
        private PolygonN AdjustOpeningPolygon(bool adjustToFraming, IContainRoughOpenings opening, PolygonN polygon)
        {
            if (!adjustToFraming || polygon == null || polygon.NumPoints < 3 || Properties == null
                || Properties.SheetOpenings != SheetZoneProperties.SheetOpeningsType.Framing)
            {
                return polygon;
            }
            IEntityContainer container = opening as IEntityContainer;
            if (container == null)
            {
                return polygon;
            }
            float tol = Units.ToleranceDistance;
            float left = polygon.Left(), right = polygon.Right(), top = polygon.Top(), bottom = polygon.Bottom();
            float newLeft = left, newRight = right, newTop = top, newBottom = bottom;
            foreach (IWoodWallMember member in container.GetAllEntitiesOfType(typeof(IWoodWallMember), true))
            {
                PolygonN poly = member.Poly;
                if (poly == null || poly.NumPoints < 3)
                {
                    continue;
                }
                float l = poly.Left(), r = poly.Right(), t = poly.Top(), b = poly.Bottom();
                bool besideHole = b < top - tol && t > bottom + tol;
                bool overHole = l < right - tol && r > left + tol;
                if (besideHole && Math.Abs(r - left) <= tol)
                {
                    newLeft = Math.Min(newLeft, l);
                }
                if (besideHole && Math.Abs(l - right) <= tol)
                {
                    newRight = Math.Max(newRight, r);
                }
                if (overHole && Math.Abs(b - top) <= tol)
                {
                    newTop = Math.Max(newTop, t);
                }
                if (overHole && Math.Abs(t - bottom) <= tol)
                {
                    newBottom = Math.Min(newBottom, b);
                }
            }
            if (newLeft == left && newRight == right && newTop == top && newBottom == bottom)
            {
                return polygon;
            }
            return new PolygonN(new Polygon4(newLeft, newTop, newRight, newTop, newRight, newBottom, newLeft, newBottom));
        }

        /// <summary>
        /// The areas of the zone its sheets leave out: the wall's beam pockets, and the zones on the
        /// same face that are rebated into the wall (they lie in the sheets' plane) where they
        /// overlap this one.
        /// </summary>
        private void FindInterferingRegions(out List<PolygonN> interferingRegions)
        {
            interferingRegions = new List<PolygonN>();
            PolygonN zonePolygon = ZonePolygon;
            if (zonePolygon == null || zonePolygon.NumPoints < 3 || parentWall == null)
            {
                return;
            }
            foreach (BeamPocket pocket in EntityEnumerableUtilities.GetAllEntitiesOfType(parentWall, typeof(BeamPocket)).OfType<BeamPocket>())
            {
                BeamPocket.PocketRegion2D region = pocket.BeamPocketRegion;
                float bottom = region.BtmEndPt.Y, top = region.TopEndPt.Y;
                PolygonN pocketPolygon = new PolygonN(new Polygon4(region.XLeft, top, region.XRight, top, region.XRight, bottom, region.XLeft, bottom));
                interferingRegions.AddRange(ClipSheetToRegion(pocketPolygon, zonePolygon));
            }
            if (Properties != null && !Properties.IsZoneRebated)
            {
                foreach (SheetZone zone in EntityEnumerableUtilities.GetAllEntitiesOfType(parentWall, typeof(SheetZone)).OfType<SheetZone>())
                {
                    if (zone != this && zone.Properties != null && zone.Properties.IsZoneRebated
                        && zone.PlacementReferenceSide == PlacementReferenceSide && zone.ZonePolygon != null)
                    {
                        interferingRegions.AddRange(ClipSheetToRegion(zone.ZonePolygon, zonePolygon));
                    }
                }
            }
        }

        /// <summary>
        /// Lays one layer of the zone's sheets (primary or secondary) over the regions away from the
        /// openings and those above and below them, in the material, at the offset off the zone's
        /// face, staggered (its first sheets half a sheet wide) when asked; the sheets go into the
        /// zone, and their rows into the zone's fabrication data.
        /// </summary>
        private void FabricateZoneLayer(List<PolygonN> regions, List<PolygonN> openingRegions, List<PolygonN> interferingRegions, bool stagger,
            NonDesignMaterialSelection material, float zoneOffset, SheetZoneProperties props)
        {
            if (props == null)
            {
                return;
            }
            bool secondary = material != null && ReferenceEquals(material, props.SecondaryMaterialPicker) && !ReferenceEquals(material, props.PrimaryMaterialPicker);
            Attachment attachment = secondary ? props.AttachmentSecondary : props.AttachmentPrimary;
            bool primarySide = PlacementReferenceSide != ComponentPlacementReferenceSide.Secondary;
            LaySheets(this, (regions ?? new List<PolygonN>()).Concat(openingRegions ?? new List<PolygonN>()), interferingRegions, stagger,
                material, zoneOffset, props, primarySide, attachment);
        }

        /// <summary>
        /// Lays the sheets of a material layer (a sheathing or gypsum layer; a strapping layer is
        /// strapped instead) over its outline, broken round the wall's openings, at the layer's
        /// offset, every second layer staggered when the zone staggers its layers. False when the
        /// layer has no material or no sheet could be laid.
        /// </summary>
        private bool FabricateMaterialLayerRegion(IMaterialLayer layer, bool clipRegions, ref float layerOffset)
        {
            if (layer == null || layer.Properties == null || Properties == null)
            {
                return false;
            }
            NonDesignMaterialSelection material = UsedLayerMaterial(layer.Properties);
            if (material == null || material.SelectedInstanceMaterial == null)
            {
                return false;
            }
            List<PolygonN> outlines = layer.LayerRegionPolygons != null && layer.LayerRegionPolygons.Count > 0
                ? layer.LayerRegionPolygons
                : new List<PolygonN> { LayerPolygon(layer.Properties.ContainsTemplate ? layer.SheathingProperties : AutoSheetZoneProps, layer) };
            List<PolygonN> openings = GetOpeningPolygons(Properties, true);
            List<PolygonN> interferingRegions;
            FindInterferingRegions(out interferingRegions);
            bool stagger = Properties.StaggerLayers && layer.LayerNumber % 2 == 0;
            int made = 0;
            foreach (PolygonN outline in outlines)
            {
                if (outline == null || outline.NumPoints < 3)
                {
                    continue;
                }
                List<PolygonN> regions, openingRegions;
                BreakPolygonHelper.BreakPolygonIntoRegions(outline, openings, clipRegions, out regions, out openingRegions);
                made += LaySheets(layer, regions.Concat(openingRegions), interferingRegions, stagger, material, layerOffset, Properties,
                    layer.IsPrimaryLayer, Properties.AttachmentPrimary);
            }
            return made > 0;
        }

        /// <summary>
        /// Straps a strapping layer (false for any other layer): rows of straps along the top and
        /// bottom and up the sides of the layer's outline, straps round the openings when asked,
        /// the straps of the layer's pattern (at the stud locations for the normal direction, else
        /// laid out across the layer as its direction says), then the straps cut where they cross
        /// the openings.
        /// </summary>
        private bool FabricateStrappingRegion(IMaterialLayer layer)
        {
            if (layer == null || layer.Properties == null || !layer.Properties.IsStrapping)
            {
                return false;
            }
            StrappingStruct strapping = layer.Properties.StrappingProperties.GetStrappingStruct();
            AutoSheetZoneProperties autoProps = layer.Properties.ContainsTemplate ? layer.SheathingProperties : AutoSheetZoneProps;
            SheetZoneProperties openingProps = Properties;
            float offset = GetLayerOffset(layer);
            PolygonN region = LayerPolygon(autoProps, layer);
            if (region == null || region.NumPoints < 3)
            {
                return false;
            }
            List<PolygonN> openings = GetOpeningPolygons(openingProps, true);
            List<PolygonN> topAndBottom = ApplyTopAndBottomWallStrapping(region, strapping, layer, autoProps);
            ApplyLeftAndRightWallStrappings(region, strapping, layer, topAndBottom, autoProps);
            if (strapping.IsStrappingAroundOpening)
            {
                StrappingsAroundOpenings(openings, strapping, autoProps, openingProps, region, layer, offset);
            }
            if (strapping.StrappingDirection == StrappingDirectionOption.Normal)
            {
                DoStrappingsStudLocation(strapping, layer, WallAdjustedPolygon(region, strapping, true, true), offset, autoProps, openingProps);
            }
            else
            {
                RemainingStrappings(strapping, autoProps, openingProps, region, layer, openings);
            }
            CheckStrappingsThroughOpenings(strapping, autoProps, openingProps, region, layer, offset);
            return true;
        }

        /// <summary>
        /// A material layer's outline in the wall's elevation as it is shown (mirrored when the
        /// elevation starts at the wall's right end): the wall's sheathing outline held back at its
        /// edges by the sheathing settings, within the zone.
        /// </summary>
        private PolygonN GetLayerElevationPolygon(AutoSheetZoneProperties sheathingProperties, IMaterialLayer layer)
        {
            PolygonN polygon = LayerPolygon(sheathingProperties, layer);
            if (polygon != null && parentWall.StartsAtRightEnd)
            {
                polygon = ParentWall.MirrorElevation(polygon);
            }
            return polygon;
        }

        // The layer's outline in the wall's own elevation frame: the sheathing outline held back at
        // its left, right, bottom and top edges (left and right as the elevation shows them), cut to
        // the zone (its largest piece); the zone's own outline when the wall gives none.
        private PolygonN LayerPolygon(AutoSheetZoneProperties sheathingProperties, IMaterialLayer layer)
        {
            IWoodWall wall = parentWall as IWoodWall;
            if (wall == null || sheathingProperties == null)
            {
                return ZonePolygon;
            }
            bool fromRight = parentWall.StartsAtRightEnd;
            float startHoldback = fromRight ? sheathingProperties.RightEdgePanelHoldback : sheathingProperties.LeftEdgePanelHoldback;
            float endHoldback = fromRight ? sheathingProperties.LeftEdgePanelHoldback : sheathingProperties.RightEdgePanelHoldback;
            PolygonN sheathing = wall.CalcSheathingPolygon(startHoldback, endHoldback, sheathingProperties.BottomEdgePanelHoldback,
                sheathingProperties.TopEdgePanelHoldback, false, layer);
            if (sheathing == null || sheathing.NumPoints < 3 || ZonePolygon == null)
            {
                return ZonePolygon;
            }
            List<PolygonN> pieces = ClipSheetToRegion(sheathing, ZonePolygon);
            return pieces.Count == 0 ? ZonePolygon : pieces.OrderByDescending(piece => piece.Area()).First();
        }

        // Lays sheets over the regions into the container and the zone's fabrication data (one
        // page, an area a region, a row a linked list); gives how many were laid.
        private int LaySheets(IEntityContainer target, IEnumerable<PolygonN> regions, List<PolygonN> interferingRegions, bool stagger,
            NonDesignMaterialSelection material, float offset, SheetZoneProperties props, bool primarySide, Attachment attachment)
        {
            if (material == null || material.SelectedInstanceMaterial == null || props == null)
            {
                return 0;
            }
            int made = 0;
            List<List<LinkedList<SheetMember>>> page = new List<List<LinkedList<SheetMember>>>();
            foreach (PolygonN region in regions)
            {
                if (region == null || region.NumPoints < 3)
                {
                    continue;
                }
                List<LinkedList<SheetMember>> area = LaySheetsInRegion(target, region, interferingRegions, stagger, material, offset, props, primarySide, attachment);
                made += area.Sum(row => row.Count);
                if (area.Count > 0)
                {
                    page.Add(area);
                }
            }
            if (page.Count > 0 && zoneFabricationData != null)
            {
                zoneFabricationData.Add(page);
            }
            return made;
        }

        /// <summary>
        /// The region's sheets, row by row from the layout's start edge (its bottom for the
        /// elevation layouts, its top for the plan ones), each row from the layout's start side
        /// (left or right): full sheets of the material (its length across for a vertical
        /// orientation), the last of a row or the last row cut to what is left, the gap between
        /// sheets left at each sheet's far edges, each sheet cut to the region and clear of the
        /// areas left out. A sheet of the full size is a full sheet, any other a partial one.
        /// </summary>
        private List<LinkedList<SheetMember>> LaySheetsInRegion(IEntityContainer target, PolygonN region, List<PolygonN> interferingRegions, bool stagger,
            NonDesignMaterialSelection material, float offset, SheetZoneProperties props, bool primarySide, Attachment attachment)
        {
            List<LinkedList<SheetMember>> area = new List<LinkedList<SheetMember>>();
            float tol = Units.ToleranceDistance;
            float left = region.Left(), right = region.Right(), bottom = region.Bottom(), top = region.Top();
            LineEq startVertical, endVertical, startHorizontal, endHorizontal;
            SetupFabricationData(region, props.LayoutStartLocation, out startVertical, out endVertical, out startHorizontal, out endHorizontal);
            bool fromRight = startVertical != null && Math.Abs(startVertical.A) > tol
                && Math.Abs(-startVertical.C / startVertical.A - right) < Math.Abs(-startVertical.C / startVertical.A - left);
            bool fromTop = startHorizontal != null && Math.Abs(startHorizontal.B) > tol
                && Math.Abs(-startHorizontal.C / startHorizontal.B - top) < Math.Abs(-startHorizontal.C / startHorizontal.B - bottom);
            float gap = Math.Max(0f, props.GapBetweenSheets);
            float remainingHeight = top - bottom;
            float rowEdge = fromTop ? top : bottom;
            for (int rowIndex = 0; remainingHeight > tol && rowIndex < MaxSheetsPerRow; rowIndex++)
            {
                SheetZoneProperties.SheetOrientationType rowOrientation;
                float sheetWidth, sheetHeight;
                DetermineSheetDimension(material, remainingHeight, props.SheetOrientation, false, out rowOrientation, out sheetWidth, out sheetHeight);
                if (sheetWidth <= tol || sheetHeight <= tol)
                {
                    break;
                }
                float rowHeight = Math.Min(sheetHeight, remainingHeight);
                float y0 = fromTop ? rowEdge - rowHeight : rowEdge;
                float y1 = y0 + rowHeight;
                if (rowHeight - gap > tol)
                {
                    if (fromTop)
                    {
                        y0 += gap;
                    }
                    else
                    {
                        y1 -= gap;
                    }
                }
                LinkedList<SheetMember> row = new LinkedList<SheetMember>();
                float remainingWidth = right - left;
                float edge = fromRight ? right : left;
                for (int column = 0; remainingWidth > tol && column < MaxSheetsPerRow; column++)
                {
                    float width = Math.Min(column == 0 && stagger ? sheetWidth / 2f : sheetWidth, remainingWidth);
                    float x0 = fromRight ? edge - width : edge;
                    float x1 = x0 + width;
                    if (width - gap > tol)
                    {
                        if (fromRight)
                        {
                            x0 += gap;
                        }
                        else
                        {
                            x1 -= gap;
                        }
                    }
                    PolygonN sheet = new PolygonN(new Polygon4(x0, y1, x1, y1, x1, y0, x0, y0));
                    foreach (PolygonN piece in ClipSheetToRegion(sheet, region))
                    {
                        IEnumerable<PolygonN> clear = interferingRegions == null || interferingRegions.Count == 0
                            ? new List<PolygonN> { piece }
                            : SubtractPolygons(piece, interferingRegions);
                        foreach (PolygonN part in clear)
                        {
                            if (part == null || part.NumPoints < 3 || part.Area() <= tol * tol)
                            {
                                continue;
                            }
                            bool full = Math.Abs(part.Area() - sheetWidth * sheetHeight) <= sheetWidth * sheetHeight * 0.001f;
                            SheetMember member = new SheetMember(part, material, offset, primarySide, rowOrientation,
                                full ? MemberType.FullSheet : MemberType.PartialSheet, attachment);
                            if (target.AddEntity(member))
                            {
                                row.AddLast(member);
                            }
                        }
                    }
                    edge = fromRight ? edge - width : edge + width;
                    remainingWidth -= width;
                }
                if (row.Count > 0)
                {
                    area.Add(row);
                }
                rowEdge = fromTop ? rowEdge - rowHeight : rowEdge + rowHeight;
                remainingHeight -= rowHeight;
            }
            return area;
        }
    }
}
