using System.Linq;
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity.SheetZones
{
    internal partial class SheetZone
    {
        /// <summary>
        /// Puts a strap of the layer's strapping on the polygon into the layer: of the strapping's
        /// material, fastened as the layer is, standing off the face by the layers before it on its
        /// side. A strap at a side of the layer is a loose end when the strapping leaves its ends
        /// loose. A polygon with no area makes no strap. Whether a strap was put in (the zone keeps
        /// the polygons of the straps it laid).
        /// </summary>
        private bool AddStrappingEntityToLayer(PolygonN polygon, IMaterialLayer layer, StrappingStruct strapping,
            StrappingEntity.StrappingLocation location, AutoSheetZoneProperties sheetZoneProps)
        {
            if (polygon == null || polygon.NumPoints < 3 || layer == null || strapping.StrappingMaterial == null)
                return false;
            bool atSide = location == StrappingEntity.StrappingLocation.Left || location == StrappingEntity.StrappingLocation.Right
                || location == StrappingEntity.StrappingLocation.Top || location == StrappingEntity.StrappingLocation.Bottom;
            StrappingEntity strap = new StrappingEntity();
            strap.Fabricate(polygon, strapping.StrappingMaterial, LayerOffset(layer), location, layer.IsPrimaryLayer,
                strapping.IsLooseEnds && atSide, layer.Attachment, false);
            layer.AddEntity(strap);
            return true;
        }

        // How far a layer stands off the wall's face: the thicknesses of the zone's layers before it
        // (lower numbers) on the same side.
        private float LayerOffset(IMaterialLayer layer)
        {
            return Entities.OfType<IMaterialLayer>()
                .Where(other => other != layer && other.IsPrimaryLayer == layer.IsPrimaryLayer && other.LayerNumber < layer.LayerNumber)
                .Sum(other => other.MaterialThickness);
        }
    }
}
