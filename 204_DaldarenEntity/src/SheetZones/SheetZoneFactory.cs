/*
 * Builds SheetZone instances, either taking an input order as given or deriving the next free one
 * from the zones already on a parent wall. Overloads given an explicit order pass null properties
 * when that order is 0.
 */
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Geometry;
using System;

namespace Daldaren.Entity.SheetZones
{
    /// <summary>
    /// Factory class for creating ISheetZone properly
    /// </summary>
    public class SheetZoneFactory
    {
        public static ISheetZone NewInstance(PolygonN zonePoly, SheetZoneProperties props, IWoodWall parentWall)
        {
            return NewInstance(zonePoly, props, parentWall, ComponentPlacementReferenceSide.Default);
        }

        public static ISheetZone NewInstance(PolygonN zonePoly, SheetZoneProperties props, byte inputOrder)
        {
            return NewInstance(zonePoly, inputOrder == 0 ? null : props, inputOrder, ComponentPlacementReferenceSide.Default);
        }

        public static ISheetZone NewInstance(PolygonN zonePoly)
        {
            return new SheetZone(zonePoly, null, 0, ComponentPlacementReferenceSide.Default);
        }

        /// <summary>
        /// Starts at 1 and takes one past the highest InputOrder among the wall's zones on the same
        /// reference side. Zones on other sides are ignored. Example: same-side orders 1 and 3 give
        /// 4, and no same-side zones give 1.
        /// </summary>
        public static ISheetZone NewInstance(PolygonN zonePoly, SheetZoneProperties props, IWoodWall parentWall, ComponentPlacementReferenceSide inputSide)
        {
            //find available input order that is next after the last one
            byte newInputOrder = 1;
            foreach(SheetZone zone in EntityEnumerableUtilities.GetAllEntitiesOfType(parentWall, typeof(SheetZone), false))
            {
                if(zone.PlacementReferenceSide==inputSide)
                    newInputOrder = (byte)Math.Max(newInputOrder, zone.InputOrder + 1);
            }
            return new SheetZone(zonePoly, props, newInputOrder, inputSide);
        }

        public static ISheetZone NewInstance(PolygonN zonePoly, SheetZoneProperties props, byte inputOrder, ComponentPlacementReferenceSide inputSide)
        {
            return new SheetZone(zonePoly, inputOrder == 0 ? null : props, inputOrder, inputSide);
        }
    }
}
