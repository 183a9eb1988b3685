using System;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// One layer of material on a face of a wood wall (numbered outward on its face): its
    /// material and thickness, and how far its ends reach past or short of the wall's where it
    /// meets other walls, and its zones. The settings do not change once made; each New_ gives a
    /// copy with one setting replaced.
    /// </summary>
    [Serializable]
    public sealed class MaterialLayerProperties
    {
        public MaterialLayerProperties(int layerNumber, bool isPrimaryLayer, NonDesignMaterialSelection material, float materialThickness)
        {
            LayerNumber = layerNumber;
            IsPrimaryLayer = isPrimaryLayer;
            Material = material;
            MaterialThickness = materialThickness;
        }

        private MaterialLayerProperties(MaterialLayerProperties source)
            : this(source.LayerNumber, source.IsPrimaryLayer, source.Material, source.MaterialThickness)
        {
            StartOverlapOffset = source.StartOverlapOffset;
            EndOverlapOffset = source.EndOverlapOffset;
            IsStartShortPlus = source.IsStartShortPlus;
            IsEndShortPlus = source.IsEndShortPlus;
            SheathingProperties = source.SheathingProperties;
            StrappingProperties = source.StrappingProperties;
            LayerZones = new System.Collections.Generic.List<MaterialLayerZoneProperties>(source.LayerZones);
            AddSeamBlocking = source.AddSeamBlocking;
        }

        /// <summary>The layer's place on its face, from 1 at the framing outward.</summary>
        public int LayerNumber { get; }

        /// <summary>True for a layer on the wall's primary face.</summary>
        public bool IsPrimaryLayer { get; }

        public NonDesignMaterialSelection Material { get; }

        public float MaterialThickness { get; }

        /// <summary>How far the layer reaches past the wall's start (short of it when negative).</summary>
        public float StartOverlapOffset { get; private set; }

        /// <summary>How far the layer reaches past the wall's end.</summary>
        public float EndOverlapOffset { get; private set; }

        /// <summary>True when the layer's start stops short of the corner by its own thickness
        /// more.</summary>
        public bool IsStartShortPlus { get; private set; }

        public bool IsEndShortPlus { get; private set; }

        /// <summary>The sheathing template the layer is laid with in place of the wall's own
        /// sheathing settings; null when it has none.</summary>
        public AutoSheetZoneProperties SheathingProperties { get; private set; }

        public bool ContainsTemplate => SheathingProperties != null;

        /// <summary>The straps the layer is made of; null when it is not a strapping layer.</summary>
        public MaterialStrappingProperties StrappingProperties { get; private set; }

        public bool IsStrapping => StrappingProperties != null;

        /// <summary>The zones laid out on the layer (none until the user adds one).</summary>
        public System.Collections.Generic.List<MaterialLayerZoneProperties> LayerZones { get; private set; } = new System.Collections.Generic.List<MaterialLayerZoneProperties>();

        public static MaterialLayerProperties New_StrappingProperties(MaterialLayerProperties source, MaterialStrappingProperties strapping)
        {
            return new MaterialLayerProperties(source) { StrappingProperties = strapping };
        }

        public static MaterialLayerProperties New_StartOverlapOffset(MaterialLayerProperties source, float offset)
        {
            return new MaterialLayerProperties(source) { StartOverlapOffset = offset };
        }

        public static MaterialLayerProperties New_EndOverlapOffset(MaterialLayerProperties source, float offset)
        {
            return new MaterialLayerProperties(source) { EndOverlapOffset = offset };
        }

        public static MaterialLayerProperties New_StartShortPlus(MaterialLayerProperties source, bool shortPlus)
        {
            return new MaterialLayerProperties(source) { IsStartShortPlus = shortPlus };
        }

        /// <summary>
        /// Whether blocking is framed behind the layer's horizontal sheet seams (the wall's seam
        /// blocking; a layer of lumber boards gets none). A new layer's seams are blocked.
        /// </summary>
        public bool AddSeamBlocking { get; private set; } = true;

        public static MaterialLayerProperties New_EndShortPlus(MaterialLayerProperties source, bool shortPlus)
        {
            return new MaterialLayerProperties(source) { IsEndShortPlus = shortPlus };
        }
    }
}
