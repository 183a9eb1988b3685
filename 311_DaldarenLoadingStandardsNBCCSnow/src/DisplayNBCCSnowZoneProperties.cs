/*
 * Presents the snow results for one pressure zone as read-only grid rows, built entirely from
 * values passed to a constructor rather than from a live properties object. The full constructor
 * stores the zone's factors, the rain loads, and the calculated and adjusted snow loads. The
 * one-argument constructor builds a zero-load entry that leaves every number at zero. Hidden
 * boolean properties, named as strings in DynamicBrowsable attributes, choose the rows: each
 * returns false for a zero-load entry, so that entry shows only the zone type. The original rain
 * and calculated snow rows appear only when those values differ from the ones in use.
 */
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.NBCC;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using System;
using System.ComponentModel;

namespace Daldaren.LoadingStandards.NBCC.Snow
{
    public class DisplayNBCCSnowZoneProperties : DisplayPropertiesBase
    {
        private IPressureZoneType zoneType;
        private float slopeReductionFactor;
        private float shapeFactor;
        private float rainLoad;
        private float originalRainLoad;
        /// <summary>
        /// Holds the constructor's originalS. The adjusted value in the next field is never
        /// displayed; it is only compared with this one to decide whether this one is shown.
        /// </summary>
        private float calculatedSnowLoad;
        private float adjustedSnowLoad;

        #region Calculation Basis

        /// <summary>
        /// Set only by the constructors. isZeroLoad is false from the full constructor and true
        /// from the one-argument one.
        /// </summary>
        private readonly bool isPart4Farm;
        private readonly bool isPart4Commercial;
        private readonly bool isZeroLoad;

        #endregion

        /// <summary>
        ///  Construct new DisplayNBCCSnowZoneProperties.
        /// </summary>
        /// <param name="zoneType">The IZoneType The adapter is based on. There is no underlying IZoneProperties.</param>
        public DisplayNBCCSnowZoneProperties(IPressureZoneType zoneType, float slopeReductionFactor, float shapeFactor, bool isPart4Farm, bool isPart4Commercial, float originalRainLoad, float rainLoad, float originalS, float adjustedS)
        {
            // A null zone type throws before any field is set. The slope, shape and load values
            // are not checked.
            if (zoneType == null) throw new ArgumentNullException(nameof(zoneType));
            this.zoneType = zoneType;
            this.slopeReductionFactor = slopeReductionFactor;
            this.shapeFactor = shapeFactor;
            this.isPart4Farm = isPart4Farm;
            this.isPart4Commercial = isPart4Commercial;
            this.rainLoad = rainLoad;
            this.originalRainLoad = originalRainLoad;
            this.calculatedSnowLoad = originalS;
            this.adjustedSnowLoad = adjustedS;
            this.isZeroLoad = false;
        }

        /// <summary>
        /// Leaves every float field at 0 and both Part 4 flags false. With isZeroLoad set, every
        /// flag property reports false, which hides every row except the zone type.
        /// </summary>
        public DisplayNBCCSnowZoneProperties(IPressureZoneType zoneType)
        {
            if (zoneType == null) throw new ArgumentNullException(nameof(zoneType));
            this.zoneType = zoneType;
            this.isZeroLoad = true;
        }

        #region Zone Description

        [CategorySortHint(Strings.ID.CategoryIDZone, 2)]
        [SortHint(5)]
        [LocDisplayName(Strings.ID.DisplayZoneTypeDescriptionID)]
        [LocDescription(Strings.ID.DisplayZoneTypeDescriptionIDLong)]
        [ReadOnly(true)]
        public string DisplayZoneType
        {
            get { return zoneType == null ? string.Empty : zoneType.Description; }
        }

        [ReadOnly(true)]
        [DynamicBrowsable("IsPart4")]
        [CategorySortHint(Strings.ID.CategoryIDZone, 2)]
        [SortHint(10)]
        [LocDisplayName(Strings.ID.DisplaySlopeReductionFactorDescriptionID)]
        [LocDescription(Strings.ID.DisplaySlopeReductionFactorDescriptionIDLong)]
        public string DisplaySlopeReductionFactor
        {
            get
            {
                // Reuses the mode adapter's two-decimal formatting, so a factor of 1.0f displays
                // as "1.00".
                return DisplayNBCCSnowModeProperties.SetPrecision(slopeReductionFactor);
            }
        }

        [ReadOnly(true)]
        [DynamicBrowsable("IsPart4")]
        [CategorySortHint(Strings.ID.CategoryIDZone, 2)]
        [SortHint(15)]
        [LocDisplayName(Strings.ID.DisplayShapeFactorDescriptionID)]
        [LocDescription(Strings.ID.DisplayShapeFactorDescriptionIDLong)]
        public string DisplayShapeFactor
        {
            get
            {
                return DisplayNBCCSnowModeProperties.SetPrecision(shapeFactor);
            }
        }

        [ReadOnly(true)]
        [DynamicBrowsable("!IsZeroLoad")]
        [CategorySortHint(Strings.ID.CategoryIDZone, 2)]
        [SortHint(20)]
        [LocDisplayName(Strings.ID.DisplayRainLoadDescriptionID)]
        [LocDescription(Strings.ID.DisplayRainLoadDescriptionIDLong)]
        public AreaLoad DisplayRainLoad
        {
            // Rain load is wrapped in AreaLoad as stored, without the PressureFromSuite conversion
            // the mode adapter applies to ground snow load.
            get { return new AreaLoad(rainLoad); }
        }

        [ReadOnly(true)]
        [DisplayNameIndent(1)]
        [DynamicBrowsable("IsModifiedSr")]
        [CategorySortHint(Strings.ID.CategoryIDZone, 2)]
        [SortHint(25)]
        [LocDisplayName(Strings.ID.DisplayOriginalRainLoadDescriptionID)]
        [LocDescription(Strings.ID.DisplayOriginalRainLoadDescriptionIDLong)]
        public AreaLoad DisplayOriginalRainLoad
        {
            // Shown indented under the rain load, and only while IsModifiedSr is true.
            get { return new AreaLoad(originalRainLoad); }
        }

        [ReadOnly(true)]
        [DisplayNameIndent(1)]
        [DynamicBrowsable("IsModifiedSnowPressure")]
        [CategorySortHint(Strings.ID.CategoryIDOriginal, ushort.MaxValue)]
        [SortHint(25)]
        [DynamicDisplayName("DynamicName_CalculatedSnowPressure")]
        [DynamicDescription("DynamicDescription_CalculatedSnowPressure")]
        public AreaLoad DisplayCalculatedSnowPressure
        {
            // Appears in its own category, with the largest ushort as its sort hint, and only when
            // the calculated and adjusted snow loads differ. Its name and description come from
            // the two Dynamic properties at the end of the class.
            get { return new AreaLoad(calculatedSnowLoad); }
        }

        #endregion

        #region Miscellaneous

        [Browsable(false)]
        public override string DisplayPropertyName { get { return typeof(DisplayNBCCSnowZoneProperties).ToString(); } }

        [Browsable(false)]
        public override string DisplayPropertyTypeName { get { return this.DisplayPropertyName; } }

        #endregion

        #region Non-Public Properties

        [Browsable(false)]
        public bool IsPart4
        {
            // Part 4 means farm or commercial. For example, a farm zone gives true, while a
            // zero-load entry gives false whatever its flags.
            get { return !IsZeroLoad && (isPart4Farm || isPart4Commercial); }
        }

        [Browsable(false)]
        public bool IsPart4Commercial
        {
            get { return !IsZeroLoad && (isPart4Commercial); }
        }

        [Browsable(false)]
        public bool IsModifiedSr
        {
            // An exact float comparison. With originalRainLoad 0.4 and rainLoad 0.4 the original
            // row stays hidden; any difference at all shows it.
            get { return !IsZeroLoad && (originalRainLoad != rainLoad); }
        }

        [Browsable(false)]
        public bool IsModifiedSnowPressure
        {
            get { return !IsZeroLoad && (calculatedSnowLoad != adjustedSnowLoad); }
        }

        [Browsable(false)]
        public bool IsZeroLoad { get { return isZeroLoad; } }

        [Browsable(false)]
        public string DynamicName_CalculatedSnowPressure
        {
            // Returns the commercial wording when IsPart4Commercial is true, and the general
            // wording otherwise. DisplayCalculatedSnowPressure's DynamicDisplayName attribute
            // reads it; the next property works the same way for the description.
            get { return IsPart4Commercial ? Strings.Text(Strings.ID.DisplayOriginalCalculatedSnowLoadNameCommercialID) : Strings.Text(Strings.ID.DisplayOriginalCalculatedSnowLoadNameID); }
        }
        [Browsable(false)]
        public string DynamicDescription_CalculatedSnowPressure
        {
            get { return IsPart4Commercial ? Strings.Text(Strings.ID.DisplayOriginalCalculatedSnowLoadDescriptionCommercialID) : Strings.Text(Strings.ID.DisplayOriginalCalculatedSnowLoadDescriptionID); }
        }
        #endregion
    }
}
