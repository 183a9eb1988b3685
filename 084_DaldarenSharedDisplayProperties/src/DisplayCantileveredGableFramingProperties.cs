using System;
using System.ComponentModel;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The grid of a cantilevered gable framing set (part 088's gable framing manager and input
    /// command): its settings (a copy) and whether the set is being input.
    /// </summary>
    [Serializable]
    public class DisplayCantileveredGableFramingProperties : DisplayPropertiesBase
    {
        public DisplayCantileveredGableFramingProperties()
            : this(new CantileveredGableFramingProperties())
        {
        }

        public DisplayCantileveredGableFramingProperties(CantileveredGableFramingProperties properties)
        {
            ContainedProperties = new CantileveredGableFramingProperties(properties);
        }

        [Browsable(false)]
        public CantileveredGableFramingProperties ContainedProperties { get; private set; }

        [Browsable(false)]
        public bool IsInInputMode { get; set; }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.Cantilevered_Gable_Framing_FriendlyName); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().ToString(); }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }
    }
}
