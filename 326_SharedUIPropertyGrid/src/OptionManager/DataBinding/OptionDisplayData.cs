/*
 * Turns either one option's properties or the option container's properties into a row object for
 * data-bound controls, including the abbreviation. The values are copied when the object is built,
 * and Name has no setter, so renaming the source later needs a new instance.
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
    internal sealed class OptionDisplayData
    {
        /// <summary>
        /// Copies the option's state, name, abbreviation and id, and takes the parent id from the
        /// caller.
        /// </summary>
        public OptionDisplayData(DisplayOptionProperties optionProps, Guid parentId)
        {
            State = optionProps.OptionState;
            Name = optionProps.OptionName;
            Abbr = optionProps.Abbreviation;
            OptionId = optionProps.ID;
            ParentId = parentId;
        }

        /// <summary>
        /// Only symbolic options have a container properties.
        /// </summary>
        public OptionDisplayData(DisplayOptionContainerProperties containerProps)
        {
            State = containerProps.OptionState;
            Abbr = containerProps.Abbreviation;
            OptionId = containerProps.ID;
            // The container row has no parent option, so its parent id is Guid.Empty.
            ParentId = Guid.Empty;

            // The label is the primary elevation name, a space, then the localized
            // secondary-options text, so "Base" becomes "Base " followed by that text.
            var primaryLabel = new System.Text.StringBuilder(containerProps.PrimaryElevationName);
            primaryLabel = primaryLabel.Append(" ");
            primaryLabel = primaryLabel.Append(Strings.Text(Strings.ID.Secondary_Options));
            Name = primaryLabel.ToString();
        }

        public Guid OptionId { get; set; }

        public Guid ParentId { get; set; }

        public string Name { get; }

        public string Abbr { get; set; }

        public OptionState State { get; set; }
    }
}
