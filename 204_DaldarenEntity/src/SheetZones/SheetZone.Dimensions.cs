using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity.SheetZones
{
    internal partial class SheetZone
    {
        /// <summary>The switch of the dimensions of the zone's layer that the properties describe: the layer's own mask (its dimensions show with it).</summary>
        public Mask MaterialLayerDimensionMask(MaterialLayerProperties layerProps)
        {
            return MaterialLayerMask(layerProps);
        }

        /// <summary>The switch of the layer's dimensions: the layer's own mask.</summary>
        public Mask MaterialLayerDimensionMask(IMaterialLayer layer)
        {
            return MaterialLayerMask(layer);
        }
    }
}
