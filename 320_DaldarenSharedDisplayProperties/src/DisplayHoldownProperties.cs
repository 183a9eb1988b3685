using System;
using System.ComponentModel;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The view of a holdown's settings: a copy of them, so that editing the view leaves the
    /// holdown's own settings until the view is applied to it.
    /// </summary>
    [Serializable]
    public class DisplayHoldownProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayHoldownProperties(HoldownProperties properties)
        {
            ContainedProperties = properties == null ? null : new HoldownProperties(properties);
        }

        [Browsable(false)]
        public HoldownProperties ContainedProperties { get; }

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
