using System;
using System.ComponentModel;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The view of a holdown connector assembly's settings, with the settings of its connectors on
    /// the top and bottom plates (null where it has none); the assembly adopts the settings it is
    /// given.
    /// </summary>
    [Serializable]
    public class DisplayHoldownConnectorComponentProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        /// <param name="properties">The assembly's settings.</param>
        /// <param name="isTemplate">Whether the settings are a template's rather than a placed assembly's.</param>
        public DisplayHoldownConnectorComponentProperties(HoldownConnectorComponentProperties properties, bool isTemplate)
        {
            ContainedProperties = properties;
            IsTemplate = isTemplate;
        }

        [Browsable(false)]
        public HoldownConnectorComponentProperties ContainedProperties { get; }

        [Browsable(false)]
        public bool IsTemplate { get; }

        /// <summary>True while the assembly is being placed.</summary>
        [Browsable(false)]
        public bool OnInput { get; set; }

        [Browsable(false)]
        public HoldownConnectorProperties TopHoldownProperties { get; set; }

        [Browsable(false)]
        public HoldownConnectorProperties BottomHoldownProperties { get; set; }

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
