/*
 * Overrides the setting bounds of BuildingCodeSettingRanges with IBC values. Each bound is written
 * as a fixed value in pounds per square foot or inches and converted into internal units by
 * UnitsAPI.ConvertToInternal. The properties are expression-bodied, so the conversion runs again
 * on every read and nothing is cached. DefaultIBC simply returns a new instance.
 */
using System.Xml.Serialization;
using LormeNix.Foundation.Units;

namespace LormeNix.Engineering.BuildingCode
{
    /// <summary>
    /// Only the members below are overridden; any other range comes from BuildingCodeSettingRanges
    /// unchanged.
    /// </summary>
    public class BuildingCodeSettingRangesIBC : BuildingCodeSettingRanges
    {
        #region Constructors

        /// <summary>
        /// Builds a new instance on every call, so callers never share one; the class holds no
        /// fields, so instances differ only in identity.
        /// </summary>
        public static BuildingCodeSettingRangesIBC DefaultIBC()
        {
            return new BuildingCodeSettingRangesIBC();
        }

        #endregion Constructors
        #region Public Constants

        /// <summary>
        /// Every load maximum in this class starts from 1000 psf before conversion, and each is
        /// converted on its own, so changing one bound leaves the others untouched.
        /// </summary>
        public override float AtticFloorLiveLoadMax => UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000.00f, PressureMeasurementUnit.PoundsPerSquareFeet);
        public override float AtticFloorDeadLoadMax => UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000.00f, PressureMeasurementUnit.PoundsPerSquareFeet);
        public override float AtticCeilingDeadLoadMax => UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000.00f, PressureMeasurementUnit.PoundsPerSquareFeet);
        public override float AtticWallDeadLoadMax => UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000.00f, PressureMeasurementUnit.PoundsPerSquareFeet);
        /// <summary>
        /// The LiveLoadLimit and TotalLoadLimit maximums here and below are each 5 inches before
        /// conversion.
        /// </summary>
        public override float FBLiveLoadLimitMax => UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(5.00f, LengthMeasurementUnit.Inches);
        public override float FBTotalLoadLimitMax => UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(5.00f, LengthMeasurementUnit.Inches);
        public override float FJLiveLoadLimitMax => UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(5.00f, LengthMeasurementUnit.Inches);
        /// <summary>
        /// The cantilever deflection maximums are much tighter, at 0.375 inches (three eighths of
        /// an inch), converted the same way.
        /// </summary>
        public override float FJAllowableCantileverDeflectionMax => UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(0.375f, LengthMeasurementUnit.Inches);
        public override float FBAllowableCantileverDeflectionMax => UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(0.375f, LengthMeasurementUnit.Inches);
        public override float FJTotalLoadLimitMax => UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(5.00f, LengthMeasurementUnit.Inches);
        public override float FloorBottomChordDeadLoadMax => UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000.00f, PressureMeasurementUnit.PoundsPerSquareFeet);
        public override float FloorLiveLoadMax => UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000.00f, PressureMeasurementUnit.PoundsPerSquareFeet);
        /// <summary>
        /// With FloorLiveLoadMax this gives a floor live load range of 5 to 1000 psf. Both ends use
        /// the same unit, so the pair stays consistent whatever the internal unit is.
        /// </summary>
        public override float FloorLiveLoadMin => UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5.00f, PressureMeasurementUnit.PoundsPerSquareFeet);
        public override float FloorTopChordDeadLoadMax => UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000.00f, PressureMeasurementUnit.PoundsPerSquareFeet);
        /// <summary>
        /// Top chord dead load bounds follow the same 5 to 1000 psf pattern for floors here and for
        /// roofs below.
        /// </summary>
        public override float FloorTopChordDeadLoadMin => UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5.00f, PressureMeasurementUnit.PoundsPerSquareFeet);
        public override float HeaderLiveLoadLimitMax => UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(5.00f, LengthMeasurementUnit.Inches);
        public override float HeaderTotalLoadLimitMax => UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(5.00f, LengthMeasurementUnit.Inches);
        public override float RoofBottomChordDeadLoadMax => UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000.00f, PressureMeasurementUnit.PoundsPerSquareFeet);
        public override float RoofBottomChordLiveLoadMax => UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000.00f, PressureMeasurementUnit.PoundsPerSquareFeet);
        public override float RoofLiveLoadLimitMax => UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(5.00f, LengthMeasurementUnit.Inches);
        public override float RoofTopChordDeadLoadMax => UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000.00f, PressureMeasurementUnit.PoundsPerSquareFeet);
        public override float RoofTopChordDeadLoadMin => UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(5.00f, PressureMeasurementUnit.PoundsPerSquareFeet);
        public override float RoofTopChordLiveLoadMax => UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(1000.00f, PressureMeasurementUnit.PoundsPerSquareFeet);
        /// <summary>
        /// The roof top chord live load minimum is 10 psf, double the 5 psf minimums used
        /// elsewhere, which gives a range of 10 to 1000 psf.
        /// </summary>
        public override float RoofTopChordLiveLoadMin => UnitsAPI.ConvertToInternal<PressureMeasurementUnit, float>(10.00f, PressureMeasurementUnit.PoundsPerSquareFeet);
        public override float RoofTotalLoadLimitMax => UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(5.00f, LengthMeasurementUnit.Inches);

        #endregion Public Constants

    }
}
