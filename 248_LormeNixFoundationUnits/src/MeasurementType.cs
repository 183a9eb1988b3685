/*
 * Names each kind of physical or money quantity, and its MeasurementUnit attribute pairs it with
 * the enum that lists that kind's units, as Pressure is paired with PressureMeasurementUnit. The
 * members take implicit values in declaration order, from Length at 0 up to Time at 22. Unknown is
 * pinned at -1 and is paired with UnitlessMeasurementUnit.
 */
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Foundation.Units
{
    /// <summary>
    /// Inserting a member anywhere before Time shifts every later implicit value by one: a new
    /// member placed before Force would turn Force from 5 into 6. Unknown keeps -1 either way.
    /// </summary>
    [MigratedFrom("LormeNix.Infrastructure.Units", "LormeNix.Infrastructure.Units.MeasurementType", "8.3.1")]
    [PersistentlySerializable]
    public enum MeasurementType
    {
        [MeasurementUnit(typeof(LengthMeasurementUnit))]
        Length,

        [MeasurementUnit(typeof(AreaMeasurementUnit))]
        Area,

        [MeasurementUnit(typeof(VolumeMeasurementUnit))]
        Volume,

        [MeasurementUnit(typeof(AngleMeasurementUnit))]
        Angle,

        [MeasurementUnit(typeof(DensityMeasurementUnit))]
        Density,

        [MeasurementUnit(typeof(ForceMeasurementUnit))]
        Force,

        [MeasurementUnit(typeof(LineLoadMeasurementUnit))]
        LineLoad,

        [MeasurementUnit(typeof(MassMeasurementUnit))]
        Mass,

        [MeasurementUnit(typeof(MomentOfInertiaMeasurementUnit))]
        MomentOfInertia,

        [MeasurementUnit(typeof(MomentMeasurementUnit))]
        Moment,

        [MeasurementUnit(typeof(PressureMeasurementUnit))]
        Pressure,

        [MeasurementUnit(typeof(SpeedMeasurementUnit))]
        Speed,

        [MeasurementUnit(typeof(CurrencyMeasurementUnit))]
        Currency,

        [MeasurementUnit(typeof(PricePerLengthMeasurementUnit))]
        PricePerLength,

        [MeasurementUnit(typeof(PricePerAreaMeasurementUnit))]
        PricePerArea,

        [MeasurementUnit(typeof(PricePerVolumeMeasurementUnit))]
        PricePerVolume,

        [MeasurementUnit(typeof(PricePerWeightMeasurementUnit))]
        PricePerWeight,

        [MeasurementUnit(typeof(FlexuralRigidityMeasurementUnit))]
        FlexuralRigidity,

        [MeasurementUnit(typeof(MassPerLengthMeasurementUnit))]
        MassPerLength,

        [MeasurementUnit(typeof(MassPerAreaMeasurementUnit))]
        MassPerArea,

        [MeasurementUnit(typeof(WeightPerVolumeMeasurementUnit))]
        WeightPerVolume,

        [MeasurementUnit(typeof(FrequencyMeasurementUnit))]
        Frequency,

        [MeasurementUnit(typeof(TimeMeasurementUnit))]
        Time,

        /// <summary>
        /// A quantity with no unit (pieces, boxes): its values are shown as they are.
        /// </summary>
        [MeasurementUnit(typeof(UnitlessMeasurementUnit))]
        Unknown = -1
    }
}
