using System;

// The settings of an element library's object, which part 193's CAD prism takes over when its
// library item changes (written from that caller; no part declares them).
namespace Daldaren.Shared.DisplayProperties.ElementLibrary
{
    /// <summary>
    /// An element library item's settings: its object kind's own settings (a prism's
    /// ElementPrismProperties), added products, colour and line style and colour scheme pattern.
    /// </summary>
    [Serializable]
    public class ElementLibraryProperties
    {
        public object ObjectTypeProperties { get; set; }

        public ProductSpecificationCollection AdditionalProducts { get; set; }

        public ColorLineStyle ColorLineStyle { get; set; }

        public Daldaren.Shared.Colorization.ColorSchemePatternProperties ColorSchemePatternProperties { get; set; }
    }
}
