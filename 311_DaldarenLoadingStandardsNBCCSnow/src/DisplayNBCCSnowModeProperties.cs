/*
 * Adapts an NBCC loading-standard properties object for a property grid, so every value shown or
 * edited is read from or written to that one wrapped object and its current pressure mode
 * configuration. The constructor first makes sure that configuration is an
 * NbccPressureModeConfiguration, which the private Configuration property then casts to on every
 * access. The hidden boolean properties are not shown themselves: DynamicBrowsable and
 * DynamicReadOnly attributes name them as strings to decide which rows appear or can be edited, so
 * renaming one breaks its attribute without a compile error. Numeric factors are shown as strings
 * through SetPrecision, fixed at two decimals.
 */
using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.Display;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using NbccProperties = LormeNix.Engineering.BuildingCode.NBCC.LoadingStandardPropertiesNBCC;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.LoadingStandards.NBCC.Snow
{
    public class DisplayNBCCSnowModeProperties : DisplayPropertiesBase
    {
        /// <summary>
        /// The only state the adapter holds. It is assigned once in the constructor, and every
        /// getter and setter goes through it.
        /// </summary>
        private NbccProperties properties;

        /// <summary>
        ///  Construct new DisplayNBCCSnowModeProperties.
        /// </summary>
        /// <param name="loadingStandardProperties">The loading standard properties on which this adapter is based.</param>
        public DisplayNBCCSnowModeProperties(NbccProperties loadingStandardProperties)
        {
            // A null argument throws before anything is stored, so later members can dereference
            // properties without checking.
            if (loadingStandardProperties == null) throw new ArgumentNullException(nameof(loadingStandardProperties));
            this.properties = loadingStandardProperties;
            // A configuration of any other type, or a null one (the is test is false for null), is
            // replaced by a new NBCC configuration. This changes the caller's object, and the
            // Configuration cast below relies on it.
            if (!(properties.CurrentPressureModeConfiguration is LormeNix.Engineering.BuildingCode.NBCC.NbccPressureModeConfiguration))
            {
                properties.CurrentPressureModeConfiguration = new LormeNix.Engineering.BuildingCode.NBCC.NbccPressureModeConfiguration();
            }
        }

        #region Non-Public Properties Access

        [Browsable(false)]
        public override PropertiesBase GetBaseProperties()
        {
            // Returns the wrapped object itself, so callers of the base API edit the same state
            // this adapter shows.
            return ContainedProperties;
        }

        [Browsable(false)]
        internal NbccProperties ContainedProperties => properties;

        private LormeNix.Engineering.BuildingCode.NBCC.NbccPressureModeConfiguration Configuration
        {
            // A direct cast rather than as. If the wrapped object's configuration is later set to
            // another type, this throws InvalidCastException instead of returning null.
            get { return (LormeNix.Engineering.BuildingCode.NBCC.NbccPressureModeConfiguration)properties.CurrentPressureModeConfiguration; }
        }

        #endregion

        #region DisplayProperties

        #region Type Classification Group

        /// <summary>
        /// Drives the WindDirection row's visibility. It is true only while the configuration's
        /// snow case is Unbalanced.
        /// </summary>
        [Browsable(false)]
        public bool IsUnbalancedSnowLoadClassification { get { return this.Configuration.SnowLoadingCase == LoadingCaseType.Unbalanced; } }

        [Browsable(false)]
        public bool IsPart4 { get { return ContainedProperties.IsPart4; } }

        [Browsable(false)]
        public bool IsPart4Commercial { get { return ContainedProperties.IsPart4Commercial; } }

        [Browsable(false)]
        public bool IsNBCC2025OrLater { get { return ContainedProperties.IsNBCC2025OrLater; } }
        #endregion

        #region Variable Snow Load Case

        /// <summary>
        /// Together with the next flag, this splits Part 4 commercial cases by edition. Before 2025
        /// the row using SnowSLS is shown; from 2025 on, the row using SnowSLS2025AndLater is shown
        /// instead. When the case is not commercial, both flags are false and neither SLS row
        /// shows.
        /// </summary>
        [Browsable(false)]
        public bool ShowDisplayImportanceFactorSLS { get { return IsPart4Commercial && !IsNBCC2025OrLater; } }

        [Browsable(false)]
        public bool DisplayNBCC2025CommericalPropertyInfo { get { return IsPart4Commercial && IsNBCC2025OrLater; } }

        [Browsable(false)]
        public bool ConsiderUnbalancedSnow { get { return ContainedProperties.ConsiderUnbalancedSnow; } }

        #endregion

        #region RO - NBCC Cataegory

        [ReadOnly(true)]
        [CategorySortHint(Strings.ID.CategoryIDMode, 1)]
        [SortHint(100)]
        [LocDisplayName(BuildingCodeStrings.ImportanceCategoryDescriptionID)]
        [LocDescription(Strings.ID.ImportanceCategoryDescriptionIDLong)]
        public EnumPicker ImportanceCategory
        {
            get
            {
                // The allowed levels are copied into an Enum array because EnumPicker takes its
                // choices as Enum values. The current importance level is passed as the selection.
                var nbccImportanceCategories = ContainedProperties.AllowableImportanceLevels;
                Enum[] result = new Enum[nbccImportanceCategories.Length];
                nbccImportanceCategories.CopyTo(result, 0);

                return new EnumPicker(ContainedProperties.ImportanceLevel, result);
            }
        }
        #endregion

        #region RW - Human Select Snow Loading

        /// <summary>
        /// Editable only while ConsiderUnbalancedSnow is true. RefreshProperties.All makes the grid
        /// re-read every row after a change, so the wind direction row appears or hides to match
        /// the new case.
        /// </summary>
        [CategorySortHint(Strings.ID.CategoryIDMode, 1)]
        [SortHint(115)]
        [LocDisplayName(Strings.ID.SnowCaseDescriptionID)]
        [LocDescription(Strings.ID.SnowCaseDescriptionIDLong)]
        [DynamicReadOnly("!ConsiderUnbalancedSnow")]
        [RefreshProperties(RefreshProperties.All)]
        public EnumPicker SnowLoadingCase
        {
            get
            {
                // The choices are always Balanced and Unbalanced, whatever value is stored.
                return new EnumPicker(Configuration.SnowLoadingCase,
                                      new Enum[] { LoadingCaseType.Balanced, LoadingCaseType.Unbalanced });
            }
            set
            {
                // CurrentData is cast straight to LoadingCaseType, so the picker must carry one of
                // the offered enum values.
                Configuration.SnowLoadingCase = (LoadingCaseType)value.CurrentData;
            }
        }

        #endregion

        #region RW - Wind direction for unbalanced snow load

        [CategorySortHint(Strings.ID.CategoryIDMode, 1)]
        [SortHint(120)]
        [LocDisplayName(Strings.ID.WindDirectionDescriptionID)]
        [LocDescription(Strings.ID.WindDirectionDescriptionIDLong)]
        [DynamicBrowsable("IsUnbalancedSnowLoadClassification")]
        [RefreshProperties(RefreshProperties.All)]
        public EnumPicker WindDirection
        {
            get
            {
                // The choices are the cardinal directions from DirectionUtils, with the stored
                // unbalanced wind direction as the selection.
                var dirs = DirectionUtils.GetCardinals();
                return new EnumPicker(Configuration.UnbalancedSnowWindDirection, dirs);
            }
            set
            {
                Configuration.UnbalancedSnowWindDirection = (Direction)value.CurrentData;
            }
        }

        #endregion

        #region RO - Slope Reduction Factor

        /// <summary>
        /// Visible only for Part 4. The grid shows the row read-only, while the setter writes the
        /// flag straight back to the wrapped properties.
        /// </summary>
        [ReadOnly(true)]
        [SortHint(125)]
        [DynamicBrowsable("IsPart4")]
        [CategorySortHint(Strings.ID.CategoryIDMode, 1)]
        [LocDisplayName(BuildingCodeStrings.SlopeReductionDescriptionID)]
        [LocDescription(BuildingCodeStrings.SlopeReductionDescriptionList)]
        public YesNo DisplaySlopeReductionFactor
        {
            get { return new YesNo(ContainedProperties.SlopeReduction); }
            set { ContainedProperties.SlopeReduction = value.Value; }
        }

        #endregion

        #region RO - Roof Surface Factor

        [ReadOnly(true)]
        [SortHint(130)]
        [DynamicBrowsable("IsPart4")]
        [CategorySortHint(Strings.ID.CategoryIDMode, 1)]
        [LocDisplayName(BuildingCodeStrings.ModeRoofSurfaceDescriptionID)]
        [LocDescription(BuildingCodeStrings.ModeRoofSurfaceDescriptionList)]
        public EnumPicker DisplayRoofSurfaceFactor
        {
            // The picker is built from the current value alone. The setter casts CurrentData back
            // to RoofSurfaceType before storing it.
            get { return new EnumPicker(ContainedProperties.RoofSurface); }
            set { ContainedProperties.RoofSurface = (LormeNix.Engineering.BuildingCode.NBCC.RoofSurfaceType)value.CurrentData; }
        }

        #endregion

        #region RO - Roof Exposure Factor

        [ReadOnly(true)]
        [SortHint(135)]
        [DynamicBrowsable("IsPart4")]
        [CategorySortHint(Strings.ID.CategoryIDMode, 1)]
        [LocDisplayName(BuildingCodeStrings.ModeRoofExposureDescriptionID)]
        [LocDescription(BuildingCodeStrings.ModeRoofExposureDescriptionList)]
        public EnumPicker DisplayRoofExposureFactor
        {
            get { return new EnumPicker(ContainedProperties.RoofExposure); }
            set { ContainedProperties.RoofExposure = (LormeNix.Engineering.BuildingCode.NBCC.RoofExposureType)value.CurrentData; }
        }

        #endregion

        #region RO - Importance Factor ULS

        [ReadOnly(true)]
        [DynamicBrowsable("IsPart4Commercial")]
        [CategorySortHint(Strings.ID.CategoryIDMode, 1)]
        [SortHint(140)]
        [LocDisplayName(Strings.ID.DisplayImportanceFactorULSDescriptionID)]
        [LocDescription(Strings.ID.DisplayImportanceFactorULSDescriptionIDLong)]
        public string DisplayImportanceFactorULS { get { return SetPrecision(NBCCImportanceFactorLookup.SnowULS(ContainedProperties.ImportanceLevel)); } }

        #endregion

        #region RO - Importance Factor SLS

        [ReadOnly(true)]
        [DynamicBrowsable("ShowDisplayImportanceFactorSLS")]
        [CategorySortHint(Strings.ID.CategoryIDMode, 1)]
        [SortHint(145)]
        [LocDisplayName(Strings.ID.DisplayImportanceFactorSLSDescriptionID)]
        [LocDescription(Strings.ID.DisplayImportanceFactorSLSDescriptionIDLong)]
        public string DisplayImportanceFactorSLS { get { return SetPrecision(NBCCImportanceFactorLookup.SnowSLS); } }

        [ReadOnly(true)]
        [DynamicBrowsable("DisplayNBCC2025CommericalPropertyInfo")]
        [CategorySortHint(Strings.ID.CategoryIDMode, 1)]
        [SortHint(145)]
        [LocDisplayName(Strings.ID.DisplayImportanceFactorSLSDescriptionID)]
        [LocDescription(Strings.ID.DisplayImportanceFactorSLSDescriptionIDLong)]
        public string DisplayImportanceFactorSLS2025AndLater { get { return SetPrecision(NBCCImportanceFactorLookup.SnowSLS2025AndLater); } }

        #endregion

        #region RO - Ground Snow Load

        [ReadOnly(true)]
        [CategorySortHint(Strings.ID.CategoryIDMode, 1)]
        [SortHint(150)]
        [LocDisplayName(Strings.ID.DisplayGroundSnowLoadDescriptionID)]
        [LocDescription(Strings.ID.DisplayGroundSnowLoadDescriptionIDLong)]
        public AreaLoad DisplayGroundSnowLoad
        {
            // Ground snow load is converted through the default units factory's PressureFromSuite
            // before it is wrapped in AreaLoad. The Distance rows below wrap their stored values
            // directly.
            get { return new AreaLoad(UnitsFactory.DefaultInstance.PressureFromSuite(ContainedProperties.GroundSnowLoad)); }
        }

        #endregion

        #region RO - Basic Snow Load Factor

        [ReadOnly(true)]
        [CategorySortHint(Strings.ID.CategoryIDMode, 1)]
        [SortHint(155)]
        [LocDisplayName(Strings.ID.DisplayBasicSnowLoadFactorDescriptionID)]
        [LocDescription(Strings.ID.DisplayBasicSnowLoadFactorDescriptionIDLong)]
        public string DisplayBasicSnowLoadFactor { get { return SetPrecision(ContainedProperties.BasicSnowLoadFactor); } }

        #endregion

        #region RO - Characteristic Length (Factor)

        /// <summary>
        /// DisplayNameIndent(1) indents this row and the two roof-dimension rows one level, placing
        /// them after the basic snow load factor at sort hint 155.
        /// </summary>
        [ReadOnly(true)]
        [DisplayNameIndent(1)]
        [DynamicBrowsable("IsPart4")]
        [CategorySortHint(Strings.ID.CategoryIDMode, 1)]
        [SortHint(160)]
        [LocDisplayName(Strings.ID.DisplayCharacteristicLengthFactorDescriptionID)]
        [LocDescription(Strings.ID.DisplayCharacteristicLengthFactorDescriptionIDLong)]
        public string DisplayCharacteristicLengthFactor { get { return SetPrecision(ContainedProperties.CharacteristicLength); } }

        #endregion

        #region RO - Short Roof Dimension

        [ReadOnly(true)]
        [DisplayNameIndent(1)]
        [DynamicBrowsable("IsPart4")]
        [CategorySortHint(Strings.ID.CategoryIDMode, 1)]
        [SortHint(165)]
        [LocDisplayName(Strings.ID.DisplayShortRoofDimensionDescriptionID)]
        [LocDescription(Strings.ID.DisplayShortRoofDimensionDescriptionIDLong)]
        public Distance DisplayShortRoofDimension
        {
            get { return new Distance(ContainedProperties.ShortRoofDim); }
        }

        #endregion

        #region RO - Long Roof Dimension

        [ReadOnly(true)]
        [DisplayNameIndent(1)]
        [DynamicBrowsable("IsPart4")]
        [CategorySortHint(Strings.ID.CategoryIDMode, 1)]
        [SortHint(170)]
        [LocDisplayName(Strings.ID.DisplayLongRoofDimensionDescriptionID)]
        [LocDescription(Strings.ID.DisplayLongRoofDimensionDescriptionIDLong)]
        public Distance DisplayLongRoofDimension
        {
            get { return new Distance(ContainedProperties.LongRoofDim); }
        }

        #endregion

        #region RO - Wind Exposure Factor

        [ReadOnly(true)]
        [DynamicBrowsable("IsPart4")]
        [CategorySortHint(Strings.ID.CategoryIDMode, 1)]
        [SortHint(175)]
        [LocDisplayName(Strings.ID.DisplayWindExposureFactorDescriptionID)]
        [LocDescription(Strings.ID.DisplayWindExposureFactorDescriptionIDLong)]
        public string DisplayWindExposureFactor { get { return SetPrecision(ContainedProperties.WindExposureFactor); } }

        #endregion

        #region RO - Thermal Factor

        [ReadOnly(true)]
        [DynamicBrowsable("DisplayNBCC2025CommericalPropertyInfo")]
        [CategorySortHint(Strings.ID.CategoryIDMode, 1)]
        [SortHint(180)]
        [LocDisplayName(Strings.ID.DisplayThermalFactorDescriptionID)]
        [LocDescription(Strings.ID.DisplayThermalFactorDescriptionIDLong)]
        public string DisplayThermalFactor { get { return SetPrecision((float)ContainedProperties.ThermalFactor); } }

        #endregion

        #endregion

        #region Miscellaneous

        /// <summary>
        /// This name and DisplayPropertyTypeName both resolve to the class's full name, including
        /// its namespace.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyName { get { return DisplayPropertyTypeName; } }

        [Browsable(false)]
        public override string DisplayPropertyTypeName { get { return typeof(DisplayNBCCSnowModeProperties).ToString(); } }

        #endregion

        #region Static Helpers

        /// <summary>
        /// Formats with the F2 specifier under the current culture, so 0.8f gives "0.80" and 1.234f
        /// gives "1.23". The zone properties class reuses it for its factors.
        /// </summary>
        public static string SetPrecision(float f)
        {
            return string.Format("{0:F2}", f);
        }

        #endregion
    }
}
