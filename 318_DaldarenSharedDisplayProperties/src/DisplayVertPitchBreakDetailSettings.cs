/*
 * Defines property-grid wrappers and persisted settings for a vertical pitch break roof truss
 * detail, kept once per truss entity type. DisplayVerticalPitchBreakDetailSettingsBase shows a
 * contained VerticalPitchBreakDetailSettings in the grid: setters write the value, then call
 * UpdateLocalProperties, and attribute rules hide fields that the chosen style and slope method
 * make irrelevant. DisplayTrussTypeVerticalPitchBreakDetailSettings ties one truss type's copy to
 * a parent display manager so that each edit is forwarded upward, keyed by entity type name.
 * RoofTrussVerticalPitchBreakDetailSettings holds one TrussTypeVerticalPitchBreakDetailSettings
 * per truss subgroup of the current entity type group. After deserialization it reconciles that
 * list against the groups now defined.
 */
using LormeNix.DisplayProperties;
using LormeNix.EntityTypes;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.Utilities;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Exposes the detail to the grid and, through explicit interface members, to truss modelling
    /// code. Distances are stored in internal units and converted to suite units only on the
    /// interface side.
    /// </summary>
    [Serializable()]
    public abstract class DisplayVerticalPitchBreakDetailSettingsBase : DisplayCustomizableDetailSettings, LormeNix.ModeledTruss.Details.IRoofVerticalStepData, LormeNix.ModeledTruss.Details.ITrussDetailData
    {
        /// <summary>
        /// Starts at 0 and changes only through the CategorySortHint setter. Every padded display
        /// name below is built from it.
        /// </summary>
        private int _categorySortHint = 0;

        #region Implementation of IPropertiesBase

		/// <summary>
		/// Returns a new Guid each call, but always with the same value, so every instance of every
		/// subclass reports one identical ID.
		/// </summary>
		[Browsable(false)]
		public System.Guid SettingsID { get { return new System.Guid("A27FF77C-5755-4292-ABA0-8FFB638B138C"); } }

		/// <summary>
		/// Empty here, so on this base type the setters only change ContainedProperties.
		/// DisplayTrussTypeVerticalPitchBreakDetailSettings overrides it to push each edit to its
		/// parent manager.
		/// </summary>
		public virtual void UpdateLocalProperties(LormeNix.DisplayProperties.PropertiesBase settings)
		{
		}

        #endregion

        #region PROPERTIES OF THE OBJECT

        /// <summary>
        /// Reads the base storage with an "as" cast, so it yields null if that storage holds any
        /// other type. Every display property below dereferences it without a check.
        /// </summary>
        [Browsable(false)]
        public VerticalPitchBreakDetailSettings ContainedProperties
        {
            get { return _containedProperties as VerticalPitchBreakDetailSettings; }
            set { _containedProperties = value; }
        }

        /// <summary>
        /// The display names are passed to PadDisplayName together with CategorySortHint, so they
        /// change when the sort hint changes. DynamicDisplayName attributes refer to them by
        /// property name, so renaming one breaks the grid label.
        /// </summary>
        [Browsable(false)]
        public string VerticalOffsetDistanceDisplayName { get { return RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.PropertiesTruss_Distance, CategorySortHint); } }
        [Browsable(false)]
        public string BottomChordAdjustmentDistanceDisplayName { get { return RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.PropertiesTruss_BottomChordDistance, CategorySortHint); } }
        [Browsable(false)]
        public string StyleDisplayName { get { return RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.PropertiesTruss_Style, CategorySortHint); } }
		[Browsable(false)]
		public string SlopeMethodDisplayName { get { return RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.PropertiesTruss_SlopeBy, CategorySortHint); } }
		[Browsable(false)]
        public string PitchDisplayName { get { return RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.PropertiesTruss_Pitch, CategorySortHint); } }
        [Browsable(false)]
        public string RunDisplayName { get { return RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.PropertiesTruss_Run, CategorySortHint); } }
        [Browsable(false)]
        public string IncludeFillerDisplayName { get { return RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.PropertiesTruss_IncludeFiller, CategorySortHint); } }

        /// <summary>
        /// Each constructor hands the base a new VerticalPitchBreakDetailSettings, built empty or
        /// from the given source, rather than the argument itself.
        /// </summary>
        public DisplayVerticalPitchBreakDetailSettingsBase()
            : base(new VerticalPitchBreakDetailSettings())
        { }

        /// <summary>
        /// Throws if dispProps is null, because dispProps.ContainedProperties is read before the
        /// base constructor runs.
        /// </summary>
        public DisplayVerticalPitchBreakDetailSettingsBase(DisplayVerticalPitchBreakDetailSettingsBase dispProps)
            : base(new VerticalPitchBreakDetailSettings((dispProps.ContainedProperties)))
        { }
        public DisplayVerticalPitchBreakDetailSettingsBase(VerticalPitchBreakDetailSettings props)
            : base(new VerticalPitchBreakDetailSettings(props))
        { }

        #region vertical offset distance


        [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [SortHint(0)]
        [DynamicDisplayName("VerticalOffsetDistanceDisplayName")]
        [LocDescription(Strings.ID.PropertiesTruss_VertOffsetDistance_Desc)]
        public Distance DisplayVerticalOffsetDistance
        {
            get
            {
                // Wraps the stored offset with 0 and 10 feet, converted to internal units, as the
                // extra constructor arguments, so the limit is in the same units as the value.
                return new Distance(ContainedProperties.VerticalOffset, 0, UnitsFactory.DefaultInstance.DistanceToInternal(10.0f, Daldaren.Shared.Units.LengthUnits.Feet));
            }
            set
            {
                // Stores the raw internal value and then notifies through UpdateLocalProperties.
                // Reversing the order would forward the old value.
                ContainedProperties.VerticalOffset = value.Value;
                UpdateLocalProperties(ContainedProperties);
            }
        }

        #endregion

        #region bottom chord adjustment distance

        [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [SortHint(1)]
        [DynamicDisplayName("BottomChordAdjustmentDistanceDisplayName")]
        [LocDescription(Strings.ID.PropertiesTruss_BottomChordDistance_Desc)]
        public Distance DisplayBottomChordAdjustmentDistance
        {
            get
            {
                // Unlike the vertical offset, this Distance is built from the value alone, with no
                // extra bounds arguments.
                return new Distance(ContainedProperties.BottomChordAdjustment);
            }
            set
            {
                ContainedProperties.BottomChordAdjustment = value.Value;
                UpdateLocalProperties(ContainedProperties);
            }
		}

		/// <summary>
		/// Private and hidden, but named as a string by DynamicBrowsable below. It is false
		/// whenever the current program configuration is PriceIT, and that hides the style picker
		/// and every field that depends on it.
		/// </summary>
		[Browsable(false)]
        private bool StepStyleBrowsable { get { return !ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.PriceIT); } }

		#endregion


		#region Slope rise run

		/// <summary>
		/// RefreshProperties.All makes the grid re-read every property after a style change.
		/// Without it, SlopePickerBrowsable and the fields it controls would not appear or
		/// disappear until the next refresh.
		/// </summary>
		[DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
		[SortHint(2)]
		[DynamicDisplayName("StyleDisplayName")]
		[LocDescription(Strings.ID.PropertiesTruss_Style_Desc)]
		[RefreshProperties(RefreshProperties.All)]
		[DynamicBrowsable("StepStyleBrowsable")]
		public LormeNix.DisplayProperties.EnumPicker DisplayStepStyle
		{
			get { return new LormeNix.DisplayProperties.EnumPicker(ContainedProperties.Style); }
			set
			{
				// Casts the picker's CurrentData back to VerticalStepStyle, so the picker must
				// carry a value of that enum type or the cast throws.
				ContainedProperties.Style = (LormeNix.ModeledTruss.Details.VerticalStepStyle)value.CurrentData;
				UpdateLocalProperties(ContainedProperties);
			}
		}

		/// <summary>
		/// True only when the style picker is browsable and the chosen style is Slope. It controls
		/// both the slope-method picker and the filler toggle.
		/// </summary>
		[Browsable(false)]
		public bool SlopePickerBrowsable
		{
			get { return StepStyleBrowsable && ContainedProperties.Style == LormeNix.ModeledTruss.Details.VerticalStepStyle.Slope; }
		}
        /// <summary>
        /// Also refreshes all properties, because Pitch and Run visibility depend on this choice.
        /// </summary>
        [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [SortHint(3)]
		[DynamicDisplayName("SlopeMethodDisplayName")]
		[LocDescription(Strings.ID.PropertiesTruss_Slopeby_Desc)]
		[DynamicBrowsable("SlopePickerBrowsable")]
		[RefreshProperties(RefreshProperties.All)]
		public LormeNix.DisplayProperties.EnumPicker DisplaySlopeMethod
		{
			get { return new LormeNix.DisplayProperties.EnumPicker(ContainedProperties.SlopeMethod); }
			set { ContainedProperties.SlopeMethod = (LormeNix.ModeledTruss.Details.VerticalStepSlopeMethod)value.CurrentData; UpdateLocalProperties(ContainedProperties); }
		}

		/// <summary>
		/// Requires style Slope and slope method Pitch. RunBrowsable requires Run instead, so at
		/// most one of the two is shown at a time, and both can safely use SortHint(4).
		/// </summary>
		[Browsable(false)]
		public bool PitchBrowsable
		{
			get { return StepStyleBrowsable && ContainedProperties.Style == LormeNix.ModeledTruss.Details.VerticalStepStyle.Slope && ContainedProperties.SlopeMethod == LormeNix.ModeledTruss.Details.VerticalStepSlopeMethod.Pitch; }
		}
		[DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
		[SortHint(4)]
		[DynamicDisplayName("PitchDisplayName")]
		[LocDescription(Strings.ID.PropertiesTruss_Pitch_Desc)]
		[DynamicBrowsable("PitchBrowsable")]
		public Slope DisplayPitch
		{
			// Wraps the pitch with 0 and 90 as the extra Slope arguments. The interface Pitch
			// getter returns the value without unit conversion.
			get { return new Slope(ContainedProperties.Pitch, 0, 90); }
			set { ContainedProperties.Pitch = value.Value; UpdateLocalProperties(ContainedProperties); }
		}

		[Browsable(false)]
		public bool RunBrowsable
		{
			get { return StepStyleBrowsable && ContainedProperties.Style == LormeNix.ModeledTruss.Details.VerticalStepStyle.Slope && ContainedProperties.SlopeMethod == LormeNix.ModeledTruss.Details.VerticalStepSlopeMethod.Run; }
		}
        [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [SortHint(4)]
        [DynamicDisplayName("RunDisplayName")]
		[LocDescription(Strings.ID.PropertiesTruss_Run_Desc)]
		[DynamicBrowsable("RunBrowsable")]
		public Distance DisplayRun
		{
			// Here the extra arguments are the literal values 0 and 99, not converted through
			// UnitsFactory the way the vertical offset limit is.
			get { return new Distance(ContainedProperties.Run, 0, 99); }
			set { ContainedProperties.Run = value.Value; UpdateLocalProperties(ContainedProperties); }
		}
        /// <summary>
        /// Uses the same visibility rule as the slope-method picker, so the filler toggle appears
        /// only for the Slope style.
        /// </summary>
        [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        [SortHint(6)]
        [DynamicDisplayName("IncludeFillerDisplayName")]
        [LocDescription(Strings.ID.PropertiesTruss_IncludeFiller_Desc)]
        [DynamicBrowsable("SlopePickerBrowsable")]
        public LormeNix.DisplayProperties.YesNo DisplayIncludeFiller
        {
            get { return new LormeNix.DisplayProperties.YesNo(ContainedProperties.IncludeFiller); }
            set { ContainedProperties.IncludeFiller = value.Value; UpdateLocalProperties(ContainedProperties); }
        }
        #endregion

        #endregion

        #region Implementation of ICategoryGroup

        /// <summary>
        /// Returns the localized vertical pitch break name. Every DynamicCategorySortHint attribute
        /// above reads CategoryName and CategorySortHint by name, so all these fields group under
        /// this category.
        /// </summary>
        [Browsable(false)]
        public override string CategoryName
        {
            get { return Strings.Text(Strings.ID.PropertiesTruss_VerticalPitchBreak_Name); }
        }

        [Browsable(false)]
        public override int CategorySortHint
        {
            get { return _categorySortHint; }
            set { _categorySortHint = value; }
        }

        #endregion

        #region Implementation of DisplayPropertiesBase

        /// <summary>
        /// Returns the contained settings object itself, not a copy.
        /// </summary>
        [Browsable(false)]
        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName { get { return Strings.Text(Strings.ID.PropertiesTruss_VerticalPitchBreak); } }
        [Browsable(false)]
        public override string DisplayPropertyTypeName { get { return Strings.Text(Strings.ID.PropertiesTruss_VerticalPitchBreak); } }
        [Browsable(false)]
        public override bool Browsable
        {
            get { return base.Browsable; }
            set
            {
                base.Browsable = value;
            }
        }

        public override LormeNix.DisplayProperties.SettingCategory SettingDefaultCategory
        {
            get
            {
                return Daldaren.Shared.DefaultSettingCategories.RoofTrussDetail;
            }
        }
        #endregion

        #region IRoofVerticalStepData Members

        /// <summary>
        /// These explicit members are reachable only through an IRoofVerticalStepData reference.
        /// The three distances go through DistanceToSuite, while Style, SlopeMethod, Pitch and
        /// IncludeFiller pass through unchanged.
        /// </summary>
        float LormeNix.ModeledTruss.Details.IRoofVerticalStepData.BottomChordAdjustmentDistance
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.BottomChordAdjustment); }
        }

        float LormeNix.ModeledTruss.Details.IRoofVerticalStepData.VerticalOffsetDistance
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.VerticalOffset); }
        }

        LormeNix.ModeledTruss.Details.VerticalStepStyle LormeNix.ModeledTruss.Details.IRoofVerticalStepData.Style
        {
            get { return ContainedProperties.Style; }
        }

        LormeNix.ModeledTruss.Details.VerticalStepSlopeMethod LormeNix.ModeledTruss.Details.IRoofVerticalStepData.SlopeMethod
        {
            get { return ContainedProperties.SlopeMethod; }
        }

        float LormeNix.ModeledTruss.Details.IRoofVerticalStepData.Pitch
        {
            get { return ContainedProperties.Pitch; }
        }

        float LormeNix.ModeledTruss.Details.IRoofVerticalStepData.Run
        {
            get { return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.Run); }
        }

        bool LormeNix.ModeledTruss.Details.IRoofVerticalStepData.IncludeFiller
        {
            get { return ContainedProperties.IncludeFiller; }
        }

        #endregion
    }

    /// <summary>
    /// Adds an entity type identifier to the base detail values, so one instance describes the
    /// detail for one truss type.
    /// </summary>
    [Serializable()]
    public class TrussTypeVerticalPitchBreakDetailSettings : VerticalPitchBreakDetailSettings, IPersist
    {
        /// <summary>
        /// Every constructor except the serialization one builds a new EntityTypeIdentifier from
        /// name, ID and usage category. Renaming this identifier later, as CheckForUpdates does,
        /// therefore changes no other object's identifier.
        /// </summary>
        private EntityTypeIdentifier _typeIdentifier;

        public TrussTypeVerticalPitchBreakDetailSettings()
        {
            // An empty identifier, so the type name and ID stay at their defaults until assigned.
            _typeIdentifier = new EntityTypeIdentifier();
        }

        public TrussTypeVerticalPitchBreakDetailSettings(EntityTypeIdentifier eType)
        {
            _typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
        }

        public TrussTypeVerticalPitchBreakDetailSettings(EntityTypeIdentifier eType, VerticalPitchBreakDetailSettings settings)
            : base(settings)
        {
            _typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
        }

        /// <summary>
        /// Copies both the detail values and the identifier fields, so
        /// settings.TrussTypeEndDetailIdentifier must be non-null.
        /// </summary>
        public TrussTypeVerticalPitchBreakDetailSettings(TrussTypeVerticalPitchBreakDetailSettings settings)
            : base(settings)
        {
            _typeIdentifier = new EntityTypeIdentifier(settings.TrussTypeEndDetailIdentifier.EntityTypeName, settings.TrussTypeEndDetailIdentifier.EntityTypeID, settings.TrussTypeEndDetailIdentifier.TypeUsageCategory);
        }


        /// <summary>
        /// Private constructor used by the binary formatter. SerializeHelper.DataIn fills the
        /// fields from the stream instead of the identifier copying the other constructors do.
        /// </summary>
        private TrussTypeVerticalPitchBreakDetailSettings(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public EntityTypeIdentifier TrussTypeEndDetailIdentifier
        {
            get { return _typeIdentifier; }
            set { _typeIdentifier = value; }
        }
    }

    /// <summary>
    /// Keeps two objects: the base ContainedProperties, which holds the edited values, and
    /// Properties, which supplies the truss type identifier used for names and for keying updates
    /// to the parent.
    /// </summary>
    [Serializable()]
    public class DisplayTrussTypeVerticalPitchBreakDetailSettings : DisplayVerticalPitchBreakDetailSettingsBase
    {
        /// <summary>
        /// Null unless the four-argument constructor ran. With no parent, UpdateLocalProperties
        /// does nothing and edits stay local.
        /// </summary>
        private DisplayRoofTrussVerticalPitchBreakDetailSettings _parentDisplayProps;
        private TrussTypeVerticalPitchBreakDetailSettings _properties;

        public DisplayTrussTypeVerticalPitchBreakDetailSettings()
        {
            _properties = new TrussTypeVerticalPitchBreakDetailSettings();
        }

        public DisplayTrussTypeVerticalPitchBreakDetailSettings(VerticalPitchBreakDetailSettings settings)
            : base(settings)
        {
            // Properties gets a new empty identifier here, so the type name it reports is the
            // default rather than one taken from settings.
            _properties = new TrussTypeVerticalPitchBreakDetailSettings();
        }

        public DisplayTrussTypeVerticalPitchBreakDetailSettings(TrussTypeVerticalPitchBreakDetailSettings settings)
            : base(settings)
        {
            _properties = new TrussTypeVerticalPitchBreakDetailSettings(settings);
        }

        /// <summary>
        /// Chains to the settings constructor first, then attaches the parent and copies its
        /// FacilityAccessor down. LibrarySettingsAccessor is taken from the parent only when a
        /// facility accessor is present after that call.
        /// </summary>
        public DisplayTrussTypeVerticalPitchBreakDetailSettings(TrussTypeVerticalPitchBreakDetailSettings settings, DisplayRoofTrussVerticalPitchBreakDetailSettings dispMgr)
            : this(settings)
        {
            _parentDisplayProps = dispMgr;
            RecursivelySetFacilityAccessor(dispMgr.FacilityAccessor);
            if (FacilityAccessor != null) { LibrarySettingsAccessor = dispMgr.LibrarySettingsAccessor; }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                // Falls back to the localized generic name when Properties is null. CategoryName
                // and DisplayMaterialsCategory read Properties without such a check.
                if (Properties != null)
                    return Properties.TrussTypeEndDetailIdentifier.EntityTypeName;
                else
                    return base.DisplayPropertyName;
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName { get { return Strings.Text(Strings.ID.PropertiesTruss_VerticalPitchBreak); } }

        /// <summary>
        /// Uses the truss type name as the category, so each truss type's fields group under its
        /// own heading in the grid.
        /// </summary>
        [Browsable(false)]
        public override string CategoryName { get { return Properties.TrussTypeEndDetailIdentifier.EntityTypeName; } }

        /// <summary>
        /// The type name and the localized materials text are joined directly, with no separator
        /// added.
        /// </summary>
        [Browsable(false)]
        public string DisplayMaterialsCategory { get { return Properties.TrussTypeEndDetailIdentifier.EntityTypeName + Strings.Text(Strings.ID.UI_Common_Materials); } }

        [Browsable(false)]
        public string DisplayHelpText { get { return Strings.Text(Strings.ID.PropertiesTruss_Help); } }

        /// <summary>
        /// Sends the edited settings to the parent keyed by this type's entity name. The "as" cast
        /// passes null if settings is not a CustomizableDetailSettings.
        /// </summary>
        public override void UpdateLocalProperties(LormeNix.DisplayProperties.PropertiesBase settings)
        {
            if (_parentDisplayProps != null)
            {
                _parentDisplayProps.UpdateDisplayRoofTrussDetailSettings(Properties.TrussTypeEndDetailIdentifier.EntityTypeName, settings as CustomizableDetailSettings);
            }
        }

        #region Implementation of IDisplayPropertiesBase

        [Browsable(false)]
        public LormeNix.DisplayProperties.DisplayPropertiesBase ParentDisplayProps { get { return _parentDisplayProps; } }

        #endregion

        [Browsable(false)]
        public TrussTypeVerticalPitchBreakDetailSettings Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }
    }

    /// <summary>
    /// Persists per-truss-type vertical pitch break settings for one entity type group. The group
    /// list is rebuilt and not saved, and the container list is reconciled with the defined groups
    /// after loading.
    /// </summary>
    [Serializable()]
    public class RoofTrussVerticalPitchBreakDetailSettings : LormeNix.DisplayProperties.PropertiesBase, IPersist, IDeserializationCallback
    {
        /// <summary>
        /// One entry per truss subgroup of CurrentEntityTypeGroup, matched by EntityTypeID during
        /// CheckForUpdates.
        /// </summary>
        private System.Collections.Generic.List<TrussTypeVerticalPitchBreakDetailSettings> _containers;
        /// <summary>
        /// Not saved with the object; CheckForUpdates or InitializeDetailSettings rebuilds it.
        /// </summary>
        [NonSerialized]
        private System.Collections.ArrayList _entityTypeGroupsList;
        /// <summary>
        /// Identifies the selected group. CheckForUpdates looks it up by ID, while
        /// InitializeDetailSettings matches it by name.
        /// </summary>
        private EntityTypeIdentifier _currentEntityTypeGroup;

        public System.Collections.Generic.List<TrussTypeVerticalPitchBreakDetailSettings> Containers { get { return _containers; } set { _containers = value; } }

        public System.Collections.ArrayList EntityTypeGroupsList { get { return _entityTypeGroupsList; } set { _entityTypeGroupsList = value; } }

        public EntityTypeIdentifier CurrentEntityTypeGroup { get { return _currentEntityTypeGroup; } set { _currentEntityTypeGroup = value; } }

        /// <summary>
        /// Parameterless construction builds the lists from the currently defined groups right
        /// away, choosing the default group.
        /// </summary>
        public RoofTrussVerticalPitchBreakDetailSettings()
        {
            InitializeDetailSettings(null);
        }

        /// <summary>
        /// Copies every identifier and container into new objects, so later renames or removals on
        /// either instance leave the other untouched. props.EntityTypeGroupsList and
        /// props.Containers must both be non-null, or the loops throw.
        /// </summary>
        public RoofTrussVerticalPitchBreakDetailSettings(RoofTrussVerticalPitchBreakDetailSettings props)
        {
            _containers = new System.Collections.Generic.List<TrussTypeVerticalPitchBreakDetailSettings>();
            _entityTypeGroupsList = new System.Collections.ArrayList();

            foreach (EntityTypeIdentifier eType in props.EntityTypeGroupsList)
            {
                EntityTypeIdentifier newEType = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
                _entityTypeGroupsList.Add(newEType);
            }
            foreach (TrussTypeVerticalPitchBreakDetailSettings dspSetting in props.Containers)
            {
                TrussTypeVerticalPitchBreakDetailSettings setting = new TrussTypeVerticalPitchBreakDetailSettings(dspSetting);
                _containers.Add(setting);
            }

            _currentEntityTypeGroup = new EntityTypeIdentifier(props.CurrentEntityTypeGroup.EntityTypeName, props.CurrentEntityTypeGroup.EntityTypeID, props.CurrentEntityTypeGroup.TypeUsageCategory);
        }

        public override void InitializeDefaultValues()
        {
            InitializeDetailSettings(null);
        }

        private void CheckForUpdates()
        {
            // Looks up the saved group by ID in the groups defined now. If it no longer exists,
            // everything resets to the default group, and all stored per-type values are replaced
            // by new entries.
            LormeNix.EntityTypes.EntityTypeGroup currGroup = EntityTypingUtility.GetDefinedEntityTypeGroups().Find(CurrentEntityTypeGroup.EntityTypeID);
            if (currGroup == null)
            {
                InitializeDetailSettings(null);
                return;
            }
            // Rebuilt from scratch because the field is not serialized. Every group is listed with
            // usage category Unknown.
            _entityTypeGroupsList = new System.Collections.ArrayList();
            foreach (LormeNix.EntityTypes.EntityTypeGroup group in EntityTypingUtility.GetDefinedEntityTypeGroups())
            {
                _entityTypeGroupsList.Add(new EntityTypeIdentifier(group.Name, group.ID, LormeNix.EntityTypes.EntityTypeUsageCategory.Unknown));
            }
            bool found = false;
            int numberOfTypes = 0;
            // Refreshes the saved group's name from the live group, so a renamed group keeps its
            // settings because the match is by ID.
            CurrentEntityTypeGroup.EntityTypeName = currGroup.Name;

            EntityTypeSubGroupCollection subGroups = currGroup.SubGroups;
            foreach (LormeNix.EntityTypes.EntityTypeSubGroup subg in subGroups)
            {
                if (subg.Usage == LormeNix.EntityTypes.EntityTypeUsageCategory.Truss)
                {
                    // numberOfTypes counts only Truss subgroups. The pruning pass below runs only
                    // when there are more containers than that count.
                    numberOfTypes++;
                    found = false;
                    EntityTypeIdentifier newIdent = new EntityTypeIdentifier(subg.Name, subg.ID, subg.Usage);
                    for (int j = 0; j < Containers.Count; j++)
                    {
                        TrussTypeVerticalPitchBreakDetailSettings disp = Containers[j];
                        // A match by ID keeps the stored values and updates only the display name.
                        // A subgroup with no match gets a new entry.
                        if (disp.TrussTypeEndDetailIdentifier.EntityTypeID == newIdent.EntityTypeID)
                        {
                            found = true;
                            disp.TrussTypeEndDetailIdentifier.EntityTypeName = newIdent.EntityTypeName;
                            break;
                        }
                    }
                    //if it is a new typeIdentifier add it to the properties list
                    if (!found)
                    {
                        TrussTypeVerticalPitchBreakDetailSettings newDSett = new TrussTypeVerticalPitchBreakDetailSettings(newIdent);
                        InitializeDefaultDetailValues(newDSett);
                        Containers.Add(newDSett);
                    }
                }
            }

            //check to see if there are items in the properties list that need to be removed.
            if (Containers.Count > numberOfTypes)
            {
                for (int i = 0; i < Containers.Count; i++)
                {
                    TrussTypeVerticalPitchBreakDetailSettings disp = Containers[i];
                    found = false;

                    foreach (LormeNix.EntityTypes.EntityTypeSubGroup subg in subGroups)
                    {
                        if (subg.Usage == LormeNix.EntityTypes.EntityTypeUsageCategory.Truss)
                        {
                            if (subg.ID == disp.TrussTypeEndDetailIdentifier.EntityTypeID)
                            {
                                found = true;
                                break;
                            }
                        }
                    }
                    //if it isn't in the grouplist, remove it.
                    if (!found)
                    {
                        // Decrementing i after RemoveAt makes the loop revisit the slot that the
                        // next element shifted into. Without it, that element would never be
                        // checked.
                        Containers.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Discards all existing containers and rebuilds both lists from the defined groups. Only
        /// the group named by entTypeG, or the default group, gets per-truss-type entries.
        /// </summary>
        public void InitializeDetailSettings(EntityTypeIdentifier entTypeG)
        {
            _entityTypeGroupsList = new System.Collections.ArrayList();
            _containers = new System.Collections.Generic.List<TrussTypeVerticalPitchBreakDetailSettings>();

            LormeNix.EntityTypes.EntityTypeGroupCollection egroups = EntityTypingUtility.GetDefinedEntityTypeGroups();
            if (entTypeG != null)
                _currentEntityTypeGroup = new EntityTypeIdentifier(entTypeG.EntityTypeName, entTypeG.EntityTypeID, entTypeG.TypeUsageCategory);
            else
            {
                // Starts from the labeling group, but a group named "Single Type", if one exists,
                // takes precedence over it.
                LormeNix.EntityTypes.EntityTypeGroup currGroup = egroups.FindLabelingGroup();
                foreach (LormeNix.EntityTypes.EntityTypeGroup group in egroups)
                {
                    if (group.Name == "Single Type")
                    {
                        currGroup = group;
                        break;
                    }
                }
                _currentEntityTypeGroup = new EntityTypeIdentifier(currGroup.Name, currGroup.ID, LormeNix.EntityTypes.EntityTypeUsageCategory.Unknown);
            }

            foreach (LormeNix.EntityTypes.EntityTypeGroup group in egroups)
            {
                EntityTypeIdentifier groupIdent = new EntityTypeIdentifier(group.Name, group.ID, LormeNix.EntityTypes.EntityTypeUsageCategory.Unknown);
                _entityTypeGroupsList.Add(groupIdent);

                // Matches the current group by name rather than ID. If no defined group has that
                // name, the group list is filled but Containers stays empty.
                if (group.Name == CurrentEntityTypeGroup.EntityTypeName)
                {
                    foreach (LormeNix.EntityTypes.EntityTypeSubGroup subg in group.SubGroups)
                    {
                        if (subg.Usage == LormeNix.EntityTypes.EntityTypeUsageCategory.Truss)
                        {
                            TrussTypeVerticalPitchBreakDetailSettings newSett = new TrussTypeVerticalPitchBreakDetailSettings(new EntityTypeIdentifier(subg.Name, subg.ID, subg.Usage));
                            InitializeDefaultDetailValues(newSett);
                            _containers.Add(newSett);
                        }
                    }
                }
            }
        }

        private void InitializeDefaultDetailValues(TrussTypeVerticalPitchBreakDetailSettings props)
        {
        }

        private RoofTrussVerticalPitchBreakDetailSettings(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// Writes the fields through SerializeHelper.DataOut. The list marked NonSerialized is not
        /// saved and is rebuilt after loading.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        /// <summary>
        /// Runs after the deserialization constructor has filled the fields. CheckForUpdates
        /// rebuilds EntityTypeGroupsList and adds or removes containers to match the truss
        /// subgroups defined now.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            CheckForUpdates();
        }
    }
}
