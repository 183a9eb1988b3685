/*
 * Presents an ASCEProperties object as editable property-grid rows for risk, wind, snow and rain
 * settings. Each row getter builds a fresh picker or quantity object from the wrapped properties,
 * and each setter writes the edited value straight back. Hidden boolean and string helpers are
 * named by string in the DynamicBrowsable, DynamicReadOnly, DynamicDisplayName and
 * DynamicDescription attributes, so the rows shown and their labels follow the wrapped object's
 * current state. Rows marked RefreshProperties.All are the switches those helpers read, so
 * changing one makes the grid re-query every row. Three caller-set values (wall-bracing checks, a
 * snow DOL and a job application style) widen or narrow what appears, and the wind-option setter
 * checks or rewrites exposure categories so they suit wind.
 */
using UnitDisplayTypes = LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Foundation.ResourceManagement;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Reports;
using LormeNix.Settings;
using LormeNix.Utilities;
using System;
using System.ComponentModel;
using LormeNix.BuildingCode.NorthAmerica.Loading;

namespace LormeNix.Engineering.BuildingCode.ASCE.Display
{
    /// <summary>
    /// Holds only the wrapped properties plus three caller-set fields. Nothing derived is cached,
    /// so every visibility flag and picker reflects the wrapped object at the moment it is read.
    /// </summary>
    [Serializable]
    public class DisplayASCEJobSettings : DisplayPropertiesBase, IJobApplicationStyleDisplayConsumer
    {
        /// <summary>
        /// Percent values offered by the LDFSnow picker, in list order: index 0 is 100 and index 1
        /// is 115. The LDFSnow setter maps a picked index back through this array, and the array
        /// length is also the index of the extra unknown entry when one is added.
        /// </summary>
        private static int[] prescribedLDFValues = new int[] { 100, 115 };

        /// <summary>
        /// Assigned only in the constructor, which rejects null, so members can dereference it
        /// without a check.
        /// </summary>
        private ASCEProperties containedProperties;
        /// <summary>
        /// Set from outside. While null, UsingWallBracingChecks is false, and the exposure and
        /// wind-speed rows depend only on the wind and snow switches.
        /// </summary>
        private DisplayWallBracingChecks wallBracingChecks = null;
        /// <summary>
        /// Set from outside. While null, the LDFSnow row is hidden and its getter returns an empty
        /// picker. Its WoodDry value is what LDFSnow reads and writes.
        /// </summary>
        private DOL snowDOL = null;
        /// <summary>
        /// Undefined means no style was given. DisplayAsTrussIntegratedDesign then falls back to
        /// the application-wide default for new jobs.
        /// </summary>
        private JobApplicationStyle jobApplicationStyle = JobApplicationStyle.Undefined;

        public DisplayASCEJobSettings(ASCEProperties properties)
        {
            if (properties == null)
            {
                throw new ArgumentNullException("properties");
            }

            containedProperties = properties;
        }

        [Browsable(false)]
        public override PropertiesBase GetBaseProperties()
        {
            return this.ContainedProperties;
        }

        [Browsable(false)]
        internal ASCEProperties ContainedProperties
        {
            get
            {
                return containedProperties;
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return this.DisplayPropertyTypeName; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return ContainedProperties.Name; }
        }

        /// <summary>
        /// Read through the DynamicDisplayName and DynamicDescription attributes on
        /// ImportanceFactor, so that row's label and help text come from the wrapped object rather
        /// than fixed resource strings.
        /// </summary>
        [Browsable(false)]
        public string BrowsableRiskOrImportanceDisplayName
        {
            get { return containedProperties.RiskOrImportanceDisplayName; }
        }

        [Browsable(false)]
        public string BrowsableRiskOrImportanceHelpDesc
        {
            get { return containedProperties.RiskOrImportanceHelpDesc; }
        }

        /// <summary>
        /// Public copy of WindLoadingEnabled, named in the DynamicBrowsable attributes of several
        /// wind rows.
        /// </summary>
        [Browsable(false)]
        public bool IsConsideringWind
        {
            get
            {
                return WindLoadingEnabled;
            }
        }

        /// <summary>
        /// Uses &gt;= on the enum, which relies on LoadingStandardType giving later standards
        /// larger underlying values. It returns false whenever wind is not considered, whatever the
        /// standard, so the ground-elevation rows stay hidden while wind is off.
        /// </summary>
        [Browsable(false)]
        public bool IsASCE716OrHigher
        {
            get
            {
                return IsConsideringWind && ContainedProperties.LoadingStandard >= LoadingStandardType.ASCE716;
            }
        }

        /// <summary>
        /// Same ordering rule as IsASCE716OrHigher, with ASCE722 as the threshold. The tornado rows
        /// depend on it.
        /// </summary>
        [Browsable(false)]
        public bool IsASCE722OrHigher
        {
            get
            {
                return IsConsideringWind && ContainedProperties.LoadingStandard >= LoadingStandardType.ASCE722;
            }
        }

        /// <summary>
        /// Wind counts as enabled only when wind loading is on and user wind loading is off, so
        /// user wind loading hides the ASCE wind rows below. IsConsideringWindOrSnow and the
        /// ExposureCategories getter read IsWindLoadingEnabled directly and so ignore the user-wind
        /// setting.
        /// </summary>
        private bool WindLoadingEnabled
        {
            get
            {
                return ContainedProperties.IsWindLoadingEnabled && !ContainedProperties.IsUserWindLoadingEnabled;
            }
        }

        /// <summary>
        /// Each of the three method flags needs both the wrapper's wind switch and the wrapped
        /// object's own browsable flag for that method.
        /// </summary>
        [Browsable(false)]
        public bool IsWindMethodBrowsable
        {
            get
            {
                return WindLoadingEnabled && ContainedProperties.IsWindMethodBrowsable;
            }
        }

        [Browsable(false)]
        public bool IsMWFRSMethodBrowsable
        {
            get
            {
                return WindLoadingEnabled && ContainedProperties.IsMWFRSMethodBrowsable;
            }
        }

        [Browsable(false)]
        public bool IsCAndCMethodBrowsable
        {
            get
            {
                return WindLoadingEnabled && ContainedProperties.IsCAndCMethodBrowsable;
            }
        }

        [Browsable(false)]
        public bool BrowsableTornadoLoading
        {
            get
            {
                // IsASCE722OrHigher already contains the wind check. The result is therefore true
                // exactly when wind is considered and the standard is ASCE722 or later.
                return WindLoadingEnabled && IsASCE722OrHigher;
            }
        }

        private bool IsTornadoLoadingEnabled
        {
            get
            {
                // Any wrapped object that is not ASCE722Properties is treated as having tornado
                // loading off.
                ASCE722Properties asce722Properties = ContainedProperties as ASCE722Properties;
                return asce722Properties is not null && asce722Properties.IsTornadoLoadingEnabled;
            }
        }

        [Browsable(false)]
        public bool BrowsableTornadoSpeed
        {
            get
            {
                return BrowsableTornadoLoading;
            }
        }

        /// <summary>
        /// Tornado speed can be visible while tornado loading is off, but it stays locked until
        /// DisplayConsiderTornado is set to yes. That row refreshes the grid, so the lock updates
        /// at once.
        /// </summary>
        [Browsable(false)]
        public bool ReadOnlyTornadoSpeed
        {
            get
            {
                return !IsTornadoLoadingEnabled;
            }
        }

        [Browsable(false)]
        public bool IsConsideringSnow
        {
            get
            {
                return ContainedProperties.IsSnowLoadingEnabled;
            }
        }

        /// <summary>
        /// Feeds the DynamicDisplayName of GroundSnowLoad, so that row's label changes with the
        /// snow design method. Any method other than the two handled yields null.
        /// </summary>
        [Browsable(false)]
        public string SnowLoadDisplayName
        {
            get
            {
                switch (ContainedProperties.SnowDesignMethod)
                {
                    case ASCE.SnowDesignMethod.ASCE:
                        return Strings.Text(BuildingCodeStrings.SnowLoadASCE);
                    case ASCE.SnowDesignMethod.Unfactored:
                        return Strings.Text(BuildingCodeStrings.SnowLoadUnFactored);
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Paired with SnowLoadDisplayName to supply the GroundSnowLoad description. Other methods
        /// give the same null result.
        /// </summary>
        [Browsable(false)]
        public string SnowLoadDisplayDescription
        {
            get
            {
                switch (ContainedProperties.SnowDesignMethod)
                {
                    case ASCE.SnowDesignMethod.ASCE:
                        return Strings.Text(BuildingCodeStrings.ASCE7_Description_ASCE7_Ground_Snow_Load);
                    case ASCE.SnowDesignMethod.Unfactored:
                        return Strings.Text(BuildingCodeStrings.UnfactoredGroundSnowLoadDesc);
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Uses the raw wind flag, so user wind loading still counts here. It keeps the importance
        /// and exposure rows visible in that case.
        /// </summary>
        [Browsable(false)]
        public bool IsConsideringWindOrSnow
        {
            get
            {
                return ContainedProperties.IsWindLoadingEnabled || ContainedProperties.IsSnowLoadingEnabled;
            }
        }

        /// <summary>
        /// Gate for the ASCE-only snow rows. They are hidden when snow is off or the unfactored
        /// method is chosen.
        /// </summary>
        [Browsable(false)]
        public bool IsASCESnowDesignMethodSelected
        {
            get
            {
                return ContainedProperties.IsSnowLoadingEnabled &&
                    ContainedProperties.SnowDesignMethod == ASCE.SnowDesignMethod.ASCE;
            }
        }

        /// <summary>
        /// Builds on IsASCESnowDesignMethodSelected. CsForFarmApplications therefore shows only
        /// with snow on, the ASCE method chosen and an unobstructed slippery roof surface.
        /// </summary>
        [Browsable(false)]
        public bool IsRoofSurfaceUnobstructedSlippery
        {
            get
            {
                return IsASCESnowDesignMethodSelected &&
                    ContainedProperties.RoofSurface == ASCE.RoofSurface.Unobstructed_Slippery;
            }
        }

        /// <summary>
        /// Gates DampingRatio and BuildingNaturalFrequency. BuildingRigidity refreshes the grid, so
        /// these rows appear or vanish as soon as rigidity changes.
        /// </summary>
        [Browsable(false)]
        public bool IsBuildingFlexible
        {
            get
            {
                return IsConsideringWind && ContainedProperties.BuildingRigidity == BuildingRigidityClassification.Flexible;
            }
        }

        /// <summary>
        /// When set, its consider-wall-bracing flag can bring back the exposure and wind-speed rows
        /// even with both wind and snow off.
        /// </summary>
        [Browsable(false)]
        public DisplayWallBracingChecks WallBracingChecks
        {
            get
            {
                return wallBracingChecks;
            }

            set
            {
                wallBracingChecks = value;
            }
        }

        [Browsable(false)]
        public bool BrowsableExposureCategory
        {
            get
            {
                return IsConsideringWindOrSnow || UsingWallBracingChecks;
            }
        }

        [Browsable(false)]
        public bool BrowsableWindSpeed
        {
            get
            {
                return IsConsideringWind || UsingWallBracingChecks;
            }
        }

        private bool UsingWallBracingChecks
        {
            get
            {
                // Reads the yes/no value on every call rather than caching it, so a change to the
                // wall-bracing setting shows the next time the grid asks.
                bool usingWallBracingChecks = false;
                if (wallBracingChecks is not null)
                {
                    usingWallBracingChecks = wallBracingChecks.DisplayConsiderWallBracingAnalysis.Value;
                }

                return usingWallBracingChecks;
            }
        }

        [Browsable(false)]
        public bool ShowSnowLDFInSnowSection
        {
            get
            {
                // All three conditions must hold: snow on, a SnowDOL supplied, and
                // ApplicationSettings.IsMiveLor true.
                return IsConsideringSnow && snowDOL != null && ApplicationSettings.IsMiveLor;
            }
        }

        [Browsable(false)]
        public DOL SnowDOL
        {
            get
            {
                return snowDOL;
            }

            set
            {
                snowDOL = value;
            }
        }

        [Browsable(false)]
        public bool IsConsideringRain
        {
            get
            {
                return ContainedProperties.IsRainLoadingEnabled;
            }
        }

        [Browsable(false)]
        public JobApplicationStyle JobApplicationStyle
        {
            get
            {
                return jobApplicationStyle;
            }

            set
            {
                jobApplicationStyle = value;
            }
        }

        private bool DisplayAsTrussIntegratedDesign
        {
            get
            {
                // An Undefined style defers to ApplicationSettings.NewJobsUseTrussIntegration. Any
                // other style is tested by flag, so a combined style that includes
                // TrussMiveLorIntegration also counts. The result decides how many
                // EnclosureClassification choices are offered.
                return (JobApplicationStyle == JobApplicationStyle.Undefined &&
                    ApplicationSettings.NewJobsUseTrussIntegration) ||
                    JobApplicationStyle.HasFlag(JobApplicationStyle.TrussMiveLorIntegration);
            }
        }

        #region Properties

        /// <summary>
        /// The getter reads the field and the setter uses the ContainedProperties property; both
        /// reach the same object. The setter's cast assumes the picker's CurrentData holds an
        /// ImportanceFactor value.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [DynamicBrowsable("IsConsideringWindOrSnow")]
        [CategorySortHint(BuildingCodeStrings.Property_Risk_Category, 1)]
        [DynamicDisplayName("BrowsableRiskOrImportanceDisplayName")]
        [DynamicDescription("BrowsableRiskOrImportanceHelpDesc")]
        [SortHint(3)]
        public EnumPicker ImportanceFactor
        {
            get
            {
                return new EnumPicker(containedProperties.ImportanceFactor);
            }
            set
            {
                ContainedProperties.ImportanceFactor = (ImportanceFactor)value.CurrentData;
            }
        }

        /// <summary>
        /// Visible when wind or snow is considered, or when wall-bracing analysis is on. The picker
        /// receives SetExposureCategories as a callback, so an edit to a single direction inside
        /// the picker reaches the wrapped object, not just a whole-value assignment through the
        /// setter.
        /// </summary>
        [DynamicBrowsable("BrowsableExposureCategory")]
        [CategorySortHint(BuildingCodeStrings.Property_Risk_Category, 1)]
        [LocDisplayName(BuildingCodeStrings.ASCE7_Property_Exposure_Categories)]
        [LocDescription(BuildingCodeStrings.MultipleExposureCategoryHelpDesc)]
        [SortHint(4)]
        public DirectionalPicker ExposureCategories
        {
            get
            {
                DirectionalPicker.DirectionalPickerChangedDelegate directionalPickerChanged = new DirectionalPicker.DirectionalPickerChangedDelegate(SetExposureCategories);

                // The choice list follows the raw wind flag. With wind loading on, only categories
                // valid for both snow and wind are offered; otherwise the snow-only list is used.
                if (ContainedProperties.IsWindLoadingEnabled)
                {
                    return DirectionalPicker.NewDirectionalPicker(ContainedProperties.ExposureCategories, directionalPickerChanged, ContainedProperties.ValidSnowAndWindExposureCategories);
                }
                else
                {
                    return DirectionalPicker.NewDirectionalPicker(ContainedProperties.ExposureCategories, directionalPickerChanged, ContainedProperties.ValidSnowExposureCategories);
                }
            }
            set
            {
                SetExposureCategories(value);
            }
        }

        private void SetExposureCategories(DirectionalPicker value)
        {
            // Copies the picker's per-direction selections back as one value.
            ContainedProperties.ExposureCategories = value.SelectedEnumDirections;
        }

        /// <summary>
        /// Turning wind on while snow is already on never rewrites the user's snow exposure
        /// choices. If any cardinal direction holds a category that is not valid for wind, the
        /// setter throws before anything changes, and the wind option keeps its old value.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [CategorySortHint(BuildingCodeStrings.BatteryWindLoading, 70)]
        [SortHint(1)]
        [LocDisplayName(BuildingCodeStrings.Property_Consider_Wind_Load)]
        [LocDescription(BuildingCodeStrings.WindAnalysisHelpDesc)]
        public EnumPicker DisplayWindConsiderationOptions
        {
            get
            {
                return new EnumPicker(ContainedProperties.WindConsiderationOption);
            }
            set
            {
                // The check runs for any choice other than No, including picking a wind option
                // again while wind is already on.
                if ((WindConsiderationOptions)value.CurrentData != WindConsiderationOptions.No && ContainedProperties.IsSnowLoadingEnabled)
                {
                    if (!ValidateWindExposureCategories())
                    {
                        // The message is the prefix text followed by each valid category's display
                        // name, each on its own line and indented by two spaces. For example, two
                        // valid categories give three lines.
                        string exMessage = Strings.Text(BuildingCodeStrings.ASCE7_WindExposureError_Prefix);
                        foreach (Enum category in ContainedProperties.ValidSnowAndWindExposureCategories)
                        {
                            exMessage += Environment.NewLine + "  " + EnumDataExtractor.ExtractDisplayName(category);
                        }
                        throw new Exception(exMessage);
                    }
                }

                // Stored only after validation passes, so a thrown exception leaves the wrapped
                // object unchanged.
                this.ContainedProperties.WindConsiderationOption = (WindConsiderationOptions)value.CurrentData;

                if (ContainedProperties.WindConsiderationOption != WindConsiderationOptions.No)
                {
                    // With snow off, invalid categories are replaced rather than rejected, and all
                    // eight directions are covered. The validation above looks only at the four
                    // cardinal directions.
                    if (!ContainedProperties.IsSnowLoadingEnabled)
                    {
                        ResetWindExposureCategories();
                    }

                    // IsEight follows the current Directions setting whenever wind is on, and it
                    // is forced to false when wind is off.
                    ContainedProperties.ExposureCategories.IsEight = (ContainedProperties.Directions == NumberOfWindDirections.Eight);
                }
                else
                {
                    ContainedProperties.ExposureCategories.IsEight = false;
                }
            }
        }

        private bool ValidateWindExposureCategories()
        {
            // Stops at the first invalid direction. Only north, east, south and west are examined;
            // diagonal directions are not.
            return (ValidateWindExposureCategory(ContainedProperties.GetExposureCategory(Direction.North)) &&
                ValidateWindExposureCategory(ContainedProperties.GetExposureCategory(Direction.East)) &&
                ValidateWindExposureCategory(ContainedProperties.GetExposureCategory(Direction.South)) &&
                ValidateWindExposureCategory(ContainedProperties.GetExposureCategory(Direction.West)));
        }

        /// <summary>
        /// Matching is by enum name text, because the valid list holds values of type Enum and not
        /// ExposureCategory. SnowLoadingOnly category whose name is absent from
        /// ValidSnowAndWindExposureCategories counts as invalid.
        /// </summary>
        private bool ValidateWindExposureCategory(ExposureCategory category)
        {
            // Linear scan of the wrapped object's list. An empty list makes every category
            // invalid.
            foreach (Enum validCategory in ContainedProperties.ValidSnowAndWindExposureCategories)
            {
                if (validCategory.ToString().Equals(category.ToString()))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Called only from the wind-option setter when snow loading is off. Each direction is
        /// tested on its current value and overwritten on its own, and the diagonals are reset too
        /// even when IsEight ends up false.
        /// </summary>
        private void ResetWindExposureCategories()
        {
            // Any valid category selected by snow will be valid for wind (no change)
            // If there is an exposure that isn't valid for wind, it will be changed to C.
            ExposureCategory defaultCategory = ExposureCategory.ScatteredObstructions;

            if (!ValidateWindExposureCategory(ContainedProperties.GetExposureCategory(Direction.North)))
            {
                ContainedProperties.ExposureCategories.North = defaultCategory;
            }

            if (!ValidateWindExposureCategory(ContainedProperties.GetExposureCategory(Direction.East)))
            {
                ContainedProperties.ExposureCategories.East = defaultCategory;
            }

            if (!ValidateWindExposureCategory(ContainedProperties.GetExposureCategory(Direction.South)))
            {
                ContainedProperties.ExposureCategories.South = defaultCategory;
            }

            if (!ValidateWindExposureCategory(ContainedProperties.GetExposureCategory(Direction.West)))
            {
                ContainedProperties.ExposureCategories.West = defaultCategory;
            }

            if (!ValidateWindExposureCategory(ContainedProperties.GetExposureCategory(Direction.NorthEast)))
            {
                ContainedProperties.ExposureCategories.NorthEast = defaultCategory;
            }

            if (!ValidateWindExposureCategory(ContainedProperties.GetExposureCategory(Direction.SouthEast)))
            {
                ContainedProperties.ExposureCategories.SouthEast = defaultCategory;
            }

            if (!ValidateWindExposureCategory(ContainedProperties.GetExposureCategory(Direction.SouthWest)))
            {
                ContainedProperties.ExposureCategories.SouthWest = defaultCategory;
            }

            if (!ValidateWindExposureCategory(ContainedProperties.GetExposureCategory(Direction.NorthWest)))
            {
                ContainedProperties.ExposureCategories.NorthWest = defaultCategory;
            }
        }

        /// <summary>
        /// Visible only when wind is considered and the wrapped object marks the method row
        /// browsable. The setter casts CurrentData to WindLoadingMethod.
        /// </summary>
        [DynamicBrowsable("IsWindMethodBrowsable")]
        [CategorySortHint(BuildingCodeStrings.BatteryWindLoading, 70)]
        [SortHint(2)]
        [LocDisplayName(BuildingCodeStrings.MethodOfDistribution)]
        [LocDescription(BuildingCodeStrings.MethodOfDistributionHelpDesc)]
        public EnumPicker Method
        {
            get
            {
                return new EnumPicker(ContainedProperties.Method);
            }
            set
            {
                ContainedProperties.Method = (WindLoadingMethod)value.CurrentData;
            }
        }

        /// <summary>
        /// Shares SortHint 3 with CAndCMethod. Its visibility needs the wrapper's wind flag and the
        /// wrapped object's MWFRS flag.
        /// </summary>
        [DynamicBrowsable("IsMWFRSMethodBrowsable")]
        [CategorySortHint(BuildingCodeStrings.BatteryWindLoading, 70)]
        [SortHint(3)]
        [LocDisplayName(BuildingCodeStrings.ASCE710_Property_MWFRSMethod)]
        [LocDescription(BuildingCodeStrings.MWFRSMethodHelpDesc)]
        public EnumPicker MWFRSMethod
        {
            get
            {
                return new EnumPicker(ContainedProperties.MWFRSMethod);
            }
            set
            {
                ContainedProperties.MWFRSMethod = (MWFRSMethodTypes)value.CurrentData;
            }
        }

        /// <summary>
        /// Visibility needs the wrapper's wind flag and the wrapped object's C and C flag. The
        /// setter casts CurrentData to CAndCMethodTypes.
        /// </summary>
        [DynamicBrowsable("IsCAndCMethodBrowsable")]
        [CategorySortHint(BuildingCodeStrings.BatteryWindLoading, 70)]
        [SortHint(3)]
        [LocDisplayName(BuildingCodeStrings.ASCE710_Property_CAndCMethod)]
        [LocDescription(BuildingCodeStrings.CAndCMethodHelpDesc)]
        public EnumPicker CAndCMethod
        {
            get
            {
                return new EnumPicker(ContainedProperties.CAndCMethod);
            }
            set
            {
                ContainedProperties.CAndCMethod = (CAndCMethodTypes)value.CurrentData;
            }
        }

        /// <summary>
        /// For a wrapped object that is not ASCE722Properties, the getter returns a default YesNo
        /// and the setter discards the value. RefreshProperties.All lets ReadOnlyTornadoSpeed take
        /// effect immediately.
        /// </summary>
        [DynamicBrowsable("BrowsableTornadoLoading")]
        [CategorySortHint(BuildingCodeStrings.BatteryWindLoading, 70)]
        [SortHint(4)]
        [LocDisplayName(BuildingCodeStrings.DisplayConsiderTornado)]
        [LocDescription(BuildingCodeStrings.DisplayConsiderTornadoHelpDesc)]
        [RefreshProperties(RefreshProperties.All)]
        public YesNo DisplayConsiderTornado
        {
            get
            {
                YesNo yesNo = new YesNo();
                
                ASCE722Properties asce722Properties = ContainedProperties as ASCE722Properties;
                if (asce722Properties is not null)
                {
                    yesNo = new YesNo(asce722Properties.IsTornadoLoadingEnabled);
                }

                return yesNo;
            }
            set
            {
                ASCE722Properties asce722Properties = ContainedProperties as ASCE722Properties;
                if (asce722Properties is not null)
                {
                    asce722Properties.IsTornadoLoadingEnabled = value.Value;
                }
            }
        }

        /// <summary>
        /// Also shown when wall-bracing analysis is on and wind is off. The display object carries
        /// a range of 80 to 400 mph, converted to internal units. The setter stores value.Value
        /// without any check of its own.
        /// </summary>
        [DynamicBrowsable("BrowsableWindSpeed")]
        [CategorySortHint(BuildingCodeStrings.BatteryWindLoading, 70)]
        [SortHint(5)]
        [LocDisplayName(BuildingCodeStrings.Property_Wind_Speed)]
        [LocDescription(BuildingCodeStrings.WindSpeedHelpDesc)]
        public UnitDisplayTypes.Speed WindSpeed
        {
            get
            {
                return new UnitDisplayTypes.Speed(ContainedProperties.WindSpeed, UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, float>(80f, SpeedMeasurementUnit.MilesPerHour), UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, float>(400f, SpeedMeasurementUnit.MilesPerHour));
            }
            set
            {
                ContainedProperties.WindSpeed = value.Value;
            }
        }

        [DynamicBrowsable("BrowsableTornadoSpeed")]
        [DynamicReadOnly("ReadOnlyTornadoSpeed")]
        [CategorySortHint(BuildingCodeStrings.BatteryWindLoading, 70)]
        [SortHint(6)]
        [LocDisplayName(BuildingCodeStrings.TornadoSpeed)]
        [LocDescription(BuildingCodeStrings.TornadoSpeedHelpDesc)]
        public UnitDisplayTypes.Speed TornadoSpeed
        {
            // The range is 60 to 400 mph in internal units. A wrapped object that is not
            // ASCE722Properties gets a zero value with zero bounds, and its edits are ignored by
            // the setter.
            get
            {
                ASCE722Properties asce722Properties = ContainedProperties as ASCE722Properties;
                if (asce722Properties is not null)
                {
                    return new UnitDisplayTypes.Speed(asce722Properties.TornadoSpeed, UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, float>(60f, SpeedMeasurementUnit.MilesPerHour), UnitsAPI.ConvertToInternal<SpeedMeasurementUnit, float>(400f, SpeedMeasurementUnit.MilesPerHour));
                }

                return new UnitDisplayTypes.Speed(0f, 0f, 0f);
            }
            set
            {
                ASCE722Properties asce722Properties = ContainedProperties as ASCE722Properties;
                if (asce722Properties is not null)
                {
                    asce722Properties.TornadoSpeed = value.Value;
                }
            }
        }

        /// <summary>
        /// Casts CurrentData to NumberOfWindDirections, and the grid re-queries every row after a
        /// change. IsEight on the exposure categories is updated in the wind-option setter.
        /// </summary>
        [DynamicBrowsable("IsConsideringWind")]
        [RefreshProperties(RefreshProperties.All)]
        [CategorySortHint(BuildingCodeStrings.BatteryWindLoading, 70)]
        [SortHint(7)]
        [LocDisplayName(BuildingCodeStrings.ASCE7_Property_Wind_Directions)]
        [LocDescription(BuildingCodeStrings.ASCE7_Description_Wind_Directions)]
        public EnumPicker Directions
        {
            get
            {
                return new EnumPicker(ContainedProperties.Directions);
            }
            set
            {
                ContainedProperties.Directions = (NumberOfWindDirections)value.CurrentData;
            }
        }

        /// <summary>
        /// The description reuses the wind-speed help text.
        /// </summary>
        [DynamicBrowsable("IsConsideringWind")]
        [CategorySortHint(BuildingCodeStrings.BatteryWindLoading, 70)]
        [SortHint(8)]
        [LocDisplayName(BuildingCodeStrings.ASCE7_Property_WindDirectionalityFactor)]
        [LocDescription(BuildingCodeStrings.WindSpeedHelpDesc)]        
        public DecimalQuantityPicker WindDirectionality
        {
            get
            {
                // The picker gets a range of 0.85 to 1 plus the two discrete choices 0.85 and 1.0.
                float[] validWindDirectionality = new float[2] { 0.85f, 1.0f };
                return new DecimalQuantityPicker(ContainedProperties.WindDirectionalityFactor, 0.85f, 1f, validWindDirectionality, 2);
            }
            set
            {
                ContainedProperties.WindDirectionalityFactor = value.Value;
            }
        }

        /// <summary>
        /// Stored in ContainedProperties.GroundHeight, which is separate from the per-direction
        /// GroundHeights edited by the GroundHeight row. The range runs from zero up to
        /// float.MaxValue, with feet passed as the unit.
        /// </summary>
        [DynamicBrowsable("IsASCE716OrHigher")]
        [CategorySortHint(BuildingCodeStrings.BatteryWindLoading, 70)]
        [SortHint(10)]
        [LocDisplayName(BuildingCodeStrings.Property_Ground_Elevation)]
        [LocDescription(BuildingCodeStrings.Description_Ground_Elevation)]
        public UnitDisplayTypes.Distance GroundElevation
        {
            get
            {
                return new UnitDisplayTypes.Distance(ContainedProperties.GroundHeight, 0f, float.MaxValue, LengthMeasurementUnit.Feet);
            }
            set
            {
                ContainedProperties.GroundHeight = value.Value;
            }
        }

        /// <summary>
        /// Has a getter only and is marked read-only. It displays the wrapped object's factor
        /// within 0 to 1, and nothing in this class writes it.
        /// </summary>
        [DynamicBrowsable("IsASCE716OrHigher")]
        [ReadOnly(true)]
        [CategorySortHint(BuildingCodeStrings.BatteryWindLoading, 70)]
        [SortHint(12)]
        [LocDisplayName(BuildingCodeStrings.Property_Elevation_Factor)]
        [LocDescription(BuildingCodeStrings.Description_Ground_Factor)]
        public DecimalQuantity GroundElevationFactor
        {
            get
            {
                return new DecimalQuantity(ContainedProperties.GroundElevationFactor, 0.0f, 1.0f, 2);
            }
        }

        /// <summary>
        /// The number of choices depends on the display style and the standard. For example,
        /// truss-integrated display with ASCE722 offers four, adding PartiallyOpen;
        /// truss-integrated display with ASCE710 offers three; any other display offers only
        /// PartiallyEnclosed and Enclosed.
        /// </summary>
        [DynamicBrowsable("IsConsideringWind")]
        [CategorySortHint(BuildingCodeStrings.BatteryWindLoading, 70)]
        [SortHint(14)]
        [LocDisplayName(BuildingCodeStrings.ASCE7_Property_EnclosureClassification)]
        [LocDescription(BuildingCodeStrings.ASCE7_Description_EnclosureClassification)]
        public EnumPicker EnclosureClassification
        {
            get
            {
                Enum[] validClassifications;
                if (DisplayAsTrussIntegratedDesign)
                {
                    // Exact equality is used here, so any standard other than these two, later
                    // ones included, gets the three-item list.
                    if (ContainedProperties.LoadingStandard == LoadingStandardType.ASCE716 ||
                        ContainedProperties.LoadingStandard == LoadingStandardType.ASCE722)
                    {
                        validClassifications = new Enum[]
                     {
                        ASCE.EnclosureClassification.Enclosed,
                        ASCE.EnclosureClassification.PartiallyEnclosed,
                        ASCE.EnclosureClassification.Open,
                        ASCE.EnclosureClassification.PartiallyOpen
                     };
                    }
                    else
                    {
                        validClassifications = new Enum[]
                     {
                        ASCE.EnclosureClassification.Enclosed,
                        ASCE.EnclosureClassification.PartiallyEnclosed,
                        ASCE.EnclosureClassification.Open
                     };
                    }
                }
                else
                {
                    validClassifications = new Enum[]
                     {
                        ASCE.EnclosureClassification.PartiallyEnclosed,
                        ASCE.EnclosureClassification.Enclosed
                     };
                }

                return new EnumPicker(ContainedProperties.EnclosureClassification, validClassifications);
            }
            set
            {
                ContainedProperties.EnclosureClassification = (EnclosureClassification)value.CurrentData;
            }
        }

        [DynamicBrowsable("IsConsideringWind")]
        [CategorySortHint(BuildingCodeStrings.BatteryWindLoading, 70)]
        [SortHint(16)]
        [LocDisplayName(BuildingCodeStrings.ASCE7_Property_GroundHeight)]
        [LocDescription(BuildingCodeStrings.ASCE7_Description_GroundHeight)]
        public DirectionalDistance GroundHeight
        {
            get
            {
                // These values have to be between vertical range of buildings
                float minHeight = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(-30, LengthMeasurementUnit.Feet);
                float maxHeight = UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(30, LengthMeasurementUnit.Feet);
                // The picker receives SetGroundHeight as a callback, so per-direction edits are
                // written back immediately.
                DirectionalDistance groundHeight = new DirectionalDistance(ContainedProperties.GroundHeights, minHeight, maxHeight, new DirectionalDistance.DirectionalValueChangedDelegate(SetGroundHeight));
                return groundHeight;
            }
            set
            {
                SetGroundHeight(value);
            }
        }

        /// <summary>
        /// Public, so the picker callback and other callers can push a full set of per-direction
        /// heights. GetDirectionalFloats supplies the array stored in GroundHeights.
        /// </summary>
        public void SetGroundHeight(DirectionalDistance value)
        {
            ContainedProperties.GroundHeights = value.GetDirectionalFloats();
        }

        /// <summary>
        /// RefreshProperties.All lets the damping and natural-frequency rows appear or vanish at
        /// once, because both are gated by IsBuildingFlexible.
        /// </summary>
        [DynamicBrowsable("IsConsideringWind")]
        [RefreshProperties(RefreshProperties.All)]
        [CategorySortHint(BuildingCodeStrings.BatteryWindLoading, 70)]
        [SortHint(18)]
        [LocDisplayName(BuildingCodeStrings.ASCE7_Property_BuildingRigidity)]
        [LocDescription(BuildingCodeStrings.BuildingRigidityDescription)]
        public EnumPicker BuildingRigidity
        {
            get
            {
                return new EnumPicker(ContainedProperties.BuildingRigidity);
            }
            set
            {
                ContainedProperties.BuildingRigidity = (BuildingRigidityClassification)value.CurrentData;
            }
        }

        /// <summary>
        /// The range is 0.1 to 1.0. It shares its description string with BuildingNaturalFrequency.
        /// </summary>
        [DynamicBrowsable("IsBuildingFlexible")]
        [CategorySortHint(BuildingCodeStrings.BatteryWindLoading, 70)]
        [SortHint(20)]
        [LocDisplayName(BuildingCodeStrings.ASCE7_Property_Damping_Ratio)]
        [LocDescription(BuildingCodeStrings.RigidityClassificationDescription)]
        public DecimalQuantity DampingRatio
        {
            get
            {
                return new DecimalQuantity(ContainedProperties.DampingRatio, 0.1f, 1.0f, 1);
            }
            set
            {
                ContainedProperties.DampingRatio = value.Value;
            }
        }

        /// <summary>
        /// The range is 0.1 to 2, shown only for a flexible building while wind is considered.
        /// </summary>
        [DynamicBrowsable("IsBuildingFlexible")]
        [CategorySortHint(BuildingCodeStrings.BatteryWindLoading, 70)]
        [SortHint(22)]
        [LocDisplayName(BuildingCodeStrings.ASCE7_Property_Building_Natural_Frequency)]
        [LocDescription(BuildingCodeStrings.RigidityClassificationDescription)]
        public DecimalQuantity BuildingNaturalFrequency
        {
            get
            {
                return new DecimalQuantity(ContainedProperties.BuildingNaturalFrequency, 0.1f, 2f, 1);
            }
            set
            {
                ContainedProperties.BuildingNaturalFrequency = value.Value;
            }
        }

        /// <summary>
        /// Refreshes every row, because the snow rows, the LDF row, exposure and importance
        /// visibility, and the wind-option setter's reject-or-reset choice all depend on this flag.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [CategorySortHint(BuildingCodeStrings.Category_Snow, 50)]
        [LocDisplayName(BuildingCodeStrings.Property_Consider_Snow)]
        [LocDescription(BuildingCodeStrings.ASCE7_Description_ConsiderSnow)]
        [SortHint(0)]
        public YesNo ConsiderSnowLoad
        {
            get
            {
                
                return new YesNo(ContainedProperties.IsSnowLoadingEnabled);
            }
            set
            {
                this.ContainedProperties.IsSnowLoadingEnabled = value.Value;
            }
        }

        /// <summary>
        /// Offers the prescribed percentages as text entries. It can only write one of them back to
        /// SnowDOL.WoodDry, although any current value is still displayed.
        /// </summary>
        [DynamicBrowsable("ShowSnowLDFInSnowSection")]
        [RefreshProperties(RefreshProperties.All)]
        [CategorySortHint(BuildingCodeStrings.Category_Snow, 50)]
        [LocDisplayName(BuildingCodeStrings.LDF)]
        [LocDescription(BuildingCodeStrings.LoadDurationFactor_SnowSection_Description)]
        [SortHint(1)]
        public StringPicker LDFSnow
        {
            get
            {
                StringPicker pickerValues = new StringPicker();

                if (SnowDOL == null)
                {
                    return pickerValues;
                }

                // The small nudge keeps float error from truncating one percent low. For example,
                // WoodDry 1.15f is about 1.1499999 as a double, so times 100 it is about
                // 114.99999; with 0.0001 added it truncates to 115 instead of 114.
                int percentageLDF = (int)(SnowDOL.WoodDry * 100d + 0.0001f);
                int selectedCurrentIndex = -1;
                for (int index = 0; index < prescribedLDFValues.Length; index++)
                {
                    pickerValues.Contents.Add(new StringPickerNode(prescribedLDFValues[index].ToString() + "%", null));
                    if (prescribedLDFValues[index] == percentageLDF)
                    {
                        selectedCurrentIndex = index;
                        pickerValues.CurrentIndex = index;
                    }
                }

                // A value matching neither entry is shown as an extra entry and selected. For
                // example, WoodDry 1.25 adds "125% [Unknown]" at index 2.
                if (selectedCurrentIndex == -1)
                {
                    string unknownLDFOption = percentageLDF.ToString() + "% [Unknown]";
                    pickerValues.Contents.Add(new StringPickerNode(unknownLDFOption, null));
                    pickerValues.CurrentIndex = prescribedLDFValues.Length;
                }

                return pickerValues;
            }
            set
            {
                // Only indexes 0 and 1 are written. Picking the unknown entry at index 2, or
                // editing with no SnowDOL, leaves WoodDry unchanged. Index 1 stores 115 / 100,
                // that is 1.15.
                if (SnowDOL != null && value.CurrentIndex >= 0 && value.CurrentIndex < prescribedLDFValues.Length)
                {
                    SnowDOL.WoodDry = (float)prescribedLDFValues[value.CurrentIndex] / 100;
                }
            }
        }

        /// <summary>
        /// Refreshes every row, because the GroundSnowLoad label and description and the ASCE-only
        /// snow rows depend on the method chosen.
        /// </summary>
        [DynamicBrowsable("IsConsideringSnow")]
        [RefreshProperties(RefreshProperties.All)]
        [CategorySortHint(BuildingCodeStrings.Category_Snow, 50)]
        [LocDisplayName(BuildingCodeStrings.ASCE7_Property_SnowDesignMethod)]
        [LocDescription(BuildingCodeStrings.ASCE7_Description_SnowDesignMethod)]
        [SortHint(2)]
        public EnumPicker SnowDesignMethod
        {
            get
            {
                return new EnumPicker(ContainedProperties.SnowDesignMethod);
            }
            set
            {
                ContainedProperties.SnowDesignMethod = (SnowDesignMethod)value.CurrentData;
            }
        }

        /// <summary>
        /// The range is 5 to 1000 psf in internal units. Its label and description come from
        /// SnowLoadDisplayName and SnowLoadDisplayDescription.
        /// </summary>
        [DynamicBrowsable("IsConsideringSnow")]
        [DynamicDisplayName("SnowLoadDisplayName")]
        [CategorySortHint(BuildingCodeStrings.Category_Snow, 50)]
        [DynamicDescription("SnowLoadDisplayDescription")]
        [SortHint(3)]
        public UnitDisplayTypes.AreaLoad GroundSnowLoad
        {
            get
            {
                return new UnitDisplayTypes.AreaLoad(ContainedProperties.GroundSnowLoad, UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5f, PressureMeasurementUnit.PoundsPerSquareFeet), UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000f, PressureMeasurementUnit.PoundsPerSquareFeet));
            }
            set
            {
                ContainedProperties.GroundSnowLoad = value.Value;
            }
        }
                
        /// <summary>
        /// The setter casts CurrentData to RoofExposure.
        /// </summary>
        [DynamicBrowsable("IsASCESnowDesignMethodSelected")]
        [LocDisplayName(BuildingCodeStrings.Property_Roof_Exposure)]
        [CategorySortHint(BuildingCodeStrings.Category_Snow, 50)]
        [LocDescription(BuildingCodeStrings.RoofExposureHelpDesc)]
        [SortHint(4)]
        public EnumPicker RoofExposure
        {
            get
            {
                return new EnumPicker(ContainedProperties.RoofExposure);
            }
            set
            {
                ContainedProperties.RoofExposure = (RoofExposure)value.CurrentData;
            }
        }

        /// <summary>
        /// The chosen surface decides whether CsForFarmApplications is visible.
        /// </summary>
        [DynamicBrowsable("IsASCESnowDesignMethodSelected")]
        [LocDisplayName(BuildingCodeStrings.Property_Roof_Surface)]
        [CategorySortHint(BuildingCodeStrings.Category_Snow, 50)]
        [LocDescription(BuildingCodeStrings.RoofSurfaceHelpDesc)]
        [SortHint(5)]
        public EnumPicker RoofSurface
        {
            get
            {
                return new EnumPicker(ContainedProperties.RoofSurface);
            }
            set
            {
                ContainedProperties.RoofSurface = (RoofSurface)value.CurrentData;
            }
        }

        /// <summary>
        /// Shares SortHint 12 with ThermalCtFactorValue.
        /// </summary>
        [DynamicBrowsable("IsRoofSurfaceUnobstructedSlippery")]
        [LocDisplayName(BuildingCodeStrings.CsForFarmApplications)]
        [CategorySortHint(BuildingCodeStrings.Category_Snow, 50)]
        [LocDescription(BuildingCodeStrings.CsForFarmApplicationsHelpDesc)]
        [SortHint(12)]
        public YesNo CsForFarmApplications
        {
            get
            {
                return new YesNo(ContainedProperties.CsForFarmApplications);
            }
            set
            {
                ContainedProperties.CsForFarmApplications = value.Value;
            }
        }

        /// <summary>
        /// The range is 1 to 5.
        /// </summary>
        [DynamicBrowsable("IsASCESnowDesignMethodSelected")]
        [LocDisplayName(BuildingCodeStrings.Property_Eave_Overhang_Factor)]
        [CategorySortHint(BuildingCodeStrings.Category_Snow, 50)]
        [LocDescription(BuildingCodeStrings.EaveOverhangFactorHelpDesc)]
        [SortHint(6)]
        public DecimalQuantity EaveOverhangFactor
        {
            get
            {
                return new DecimalQuantity(ContainedProperties.EaveOverhangFactor, 1f, 5f, 3);
            }
            set
            {
                ContainedProperties.EaveOverhangFactor = value.Value;
            }
        }

        [DynamicBrowsable("IsASCESnowDesignMethodSelected")]
        [LocDisplayName(BuildingCodeStrings.Property_Rain_On_Snow_Surcharge)]
        [CategorySortHint(BuildingCodeStrings.Category_Snow, 50)]
        [LocDescription(BuildingCodeStrings.RainOnSnowSurchargeHelpDesc)]
        [SortHint(8)]
        public EnumPicker RainOnSnowSurcharge
        {
            get
            {
                return new EnumPicker(ContainedProperties.RainOnSnowSurcharge);
            }
            set
            {
                ContainedProperties.RainOnSnowSurcharge = (RainOnSnowSurcharge)value.CurrentData;
            }
        }

        /// <summary>
        /// Choices are limited to the wrapped object's ValidThermalFactors list.
        /// </summary>
        [DynamicBrowsable("IsASCESnowDesignMethodSelected")]
        [LocDisplayName(BuildingCodeStrings.Property_Thermal_Factor)]
        [CategorySortHint(BuildingCodeStrings.Category_Snow, 50)]
        [LocDescription(BuildingCodeStrings.ThermalFactorHelpDesc)]
        [SortHint(9)]
        public EnumPicker ThermalFactorEntry
        {
            get
            {
                Enum[] valid = ContainedProperties.ValidThermalFactors;
                return new EnumPicker(ContainedProperties.ThermalFactor, valid);
            }
            set
            {
                ContainedProperties.ThermalFactor = (ThermalFactor)value.CurrentData;
            }
        }

        /// <summary>
        /// The range is 0 to 100.
        /// </summary>
        [DynamicBrowsable("IsASCESnowDesignMethodSelected")]
        [LocDisplayName(BuildingCodeStrings.Property_Roof_R_Value)]
        [CategorySortHint(BuildingCodeStrings.Category_Snow, 50)]
        [LocDescription(BuildingCodeStrings.ASCE7_Description_RoofRValue)]
        [SortHint(10)]
        public DecimalQuantity RoofRValue
        {
            get
            {
                return new DecimalQuantity(ContainedProperties.RoofRValue, 0f, 100f, 3);
            }
            set
            {
                ContainedProperties.RoofRValue = value.Value;
            }
        }

        [DynamicBrowsable("IsASCESnowDesignMethodSelected")]
        [LocDisplayName(BuildingCodeStrings.Property_Roof_Ventilation)]
        [CategorySortHint(BuildingCodeStrings.Category_Snow, 50)]
        [LocDescription(BuildingCodeStrings.ASCE7_Description_RoofVentilation)]
        [SortHint(11)]
        public EnumPicker RoofVentilation
        {
            get
            {
                return new EnumPicker(ContainedProperties.RoofVentilation);
            }
            set
            {
                ContainedProperties.RoofVentilation = (RoofVentilation)value.CurrentData;
            }
        }

        /// <summary>
        /// Uses the same display-name and description strings as ThermalFactorEntry. The range is
        /// 0.85 to 1.3.
        /// </summary>
        [DynamicBrowsable("IsASCESnowDesignMethodSelected")]
        [LocDisplayName(BuildingCodeStrings.Property_Thermal_Factor)]
        [CategorySortHint(BuildingCodeStrings.Category_Snow, 50)]
        [LocDescription(BuildingCodeStrings.ThermalFactorHelpDesc)]
        [SortHint(12)]
        public DecimalQuantity ThermalCtFactorValue
        {
            get
            {
                return new DecimalQuantity(ContainedProperties.ThermalCtFactorValue, 0.85f, 1.3f, 3);
            }
            set
            {
                ContainedProperties.ThermalCtFactorValue = value.Value;
            }
        }

        /// <summary>
        /// Refreshes every row so the two rain rows below appear or vanish with this flag.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [CategorySortHint(BuildingCodeStrings.Category_Rain, 60)]
        [LocDisplayName(BuildingCodeStrings.Property_Consider_Rain)]
        [LocDescription(BuildingCodeStrings.Description_ConsiderRain)]
        [SortHint(0)]
        public YesNo ConsiderRainLoad
        {
            get
            {

                return new YesNo(ContainedProperties.IsRainLoadingEnabled);
            }
            set
            {
                ContainedProperties.IsRainLoadingEnabled = value.Value;
            }
        }

        /// <summary>
        /// The range is 5 to 1000 psf in internal units, the same as GroundSnowLoad.
        /// </summary>
        [DynamicBrowsable("IsConsideringRain")]
        [CategorySortHint(BuildingCodeStrings.Category_Rain, 60)]
        [LocDisplayName(BuildingCodeStrings.Property_Rain_Load)]
        [LocDescription(BuildingCodeStrings.Description_Rain_Load)]
        [SortHint(1)]
        public UnitDisplayTypes.AreaLoad RainLoadRoof
        {
            get
            {
                return new UnitDisplayTypes.AreaLoad(ContainedProperties.RainLoadRoof, UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5f, PressureMeasurementUnit.PoundsPerSquareFeet), UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000f, PressureMeasurementUnit.PoundsPerSquareFeet));
            }
            set
            {
                ContainedProperties.RainLoadRoof = value.Value;
            }
        }

        /// <summary>
        /// The range is 0 to 100. This is a plain decimal quantity with no unit conversion.
        /// </summary>
        [DynamicBrowsable("IsConsideringRain")]
        [CategorySortHint(BuildingCodeStrings.Category_Rain, 60)]
        [LocDisplayName(BuildingCodeStrings.Property_Rain_Intensity)]
        [LocDescription(BuildingCodeStrings.Description_Rain_Intensity)]
        [SortHint(2)]
        public DecimalQuantity RainIntensityRoof
        {
            get
            {
                return new DecimalQuantity(ContainedProperties.RainIntensityRoof, 0f, 100f, 3);
            }
            set
            {
                ContainedProperties.RainIntensityRoof = value.Value;
            }
        }

        #endregion


    }
}
