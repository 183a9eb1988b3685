using System;
using System.Collections.ObjectModel;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>A set of wall settings (a job's or a library's).</summary>
    [Serializable]
    public class WallPropertiesCollection : Collection<CommonWallProperties>
    {
    }

    /// <summary>
    /// The view of one wall's settings in the property editor, composed with the views of its
    /// components' settings; a kind of wall gives its type name. The settings shown are the base
    /// properties.
    /// </summary>
    [Serializable]
    public abstract class DisplayCommonWallProperties : CompositeDisplayProperties
    {
        protected DisplayCommonWallProperties(CommonWallProperties properties)
        {
            BaseProperties = properties;
        }

        [System.ComponentModel.Browsable(false)]
        public CommonWallProperties BaseProperties { get; }

        public override PropertiesBase GetBaseProperties()
        {
            return BaseProperties;
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName => BaseProperties.Name;
    }

    /// <summary>The view of a set of wall settings of one kind.</summary>
    [Serializable]
    public abstract class DisplayWallPropertiesCollection : DisplayPropertiesBase
    {
        protected DisplayWallPropertiesCollection(WallPropertiesCollection collection)
        {
            Collection = collection;
        }

        [System.ComponentModel.Browsable(false)]
        public WallPropertiesCollection Collection { get; }
    }
}

namespace Daldaren.DisplayProperties
{
    using Daldaren.Materials;

    /// <summary>
    /// The wall settings an imported model gives: the studs' height, spacing under load and
    /// without, and the stud and header materials.
    /// </summary>
    [Serializable]
    public class PropertiesWall
    {
        public float StudHeight { get; set; }

        public float LoadBearingSpacing { get; set; }

        public float NonLoadBearingSpacing { get; set; }

        public NonDesignMaterialSelection StudMaterial { get; set; }

        public NonDesignMaterialSelection HeaderMaterial { get; set; }
    }
}
