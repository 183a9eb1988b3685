/*
 * Exposes ElementLabelSettings as general-category label settings, for display-property editing
 * under a localized menu name and an element icon. Both constructors create a fresh
 * ContainedProps, and GetBaseProperties hands that object back as the underlying properties.
 * Several base members are overridden only to mark them Browsable(false), which hides them from a
 * property grid without changing their values. Whether the settings are shown also depends on a
 * license option.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.ServiceManager.Support;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.ServiceManager.BillOfMaterials.Elements
{
    [Serializable]
    public class DisplayElementLabelSettings : DisplayLabelSettingsBase
    {
        public DisplayElementLabelSettings()
        {
            ContainedProps = new ElementLabelSettings();
        }

        /// <summary>
        /// Builds a new ElementLabelSettings from the argument rather than keeping the caller's
        /// instance.
        /// </summary>
        public DisplayElementLabelSettings(ElementLabelSettings settings)
        {
            ContainedProps = new ElementLabelSettings(settings);
        }

        /// <summary>
        /// Category is fixed to General, whatever the contained settings hold.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override LabelSettingCategory LabelCategory
        {
            get { return LabelSettingCategory.General; }
        }

        /// <summary>
        /// Only hides the base token map from the property grid; the getter passes straight
        /// through.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override Dictionary<LabelTemplateToken, string> ExternalTokenMap
        {
            get { return base.ExternalTokenMap; }
        }

        public override Image GetDisplayImage()
        {
            return ImageArchiveCustom.GetCommonImage("element.inputElement.ico");
        }

        /// <summary>
        /// The type name and the display name return the same localized text.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return DisplayPropertyName; }
        }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.MenuItem_DisplayElementLabelSettings); }
        }

        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return ContainedProps;
        }

        [System.ComponentModel.Browsable(false)]
        public override Daldaren.Shared.DisplayProperties.DisplayLabelTemplateBuilder DisplayTemplate
        {
            get { return base.DisplayTemplate; }
            set { base.DisplayTemplate = value; }
        }

        /// <summary>
        /// The item is browsable only when the base flag is set and the ComponentSymbol license
        /// option is selected. Setting the property changes only the base flag, so a true value can
        /// still read back as false.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override bool Browsable
        {
            get
            {
                return base.Browsable &&
                       SecurityChecker.IsOptionSelected(LicenseCategory.ComponentSymbol);
            }
            set { base.Browsable = value; }
        }
    }
}
