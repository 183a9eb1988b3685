using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;

namespace Daldaren.ServiceInterfaces
{
    public partial class NailingRegionPolygonComponents
    {
        /// <summary>
        /// The polygons the region is made of where it is not one outline (a row of members, the
        /// pieces of a sheet): RegionPolygon bounds them.
        /// </summary>
        public List<PolygonN> ComplexRegionPolygons { get; set; } = new List<PolygonN>();

        /// <summary>
        /// Mirrors the region's outline and its pieces across the wall's mirror line (across the
        /// outline's own upright centre line when the region has no wall's), as a manual region is
        /// mirrored with its wall.
        /// </summary>
        public void ReflectRegionPolygon()
        {
            if (RegionPolygon == null)
                return;
            LineEq mirrorLine = MirrorLine;
            if (mirrorLine == null)
            {
                float left = RegionPolygon.Left();
                mirrorLine = new FPoint(left + 0.5f * (RegionPolygon.Right() - left), 0f).VerticalLine();
            }
            RegionPolygon = RegionPolygon.Reflect(mirrorLine);
            ComplexRegionPolygons = ComplexRegionPolygons.Select(polygon => polygon.Reflect(mirrorLine)).ToList();
        }
    }
}
