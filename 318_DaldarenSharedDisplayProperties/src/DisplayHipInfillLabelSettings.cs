/*
 * Wraps hip infill label settings for display. Each constructor places a new
 * HipInfillLabelSettings in ContainedProps, either with defaults or built from a given instance,
 * and GetBaseProperties returns it. The label category is fixed as on-truss and the icon is the
 * common hip infill icon.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using LormeNix.DisplayProperties;

using Daldaren.Shared;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable()]
    public class DisplayHipInfillLabelSettings : DisplayLabelSettingsBase
    {
        #region Constructors
        public DisplayHipInfillLabelSettings()
            : base()
        {
            // The default HipInfillLabelSettings constructor runs InitializeDefaultValues, which
            // sets its "HI" template.
            this.ContainedProps = new HipInfillLabelSettings();
        }

        public DisplayHipInfillLabelSettings(HipInfillLabelSettings settings): base()
        {
            this.ContainedProps = new HipInfillLabelSettings(settings);
        }
        #endregion

        #region Methods
        public override PropertiesBase GetBaseProperties()
        {
            // The cast yields null if ContainedProps holds any other settings type.
            return this.ContainedProps as HipInfillLabelSettings;
        }
        [Browsable(false)]
        public override LabelSettingCategory LabelCategory
        {
            get { return LabelSettingCategory.OnTruss; }
        }

        public override Image GetDisplayImage()
        {
            return ImageArchiveCustom.GetCommonImage("truss.inputHipInfill.ico");
        }

        [Browsable(false)]
        override public string DisplayPropertyTypeName
        {
            // Reports the runtime type's full name rather than localized text.
            get { return this.GetType().ToString(); }
        }

        [Browsable(false)]
        override public string DisplayPropertyName
        {
            // Uses the same localized string ID as the hip infill properties display name.
            get { return Strings.Text(Strings.ID.STRINGS_22588); }
        }
        #endregion
    }
}
