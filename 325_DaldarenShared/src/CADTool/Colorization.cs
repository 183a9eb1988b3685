using System;

// An entity's colour scheme settings (written from part 193's callers; no part declares them).
namespace Daldaren.Shared.Colorization
{
    /// <summary>
    /// The pattern an object is coloured with by a colour scheme.
    /// </summary>
    [Serializable]
    public class ColorSchemePatternProperties
    {
        public ColorSchemePatternProperties(ColorSchemePatternProperties other)
        {
        }
    }
}

namespace Daldaren.Shared
{
    /// <summary>
    /// The colour scheme settings an entity keeps (null where it keeps none).
    /// </summary>
    public interface IColorizationSchemeProperties
    {
        Daldaren.Shared.Colorization.ColorSchemePatternProperties ColorSchemePatternProperties { get; set; }
    }
}
