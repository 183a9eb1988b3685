/*
 * Defines top chord end detail settings: a top chord detail type, a bottom chord detail type and a
 * vertical offset. It also holds a property-grid base that edits them, a subclass tagged with a
 * truss type identifier, and a display class for one truss type. Each display setter writes into
 * ContainedProperties and then calls UpdateLocalProperties. The per-truss-type display overrides
 * that call to pass the settings, under its type name, to its
 * DisplayRoofTrussTopChordEndDetailSettings parent. SameProperties compares both enum types
 * exactly and the offset within distance tolerance.
 */
using System;
using System.ComponentModel;
using LormeNix.ModeledTruss;
using LormeNix.Utilities;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.Shared;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;


namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class TopChordEndDetailSettings : EndDetailSettingsBase
    {
        #region Fields
        private TopChordEndDetailTypes _topChordEndDetailType;
		private BottomChordEndDetailTypes _bottomChordEndDetailType;
		/// <summary>
		/// Stored in internal distance units; the display property wraps it in a Distance.
		/// </summary>
		private float _endVerticalOffset;
		#endregion Fields
        #region Properties

        public TopChordEndDetailTypes TopChordEndDetailType 
        { 
			get { return _topChordEndDetailType; } 
			set { _topChordEndDetailType = value; }
		}
		public BottomChordEndDetailTypes BottomChordEndDetailType
		{
			get { return _bottomChordEndDetailType; }
			set { _bottomChordEndDetailType = value; }
		}

		/// <summary>
		/// Whether a detail is custom depends only on the top chord type.
		/// </summary>
		public override bool IsCustomDetail { get { return TopChordEndDetailType == TopChordEndDetailTypes.Custom; } }

		/// <summary>
		/// Leg-down depends only on the bottom chord type.
		/// </summary>
		public override bool IsLegDown { get { return BottomChordEndDetailType == BottomChordEndDetailTypes.LegDown; } }

		public float EndVerticalOffset
		{
			get { return _endVerticalOffset; }
			set { _endVerticalOffset = value; }
		}

        public override CustomDetailCondition DetailConditionType { get { return CustomDetailCondition.TopChordEnd; } }
		#endregion Properties

		#region Constructors
        /// <summary>
        /// New settings start with both chord types CutOut and zero offset.
        /// </summary>
        public TopChordEndDetailSettings()
        {
            _topChordEndDetailType = TopChordEndDetailTypes.CutOut;
			_bottomChordEndDetailType = BottomChordEndDetailTypes.CutOut;

			_endVerticalOffset = 0;
        }

		/// <summary>
		/// base(src) copies the base-class fields before the three fields here.
		/// </summary>
		public TopChordEndDetailSettings(TopChordEndDetailSettings src)
			: base(src)
		{
			_topChordEndDetailType = src.TopChordEndDetailType;
			_bottomChordEndDetailType = src.BottomChordEndDetailType;

			_endVerticalOffset = src.EndVerticalOffset;
		}

		#region ISerializable
		// The special constructor is used to deserialize values.
		private TopChordEndDetailSettings(SerializationInfo info, StreamingContext context)
			: 
			base(info,context)
		{
            // Reset to None if the serialized value is not browsable.
            if (!_topChordEndDetailType.IsBrowsableByConfigAttribute())
            {
                // Runs after the base deserialization constructor has restored the fields. A
                // stored type that is no longer browsable under the current configuration falls
                // back to None.
                _topChordEndDetailType = TopChordEndDetailTypes.None;
            }
            if (!_bottomChordEndDetailType.IsBrowsableByConfigAttribute())
            {
                _bottomChordEndDetailType = BottomChordEndDetailTypes.None;
            }
		}

        // The IPersist interface declares this function to pass data to the serializer
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // No extra values are written here; the fields are restored by base(info, context),
            // which matches this.
            base.GetObjectData(info, context);
        }

		#endregion
		#endregion Constructors

		#region IRoofTrussDetailProperty Interface Members
		/// <summary>
		/// Make a deep copy of this properties instance.
		/// </summary>
		/// <returns>A new properties instance with the same property values</returns>
		public override IRoofTrussDetailProperty Copy()
		{
			// The copy constructor copies every field and the base state.
			return new TopChordEndDetailSettings(this);
		}

        /// <summary>
        /// Determine if this instance contains values equal to another instance.
        /// </summary>
        private protected override bool SameProperties(CustomizableDetailSettings other)
        {
            // The as cast yields null for any other type, making the result false.
            TopChordEndDetailSettings tcOther = other as TopChordEndDetailSettings;
            return tcOther != null &&
                base.SameProperties(tcOther as CustomizableDetailSettings) &&
                this._topChordEndDetailType == tcOther._topChordEndDetailType &&
                this._bottomChordEndDetailType == tcOther._bottomChordEndDetailType &&
                Units.EqualWithinTolerance(this._endVerticalOffset, tcOther._endVerticalOffset, Units.Type.Distance);
		}
		#endregion
	}

	[Serializable]
    public abstract class DisplayTopChordEndDetailSettingsBase : DisplayEndDetailSettingsBase
    {
        #region Properties
        /// <summary>
        /// Declared-type accessor
        /// </summary>
        [Browsable(false)]
		public TopChordEndDetailSettings ContainedProperties
		{
			// Gives null if the shared base field holds some other settings type.
			get { return _containedProperties as TopChordEndDetailSettings; }
			set { _containedProperties = value; }
		}
		#endregion

		#region Constructors
		public DisplayTopChordEndDetailSettingsBase()
        {
			// Defaults are CutOut for both chord types with zero offset.
			ContainedProperties = new TopChordEndDetailSettings();
        }
        /// <summary>
        /// Obsolete, but required for Serialization versioning.
        /// </summary>
        public DisplayTopChordEndDetailSettingsBase(DisplayTopChordEndDetailSettingsBase dispProps)
        {
            // Copying keeps edits made through this display from reaching dispProps' settings.
            ContainedProperties = new TopChordEndDetailSettings(dispProps.ContainedProperties);
        }

		public DisplayTopChordEndDetailSettingsBase(TopChordEndDetailSettings props)
        {
            ContainedProperties = new TopChordEndDetailSettings(props);
        }
        #endregion

        #region EndDetailSettingsBase Overridden Members
        [Browsable(false)]
        public override bool DisplayLegDownProps
        {
            // Mirrors TopChordEndDetailSettings.IsLegDown; it is read from the current bottom
            // chord type each time.
            get { return (ContainedProperties.BottomChordEndDetailType == BottomChordEndDetailTypes.LegDown); }
        }

		#endregion EndDetailSettingsBase Overridden Members

		#region Catch-all abstract property implementations

		[Browsable(false)]
        public override string CategoryName
        {
            get { return Strings.Text(Strings.ID.IDS_TRUSS_END_DETAIL_CATEGORY); }
        }

		[Browsable(false)]
        public string BottomChordEndDetailDisplayName
		{
            get 
            { 
                // Built from the localized string and this instance's CategorySortHint.
                return RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.IDS_BOTTOM_CHORD_END_DETAIL, CategorySortHint);
            }
		}
		[Browsable(false)]
        public string EndVerticalOffsetDistanceDisplayName
		{
            get
            {
                return RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.IDS_END_VERTICAL_OFFSET_DISTANCE, CategorySortHint);
            }
		}

		#endregion
		#region Top Chord End Detail
		[SortHint(0)]
        [LocDisplayName(Strings.ID.IDS_TOP_CHORD_END_DETAIL)]
        [LocDescription(Strings.ID.IDS_END_DETAIL_HELP)]
        [RefreshProperties(RefreshProperties.All)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        public EnumPicker DisplayTopChordEndDetail
        {
            get
            {
                return DetailTypePicker(ContainedProperties.TopChordEndDetailType);
            }
            set
            {
                // OnIsCustomDetailChange follows the write because IsCustomDetail depends on the
                // top chord type. The parent is updated last, so it receives the new value.
                ContainedProperties.TopChordEndDetailType = (TopChordEndDetailTypes)value.CurrentData;
                OnIsCustomDetailChange();
                UpdateLocalProperties(ContainedProperties);
            }
        }
		#endregion
		#region Bottom Chord End Detail
		[SortHint(0)]
        [DynamicDisplayName("BottomChordEndDetailDisplayName")]
        [LocDescription(Strings.ID.IDS_END_DETAIL_HELP)]
        [RefreshProperties(RefreshProperties.All)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        public EnumPicker DisplayBottomChordEndDetail
        {
            get
            {
                // Unlike the top chord picker, this one is built straight from the enum rather
                // than through DetailTypePicker.
                return new EnumPicker(ContainedProperties.BottomChordEndDetailType);
            }
            set
            {
                // No custom-detail notification here, since IsCustomDetail ignores the bottom
                // chord type.
                ContainedProperties.BottomChordEndDetailType = (BottomChordEndDetailTypes)value.CurrentData;
                UpdateLocalProperties(ContainedProperties);
            }
        }
        #endregion
        #region Vertical Offset
        [DynamicDisplayName("EndVerticalOffsetDistanceDisplayName")]
        [LocDescription(Strings.ID.IDS_END_VERTICAL_OFFSET_DISTANCE_HELP)]
        [SortHint(20)]
        [DynamicCategorySortHint("CategoryName", "CategorySortHint", CategoryPropertyIsLocID = false)]
        public Distance DisplayEndVerticalOffsetDistance
        {
            get
            {
                // The Distance is given 0 and the internal equivalent of 10 inches along with the
                // stored offset.
                return new Distance(ContainedProperties.EndVerticalOffset, 0, UnitsFactory.DefaultInstance.DistanceToInternal(10, Units.LengthUnits.Inches));
            }
            set
            {
                // Only the numeric value of the edited Distance is stored.
                ContainedProperties.EndVerticalOffset = value.Value;
                UpdateLocalProperties(ContainedProperties);
            }
        }
        #endregion End Vertical Offset

        #region Catch-all abstract method implementations
        /// <summary>
        /// Catch-all method to return a single complete set of settings.  Useful for
        /// displaying or setting the displayed display properties according to a set of 
        /// settings.  
        /// </summary>
        /// <returns>Complete set of display properties based on current display settings</returns>
        [Browsable(false)]
        public override PropertiesBase GetBaseProperties() { return ContainedProperties; }

        #endregion
        #region Catch-all abstract property implementations

        // These properties are never used for DisplayTopChordEndDetailSettingsBase display properties
        [Browsable(false)]
        public override string DisplayPropertyName { get { return Strings.Text(Strings.ID.IDS_TOP_CHORD_END_DETAIL_SETTINGS); } }

        // These properties are never used for DisplayTopChordEndDetailSettingsBase display properties
        [Browsable(false)]
        public override string DisplayPropertyTypeName { get { return Strings.Text(Strings.ID.IDS_TOP_CHORD_END_DETAIL_SETTINGS); } }

        public override SettingCategory SettingDefaultCategory {
            get { return DefaultSettingCategories.RoofTrussDetail; }
        }

        [Browsable(false)]
            public override bool Browsable
            {
                get => base.Browsable;
                set => base.Browsable = value;
            }
        #endregion
    }
    /// <summary>
    /// Top chord settings plus the identifier of the truss type they belong to.
    /// </summary>
    [Serializable]
    public class TrussTypeTopChordEndDetailSettings : TopChordEndDetailSettings, IPersist, ISerializable
    {
        #region Fields
        EntityTypeIdentifier _typeIdentifier;
        #endregion
        #region Constructors
        public TrussTypeTopChordEndDetailSettings()
        {
            _typeIdentifier = new EntityTypeIdentifier();
        }
        /// <summary>
        /// The detail values come from the base's parameterless constructor; the identifier is
        /// copied so later changes to eType do not affect it.
        /// </summary>
        public TrussTypeTopChordEndDetailSettings(EntityTypeIdentifier eType)
        {
            _typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
        }
        public TrussTypeTopChordEndDetailSettings(EntityTypeIdentifier eType, TopChordEndDetailSettings settings)
            : base(settings)
        {
            _typeIdentifier = new EntityTypeIdentifier(eType.EntityTypeName, eType.EntityTypeID, eType.TypeUsageCategory);
        }
        public TrussTypeTopChordEndDetailSettings(TrussTypeTopChordEndDetailSettings settings): base(settings)
        {
            // Copies the identifier fields into a new identifier rather than sharing the source's
            // instance.
            _typeIdentifier = new EntityTypeIdentifier(settings.TrussTypeEndDetailIdentifier.EntityTypeName, settings.TrussTypeEndDetailIdentifier.EntityTypeID, settings.TrussTypeEndDetailIdentifier.TypeUsageCategory);
        }
        #endregion
        #region ISerializable
        // The special constructor is used to deserialize values.
        private TrussTypeTopChordEndDetailSettings(SerializationInfo info, StreamingContext context)
        {
            // The implicit base call is the parameterless constructor, not the base
            // deserialization constructor, so SerializeHelper fills the fields after the CutOut
            // defaults are set.
            SerializeHelper.DataIn(this, info, context);
        }
        #endregion
        #region Code ID
        public EntityTypeIdentifier TrussTypeEndDetailIdentifier
        {
            get
            {
                return _typeIdentifier;
            }
            set
            {
                // The setter stores the given instance itself, not a copy.
                _typeIdentifier = value;
            }
        }
        #endregion
    }

    
    [Serializable]
    public class DisplayTrussTypeTopChordEndDetailSettings : DisplayTopChordEndDetailSettingsBase
    {
        #region Data Members
        /// <summary>
        /// Null when built without a manager; UpdateLocalProperties then forwards nothing.
        /// </summary>
        DisplayRoofTrussTopChordEndDetailSettings _parentDisplayProps;

        /// <summary>
        /// A second copy, separate from ContainedProperties: setters edit ContainedProperties,
        /// while names and the identifier are read from here.
        /// </summary>
        TrussTypeTopChordEndDetailSettings _properties;

        #endregion

        #region Properties
        [Browsable(false)]
        public override Guid SettingsID
        {
            get
            {
                // A fixed ID shared by every instance of this display type.
                return new Guid("B54251CC-BB93-41E3-9747-8B98E032C075");
            }
        }
        #endregion Properties

        #region Constructors
        public DisplayTrussTypeTopChordEndDetailSettings()
        {
            _properties = new TrussTypeTopChordEndDetailSettings();
        }

        public DisplayTrussTypeTopChordEndDetailSettings(TopChordEndDetailSettings settings)
            : base(settings)
        {
            // Only the base receives the settings; Properties gets an empty identifier.
            _properties =new TrussTypeTopChordEndDetailSettings();
        }

        public DisplayTrussTypeTopChordEndDetailSettings(TrussTypeTopChordEndDetailSettings settings)
            : base(settings)
        {
            _properties = new TrussTypeTopChordEndDetailSettings(settings);
        }

        /// <summary>
        /// The chained constructor copies the settings first. The parent's facility accessor is
        /// then pushed down, and the library accessor is taken from dispMgr only when a facility
        /// accessor ended up set.
        /// </summary>
        public DisplayTrussTypeTopChordEndDetailSettings(TrussTypeTopChordEndDetailSettings settings, DisplayRoofTrussTopChordEndDetailSettings dispMgr)
            : this(settings)
        {
            _parentDisplayProps = dispMgr;
            RecursivelySetFacilityAccessor(_parentDisplayProps.FacilityAccessor);

            if (FacilityAccessor != null)
            {
                LibrarySettingsAccessor = dispMgr.LibrarySettingsAccessor;
            }
        }
        #endregion Constructors

        #region PropertiesBase Members

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
				if (Properties != null)
				{
					return Properties.TrussTypeEndDetailIdentifier.EntityTypeName;
				}

				// will never be called but provides a sensible default
				return base.DisplayPropertyName;
			}
		}
		
		#endregion PropertiesBase Members

        #region Catch-all abstract property implementations

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                return Strings.Text(Strings.ID.IDS_TOP_CHORD_END_DETAIL_SETTINGS);
            }
        }
		#endregion

		#region DisplayPropertiesBase Overridden Members
		[Browsable(false)]
		public override string CategoryName
		{
			get
			{
				// Using the truss type name as the category groups each truss type's rows under
				// their own heading.
				return Properties.TrussTypeEndDetailIdentifier.EntityTypeName;
			}
		}
		[Browsable(false)]
		public override string DisplayMaterialsCategory
		{
			get
			{
				// The materials category is the truss type name followed by a localized suffix.
				return Properties.TrussTypeEndDetailIdentifier.EntityTypeName + Strings.Text(Strings.ID.IDS_MATERIALS_CATEGORY_SUFFIX);
			}
		}

		[Browsable(false)]
		public override string DisplayHelpText
		{
			get { return Strings.Text(Strings.ID.IDS_END_DETAIL_HELP); }
		}
		#endregion

		#region Local Members
		public override void UpdateLocalProperties(EndDetailSettingsBase settings)
		{
			if (_parentDisplayProps != null)
			{
				// The parent finds the container to replace by this type name, so a name change
				// between edits would miss it.
				_parentDisplayProps.UpdateDisplayRoofTrussDetailSettings(Properties.TrussTypeEndDetailIdentifier.EntityTypeName, settings);
			}
		}
		#endregion

		#region Members

		#region Data Members
		// never browse a bound method
		[Browsable(false)]
		public override DisplayPropertiesBase ParentDisplayProps { get { return _parentDisplayProps; } }

        /// <summary>
        /// Declared-type accessor
        /// </summary>
        [Browsable(false)]
		public TrussTypeTopChordEndDetailSettings Properties
        {
            get { return _properties; }
            set { _properties = value; }
        }
		#endregion

		#endregion
	}
}
