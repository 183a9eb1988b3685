using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.Settings;

// The program setting of the ribbon layout as the settings store knows it: the display class that
// holds RibbonsLayoutDetailSettings and names the ID it is stored under (part 020's ribbon asks the
// defaults for the shipped layout by that ID; no part declares it).
namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class DisplayRibbonsLayoutDetailSettings : CompositeDisplayProperties, ISettingStorageIdentification
    {
        private readonly RibbonsLayoutDetailSettings containedProperties;

        public DisplayRibbonsLayoutDetailSettings()
            : this(new RibbonsLayoutDetailSettings())
        {
        }

        public DisplayRibbonsLayoutDetailSettings(RibbonsLayoutDetailSettings settings)
        {
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));
            containedProperties = settings;
        }

        [Browsable(false)]
        public override PropertiesBase GetBaseProperties()
        {
            return containedProperties;
        }

        public override string DisplayPropertyName => GetType().Name;

        public override string DisplayPropertyTypeName => GetType().ToString();

        /// <summary>
        /// The ID the ribbon layout is stored under (the one part 020's ribbon asks the defaults for).
        /// </summary>
        [Browsable(false)]
        public Guid SettingsID
        {
            get { return new Guid("DC013896-6778-49F9-B503-D5BFE7F3CFA1"); }
        }
    }
}
