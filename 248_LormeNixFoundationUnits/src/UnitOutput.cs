/*
 * Lists the kinds of value that are output. Through its ExternalUnit attribute, each member is
 * paired with a MeasurementType and a size key from StandardExternalUnits, so outputs of one
 * quantity can carry different keys: Length uses Small, Deflection uses Tiny and BigDistance uses
 * DistanceLarge, all as lengths. The members take implicit values from 0 upward in declaration
 * order.
 */
namespace LormeNix.Foundation.Units
{
    public enum UnitOutput
    {
        [ExternalUnit(MeasurementType.Length, StandardExternalUnits.Small)]
        Length,

        /// <summary>
        /// Deflection takes the Tiny key while Length takes Small, which keeps these two length
        /// outputs on separate keys.
        /// </summary>
        [ExternalUnit(MeasurementType.Length, StandardExternalUnits.Tiny)]
        Deflection,

        [ExternalUnit(MeasurementType.Length, StandardExternalUnits.Specialized.LengthSpecial)]
        Altitude,

        [ExternalUnit(MeasurementType.Length, StandardExternalUnits.Medium)]
        SelectLength,

        [ExternalUnit(MeasurementType.Length, StandardExternalUnits.Large)]
        RandomLength,

        [ExternalUnit(MeasurementType.Length, StandardExternalUnits.Specialized.DistanceLarge)]
        BigDistance,

        [ExternalUnit(MeasurementType.Length, StandardExternalUnits.Specialized.LengthExtra001)]
        PlateMeasure,

        [ExternalUnit(MeasurementType.Length, StandardExternalUnits.Specialized.LengthExtra002)]
        SmallDistance,

        [ExternalUnit(MeasurementType.Area, StandardExternalUnits.Small)]
        Area,

        /// <summary>
        /// PlateArea repeats the pair of Area with Small, just as Reaction repeats Force's pair,
        /// RegularLoad repeats Pressure's and SawAngle repeats Angle's, so each of these couples
        /// carries the same measurement type and key.
        /// </summary>
        [ExternalUnit(MeasurementType.Area, StandardExternalUnits.Small)]
        PlateArea,

        [ExternalUnit(MeasurementType.Volume, StandardExternalUnits.Small)]
        Volume,

        [ExternalUnit(MeasurementType.Volume, StandardExternalUnits.Medium)]
        StockVolume,

        [ExternalUnit(MeasurementType.Speed, StandardExternalUnits.Medium)]
        Speed,

        [ExternalUnit(MeasurementType.Force, StandardExternalUnits.Small)]
        Force,

        [ExternalUnit(MeasurementType.Force, StandardExternalUnits.Small)]
        Reaction,

        [ExternalUnit(MeasurementType.Force, StandardExternalUnits.Medium)]
        ConcentratedLoad,

        [ExternalUnit(MeasurementType.LineLoad, StandardExternalUnits.Small)]
        LineLoad,

        /// <summary>
        /// PlateShear is measured as a line load, not as pressure, and uses the Tiny key.
        /// </summary>
        [ExternalUnit(MeasurementType.LineLoad, StandardExternalUnits.Tiny)]
        PlateShear,

        [ExternalUnit(MeasurementType.Pressure, StandardExternalUnits.Large)]
        Pressure,

        [ExternalUnit(MeasurementType.Pressure, StandardExternalUnits.Medium)]
        Stress,

        [ExternalUnit(MeasurementType.Pressure, StandardExternalUnits.Large)]
        RegularLoad,

        /// <summary>
        /// Modulus is the only pressure output on ExtraLarge; Stress uses Medium and PlateGrip uses
        /// Tiny.
        /// </summary>
        [ExternalUnit(MeasurementType.Pressure, StandardExternalUnits.ExtraLarge)]
        Modulus,

        [ExternalUnit(MeasurementType.Pressure, StandardExternalUnits.Tiny)]
        PlateGrip,

        [ExternalUnit(MeasurementType.Moment, StandardExternalUnits.Medium)]
        Moment,

        [ExternalUnit(MeasurementType.Angle, StandardExternalUnits.Specialized.AngleRegular)]
        Angle,

        [ExternalUnit(MeasurementType.Angle, StandardExternalUnits.Specialized.AngleRegular)]
        SawAngle,

        /// <summary>
        /// Price is the only member on the Default key.
        /// </summary>
        [ExternalUnit(MeasurementType.Currency, StandardExternalUnits.Default)]
        Price,

        [ExternalUnit(MeasurementType.PricePerLength, StandardExternalUnits.Small)]
        PricePerLength,

        /// <summary>
        /// PricePerArea uses ExtraLarge while PlatePricePerArea uses Large, so plate prices carry a
        /// key separate from general area prices.
        /// </summary>
        [ExternalUnit(MeasurementType.PricePerArea, StandardExternalUnits.ExtraLarge)]
        PricePerArea,

        [ExternalUnit(MeasurementType.PricePerArea, StandardExternalUnits.Large)]
        PlatePricePerArea,

        [ExternalUnit(MeasurementType.PricePerVolume, StandardExternalUnits.ExtraLarge)]
        PricePerVolume,

        [ExternalUnit(MeasurementType.PricePerWeight, StandardExternalUnits.Small)]
        PricePerWeight,

        [ExternalUnit(MeasurementType.Density, StandardExternalUnits.Small)]
        Density,

        [ExternalUnit(MeasurementType.MomentOfInertia, StandardExternalUnits.Medium)]
        MomentOfInertia,

        /// <summary>
        /// This is the only member whose key is a Specialized one named after its own quantity.
        /// </summary>
        [ExternalUnit(MeasurementType.FlexuralRigidity, StandardExternalUnits.Specialized.FlexuralRigidity)]
        FlexuralRigidity,

        [ExternalUnit(MeasurementType.Frequency, StandardExternalUnits.Large)]
        Frequency,

        /// <summary>
        /// Time and Frequency both use the Large key of their own types.
        /// </summary>
        [ExternalUnit(MeasurementType.Time, StandardExternalUnits.Large)]
        Time
    }
}
