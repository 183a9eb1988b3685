/*
 * Turns report value categories and unit type names into unit objects from a unit scheme, and then
 * formats and converts values with those units. GetExternalUnits chooses one of two static tables
 * by whether the scheme is metric. That table turns the value category into a measurement type and
 * size name, and the scheme supplies the matching unit. A third table resolves string type names
 * to ExternalUnitKey pairs. ApplyHints switches on the measurement type to reach a generic
 * overload that copies the set hint values onto the unit, and ConvertValue applies those hints
 * before turning a number into text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Units.UnitFormatters;
using LormeNix.Reporting.ReportEngine.Resources;
using Tuple = System.Tuple;

namespace LormeNix.Reporting.ReportEngine.Units
{
    /// <summary>
    /// The only fields are the three static tables below, built once at type initialization and
    /// only read by the methods here. Results otherwise depend on the arguments, the scheme and the
    /// UnitsAPI calls.
    /// </summary>
    internal static class SuiteUnitsConverterHelper
    {
        /// <summary>
        /// GetExternalUnits uses this table for non-metric schemes. Each value category maps to the
        /// measurement type and size name passed to UnitScheme.GetExternalUnit. Several categories
        /// share one pair: Pitch and Slope both give (Angle, "AngleSpecial"), and Weight gives the
        /// same (Mass, "Medium") as Mass. Stress gives (Pressure, "Tiny") rather than Pressure's
        /// "ExtraLarge". A category missing here makes the lookup throw KeyNotFoundException, so a
        /// new ValueUnitType needs an entry in both tables.
        /// </summary>
        private static readonly Dictionary<ValueUnitType, Tuple<MeasurementType, string>> _imperialExternalUnitsMap =
            new Dictionary<ValueUnitType, Tuple<MeasurementType, string>>
            {
                {ValueUnitType.Currency, new Tuple<MeasurementType, string>(MeasurementType.Currency, "Default")},
                {ValueUnitType.Length, new Tuple<MeasurementType, string>(MeasurementType.Length, "Small")},
                {ValueUnitType.SmallLength, new Tuple<MeasurementType, string>(MeasurementType.Length, "Tiny")},
                {ValueUnitType.Distance, new Tuple<MeasurementType, string>(MeasurementType.Length, "DistanceLarge")},
                {ValueUnitType.Pitch, new Tuple<MeasurementType, string>(MeasurementType.Angle, "AngleSpecial")},
                {ValueUnitType.Slope, new Tuple<MeasurementType, string>(MeasurementType.Angle, "AngleSpecial")},
                {ValueUnitType.Angle, new Tuple<MeasurementType, string>(MeasurementType.Angle, "AngleRegular")},
                {ValueUnitType.Area, new Tuple<MeasurementType, string>(MeasurementType.Area, "Small")},
                {ValueUnitType.Volume, new Tuple<MeasurementType, string>(MeasurementType.Volume, "Small")},
                {ValueUnitType.Density, new Tuple<MeasurementType, string>(MeasurementType.Density, "Tiny")},
                {ValueUnitType.FlexuralRigidity, new Tuple<MeasurementType, string>(MeasurementType.FlexuralRigidity, "FlexuralRigidity")},
                {ValueUnitType.Force, new Tuple<MeasurementType, string>(MeasurementType.Force, "Medium")},
                {ValueUnitType.LineLoad, new Tuple<MeasurementType, string>(MeasurementType.LineLoad, "Small")},
                {ValueUnitType.Mass, new Tuple<MeasurementType, string>(MeasurementType.Mass, "Medium")},
                {ValueUnitType.Weight, new Tuple<MeasurementType, string>(MeasurementType.Mass, "Medium")},
                {ValueUnitType.Moment, new Tuple<MeasurementType, string>(MeasurementType.Moment, "Medium")},
                {ValueUnitType.MomentOfInertia, new Tuple<MeasurementType, string>(MeasurementType.MomentOfInertia, "Medium")},
                {ValueUnitType.Pressure, new Tuple<MeasurementType, string>(MeasurementType.Pressure, "ExtraLarge")},
                {ValueUnitType.Speed, new Tuple<MeasurementType, string>(MeasurementType.Speed, "Medium")},
                {ValueUnitType.Velocity, new Tuple<MeasurementType, string>(MeasurementType.Speed, "Medium")},
                {ValueUnitType.PricePerLength, new Tuple<MeasurementType, string>(MeasurementType.PricePerLength, "ExtraLarge")},
                {ValueUnitType.PricePerArea, new Tuple<MeasurementType, string>(MeasurementType.PricePerArea, "ExtraLarge")},
                {ValueUnitType.PricePerVolume, new Tuple<MeasurementType, string>(MeasurementType.PricePerVolume, "ExtraLarge")},
                {ValueUnitType.PricePerWeight, new Tuple<MeasurementType, string>(MeasurementType.PricePerWeight, "Large")},
                {ValueUnitType.Stress, new Tuple<MeasurementType, string>(MeasurementType.Pressure, "Tiny")},
                {ValueUnitType.LineStress, new Tuple<MeasurementType, string>(MeasurementType.LineLoad, "Tiny")}
            };

        /// <summary>
        /// This is the metric counterpart of the table above, with the same 26 keys. The only
        /// differing entry is Area, which asks for "Medium" here and "Small" in the imperial table.
        /// Both tables need the same key set, because GetExternalUnits indexes whichever one the
        /// scheme selects without checking for the key first.
        /// </summary>
        private static readonly Dictionary<ValueUnitType, Tuple<MeasurementType, string>> _metricExternalUnitsMap =
            new Dictionary<ValueUnitType, Tuple<MeasurementType, string>>
            {
                {ValueUnitType.Currency, new Tuple<MeasurementType, string>(MeasurementType.Currency, "Default")},
                {ValueUnitType.Length, new Tuple<MeasurementType, string>(MeasurementType.Length, "Small")},
                {ValueUnitType.SmallLength, new Tuple<MeasurementType, string>(MeasurementType.Length, "Tiny")},
                {ValueUnitType.Distance, new Tuple<MeasurementType, string>(MeasurementType.Length, "DistanceLarge")},
                {ValueUnitType.Pitch, new Tuple<MeasurementType, string>(MeasurementType.Angle, "AngleSpecial")},
                {ValueUnitType.Slope, new Tuple<MeasurementType, string>(MeasurementType.Angle, "AngleSpecial")},
                {ValueUnitType.Angle, new Tuple<MeasurementType, string>(MeasurementType.Angle, "AngleRegular")},
                {ValueUnitType.Area, new Tuple<MeasurementType, string>(MeasurementType.Area, "Medium")},
                {ValueUnitType.Volume, new Tuple<MeasurementType, string>(MeasurementType.Volume, "Small")},
                {ValueUnitType.Density, new Tuple<MeasurementType, string>(MeasurementType.Density, "Tiny")},
                {ValueUnitType.FlexuralRigidity, new Tuple<MeasurementType, string>(MeasurementType.FlexuralRigidity, "FlexuralRigidity")},
                {ValueUnitType.Force, new Tuple<MeasurementType, string>(MeasurementType.Force, "Medium")},
                {ValueUnitType.LineLoad, new Tuple<MeasurementType, string>(MeasurementType.LineLoad, "Small")},
                {ValueUnitType.Mass, new Tuple<MeasurementType, string>(MeasurementType.Mass, "Medium")},
                {ValueUnitType.Weight, new Tuple<MeasurementType, string>(MeasurementType.Mass, "Medium")},
                {ValueUnitType.Moment, new Tuple<MeasurementType, string>(MeasurementType.Moment, "Medium")},
                {ValueUnitType.MomentOfInertia, new Tuple<MeasurementType, string>(MeasurementType.MomentOfInertia, "Medium")},
                {ValueUnitType.Pressure, new Tuple<MeasurementType, string>(MeasurementType.Pressure, "ExtraLarge")},
                {ValueUnitType.Speed, new Tuple<MeasurementType, string>(MeasurementType.Speed, "Medium")},
                {ValueUnitType.Velocity, new Tuple<MeasurementType, string>(MeasurementType.Speed, "Medium")},
                {ValueUnitType.PricePerLength, new Tuple<MeasurementType, string>(MeasurementType.PricePerLength, "ExtraLarge")},
                {ValueUnitType.PricePerArea, new Tuple<MeasurementType, string>(MeasurementType.PricePerArea, "ExtraLarge")},
                {ValueUnitType.PricePerVolume, new Tuple<MeasurementType, string>(MeasurementType.PricePerVolume, "ExtraLarge")},
                {ValueUnitType.PricePerWeight, new Tuple<MeasurementType, string>(MeasurementType.PricePerWeight, "Large")},
                {ValueUnitType.Stress, new Tuple<MeasurementType, string>(MeasurementType.Pressure, "Tiny")},
                {ValueUnitType.LineStress, new Tuple<MeasurementType, string>(MeasurementType.LineLoad, "Tiny")}
            };

        /// <summary>
        /// Resolves unit type names to a measurement type and size name, matched exactly and
        /// case-sensitively by the default string comparer. The name does not always predict the
        /// size: "LineLoadSmallSmall" gives (LineLoad, "Tiny"), "MomentMediumMedium" gives (Moment,
        /// "Large") and "PressureSmallMedium" gives (Pressure, "Default"). Many names, such as
        /// "LengthExtra001", pass through as their own size string. The table also covers
        /// MassPerLength, MassPerArea and WeightPerVolume, which neither category table uses. A
        /// duplicate name here makes the static initializer throw, so the whole class fails on
        /// first use.
        /// </summary>
        private static readonly Dictionary<string, ExternalUnitKey> _externalTypesMap =
            new Dictionary<string, ExternalUnitKey>
            {
                {"LengthTiny", new ExternalUnitKey(MeasurementType.Length, "Tiny")},
                {"LengthSmall", new ExternalUnitKey(MeasurementType.Length, "Small")},
                {"LengthMedium", new ExternalUnitKey(MeasurementType.Length, "Medium")},
                {"LengthLarge", new ExternalUnitKey(MeasurementType.Length, "Large")},
                {"LengthSpecial", new ExternalUnitKey(MeasurementType.Length, "LengthSpecial")},
                {"DistanceSmall", new ExternalUnitKey(MeasurementType.Length, "DistanceSmall")},
                {"DistanceLarge", new ExternalUnitKey(MeasurementType.Length, "DistanceLarge")},
                {"LengthExtra001", new ExternalUnitKey(MeasurementType.Length, "LengthExtra001")},
                {"LengthExtra002", new ExternalUnitKey(MeasurementType.Length, "LengthExtra002")},
                {"LengthExtra003", new ExternalUnitKey(MeasurementType.Length, "LengthExtra003")},
                {"SpeedTiny", new ExternalUnitKey(MeasurementType.Speed, "Tiny")},
                {"SpeedSmall", new ExternalUnitKey(MeasurementType.Speed, "Small")},
                {"SpeedMedium", new ExternalUnitKey(MeasurementType.Speed, "Medium")},
                {"SpeedLarge", new ExternalUnitKey(MeasurementType.Speed, "Large")},
                {"SpeedSpecial", new ExternalUnitKey(MeasurementType.Speed, "SpeedSpecial")},
                {"SpeedExtra001", new ExternalUnitKey(MeasurementType.Speed, "SpeedExtra001")},
                {"SpeedExtra002", new ExternalUnitKey(MeasurementType.Speed, "SpeedExtra002")},
                {"SpeedExtra003", new ExternalUnitKey(MeasurementType.Speed, "SpeedExtra003")},
                {"ForceSmall", new ExternalUnitKey(MeasurementType.Force, "Small")},
                {"ForceMedium", new ExternalUnitKey(MeasurementType.Force, "Medium")},
                {"ForceLarge", new ExternalUnitKey(MeasurementType.Force, "Large")},
                {"ForceMass", new ExternalUnitKey(MeasurementType.Force, "ForceMass")},
                {"ForceExtra001", new ExternalUnitKey(MeasurementType.Force, "ForceExtra001")},
                {"ForceExtra002", new ExternalUnitKey(MeasurementType.Force, "ForceExtra002")},
                {"ForceExtra003", new ExternalUnitKey(MeasurementType.Force, "ForceExtra003")},
                {"LineLoadSmallSmall", new ExternalUnitKey(MeasurementType.LineLoad, "Tiny")},
                {"LineLoadSmallLarge", new ExternalUnitKey(MeasurementType.LineLoad, "LineLoadSmallLarge")},
                {"LineLoadMediumSmall", new ExternalUnitKey(MeasurementType.LineLoad, "LineLoadMediumSmall")},
                {"LineLoadMediumLarge", new ExternalUnitKey(MeasurementType.LineLoad, "Medium")},
                {"LineLoadLargeSmall", new ExternalUnitKey(MeasurementType.LineLoad, "Small")},
                {"LineLoadLargeLarge", new ExternalUnitKey(MeasurementType.LineLoad, "Large")},
                {"LineLoadSpecial", new ExternalUnitKey(MeasurementType.LineLoad, "LineLoadSpecial")},
                {"LineLoadExtra001", new ExternalUnitKey(MeasurementType.LineLoad, "LineLoadExtra001")},
                {"LineLoadExtra002", new ExternalUnitKey(MeasurementType.LineLoad, "LineLoadExtra002")},
                {"LineLoadExtra003", new ExternalUnitKey(MeasurementType.LineLoad, "LineLoadExtra003")},
                {"AngleRegular", new ExternalUnitKey(MeasurementType.Angle, "AngleRegular")},
                {"AngleSpecial", new ExternalUnitKey(MeasurementType.Angle, "AngleSpecial")},
                {"AngleExtra001", new ExternalUnitKey(MeasurementType.Angle, "AngleExtra001")},
                {"AngleExtra002", new ExternalUnitKey(MeasurementType.Angle, "AngleExtra002")},
                {"AngleExtra003", new ExternalUnitKey(MeasurementType.Angle, "AngleExtra003")},
                {"MomentSmallSmall", new ExternalUnitKey(MeasurementType.Moment, "Tiny")},
                {"MomentSmallMedium", new ExternalUnitKey(MeasurementType.Moment, "Small")},
                {"MomentMediumSmall", new ExternalUnitKey(MeasurementType.Moment, "Medium")},
                {"MomentMediumMedium", new ExternalUnitKey(MeasurementType.Moment, "Large")},
                {"MomentLargeMedium", new ExternalUnitKey(MeasurementType.Moment, "ExtraLarge")},
                {"MomentExtra001", new ExternalUnitKey(MeasurementType.Moment, "MomentExtra001")},
                {"MomentExtra002", new ExternalUnitKey(MeasurementType.Moment, "MomentExtra002")},
                {"MomentExtra003", new ExternalUnitKey(MeasurementType.Moment, "MomentExtra003")},
                {"AreaTiny", new ExternalUnitKey(MeasurementType.Area, "Tiny")},
                {"AreaSmall", new ExternalUnitKey(MeasurementType.Area, "Small")},
                {"AreaMedium", new ExternalUnitKey(MeasurementType.Area, "Medium")},
                {"AreaSpecial", new ExternalUnitKey(MeasurementType.Area, "AreaSpecial")},
                {"AreaExtra001", new ExternalUnitKey(MeasurementType.Area, "AreaExtra001")},
                {"AreaExtra002", new ExternalUnitKey(MeasurementType.Area, "AreaExtra002")},
                {"AreaExtra003", new ExternalUnitKey(MeasurementType.Area, "AreaExtra003")},
                {"CurrencyNormal", new ExternalUnitKey(MeasurementType.Currency, "Default")},
                {"CurrencyPenny", new ExternalUnitKey(MeasurementType.Currency, "Small")},
                {"CurrencyExtra001", new ExternalUnitKey(MeasurementType.Currency, "CurrencyExtra001")},
                {"CurrencyExtra002", new ExternalUnitKey(MeasurementType.Currency, "CurrencyExtra002")},
                {"CurrencyExtra003", new ExternalUnitKey(MeasurementType.Currency, "CurrencyExtra003")},
                {"PricePerLengthSmallTiny", new ExternalUnitKey(MeasurementType.PricePerLength, "Tiny")},
                {"PricePerLengthSmallSmall", new ExternalUnitKey(MeasurementType.PricePerLength, "Small")},
                {"PricePerLengthSmallMedium", new ExternalUnitKey(MeasurementType.PricePerLength, "Medium")},
                {"PricePerLengthLargeTiny", new ExternalUnitKey(MeasurementType.PricePerLength, "PricePerLengthLargeTiny")},
                {"PricePerLengthLargeSmall", new ExternalUnitKey(MeasurementType.PricePerLength, "Large")},
                {"PricePerLengthLargeMedium", new ExternalUnitKey(MeasurementType.PricePerLength, "ExtraLarge")},
                {"PricePerLengthExtra001", new ExternalUnitKey(MeasurementType.PricePerLength, "PricePerLengthExtra001")},
                {"PricePerLengthExtra002", new ExternalUnitKey(MeasurementType.PricePerLength, "PricePerLengthExtra002")},
                {"PricePerLengthExtra003", new ExternalUnitKey(MeasurementType.PricePerLength, "PricePerLengthExtra003")},
                {"VolumeTiny", new ExternalUnitKey(MeasurementType.Volume, "Tiny")},
                {"VolumeSmall", new ExternalUnitKey(MeasurementType.Volume, "Small")},
                {"VolumeMedium", new ExternalUnitKey(MeasurementType.Volume, "Medium")},
                {"VolumeSpecial", new ExternalUnitKey(MeasurementType.Volume, "VolumeSpecial")},
                {"VolumeExtra001", new ExternalUnitKey(MeasurementType.Volume, "VolumeExtra001")},
                {"VolumeExtra002", new ExternalUnitKey(MeasurementType.Volume, "VolumeExtra002")},
                {"VolumeExtra003", new ExternalUnitKey(MeasurementType.Volume, "VolumeExtra003")},
                {"MomentOfInertiaTiny", new ExternalUnitKey(MeasurementType.MomentOfInertia, "Tiny")},
                {"MomentOfInertiaSmall", new ExternalUnitKey(MeasurementType.MomentOfInertia, "Small")},
                {"MomentOfInertiaMedium", new ExternalUnitKey(MeasurementType.MomentOfInertia, "Medium")},
                {"MomentOfInertiaExtra001", new ExternalUnitKey(MeasurementType.MomentOfInertia, "MomentOfInertiaExtra001")},
                {"MomentOfInertiaExtra002", new ExternalUnitKey(MeasurementType.MomentOfInertia, "MomentOfInertiaExtra002")},
                {"MomentOfInertiaExtra003", new ExternalUnitKey(MeasurementType.MomentOfInertia, "MomentOfInertiaExtra003")},
                {"PressureTinySmall", new ExternalUnitKey(MeasurementType.Pressure, "PressureTinySmall")},
                {"PressureTinyMedium", new ExternalUnitKey(MeasurementType.Pressure, "PressureTinyMedium")},
                {"PressureSmallMedium", new ExternalUnitKey(MeasurementType.Pressure, "Default")},
                {"PressureSmallLarge", new ExternalUnitKey(MeasurementType.Pressure, "Small")},
                {"PressureMediumMedium", new ExternalUnitKey(MeasurementType.Pressure, "Medium")},
                {"PressureLargeSmall", new ExternalUnitKey(MeasurementType.Pressure, "Large")},
                {"PressureLargeMedium", new ExternalUnitKey(MeasurementType.Pressure, "ExtraLarge")},
                {"PressureSpecialSmall", new ExternalUnitKey(MeasurementType.Pressure, "Tiny")},
                {"PressureSpecialMedium", new ExternalUnitKey(MeasurementType.Pressure, "PressureSpecialMedium")},
                {"PressureExtra001", new ExternalUnitKey(MeasurementType.Pressure, "PressureExtra001")},
                {"PressureExtra002", new ExternalUnitKey(MeasurementType.Pressure, "PressureExtra002")},
                {"PressureExtra003", new ExternalUnitKey(MeasurementType.Pressure, "PressureExtra003")},
                {"PricePerVolumeSmallTiny", new ExternalUnitKey(MeasurementType.PricePerVolume, "Tiny")},
                {"PricePerVolumeSmallSmall", new ExternalUnitKey(MeasurementType.PricePerVolume, "Small")},
                {"PricePerVolumeSmallMedium", new ExternalUnitKey(MeasurementType.PricePerVolume, "Medium")},
                {"PricePerVolumeLargeTiny", new ExternalUnitKey(MeasurementType.PricePerVolume, "PricePerVolumeLargeTiny")},
                {"PricePerVolumeLargeSmall", new ExternalUnitKey(MeasurementType.PricePerVolume, "Large")},
                {"PricePerVolumeLargeLarge", new ExternalUnitKey(MeasurementType.PricePerVolume, "ExtraLarge")},
                {"PricePerVolumeExtra001", new ExternalUnitKey(MeasurementType.PricePerVolume, "PricePerVolumeExtra001")},
                {"PricePerVolumeExtra002", new ExternalUnitKey(MeasurementType.PricePerVolume, "PricePerVolumeExtra002")},
                {"PricePerVolumeExtra003", new ExternalUnitKey(MeasurementType.PricePerVolume, "PricePerVolumeExtra003")},
                {"PricePerWeightSmall", new ExternalUnitKey(MeasurementType.PricePerWeight, "Small")},
                {"PricePerWeightLarge", new ExternalUnitKey(MeasurementType.PricePerWeight, "Large")},
                {"PricePerWeightExtra001", new ExternalUnitKey(MeasurementType.PricePerWeight, "PricePerWeightExtra001")},
                {"PricePerWeightExtra002", new ExternalUnitKey(MeasurementType.PricePerWeight, "PricePerWeightExtra002")},
                {"PricePerWeightExtra003", new ExternalUnitKey(MeasurementType.PricePerWeight, "PricePerWeightExtra003")},
                {"PricePerAreaSmallTiny", new ExternalUnitKey(MeasurementType.PricePerArea, "Tiny")},
                {"PricePerAreaSmallSmall", new ExternalUnitKey(MeasurementType.PricePerArea, "Small")},
                {"PricePerAreaSmallMedium", new ExternalUnitKey(MeasurementType.PricePerArea, "PricePerAreaSmallMedium")},
                {"PricePerAreaLargeTiny", new ExternalUnitKey(MeasurementType.PricePerArea, "Medium")},
                {"PricePerAreaLargeSmall", new ExternalUnitKey(MeasurementType.PricePerArea, "Large")},
                {"PricePerAreaLargeLarge", new ExternalUnitKey(MeasurementType.PricePerArea, "ExtraLarge")},
                {"PricePerAreaExtra001", new ExternalUnitKey(MeasurementType.PricePerArea, "PricePerAreaExtra001")},
                {"PricePerAreaExtra002", new ExternalUnitKey(MeasurementType.PricePerArea, "PricePerAreaExtra002")},
                {"PricePerAreaExtra003", new ExternalUnitKey(MeasurementType.PricePerArea, "PricePerAreaExtra003")},
                {"DensitySmallTiny", new ExternalUnitKey(MeasurementType.Density, "Tiny")},
                {"DensityMediumSmall", new ExternalUnitKey(MeasurementType.Density, "Small")},
                {"DensityMediumLarge", new ExternalUnitKey(MeasurementType.Density, "Large")},
                {"DensitySpecialLarge", new ExternalUnitKey(MeasurementType.Density, "DensitySpecialLarge")},
                {"DensityExtra001", new ExternalUnitKey(MeasurementType.Density, "DensityExtra001")},
                {"DensityExtra002", new ExternalUnitKey(MeasurementType.Density, "DensityExtra002")},
                {"DensityExtra003", new ExternalUnitKey(MeasurementType.Density, "DensityExtra003")},
                {"MassSmall", new ExternalUnitKey(MeasurementType.Mass, "Small")},
                {"MassMedium", new ExternalUnitKey(MeasurementType.Mass, "Medium")},
                {"MassLarge", new ExternalUnitKey(MeasurementType.Mass, "Large")},
                {"MassExtra001", new ExternalUnitKey(MeasurementType.Mass, "MassExtra001")},
                {"MassExtra002", new ExternalUnitKey(MeasurementType.Mass, "MassExtra002")},
                {"MassExtra003", new ExternalUnitKey(MeasurementType.Mass, "MassExtra003")},
                {"FlexuralRigidity", new ExternalUnitKey(MeasurementType.FlexuralRigidity, "FlexuralRigidity")},
                {"MassPerLengthSmallSmall", new ExternalUnitKey(MeasurementType.MassPerLength, "Tiny")},
                {"MassPerLengthSmallLarge", new ExternalUnitKey(MeasurementType.MassPerLength, "Small")},
                {"MassPerLengthMediumSmall", new ExternalUnitKey(MeasurementType.MassPerLength, "MassPerLengthMediumSmall")},
                {"MassPerLengthMediumLarge", new ExternalUnitKey(MeasurementType.MassPerLength, "Medium")},
                {"MassPerLengthLargeSmall", new ExternalUnitKey(MeasurementType.MassPerLength, "Large")},
                {"MassPerLengthLargeLarge", new ExternalUnitKey(MeasurementType.MassPerLength, "ExtraLarge")},
                {"MassPerLengthSpecial", new ExternalUnitKey(MeasurementType.MassPerLength, "MassPerLengthSpecial")},
                {"MassPerLengthExtra001", new ExternalUnitKey(MeasurementType.MassPerLength, "MassPerLengthExtra001")},
                {"MassPerLengthExtra002", new ExternalUnitKey(MeasurementType.MassPerLength, "MassPerLengthExtra002")},
                {"MassPerLengthExtra003", new ExternalUnitKey(MeasurementType.MassPerLength, "MassPerLengthExtra003")},
                {"MassPerAreaTinySmall", new ExternalUnitKey(MeasurementType.MassPerArea, "MassPerAreaTinySmall")},
                {"MassPerAreaTinyMedium", new ExternalUnitKey(MeasurementType.MassPerArea, "MassPerAreaTinyMedium")},
                {"MassPerAreaSmallMedium", new ExternalUnitKey(MeasurementType.MassPerArea, "MassPerAreaSmallMedium")},
                {"MassPerAreaSmallLarge", new ExternalUnitKey(MeasurementType.MassPerArea, "Small")},
                {"MassPerAreaMediumMedium", new ExternalUnitKey(MeasurementType.MassPerArea, "Medium")},
                {"MassPerAreaLargeSmall", new ExternalUnitKey(MeasurementType.MassPerArea, "Large")},
                {"MassPerAreaLargeMedium", new ExternalUnitKey(MeasurementType.MassPerArea, "ExtraLarge")},
                {"MassPerAreaSpecialSmall", new ExternalUnitKey(MeasurementType.MassPerArea, "Tiny")},
                {"MassPerAreaSpecialMedium", new ExternalUnitKey(MeasurementType.MassPerArea, "MassPerAreaSpecialMedium")},
                {"MassPerAreaExtra001", new ExternalUnitKey(MeasurementType.MassPerArea, "MassPerAreaExtra001")},
                {"MassPerAreaExtra002", new ExternalUnitKey(MeasurementType.MassPerArea, "MassPerAreaExtra002")},
                {"MassPerAreaExtra003", new ExternalUnitKey(MeasurementType.MassPerArea, "MassPerAreaExtra003")},
                {"WeightPerVolumeSmallTiny", new ExternalUnitKey(MeasurementType.WeightPerVolume, "Small")},
                {"WeightPerVolumeMediumSmall", new ExternalUnitKey(MeasurementType.WeightPerVolume, "Medium")},
                {"WeightPerVolumeMediumLarge", new ExternalUnitKey(MeasurementType.WeightPerVolume, "Large")},
                {"WeightPerVolumeSpecialLarge", new ExternalUnitKey(MeasurementType.WeightPerVolume, "ExtraLarge")},
                {"WeightPerVolumeExtra001", new ExternalUnitKey(MeasurementType.WeightPerVolume, "WeightPerVolumeExtra001")},
                {"WeightPerVolumeExtra002", new ExternalUnitKey(MeasurementType.WeightPerVolume, "WeightPerVolumeExtra002")},
                {"WeightPerVolumeExtra003", new ExternalUnitKey(MeasurementType.WeightPerVolume, "WeightPerVolumeExtra003")}
            };

        /// <summary>
        /// Builds the symbol or abbreviation text for a unit. The measurement unit normally comes
        /// from the unit itself. When the unit's format provider is an FISUnitFormatter, it comes
        /// from the hint's output unit instead, and without such a hint the result is an empty
        /// string. The display format is taken from the unit first, then from the hint's symbol
        /// format, then defaults to ValueWithMeasurementUnitSymbol. hintHelper may be null.
        /// </summary>
        internal static string GetUnitsText(IExternalUnit externalUnit, HintHelper hintHelper = null)
        {
            // The null check comes first because every branch below reads properties of the unit.
            if (externalUnit == null)
            {
                throw new ArgumentNullException("externalUnit");
            }

            Enum measurementUnit;
            // For units formatted by FISUnitFormatter the unit's own MeasurementUnit is never
            // used; only an explicit output unit from the hint can supply the text.
            if (externalUnit.UnitFormat.FormatProvider is FISUnitFormatter)
            {
                if (hintHelper != null && hintHelper.HasOutputMeasurementUnit)
                {
                    // This uses the non-generic overload keyed by the unit's measurement type, so
                    // the result is typed only as Enum.
                    measurementUnit = hintHelper.GetOutputMeasurementUnit(externalUnit.MeasurementType);
                }
                else
                {
                    // No text is produced in this case, even when the hint carries other settings
                    // such as a symbol display format.
                    return string.Empty;
                }
            }
            else
            {
                // For any other formatter the unit's own measurement unit is used, and the hint's
                // output unit is ignored here, unlike in ApplyHints.
                measurementUnit = externalUnit.MeasurementUnit;
            }

            // Example: a unit with no display format and a hint set to
            // ValueWithMeasurementAbbreviation yields the abbreviation. A unit whose own format is
            // ValueWithMeasurementAbbreviation keeps it, whatever the hint says.
            DisplayFormat displayFormat = externalUnit.UnitDisplayFormat.HasValue ? externalUnit.UnitDisplayFormat.Value : hintHelper != null && hintHelper.SymbolDisplayFormat.HasValue ? hintHelper.SymbolDisplayFormat.Value : DisplayFormat.ValueWithMeasurementUnitSymbol;

            UnitSymbolFormat format;
            // Only the abbreviation display selects the abbreviation; every other display format
            // uses the symbol, which falls back to the abbreviation when the unit has none.
            switch (displayFormat)
            {
                case DisplayFormat.ValueWithMeasurementAbbreviation:
                    format = UnitSymbolFormat.Abbreviation;
                    break;

                default:
                    format = UnitSymbolFormat.Symbol;
                    break;
            }

            // Looks up the symbol of the chosen measurement unit through the shared UnitsAPI
            // instance and renders it in the selected form.
            return UnitsAPI.Instance.GetUnitSymbol(measurementUnit).GetDisplayString(format);
        }

        /// <summary>
        /// Any scheme that is not metric counts as imperial; there is no third case, so each scheme
        /// reads from exactly one of the two category tables.
        /// </summary>
        internal static bool IsSchemeImperial(UnitScheme unitScheme)
        {
            return !unitScheme.Metric;
        }

        /// <summary>
        /// Resolves the unit that a value category should use in the given scheme. Example:
        /// ValueUnitType.Area with a metric scheme reads (Area, "Medium") and calls
        /// GetExternalUnit(Area, "Medium"); with an imperial scheme it asks for "Small". A category
        /// absent from the selected table throws KeyNotFoundException before the scheme is
        /// consulted.
        /// </summary>
        internal static IExternalUnit GetExternalUnits(
            UnitScheme unitScheme,
            ValueUnitType valueUnitType)
        {
            // Generate tuple describing unit we want
            Tuple<MeasurementType, string> tuple = IsSchemeImperial(unitScheme)
                ? _imperialExternalUnitsMap[valueUnitType]
                : _metricExternalUnitsMap[valueUnitType];

            // Ask API to give us the unit
            IExternalUnit result = unitScheme.GetExternalUnit(tuple.Item1, tuple.Item2);

            // The scheme's result is returned without any check. GetUnitsText and AreUnitsWanted
            // reject a null unit with ArgumentNullException.
            return result;
        }

        /// <summary>
        /// Decides whether unit text should accompany a value. A unit with no display format gives
        /// false here, even though GetUnitsText falls back to symbol display in that case.
        /// </summary>
        internal static bool AreUnitsWanted(IExternalUnit externalUnit)
        {
            if (externalUnit == null)
            {
                throw new ArgumentNullException("externalUnit");
            }

            if (externalUnit.UnitDisplayFormat.HasValue)
            {
                // Example: ValueWithMeasurementUnitSymbol or ValueWithMeasurementAbbreviation give
                // true; Value alone gives false.
                return externalUnit.UnitDisplayFormat.Value != DisplayFormat.Value;
            }

            return false;
        }

        /// <summary>
        /// Checks a unit type name against the name table by exact, case-sensitive match. A null
        /// name makes the dictionary throw ArgumentNullException.
        /// </summary>
        internal static bool IsValidExternalTypeName(string externalTypeName)
        {
            return _externalTypesMap.ContainsKey(externalTypeName);
        }

        /// <summary>
        /// Does the same lookup as IsValidExternalTypeName and also returns the measurement type
        /// and size pair. On a miss it returns false and sets externalUnitKey to its type's default
        /// value. A null name throws ArgumentNullException.
        /// </summary>
        internal static bool TryGetExternalUnitKey(string externalTypeName, out ExternalUnitKey externalUnitKey)
        {
            return _externalTypesMap.TryGetValue(externalTypeName, out externalUnitKey);
        }

        /// <summary>
        /// Applies hints to a unit known only through its interface. The measurement type decides
        /// which closed ExternalUnit&lt;T&gt; to cast to, so the object must be the ExternalUnit of
        /// the matching unit enum, or the cast throws InvalidCastException. Each measurement type
        /// used by the three tables above has a case here. hintHelper must not be null, since the
        /// generic overload reads its properties directly.
        /// </summary>
        internal static IExternalUnit ApplyHints(IExternalUnit externalUnit, HintHelper hintHelper)
        {
            switch (externalUnit.MeasurementType)
            {
                case MeasurementType.Angle:
                    return ApplyHints((ExternalUnit<AngleMeasurementUnit>) externalUnit, hintHelper);
                case MeasurementType.Area:
                    return ApplyHints((ExternalUnit<AreaMeasurementUnit>) externalUnit, hintHelper);
                case MeasurementType.Currency:
                    return ApplyHints((ExternalUnit<CurrencyMeasurementUnit>) externalUnit, hintHelper);
                case MeasurementType.Density:
                    return ApplyHints((ExternalUnit<DensityMeasurementUnit>) externalUnit, hintHelper);
                case MeasurementType.FlexuralRigidity:
                    return ApplyHints((ExternalUnit<FlexuralRigidityMeasurementUnit>) externalUnit, hintHelper);
                case MeasurementType.Force:
                    return ApplyHints((ExternalUnit<ForceMeasurementUnit>) externalUnit, hintHelper);
                case MeasurementType.Length:
                    return ApplyHints((ExternalUnit<LengthMeasurementUnit>) externalUnit, hintHelper);
                case MeasurementType.LineLoad:
                    return ApplyHints((ExternalUnit<LineLoadMeasurementUnit>) externalUnit, hintHelper);
                case MeasurementType.Mass:
                    return ApplyHints((ExternalUnit<MassMeasurementUnit>) externalUnit, hintHelper);
                case MeasurementType.MassPerArea:
                    return ApplyHints((ExternalUnit<MassPerAreaMeasurementUnit>) externalUnit, hintHelper);
                case MeasurementType.MassPerLength:
                    return ApplyHints((ExternalUnit<MassPerLengthMeasurementUnit>) externalUnit, hintHelper);
                case MeasurementType.Moment:
                    return ApplyHints((ExternalUnit<MomentMeasurementUnit>) externalUnit, hintHelper);
                case MeasurementType.MomentOfInertia:
                    return ApplyHints((ExternalUnit<MomentOfInertiaMeasurementUnit>) externalUnit, hintHelper);
                case MeasurementType.Pressure:
                    return ApplyHints((ExternalUnit<PressureMeasurementUnit>) externalUnit, hintHelper);
                case MeasurementType.PricePerArea:
                    return ApplyHints((ExternalUnit<PricePerAreaMeasurementUnit>) externalUnit, hintHelper);
                case MeasurementType.PricePerLength:
                    return ApplyHints((ExternalUnit<PricePerLengthMeasurementUnit>) externalUnit, hintHelper);
                case MeasurementType.PricePerVolume:
                    return ApplyHints((ExternalUnit<PricePerVolumeMeasurementUnit>) externalUnit, hintHelper);
                case MeasurementType.PricePerWeight:
                    return ApplyHints((ExternalUnit<PricePerWeightMeasurementUnit>) externalUnit, hintHelper);
                case MeasurementType.Speed:
                    return ApplyHints((ExternalUnit<SpeedMeasurementUnit>) externalUnit, hintHelper);
                case MeasurementType.Volume:
                    return ApplyHints((ExternalUnit<VolumeMeasurementUnit>) externalUnit, hintHelper);
                case MeasurementType.WeightPerVolume:
                    return ApplyHints((ExternalUnit<WeightPerVolumeMeasurementUnit>) externalUnit, hintHelper);
                // Measurement types without a case get no hints, and the unit is returned exactly
                // as passed in.
                default:
                    string.Format(CultureInfo.InvariantCulture, "MeasurementType '{0}' not implemented", externalUnit.ToString());
                    return externalUnit;
            }
        }

        /// <summary>
        /// Copies each hint setting that is present onto the unit's format hint, then applies that
        /// hint to the unit. Absent settings leave the values GetHint returned untouched. For
        /// example, a hint with only Precision 2 changes the precision and keeps whatever
        /// measurement unit, format id and display format GetHint supplied. The returned unit is
        /// whatever unitFormatHint.ApplyHints produces.
        /// </summary>
        internal static ExternalUnit<TMeasurementUnit> ApplyHints<TMeasurementUnit>(
            ExternalUnit<TMeasurementUnit> externalUnit, HintHelper hintHelper)
            where TMeasurementUnit : struct, IComparable
        {
            UnitFormatHint<TMeasurementUnit> unitFormatHint = externalUnit.GetHint(false);
            // Precision is overwritten only when the hint sets one, so a hint without precision
            // keeps the earlier value.
            if (hintHelper.Precision.HasValue)
            {
                unitFormatHint.Precision = hintHelper.Precision.Value;
            }
            if (hintHelper.HasOutputMeasurementUnit)
            {
                // The typed overload returns the output unit directly as TMeasurementUnit, whereas
                // GetUnitsText uses the overload keyed by MeasurementType.
                unitFormatHint.MeasurementUnit = hintHelper.GetOutputMeasurementUnit<TMeasurementUnit>();
            }
            if (hintHelper.UnitFormat != null)
            {
                // Only the format's Id goes into the hint, not the format object itself.
                unitFormatHint.UnitFormatId = hintHelper.UnitFormat.Id;
            }
            // The hint's symbol display format always wins when present.
            if (hintHelper.SymbolDisplayFormat.HasValue)
            {
                unitFormatHint.UnitDisplayFormat = hintHelper.SymbolDisplayFormat.Value;
            }
            return unitFormatHint.ApplyHints(externalUnit);
        }

        /// <summary>
        /// Converts a number to its external text form in the given unit, after applying hints. The
        /// 'as' cast yields null when the unit is not an ExternalUnit&lt;TMeasurementUnit&gt;. That
        /// case becomes an ArgumentException with a localized message naming externalUnitBase,
        /// instead of a cast exception. hintHelper must not be null, because ApplyHints reads it.
        /// </summary>
        private static string ConvertValue<TMeasurementUnit>(double value, HintHelper hintHelper, IExternalUnit externalUnitBase)
            where TMeasurementUnit : struct, IComparable
        {
            ExternalUnit<TMeasurementUnit> externalUnit = externalUnitBase as ExternalUnit<TMeasurementUnit>;
            if (externalUnit == null)
            {
                throw new ArgumentException(EngineResourceHelper.GetResourceString("RDLEngine_SuiteUnitsConverterHelper_InvalidTypeException"),
                    "externalUnitBase");
            }

            // The conversion below uses this hinted unit, not the one passed in, so the hint's
            // settings take part in producing the text.
            ExternalUnit<TMeasurementUnit> newExternalUnit = ApplyHints(externalUnit, hintHelper);
            // The value is converted as a double through the static UnitsAPI method, and the
            // resulting string is returned unchanged.
            string result = UnitsAPI.ConvertToExternal<TMeasurementUnit, double>(value, newExternalUnit);
            return result;
        }
    }
}
