/*
 * Builds the name and description that a property grid row shows for one display setting,
 * computing both once in the constructor. The description starts from the setting's text, gains a
 * units line when an ExternalUnitAttribute is present, and falls back to a single space. The name
 * prefers a DisplayNameAttribute over the setting's own display name.
 */
using System.ComponentModel;
using System.Linq;

using ActiproSoftware.Windows;

using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.Infrastructure.UI.DisplaySettings.Actipro;
using LormeNix.Materials.View.Converters;
using LormeNix.MaterialManagement.Resources;

namespace LormeNix.Materials.View.UserDefined
{
    public class DesignPropertyModel : ActiproPropertyModel
    {
        /// <summary>
        /// One converter instance is shared by every model and is used here only to produce the
        /// unit's short name.
        /// </summary>
        private static DisplayUnitNameConverter _nameConverter = new DisplayUnitNameConverter();
        private readonly string _displayName;
        private readonly string _description;

        public DesignPropertyModel(object target, IPropertyDisplaySetting propertyDisplaySetting) : 
            base(target, propertyDisplaySetting)
        {
            ExternalUnitAttribute externalUnitAttribute = propertyDisplaySetting.GetAttribute<ExternalUnitAttribute>();
            _description = propertyDisplaySetting.Description;

            if (externalUnitAttribute != null)
            {
                var unitShortName = _nameConverter.Convert(externalUnitAttribute.ExternalUnit, false);
                if (!string.IsNullOrEmpty(_description))
                {
                    // The newline is added only when text already exists, so a setting with no
                    // description gets just the units line.
                    _description += "\n";
                }

                // For example, a description "Yield" becomes "Yield", a newline, then the units
                // label, ": " and the short name.
                _description += Resource.MaterialProperties_Units + ": " + unitShortName;
            }

            if (string.IsNullOrEmpty(_description))
            {
                _description = " "; // show something in the preview area so GridControl sizes the description area.
            }

            var displayNameAttribute = propertyDisplaySetting.Attributes.OfType<DisplayNameAttribute>().FirstOrDefault();
            // When several DisplayNameAttribute entries exist, FirstOrDefault makes the first one
            // win.
            _displayName = displayNameAttribute != null ? displayNameAttribute.DisplayName : propertyDisplaySetting.DisplayName;
        }

        protected override string DisplayNameCore => _displayName;

        protected override string DescriptionCore => _description;
    }
}
