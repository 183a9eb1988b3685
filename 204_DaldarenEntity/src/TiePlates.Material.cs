using System;
using Daldaren.Materials;

namespace Daldaren.Entity
{
    /// <summary>
    /// A tie plate's settings: the material it is cut from (part 283's ShopNet export writes the
    /// plate's board from it). No file gives a default: a plate has none until one is picked.
    /// </summary>
    [Serializable]
    public class TiePlateProperties
    {
        public TiePlateProperties()
        {
        }

        public TiePlateProperties(TiePlateProperties source)
        {
            if (source == null)
                return;
            TiePlateMaterialSelector = source.TiePlateMaterialSelector;
        }

        /// <summary>The material the plate is cut from.</summary>
        public NonDesignMaterialSelection TiePlateMaterialSelector { get; set; }
    }

    public partial class TiePlates
    {
        private TiePlateProperties properties;

        /// <summary>The plate's settings.</summary>
        public TiePlateProperties Properties
        {
            get { return properties ?? (properties = new TiePlateProperties()); }
            set { properties = value; }
        }

        /// <summary>The plate's material, as its settings pick it.</summary>
        public MaterialSelectionBase MaterialPicker
        {
            get { return Properties.TiePlateMaterialSelector; }
        }

        /// <summary>The plate's length: along its reference segment (0 without one), as its
        /// material data gives it.</summary>
        public float Length
        {
            get { return RefSegment == null ? 0f : RefSegment.StartPoint.Distance(RefSegment.EndPoint); }
        }
    }
}
