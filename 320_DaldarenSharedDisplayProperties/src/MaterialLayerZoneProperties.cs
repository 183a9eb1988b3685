using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A zone of a wall's material layer (part 204's layer zones): the layer's settings list its
    /// zones, and a zone on the wall is matched to its settings by the ID.
    /// </summary>
    [Serializable]
    public class MaterialLayerZoneProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        public MaterialLayerZoneProperties()
        {
            ID = Guid.NewGuid();
        }

        public override void InitializeDefaultValues()
        {
        }

        public Guid ID { get; set; }
    }

    /// <summary>
    /// The settings of a material layer template (the layers a wall's face is laid with, kept in
    /// the template library); the members come with their callers.
    /// </summary>
    [Serializable]
    public class MaterialLayerTemplateProperties : LormeNix.DisplayProperties.PropertiesBase
    {
        public override void InitializeDefaultValues()
        {
        }
    }
}
