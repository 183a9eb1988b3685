using System.Collections.Generic;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity.SheetZones
{
    /// <summary>
    /// The sheet zone's material layers as its strapping reads them: the outline a layer's straps
    /// are laid in, the mask a layer is drawn in and how far a layer stands off the wall.
    /// </summary>
    internal partial class SheetZone
    {
        /// <summary>
        /// The wall polygon with each corner moved in past the straps along its sides (and their
        /// hold backs), for the sides asked for.
        /// </summary>
        public PolygonN WallAdjustedPolygon(PolygonN wallPolygon, StrappingStruct strappingStruct, bool includeLeftRightStrapping, bool includeTopBottomStrapping)
        {
            FPoint[] corners = wallPolygon.Points;
            var adjusted = new FPoint[corners.Length];
            for (int i = 0; i < corners.Length; i++)
            {
                adjusted[i] = AdjustPolygonPoint(strappingStruct, corners[i], wallPolygon, includeLeftRightStrapping, includeTopBottomStrapping);
            }
            return new PolygonN(adjusted);
        }

        /// <summary>
        /// Marks the short plus members of each of the zone's layers as attached at the ends where
        /// the layer turns a short plus corner (its start, its end).
        /// </summary>
        public void AttachShortPlusMembers()
        {
            foreach (IMaterialLayer layer in Entities.Filter<IMaterialLayer>())
            {
                foreach (IShortPlus member in layer.Entities.Filter<IShortPlus>())
                {
                    member.IsAttachedStart = layer.IsStartShortPlus;
                    member.IsAttachedEnd = layer.IsEndShortPlus;
                }
            }
        }

        public Mask MaterialLayerMask(IMaterialLayer layer)
        {
            return layer.MaterialLayerMask;
        }

        /// <summary>The mask of the zone's layer that the properties describe (its side and number); none when the zone has no such layer.</summary>
        public Mask MaterialLayerMask(MaterialLayerProperties layerProps)
        {
            IMaterialLayer layer = Entities.Filter<IMaterialLayer>()
                .FirstOrDefault(l => l.IsPrimaryLayer == layerProps.IsPrimaryLayer && l.LayerNumber == layerProps.LayerNumber);
            return layer != null ? layer.MaterialLayerMask : Mask.None;
        }

        /// <summary>
        /// How far the layer stands off the wall's framing: the thickness of the zone's layers on
        /// the same face that lie between it and the wall (the lower numbered ones).
        /// </summary>
        public float GetLayerOffset(IMaterialLayer layer)
        {
            IEnumerable<IMaterialLayer> sameFace = layer.IsPrimaryLayer ? PrimaryMaterialLayers : SecondaryMaterialLayers;
            return sameFace.Where(l => l.LayerNumber < layer.LayerNumber).Sum(l => l.MaterialThickness);
        }
    }
}
