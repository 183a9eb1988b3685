using System;
using System.ComponentModel;
using System.Drawing;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Display wrapper for holddown labeling. Used by displays to know what kind of
    /// properties object is interally stored to control label display.
    /// </summary>
    [Serializable]
    public class DisplayHoldownLabelSettings : DisplayLabelSettingsBase
    {
        public DisplayHoldownLabelSettings()
        {
            //Create a holddown label
            this.ContainedProps = new HoldownLabelSettings();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public DisplayHoldownLabelSettings(PropertiesBase pb)
        {
            //Create a holddown label
            this.ContainedProps = new HoldownLabelSettings();

            //Initialize with global setting values
            HoldownLabelSettings l = pb as HoldownLabelSettings;
            // Only values from HoldownLabelSettings are copied; any other properties type leaves
            // the freshly created defaults in place.
            if (l != null)
            {
                this.ContainedProps.Size = l.Size;
                this.ContainedProps.Symbol = l.Symbol;
                // A new font is built from the source name and size so the wrapper does not share
                // the source font object; other font attributes are not carried over.
                this.ContainedProps.Font = new Daldaren.Shared.OptiFont(l.Font.Name, l.Font.Size);
                this.ContainedProps.Template = l.Template;
            }
        }
        
        /// <summary>
        /// Holddown labels are grouped with entity labels, matching the entity template used as the
        /// default.
        /// </summary>
        public override LabelSettingCategory LabelCategory
        {
            get { return LabelSettingCategory.Entity; }
        }

        /// <summary>
        /// Overridden. Used for Properties display in Preferences
        /// dialog.
        /// </summary>
        public override PropertiesBase GetBaseProperties()
        {
            return this.ContainedProps;
        }

        public override Image GetDisplayImage()
        {
            // Icon shown beside this entry in the preferences screen.
            return ImageArchiveCustom.GetCommonImage("inputHoldowns.ico");
        }

        #region Properties

        /// <summary>
        /// Overridden. Do not show in display as an individual property. The
        /// entire holddown display property should either be shown or not shown.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            // The full runtime type name serves as the identifier for this display property.
            get { return GetType().ToString(); }
        }

        /// <summary>
        /// Localized display name.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.HoldownLabel); }
        }
        #endregion
    }
}
