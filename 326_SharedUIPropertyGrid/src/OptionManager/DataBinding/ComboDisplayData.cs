/*
 * Turns either one option's properties or the option container's properties into a row object for
 * data-bound controls. Values are copied once at construction, and Name has no setter, so later
 * renames of the source are not seen until a new instance is built.
 */
using System;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.DisplayProperties.Options;
using Daldaren.Shared.Enums;

namespace Shared.UI.PropertyGrid.OptionManager.DataBinding
{
    /// <summary>
    /// Used in the data bound controls.
    /// </summary>
    internal sealed class ComboDisplayData
    {
        /// <summary>
        /// Copies the option's state, name and id, and takes the parent id and symbolic flag from
        /// the caller; the flag defaults to false.
        /// </summary>
        public ComboDisplayData(DisplayOptionProperties optionProps, Guid parentId, bool isSymbolic = false)
        {
            State = optionProps.OptionState;
            Name = optionProps.OptionName;
            ComboId = optionProps.ID;
            ParentId = parentId;
            IsSymbolic = isSymbolic;
        }

        /// <summary>
        /// Only symbolic options have a container properties.
        /// </summary>
        public ComboDisplayData(DisplayOptionContainerProperties containerProps)
        {
            State = containerProps.OptionState;
            ComboId = containerProps.ID;
            // The container row always gets Guid.Empty as its parent id and is always symbolic.
            ParentId = Guid.Empty;
            IsSymbolic = true;

            // The label is the primary elevation name, a space, then the localized
            // secondary-options text, so "Base" becomes "Base " followed by that text.
            var primaryLabel = new System.Text.StringBuilder(containerProps.PrimaryElevationName);
            primaryLabel = primaryLabel.Append(" ");
            primaryLabel = primaryLabel.Append(Strings.Text(Strings.ID.Secondary_Options));
            Name = primaryLabel.ToString();
        }

        public Guid ComboId { get; set; }

        public Guid ParentId { get; set; }

        public string Name { get; }

        public OptionState State { get; set; }

        public bool IsSymbolic { get; set; }
    }
}
