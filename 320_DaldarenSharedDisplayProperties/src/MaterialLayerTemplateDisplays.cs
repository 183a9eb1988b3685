using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The wall outline a material layer template is drawn on in its editor: the wall's height and
    /// length (the outline runs from the origin at its bottom left).
    /// </summary>
    [Serializable]
    public class MaterialLayerBackgroundProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        public MaterialLayerBackgroundProperties()
        {
        }

        public MaterialLayerBackgroundProperties(MaterialLayerBackgroundProperties source)
        {
            if (source == null)
                return;
            WallHeight = source.WallHeight;
            WallLength = source.WallLength;
        }

        public override void InitializeDefaultValues()
        {
        }

        public float WallHeight { get; set; }

        public float WallLength { get; set; }
    }

    /// <summary>The template background's outline as its editor shows it.</summary>
    [Serializable]
    public class DisplayMaterialLayerBackgroundProperties : LormeNix.DisplayProperties.CompositeDisplayProperties
    {
        public DisplayMaterialLayerBackgroundProperties(MaterialLayerBackgroundProperties properties)
        {
            Properties = new MaterialLayerBackgroundProperties(properties);
        }

        [System.ComponentModel.Browsable(false)]
        public MaterialLayerBackgroundProperties Properties { get; }

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return Properties;
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }

    /// <summary>
    /// A material layer template's settings as its editor shows them (beside the background's,
    /// when the second argument says they are shown within another's).
    /// </summary>
    [Serializable]
    public class DisplayMaterialLayerTemplateProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayMaterialLayerTemplateProperties(MaterialLayerTemplateProperties properties, bool composite)
        {
            Properties = properties;
            Composite = composite;
        }

        [System.ComponentModel.Browsable(false)]
        public MaterialLayerTemplateProperties Properties { get; }

        /// <summary>Whether the settings are shown within another entity's.</summary>
        [System.ComponentModel.Browsable(false)]
        public bool Composite { get; }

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
