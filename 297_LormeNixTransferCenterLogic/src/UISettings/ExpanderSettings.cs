/*
 * Saves and restores whether an Expander is open. RegisterKnownItem stores a default instance in a
 * SettingsGroup. ExtractFromUI copies the control's IsExpanded into this object, and ApplyToUI
 * copies it back. EqualsDefaults lets SettingsGroup.ToGroupXml leave out expanders that still
 * match their registered default.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace LormeNix.TransferCenter.Logic.UISettings
{
    /// <summary>
    /// Stores information about an expander
    /// </summary>
    public sealed class ExpanderSettings : BaseSettings
    {
        [XmlAttribute]
        public bool IsExpanded
        {
            get;
            set;
        }

        internal override bool EqualsDefaults(BaseSettings defaults)
        {
            // If defaults is not an ExpanderSettings, the null-conditional gives null, which never
            // equals a bool, so the item counts as changed and gets written.
            return (defaults as ExpanderSettings)?.IsExpanded == IsExpanded;
        }

        internal override BaseSettings CreateNew()
        {
            return new ExpanderSettings();
        }

        /// <summary>
        /// This should be called for all known expanders when loading or refreshing the UI settings.
        /// </summary>
        internal static void RegisterKnownItem(SettingsGroup group, string expanderId, bool defaultIsExpanded = true)
        {
            // With the default of true, an expander starts open unless stored settings say it was
            // collapsed.
            var expander = new ExpanderSettings
            {
                Id = expanderId,
                IsExpanded = defaultIsExpanded
            };

            group.RegisterKnownItem(expander);
        }

        [ExcludeFromCodeCoverage]
        internal override bool HandlesUIElement(IFrameworkInputElement uiElement)
        {
            return uiElement is Expander;
        }

        [ExcludeFromCodeCoverage]
        internal override void ApplyToUI(IFrameworkInputElement uiElement)
        {
            var expander = uiElement as Expander;
            // Elements that are not Expanders are ignored, so a name shared with another control
            // type does nothing here.
            if(expander != null)
            {
                expander.IsExpanded = IsExpanded;
            }
        }

        [ExcludeFromCodeCoverage]
        internal override void ExtractFromUI(IFrameworkInputElement uiElement)
        {
            var expander = uiElement as Expander;
            if(expander != null)
            {
                IsExpanded = expander.IsExpanded;
            }
        }
    }
}
