using System;
using System.ComponentModel;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The view of a holdown connector's settings: a copy of them, applied to the connector when
    /// the view is.
    /// </summary>
    [Serializable]
    public class DisplayHoldownConnectorProperties : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        public DisplayHoldownConnectorProperties(HoldownConnectorProperties properties)
        {
            ContainedProperties = properties == null ? null : new HoldownConnectorProperties(properties);
        }

        [Browsable(false)]
        public HoldownConnectorProperties ContainedProperties { get; }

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
