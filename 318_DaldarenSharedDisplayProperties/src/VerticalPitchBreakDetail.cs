using System;
using System.ComponentModel;
using Daldaren.Shared;
using static Daldaren.Shared.Units;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Interfaces;
using LormeNix.DisplayProperties;
using LormeNix.Settings;
using Daldaren.LocalizedStrings;
using LormeNix.ModeledTruss.Details;
using LormeNix.ModeledTruss;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Container class for vertical pitch break detail properties.
    /// </summary>
    [Serializable]
    public class VerticalPitchBreakDetailProperties : CustomizableDetailProperties, IRoofTrussDetailProperty, IPersist
    {
        #region Fields

        private VerticalPitchBreakDetailTypes verticalPitchBreakDetailType;
        private float verticalOffset;
        private float bottomChordAdjustment;
        private VerticalStepStyle style;
        private VerticalStepSlopeMethod slopeMethod;
        private float pitch;
        private float run;
        private bool includeFiller;
        #endregion 

        #region Properties

        /// <summary>
        /// Vertical Pitch Break Detail Type property.
        /// </summary>
        public VerticalPitchBreakDetailTypes EndDetailType
        {
            get { return verticalPitchBreakDetailType; }
            set { verticalPitchBreakDetailType = value; }
        }

        /// <summary>
        /// Is the detail properties a custom detail.
        /// </summary>
        public override bool IsCustomDetail
            { get { return (EndDetailType == VerticalPitchBreakDetailTypes.Custom); } }

        /// <summary>
        /// The detail condition that will determine what type of custom detail
        /// will fill in for list endcaps and common cuts.
        /// </summary>
        public override CustomDetailCondition DetailConditionType
            { get { return CustomDetailCondition.VerticalSeatCut; } }

        /// <summary>
        /// Distance property.
        /// </summary>
        public float VerticalOffset
        {
            get { return verticalOffset; }
            set { verticalOffset = value; }
        }

        /// <summary>
        /// Distance property.
        /// </summary>
        public float BottomChordAdjustment
        {
            get { return bottomChordAdjustment; }
            set { bottomChordAdjustment = value; }
        }

        /// <summary>
        /// Style property
        /// </summary>
        public VerticalStepStyle Style
        {
            get { return style; }
            set { style = value; }
        }

        /// <summary>
        /// Slope Method property
        /// </summary>
        public VerticalStepSlopeMethod SlopeMethod
        {
            get { return slopeMethod; }
            set { slopeMethod = value; }
        }

        /// <summary>
        /// Pitch property
        /// </summary>
        public float Pitch
        {
            get { return pitch; }
            set { pitch = value; }
        }

        /// <summary>
        /// Run property
        /// </summary>
        public float Run
        {
            get { return run; }
            set { run = value; }
        }

        /// <summary>
        /// Include Filler property.
        /// </summary>
        public bool IncludeFiller
        {
            get { return includeFiller; }
            set { includeFiller = value; }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Initializes all fields to their default values.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            verticalOffset = 0;
            bottomChordAdjustment = 0;
            style = VerticalStepStyle.BottomChordWebCountPoint;
            slopeMethod = VerticalStepSlopeMethod.Run;
            // Run defaults to 4 feet converted to internal length units, so the stored value
            // depends on the internal unit, not on feet.
            run = UnitsFactory.DefaultInstance.DistanceToInternal(4, LengthUnits.Feet);
            // Pitch is stored as an angle in radians: atan(0.25) is about 0.245, a rise of 3 in
            // 12. Slope values compare within Units.Type.Angle tolerance, not as a ratio.
            pitch = (float)Math.Atan(0.25);
            includeFiller = true;
        }

        /// <summary>
        /// Construct a <see cref="VerticalPitchBreakDetailProperties"/> object.
        /// </summary>
        /// <remarks>
        /// The fields are initialized to default values.
        /// </remarks>
        public VerticalPitchBreakDetailProperties() :
            base()
        {
            // Repeats InitializeDefaultValues field by field. A default changed in one place must
            // be changed in the other, or new instances and reset instances will differ.
            verticalOffset = 0;
            bottomChordAdjustment = 0;
            style = VerticalStepStyle.BottomChordWebCountPoint;
            slopeMethod = VerticalStepSlopeMethod.Run;
            run = UnitsFactory.DefaultInstance.DistanceToInternal(4, LengthUnits.Feet);
            pitch = (float)Math.Atan(0.25);
            includeFiller = true;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <remarks>
        /// Constructs a new instance representing a copy of an existing object.
        /// </remarks>
        public VerticalPitchBreakDetailProperties(VerticalPitchBreakDetailProperties src) :
            base(src)
        {
            // The base copy constructor copies the shared custom detail state first. This only
            // fills the fields declared here.
            verticalOffset = src.VerticalOffset;
            bottomChordAdjustment = src.BottomChordAdjustment;
            style = src.Style;
            slopeMethod = src.SlopeMethod;
            run = src.Run;
            pitch = src.Pitch;
            // Reads the source's private field directly. The result matches src.IncludeFiller
            // because the property has no logic of its own.
            this.includeFiller = src.includeFiller;
        }

        /// <summary>
        /// Constructs a new instance based on data from an object that implements
        /// the <see cref="IRoofVerticalStepData"/> interface.
        /// </summary>
        public VerticalPitchBreakDetailProperties(IRoofVerticalStepData detailData)
        {
            // The interface gives distances in inches. They are converted to internal units here,
            // and the display class converts back with DistanceToSuite, so the round trip keeps
            // the value. Run is converted the same way.
            verticalOffset = UnitsFactory.DefaultInstance.DistanceToInternal(detailData.VerticalOffsetDistance, LengthUnits.Inches);
            bottomChordAdjustment = UnitsFactory.DefaultInstance.DistanceToInternal(detailData.BottomChordAdjustmentDistance, LengthUnits.Inches);
            style = detailData.Style;
            slopeMethod = detailData.SlopeMethod;
            // Run is converted to internal units, matching the display side's DistanceToSuite.
            // The two directions are symmetric for Run.
            run = UnitsFactory.DefaultInstance.DistanceToInternal(detailData.Run, LengthUnits.Inches);
            pitch = detailData.Pitch;
            this.includeFiller = detailData.IncludeFiller;
        }

        /// <summary>
        /// Copy/Clone method.
        /// </summary>
        /// <returns>A new instance with field values copied from this instance.</returns>
        public override IRoofTrussDetailProperty Copy()
        {
            return new VerticalPitchBreakDetailProperties(this);
        }

        #endregion
        #region Serialization

        /// <summary>
        /// Construct this type from serialized data.
        /// </summary>
        private VerticalPitchBreakDetailProperties(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }

        /// <summary>
        /// Serialize this type.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        #endregion Serialization
        #region DisplayProperties implementation

        /// <summary>
        /// Same properties implementation.
        /// </summary>
        private protected override bool SameProperties(CustomizableDetailProperties other)
        {
            // Comparing against any other detail type, or null, counts as different.
            VerticalPitchBreakDetailProperties otherHg = other as VerticalPitchBreakDetailProperties;
            if (otherHg == null)
            {
                return false;
            }

            // The offset and the bottom chord adjustment always take part in the comparison. Every
            // other field counts only when its own Uses* flag is on, so hidden fields never make
            // two settings look different.
            if (base.SameProperties(other) &&
                verticalOffset.EqualWithinTolerance(otherHg.verticalOffset, Units.Type.Distance) &&
                bottomChordAdjustment.EqualWithinTolerance(otherHg.bottomChordAdjustment, Units.Type.Distance))
			{
				// The Uses* flags are read from this instance only. Two objects whose Style or
				// SlopeMethod differ are already told apart by the earlier checks before the
				// fields that depend on them are compared.
				if (UsesStepStyle)
				{
					if (style != otherHg.style)
						return false;
				}

				if (UsesSlopePicker)
				{
					if (slopeMethod != otherHg.slopeMethod)
						return false;
				}

				if (UsesRun)
				{
					if (!run.EqualWithinTolerance(otherHg.run, Units.Type.Distance))
						return false;
				}

				if (UsesPitch)
				{
					if (!pitch.EqualWithinTolerance(otherHg.pitch, Units.Type.Angle))
						return false;
				}

				// IncludeFiller shares the slope picker's condition because it is shown in the
				// grid under the same rule.
				if (UsesSlopePicker)
				{
					if (includeFiller != otherHg.includeFiller)
						return false;
				}

				return true;
			}

            return false;
        }

		/// <summary>
		/// The step style and everything that depends on it are turned off entirely under the
		/// CompanyLormeNix configuration. The result depends on the running configuration, not on
		/// stored data.
		/// </summary>
		internal bool UsesStepStyle => !Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.CompanyLormeNix);
		/// <summary>
		/// The slope method picker applies only to the MaxSlopePoint style.
		/// </summary>
		internal bool UsesSlopePicker => UsesStepStyle && (Style == VerticalStepStyle.MaxSlopePoint);
        /// <summary>
        /// Pitch and Run exclude each other: the slope method picks which one is used, and both
        /// need MaxSlopePoint.
        /// </summary>
        internal bool UsesPitch => UsesStepStyle && (SlopeMethod == VerticalStepSlopeMethod.Pitch) && (Style == VerticalStepStyle.MaxSlopePoint);
		[Browsable(false)]
        internal bool UsesRun => UsesStepStyle && (SlopeMethod == VerticalStepSlopeMethod.Run) && (Style == VerticalStepStyle.MaxSlopePoint);

        #endregion DisplayProperties implementation
    }


    /// <summary>
    /// A displayable version of VerticalPitchBreakDetailProperties.
    /// </summary>
    [Serializable]
    public class DisplayVerticalPitchBreakDetailProperties : DisplayCustomizableDetailProperties, IDisplayRoofTrussDetailProperty, IRoofVerticalStepData
    {
        /// <summary>
        /// Display property.
        /// </summary>
        [Browsable(false)]
        public VerticalPitchBreakDetailProperties ContainedProperties
        {
            // Returns null if the base holds a different properties type. Every display getter and
            // setter below would then throw on access.
            get { return containedProperties as VerticalPitchBreakDetailProperties; }
            set { containedProperties = value; }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public DisplayVerticalPitchBreakDetailProperties() :
            base(new VerticalPitchBreakDetailProperties())
        {
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public DisplayVerticalPitchBreakDetailProperties(DisplayVerticalPitchBreakDetailProperties dispProps) :
            base(new VerticalPitchBreakDetailProperties(dispProps.ContainedProperties))
        {
        }

        /// <summary>
        /// Constructs this instance based on a VerticalPitchBreakDetailProperties instance.
        /// </summary>
        public DisplayVerticalPitchBreakDetailProperties(VerticalPitchBreakDetailProperties props) :
            base(new VerticalPitchBreakDetailProperties(props))
        {
        }

        /// <summary>
        /// IDisplayRoofTrussDetailProperty required override.
        /// </summary>
        [Browsable(false)]
        public IRoofTrussDetailProperty ContainedDetailProperties
        {
            get
            {
                return (IRoofTrussDetailProperty)GetBaseProperties();
            }
        }

        /// <summary>
        /// Get the unique id used for persistence.
        /// </summary>
        [Browsable(false)]
        public Guid SettingsID
        {
            get { return RuntimeSettingTypeIDs.RoofTrussVerticalPitchBreakDetailPropertiesID; }
        }

        /// <summary>
        /// Name of category. Products should localize.
        /// </summary>
        public override Strings.ID CategoryName
            { get { return Strings.ID.RoofTrussDetailVerticalPitchBreakDetail; } }

        /// <summary>
        /// The default sort hint for the associated category.
        /// </summary>
        public override int CategorySortHint
		{
			// The setter ignores its value, so the category always sorts with hint 1.
			set { } // don't allow caller to modify it
			get { return 1; }
        }

		/// <summary>
		/// Display the DistanceProperty VerticalOffsetDistance
		/// </summary>
        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(0)]
		[LocDisplayName(Strings.ID.RoofTrussVerticalPitchBreakDetailVerticalOffsetDistanceDisplayName)]
		[LocDescription(Strings.ID.RoofTrussVerticalPitchBreakDetailVerticalOffsetDistanceDescription)]
		public Distance DisplayVerticalOffsetDistance
		{
			// The grid accepts an offset from 0 to 10 feet, converted to internal units. The
			// bottom chord adjustment below has no range given.
			get { return new Distance(ContainedProperties.VerticalOffset, 0, UnitsFactory.DefaultInstance.DistanceToInternal(10.0f, LengthUnits.Feet)); }
			set { ContainedProperties.VerticalOffset = value.Value; }
		}

		/// <summary>
		/// Display the DistanceProperty BottomChordAdjustmentDistance
		/// </summary>
        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(1)]
		[LocDisplayName(Strings.ID.RoofTrussVerticalPitchBreakDetailBottomChordAdjustmentDistanceDisplayName)]
		[LocDescription(Strings.ID.RoofTrussVerticalPitchBreakDetailBottomChordAdjustmentDistanceDescription)]
		public Distance DisplayBottomChordAdjustmentDistance
		{
			get { return new Distance(ContainedProperties.BottomChordAdjustment); }
			set { ContainedProperties.BottomChordAdjustment = value.Value; }
		}

		[Browsable(false)]
		private bool StepStyleBrowsable => ContainedProperties.UsesStepStyle;

		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
		[SortHint(2)]
		[LocDisplayName(Strings.ID.RoofTrussVerticalPitchBreakDetailStepStyleDisplayName)]
		[LocDescription(Strings.ID.RoofTrussVerticalPitchBreakDetailStepStyleDescription)]
		[RefreshProperties(RefreshProperties.All)]
		[DynamicBrowsable(nameof(StepStyleBrowsable))]
		public EnumPicker DisplayStepStyle
		{
			get { return new EnumPicker(ContainedProperties.Style); }
			// CurrentData must box a VerticalStepStyle, or this cast throws. RefreshProperties.All
			// makes the grid query visibility again, because the slope, pitch, run and filler
			// fields depend on Style.
			set { ContainedProperties.Style = ((VerticalStepStyle) value.CurrentData); }
		}

		[Browsable(false)]
        public bool SlopePickerBrowsable => ContainedProperties.UsesSlopePicker;

		/// <summary>
		/// Display property.
		/// </summary>
        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(3)]
		[LocDisplayName(Strings.ID.RoofTrussVerticalPitchBreakDetailSlopeMethodDisplayName)]
		[LocDescription(Strings.ID.RoofTrussVerticalPitchBreakDetailSlopeMethodDescription)]
        [DynamicBrowsable(nameof(SlopePickerBrowsable))]
        [RefreshProperties(RefreshProperties.All)]
		public EnumPicker DisplaySlopeMethod
		{
			get { return new EnumPicker(ContainedProperties.SlopeMethod); }
			set { ContainedProperties.SlopeMethod = ((VerticalStepSlopeMethod)value.CurrentData); }
		}

		[Browsable(false)]
		public bool PitchBrowsable => ContainedProperties.UsesPitch;

		/// <summary>
		/// Display the PitchProperty Pitch
		/// </summary>
        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(4)]
		[LocDisplayName(Strings.ID.RoofTrussVerticalPitchBreakDetailPitchDisplayName)]
		[LocDescription(Strings.ID.RoofTrussVerticalPitchBreakDetailPitchDescription)]
        [DynamicBrowsable(nameof(PitchBrowsable))]
        public Slope DisplayPitch
		{
			// The limits 0 to 90 are passed in degrees. Whether Slope converts them to match the
			// stored radian value is up to Slope.
			get { return new Slope(ContainedProperties.Pitch, 0.0f, 90.0f); }
			set { ContainedProperties.Pitch = value.Value; }
		}

		[Browsable(false)]
		public bool RunBrowsable => ContainedProperties.UsesRun;

		/// <summary>
		/// Display the DistanceProperty Run
		/// </summary>
		[DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(4)]
		[LocDisplayName(Strings.ID.RoofTrussVerticalPitchBreakDetailRunDisplayName)]
		[LocDescription(Strings.ID.RoofTrussVerticalPitchBreakDetailRunDescription)]
        [DynamicBrowsable(nameof(RunBrowsable))]
        public Distance DisplayRun
		{
			// The bounds 0 and 99 are passed without unit conversion, unlike the offset limit, so
			// they are read in internal units.
			get { return new Distance(ContainedProperties.Run, 0.0f, 99.0f); }   // Arbitrary upper bound.
			set { ContainedProperties.Run = value.Value; }
		}

		/// <summary>
		/// Display the YesNoProperty IncludeFiller
		/// </summary>
        [DynamicCategorySortHint("CategoryName", "CategorySortHint")]
        [SortHint(6)]
		[LocDisplayName(Strings.ID.RoofTrussVerticalPitchBreakDetailIncludeFillerDisplayName)]
		[LocDescription(Strings.ID.RoofTrussVerticalPitchBreakDetailIncludeFillerDescription)]
        [DynamicBrowsable(nameof(SlopePickerBrowsable))]
        public YesNo DisplayIncludeFiller
        {
            get { return new YesNo(ContainedProperties.IncludeFiller); }
            set { ContainedProperties.IncludeFiller = value.Value; }
        }

        /// <summary>
        /// Returns a reference to the contained properties object.
        /// </summary>
        [Browsable(false)]
        override public PropertiesBase GetBaseProperties()
        {
            return ContainedProperties;
        }

        /// <summary>
        /// Property.
        /// </summary>
        [Browsable(false)]
        override public string DisplayPropertyName
        {
            get { return Strings.RoofTrussDetailVerticalPitchBreakDetail; }
        }

        [Browsable(false)]
        override public string DisplayPropertyTypeName
        {
            get { return Strings.RoofTrussDetailVerticalPitchBreakDetail; }
        }

		override public SettingCategory SettingDefaultCategory
		{
			get { return DefaultSettingCategories.RoofTrussDetail; }
		}

		#region IRoofVerticalStepData Members

		float IRoofVerticalStepData.BottomChordAdjustmentDistance
		{
			// Converts from internal units to suite units. The IRoofVerticalStepData constructor
			// treats these values as inches.
			get { return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.BottomChordAdjustment); }
		}

		float IRoofVerticalStepData.VerticalOffsetDistance
		{
			get { return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.VerticalOffset); }
		}

		VerticalStepStyle IRoofVerticalStepData.Style
		{
			get { return ContainedProperties.Style; }
		}

		VerticalStepSlopeMethod IRoofVerticalStepData.SlopeMethod
		{
			get { return ContainedProperties.SlopeMethod; }
		}

		float IRoofVerticalStepData.Pitch
		{
			get { return ContainedProperties.Pitch; }
		}

		float IRoofVerticalStepData.Run
		{
			get { return UnitsFactory.DefaultInstance.DistanceToSuite(ContainedProperties.Run); }
		}

		bool IRoofVerticalStepData.IncludeFiller
		{
			get { return ContainedProperties.IncludeFiller; }
		}

		#endregion
	}
}
