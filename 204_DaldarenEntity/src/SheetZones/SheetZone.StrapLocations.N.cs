using System;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity.SheetZones
{
    internal partial class SheetZone
    {
        /// <summary>
        /// Where the first and the last strap of a sheathing region fall (their left edges): the
        /// straps run at the strapping spacing from the layer's margin (the first region's left),
        /// so a region holds those whose whole width lies within it. Without a spacing the straps
        /// sit at the region's edges. A region too narrow for a strap holds none: its first is
        /// then at its right and its last a strap's width before its left, so the gap beside it
        /// is not narrowed.
        /// </summary>
        private void GetLastStrappingLocation(PolygonN regionPolygon, StrappingStruct strappingStruct, float plyMargin, out float firstStrappingLocation, out float lastStrappingLocation)
        {
            float tolerance = Units.ToleranceDistance;
            float left = regionPolygon.Left();
            float right = regionPolygon.Right();
            float width = strappingStruct.Width;
            float spacing = strappingStruct.StrappingSpacing;
            if (spacing <= tolerance)
            {
                firstStrappingLocation = left;
                lastStrappingLocation = right - width;
                return;
            }
            double firstIndex = Math.Ceiling((left - plyMargin - tolerance) / spacing);
            double lastIndex = Math.Floor((right - width - plyMargin + tolerance) / spacing);
            if (lastIndex < firstIndex)
            {
                firstStrappingLocation = right;
                lastStrappingLocation = left - width;
                return;
            }
            firstStrappingLocation = plyMargin + (float)(firstIndex * spacing);
            lastStrappingLocation = plyMargin + (float)(lastIndex * spacing);
        }
    }
}
