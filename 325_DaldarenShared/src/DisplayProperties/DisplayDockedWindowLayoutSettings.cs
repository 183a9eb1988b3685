using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.Settings;

// The program setting of the dock layouts as the settings store knows it: the display class that
// holds DockedWindowLayoutSettings and names the ID it is stored under (the window manager of part
// 020 asks the defaults for it by that ID; no part declares it).
namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class DisplayDockedWindowLayoutSettings : CompositeDisplayProperties, ISettingStorageIdentification
    {
        private readonly DockedWindowLayoutSettings containedProperties;

        public DisplayDockedWindowLayoutSettings()
            : this(new DockedWindowLayoutSettings())
        {
        }

        public DisplayDockedWindowLayoutSettings(DockedWindowLayoutSettings settings)
        {
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));
            containedProperties = settings;
        }

        [Browsable(false)]
        public DockedWindowLayoutSettings ContainedProperties
        {
            get { return containedProperties; }
        }

        [Browsable(false)]
        public override PropertiesBase GetBaseProperties()
        {
            return containedProperties;
        }

        public override string DisplayPropertyName => GetType().Name;

        public override string DisplayPropertyTypeName => GetType().ToString();

        /// <summary>
        /// The ID the dock layouts are stored under (this suite's own: the store of a fresh
        /// install knows the setting by it).
        /// </summary>
        [Browsable(false)]
        public Guid SettingsID
        {
            get { return new Guid("ED22D950-C829-42DD-9531-A2BF696DA853"); }
        }
    }
}
