using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Woodwall.Utilities;

namespace Daldaren.Entity.SheetZones
{
    /// <summary>
    /// The sheet zone's plan drawing: each sheet (or material layer) an outline beside the wall,
    /// coloured by how it is attached (attached or loose), shown with the zone's switch (the
    /// wall's load bearing and framing kind). Written from the zone's plan and elevation drawing.
    /// </summary>
    internal partial class SheetZone
    {
        /// <summary>The switch the zone's outlines are shown with.</summary>
        private Mask ZoneVisibilityMask
        {
            get
            {
                IWoodWall wall = parentWall;
                return wall != null
                    ? DrawingMaskCache.SheetZoneVisibility(wall.IsLoadBearing, wall.IsFieldFramed)
                    : DrawingMaskCache.SheetZoneVisibility(false, false);
            }
        }

        /// <summary>
        /// The plan colour of a sheet attached as given (attached, else loose); the attachment is
        /// taken by its value, so the zone's side attachments may be passed as they are stored.
        /// </summary>
        private Mask ZoneColorMask(Enum attachment)
        {
            Attachment value = attachment is Attachment direct ? direct : (Attachment)Convert.ToInt32(attachment);
            return DrawingMaskCache.SheetZonePlanColor(value);
        }

        /// <summary>A sheet's plan outline, filled in its colour.</summary>
        private void AddPlanPrimitivePoly(GroupPrimitive gp, PolygonN poly, Mask colorMask)
        {
            if (poly == null)
            {
                return;
            }
            PolyLine line = new PolyLine(ZoneVisibilityMask, poly);
            line.ColorMask = line.FillMask = colorMask;
            line.DrawOrderHint = Primitive.DrawingOrderHint.Secondary;
            gp.Primitives.Add(line);
        }

        /// <summary>
        /// A material layer's plan outline: as a sheet's, and coloured from the palette entry of
        /// the layer where the view colours layers apart (the layer's outline switch added to the
        /// zone's).
        /// </summary>
        private void AddPlanPrimitivePoly(GroupPrimitive gp, DrawingBufferArgs args, PolygonN poly, Mask colorMask, int colorPaletteID, IMaterialLayer layer, int layerCount)
        {
            if (poly == null)
            {
                return;
            }
            PolyLine line = new PolyLine(layer != null ? ZoneVisibilityMask | layer.MaterialLayerMask : ZoneVisibilityMask, poly);
            line.ColorMask = line.FillMask = colorMask;
            line.UsePaletteColors = true;
            line.ColorPaletteID = colorPaletteID;
            line.DrawOrderHint = Primitive.DrawingOrderHint.Secondary;
            gp.Primitives.Add(line);
        }

        /// <summary>
        /// The material layers of one side, each at its plan outline (as fabricated; else laid
        /// from the zone's face outward, one after the other by their thicknesses), coloured by
        /// the zone's attachment of that side; the running count goes on past them.
        /// </summary>
        private void AddMaterialLayerPlanPrimitives(GroupPrimitive gp, DrawingBufferArgs args, IList<IMaterialLayer> layers, ref int layerCount)
        {
            float offset = 0f;
            foreach (IMaterialLayer layer in layers)
            {
                PolygonN poly = layer.PlanPolygon;
                if (poly == null || poly.NumPoints < 3)
                {
                    poly = layer.IsPrimaryLayer
                        ? PrimaryPlanPolygon(offset, layer.MaterialThickness, layer, layer.SheathingProperties)
                        : SecondaryPlanPolygon(offset, layer.MaterialThickness, layer, layer.SheathingProperties);
                }
                offset += layer.MaterialThickness;
                Mask colorMask = layer.IsPrimaryLayer ? ZoneColorMask(Properties.AttachmentPrimary) : ZoneColorMask(Properties.AttachmentSecondary);
                AddPlanPrimitivePoly(gp, args, poly, colorMask, GetColorPaletteID(layer), layer, layerCount);
                layerCount++;
            }
        }
    }
}
