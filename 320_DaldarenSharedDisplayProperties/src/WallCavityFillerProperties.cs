using System;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>The filler placed in a wood wall's cavities: its material. The settings do not
    /// change once made; New_MaterialPicker gives a copy with another material.</summary>
    [Serializable]
    public sealed class WallCavityFillerProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        public override void InitializeDefaultValues()
        {
        }

        public WallCavityFillerProperties(NonDesignMaterialSelection materialPicker)
        {
            MaterialPicker = materialPicker;
        }

        public static WallCavityFillerProperties New_MaterialPicker(WallCavityFillerProperties source, NonDesignMaterialSelection materialPicker)
        {
            return new WallCavityFillerProperties(materialPicker);
        }

        public NonDesignMaterialSelection MaterialPicker { get; }

        /// <summary>True when no insulation material is chosen for the cavities.</summary>
        public bool InsulationMaterialIsNone => MaterialPicker?.SelectedInstanceMaterial == null;
    }

    /// <summary>The view of a wall's cavity filler settings.</summary>
    [Serializable]
    public class DisplayWallCavityFillerProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayWallCavityFillerProperties(WallCavityFillerProperties properties)
        {
            Properties = properties;
        }

        [System.ComponentModel.Browsable(false)]
        public WallCavityFillerProperties Properties { get; }

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return Properties;
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
