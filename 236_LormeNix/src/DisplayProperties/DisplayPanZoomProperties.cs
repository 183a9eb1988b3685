using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The fast pan and zoom program setting as it is shown and saved (part 020's drawing view
    /// saves a new detail level through it at once).
    /// </summary>
    [Serializable]
    public class DisplayPanZoomProperties : DisplayPropertiesBase
    {
        public DisplayPanZoomProperties(PanZoomProperties properties)
        {
            ContainedProperties = properties ?? throw new ArgumentNullException("properties");
        }

        [Browsable(false)]
        public PanZoomProperties ContainedProperties { get; }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return GetType().Name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().Name; }
        }
    }
}
