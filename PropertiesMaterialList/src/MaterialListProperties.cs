using System;
using Daldaren.Shared;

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
        }
    }
}
