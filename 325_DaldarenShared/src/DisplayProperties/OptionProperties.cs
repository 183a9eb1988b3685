using System;
using System.Collections.Generic;
using System.ComponentModel;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.Enums;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties.Options
{
    /// <summary>
    /// The settings of one option: its kind, identity, the elevation it belongs to, its state, the
    /// options it excludes and, for a combo, the options it combines.
    /// </summary>
    [Serializable]
    public class OptionProperties
    {
        public OptionProperties(OptionType optionType, Guid elevationID)
        {
            OptionType = optionType;
            ElevationID = elevationID;
        }

        /// <summary>
        /// A copy, with copies of the lists.
        /// </summary>
        public OptionProperties(OptionProperties source)
        {
            OptionType = source.OptionType;
            ID = source.ID;
            ElevationID = source.ElevationID;
            ParentComboID = source.ParentComboID;
            Name = source.Name;
            Abbreviation = source.Abbreviation;
            OptionState = source.OptionState;
            ExcludeOptions = new List<Guid>(source.ExcludeOptions);
            CombinedOptions = new List<Guid>(source.CombinedOptions);
        }

        public OptionType OptionType { get; set; }

        public Guid ID { get; set; }

        public Guid ElevationID { get; set; }

        /// <summary>
        /// The combo that an extended combo extends; empty for a top-level combo.
        /// </summary>
        public Guid ParentComboID { get; set; }

        public string Name { get; set; }

        public string Abbreviation { get; set; }

        public OptionState OptionState { get; set; }

        public List<Guid> ExcludeOptions { get; set; } = new List<Guid>();

        public List<Guid> CombinedOptions { get; set; } = new List<Guid>();

        public bool IsOptionCombo
        {
            get { return OptionType == OptionType.Combo; }
        }

        public bool IsElevation
        {
            get { return OptionType == OptionType.Elevation; }
        }
    }

    /// <summary>
    /// The settings of the container of a job's options.
    /// </summary>
    [Serializable]
    public class OptionContainerProperties
    {
        public Guid ID { get; set; }

        public string PrimaryElevationName { get; set; }

        /// <summary>The primary elevation's abbreviation (a combo's name begins with it).</summary>
        public string PrimaryElevationAbbreviation { get; set; }

        public OptionState OptionState { get; set; }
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
            set { ContainedProperties.ID = value; }
        }

        [Browsable(false)]
        public string OptionName
        {
            get { return ContainedProperties.Name; }
            set { ContainedProperties.Name = value; }
        }

        [Browsable(false)]
        public string Abbreviation
        {
            get { return ContainedProperties.Abbreviation; }
            set { ContainedProperties.Abbreviation = value; }
        }

        [Browsable(false)]
        public OptionState OptionState
        {
            get { return ContainedProperties.OptionState; }
            set { ContainedProperties.OptionState = value; }
        }

        [Browsable(false)]
        public Guid ElevationID
        {
            get { return ContainedProperties.ElevationID; }
        }

        [Browsable(false)]
        public Guid ParentComboID
        {
            get { return ContainedProperties.ParentComboID; }
        }

        [Browsable(false)]
        public List<Guid> ExcludeOptions
        {
            get { return ContainedProperties.ExcludeOptions; }
        }

        [Browsable(false)]
        public List<Guid> CombinedOptions
        {
            get { return ContainedProperties.CombinedOptions; }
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
            set { ContainedProperties.PrimaryElevationName = value; }
        }

        [Browsable(false)]
        public string Abbreviation
        {
            get { return ContainedProperties.PrimaryElevationAbbreviation; }
            set { ContainedProperties.PrimaryElevationAbbreviation = value; }
        }

        [Browsable(false)]
        public OptionState OptionState
        {
            get { return ContainedProperties.OptionState; }
            set { ContainedProperties.OptionState = value; }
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
    public partial class LabelProperties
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
        /// <summary>True while the panel's properties are drawn as the information of its elevation (the stacked panel's elevation view).</summary>
        public bool IsPanelElevationViewInfo { get; set; }

        /// <summary>True while the panel's properties are shown as the properties of the selection (the property grid), as they are by default.</summary>
        public bool ViewedAsProperties { get; set; } = true;
    }
}

namespace Daldaren.Interfaces
{
    /// <summary>
    /// Steps a progress bar on as work proceeds.
    /// </summary>
    public partial class ProgressBarIncrementor
    {
    }
}
