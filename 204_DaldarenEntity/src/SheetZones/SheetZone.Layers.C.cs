using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity.SheetZones
{
    internal partial class SheetZone
    {
        /// <summary>
        /// The holes of the wall's openings as the zone's sheets see them (each rough opening's
        /// hole with the settings' gaps), moved as the opening's framing asks when adjusted.
        /// </summary>
        private List<PolygonN> GetOpeningPolygons(SheetZoneProperties openingSheetZoneProps, bool adjustToOpening)
        {
            List<PolygonN> polygons = new List<PolygonN>();
            foreach (IContainRoughOpenings opening in parentWall.GetAllEntitiesOfType(typeof(IContainRoughOpenings), false))
            {
                foreach (IRoughOpening roughOpening in opening.ContainedRoughOpenings)
                {
                    PolygonN polygon = GetOpeningPolygon(roughOpening, openingSheetZoneProps);
                    if (adjustToOpening)
                    {
                        polygon = AdjustOpeningPolygon(true, opening, polygon);
                    }
                    polygons.Add(polygon);
                }
            }
            return polygons;
        }

        /// <summary>
        /// Lays the zone's primary sheets over its regions, at the zone's offset, in its primary
        /// material (the secondary layer is laid one primary thickness further out, staggered as
        /// its settings say; the primary layer sets the joints the secondary one staggers from).
        /// </summary>
        private void FabricatePrimaryLayer(List<PolygonN> regions, List<PolygonN> openingRegions, List<PolygonN> interferingRegions, float zoneOffset)
        {
            FabricateZoneLayer(regions, openingRegions, interferingRegions, false, this.Properties.PrimaryMaterialPicker, zoneOffset, this.Properties);
        }
    }
}
