using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LormeNix.Defaults;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.DescriptiveTruss;
using LormeNix.Settings;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The settings of a truss described by its kind (roof or floor) rather than drawn: the
    /// kinds add their own (a roof truss its overhang and end details).
    /// </summary>
    [Serializable]
    public abstract class DescriptiveTrussProperties : PropertiesBase
    {
        protected DescriptiveTrussProperties()
        {
        }

        protected DescriptiveTrussProperties(DescriptiveTrussProperties src)
        {
        }

        public abstract DescriptiveBuildType DescriptiveBuildType { get; }

        /// <summary>The base holds no setting of its own; the kinds set theirs after calling it.</summary>
        public override void InitializeDefaultValues()
        {
        }
    }

    /// <summary>
    /// The grid of a described truss: the truss's basics (from the display data), its interior
    /// conditions, and what its kind adds (<see cref="UpdateCompositesInternal"/>); the truss's
    /// application, description and whether it is lived in, as the caller gives them.
    /// </summary>
    public abstract class DisplayDescriptiveTrussProperties : CompositeDisplayProperties
    {
        private readonly IDescriptiveDisplayData data;
        private readonly List<DisplayInteriorConditionProperties> interiorConditionProperties;

        protected DisplayDescriptiveTrussProperties(IDescriptiveDisplayData data, List<DisplayInteriorConditionProperties> interiorConditionProperties, ILibrarySettingsAccessor librarySettingsAccessor,
            IEnumerable<TrussShapeType> trussShapeTypesToExclude, bool isEditing, bool isModeledTruss, Guid facilityID, string defaultLumberSchemeName)
        {
            this.data = data;
            this.interiorConditionProperties = interiorConditionProperties ?? new List<DisplayInteriorConditionProperties>();
            LibrarySettingsAccessor = librarySettingsAccessor;
            TrussShapeTypesToExclude = (trussShapeTypesToExclude ?? Enumerable.Empty<TrussShapeType>()).ToList();
            IsEditing = isEditing;
            IsModeledTruss = isModeledTruss;
            FacilityID = facilityID;
            DefaultLumberSchemeName = defaultLumberSchemeName;
        }

        [Browsable(false)]
        public abstract DescriptiveTrussProperties ContainedProperties { get; }

        [Browsable(false)]
        public abstract IEnumerable<DescriptiveCreationMethod> AcceptableCreationMethods { get; }

        [Browsable(false)]
        public IDescriptiveDisplayData DisplayData => data;

        /// <summary>The grid of the truss's basics (span, pitches, heels), where the display data has one.</summary>
        [Browsable(false)]
        public IDisplayProperties BasicsDisplayProperties => (data as EditDescriptiveDisplayData)?.BasicsDisplayProperties;

        [Browsable(false)]
        public IEnumerable<DisplayInteriorConditionProperties> InteriorConditionProperties => interiorConditionProperties;

        [Browsable(false)]
        public ILibrarySettingsAccessor LibrarySettingsAccessor { get; }

        [Browsable(false)]
        public IList<TrussShapeType> TrussShapeTypesToExclude { get; }

        [Browsable(false)]
        public bool IsEditing { get; }

        [Browsable(false)]
        public bool IsModeledTruss { get; }

        [Browsable(false)]
        public Guid FacilityID { get; }

        [Browsable(false)]
        public string DefaultLumberSchemeName { get; }

        [Browsable(false)]
        public ApplicationType ApplicationType { get; set; }

        [Browsable(false)]
        public bool IsUninhabitable { get; set; }

        [Browsable(false)]
        public string TrussDescription { get; set; }

        /// <summary>Builds the groups again: the basics, the interior conditions, then the kind's own.</summary>
        protected void UpdateComposites()
        {
            CompositeProperties.Clear();
            if (BasicsDisplayProperties != null)
                CompositeProperties.Add(BasicsDisplayProperties);
            foreach (DisplayInteriorConditionProperties condition in interiorConditionProperties)
                CompositeProperties.Add(condition);
            UpdateCompositesInternal();
        }

        protected abstract void UpdateCompositesInternal();

        public override PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }
    }

    /// <summary>
    /// The profile of a truss: its basics (span, pitches, heels); the kinds add how it is made.
    /// </summary>
    [Serializable]
    public abstract class TrussProfileProperties : PropertiesBase
    {
        protected TrussProfileProperties(IBasics basics)
        {
            Basics = basics;
        }

        public IBasics Basics { get; }
    }

    /// <summary>The profile of a described truss: its basics and its kind's descriptive settings.</summary>
    [Serializable]
    public class DescriptiveTrussProfileProperties<T> : TrussProfileProperties where T : DescriptiveTrussProperties
    {
        public DescriptiveTrussProfileProperties(T descriptiveProperties, IBasics basics)
            : base(basics)
        {
            DescriptiveProperties = descriptiveProperties;
        }

        public T DescriptiveProperties { get; set; }

        public override void InitializeDefaultValues()
        {
            DescriptiveProperties?.InitializeDefaultValues();
        }
    }

    /// <summary>
    /// The grid of a truss's profile, with the helper that knows the descriptive truss's shapes.
    /// </summary>
    public abstract class DisplayTrussProfileProperties : CompositeDisplayProperties
    {
        protected DisplayTrussProfileProperties(TrussProfileProperties properties, IDescriptiveTrussHelper helper)
        {
            ContainedProperties = properties;
            Helper = helper;
        }

        [Browsable(false)]
        public IDescriptiveTrussHelper Helper { get; }

        [Browsable(false)]
        public TrussProfileProperties ContainedProperties { get; protected set; }

        /// <summary>The profile as edited.</summary>
        [Browsable(false)]
        public abstract TrussProfileProperties Properties { get; }

        public override PropertiesBase GetBaseProperties()
        {
            return Properties;
        }
    }
}
