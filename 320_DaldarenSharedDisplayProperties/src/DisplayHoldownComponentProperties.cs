using System;
using System.ComponentModel;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The view of a holdown assembly's settings, with the settings of its holdowns on the top and
    /// bottom plates (null where it has none); the assembly adopts the settings it is given.
    /// </summary>
    [Serializable]
    public class DisplayHoldownComponentProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        /// <param name="properties">The assembly's settings.</param>
        /// <param name="isTemplate">Whether the settings are a template's rather than a placed assembly's.</param>
        public DisplayHoldownComponentProperties(HoldownComponentProperties properties, bool isTemplate)
        {
            ContainedProperties = properties;
            IsTemplate = isTemplate;
        }

        [Browsable(false)]
        public HoldownComponentProperties ContainedProperties { get; }

        [Browsable(false)]
        public bool IsTemplate { get; }

        /// <summary>True while the assembly is being placed.</summary>
        [Browsable(false)]
        public bool OnInput { get; set; }

        [Browsable(false)]
        public HoldownProperties TopHoldownProperties { get; set; }

        [Browsable(false)]
        public HoldownProperties BottomHoldownProperties { get; set; }

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
