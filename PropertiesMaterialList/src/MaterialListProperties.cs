using System;
using Daldaren.Shared;
using Daldaren.Materials;

// The display properties of the material lists (part 199's tables).
namespace Daldaren.DisplayProperties
{
    /// <summary>
    /// What every material list shows its cells in: the font on screen and on a layout.
    /// </summary>
    [Serializable]
    public abstract class MaterialListPropertiesBase
    {
        public OptiFont Font { get; set; }

        public OptiFont LayoutFont { get; set; }

        /// <summary>
        /// How the list's unit prices are shown (by cost or by price); null hides the unit price
        /// column (part 186's material costing rows read it).
        /// </summary>
        public CostingType? ShowUnitPricing { get; set; }

        /// <summary>
        /// How the list's total prices are shown; null hides the total price column.
        /// </summary>
        public CostingType? ShowTotalPricing { get; set; }
    }

    /// <summary>
    /// A material list's display properties.
    /// </summary>
    [Serializable]
    public class MaterialListProperties : MaterialListPropertiesBase
    {
        public MaterialListProperties()
        {
        }

        public MaterialListProperties(MaterialListProperties source)
        {
            Font = source.Font;
            LayoutFont = source.LayoutFont;
            ShowUnitPricing = source.ShowUnitPricing;
            ShowTotalPricing = source.ShowTotalPricing;
        }
    }
}
