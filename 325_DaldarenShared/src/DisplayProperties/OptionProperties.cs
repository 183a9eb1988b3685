using System;
using System.ComponentModel;
using Daldaren.LocalizedStrings;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties.Options
{
    /// <summary>
    /// The settings of one option: its kind and identity.
    /// </summary>
    [Serializable]
    public class OptionProperties
    {
        public OptionProperties(OptionType optionType, Guid id)
        {
            OptionType = optionType;
            ID = id;
        }

        public OptionType OptionType { get; set; }

        public Guid ID { get; set; }

        public string OptionName { get; set; }

        public string Abbreviation { get; set; }
    }

    /// <summary>
    /// The settings of the container of a job's options.
    /// </summary>
    [Serializable]
    public class OptionContainerProperties
    {
        public Guid ID { get; set; }

        public string PrimaryElevationName { get; set; }

        public string Abbreviation { get; set; }
    }

    /// <summary>
    /// An option as the property grid shows it; its children are its sub-options.
    /// </summary>
    [Serializable]
    public class DisplayOptionProperties : DisplayPropertiesBase
    {
        public DisplayOptionProperties(OptionProperties properties)
        {
            ContainedProperties = properties;
        }

        [Browsable(false)]
        public OptionProperties ContainedProperties { get; set; }

        [Browsable(false)]
        public Guid ID
        {
            get { return ContainedProperties.ID; }
        }

        /// <summary>
        /// Whether this is a combination of options (which has no name of its own).
        /// </summary>
        [Browsable(false)]
        public string OptionName
        {
            get { return ContainedProperties.OptionName; }
        }

        [Browsable(false)]
        public string Abbreviation
        {
            get { return ContainedProperties.Abbreviation; }
        }

        [Browsable(false)]
        public bool IsOptionCombo
        {
            get { return ContainedProperties.OptionType == OptionType.Combo; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.OPTION); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Strings.Text(Strings.ID.OPTION); }
        }
    }

    /// <summary>
    /// The container of a job's options as the property grid shows it.
    /// </summary>
    [Serializable]
    public class DisplayOptionContainerProperties : DisplayPropertiesBase
    {
        public DisplayOptionContainerProperties(OptionContainerProperties properties)
        {
            ContainedProperties = properties;
        }

        [Browsable(false)]
        public OptionContainerProperties ContainedProperties { get; set; }

        [Browsable(false)]
        public Guid ID
        {
            get { return ContainedProperties.ID; }
        }

        [Browsable(false)]
        public string PrimaryElevationName
        {
            get { return ContainedProperties.PrimaryElevationName; }
        }

        [Browsable(false)]
        public string Abbreviation
        {
            get { return ContainedProperties.Abbreviation; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.OPTION); }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Strings.Text(Strings.ID.OPTION); }
        }
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The name of an option, as the option manager lists it.
    /// </summary>
    [Serializable]
    public class OptionNameItem
    {
        public Guid ID { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// The settings of a label.
    /// </summary>
    [Serializable]
    public class LabelProperties
    {
        /// <summary>
        /// Where a pinned label sits: moved with its entity.
        /// </summary>
        [Serializable]
        public class PinnedProps
        {
            public Daldaren.Geometry.FPoint Location { get; set; }

            public void GeometricTransform(Daldaren.Geometry.ITransform transform)
            {
                Location = transform.TransformPoint(Location);
            }
        }
    }
}

namespace Daldaren.Shared.DisplayProperties.Stacking
{
    /// <summary>
    /// How stacked panels are shown.
    /// </summary>
    [Serializable]
    public class DisplayStackedPanelProperties
    {
    }
}

namespace Daldaren.Interfaces
{
    /// <summary>
    /// Steps a progress bar on as work proceeds.
    /// </summary>
    public class ProgressBarIncrementor
    {
    }
}
