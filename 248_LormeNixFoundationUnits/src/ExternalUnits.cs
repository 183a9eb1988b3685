/*
 * Lists a fixed set of external units as enum members, each tagged with an ExternalUnit attribute
 * that pairs a MeasurementType with a string. Members are grouped by measurement type. Within each
 * type the strings are distinct, but short strings such as Tiny, Small, Medium, Large, ExtraLarge
 * and Default recur across types, so a string picks out a unit only together with its measurement
 * type. No member sets its value, so each takes the integer after the one before it, starting at
 * zero.
 */
using System;

using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Foundation.Units
{
    /// <summary>
    /// Because values are implicit, inserting, removing or reordering a member shifts the integer
    /// of every member after it, and data kept by number would then name a different unit; a new
    /// member added at the end leaves every earlier value unchanged.
    /// </summary>
    [PersistentlySerializable, MigratedFrom("LormeNix.Infrastructure.Units", "LormeNix.Infrastructure.Units.ExternalUnits", "8.3.1")]
    [Obsolete("Please avoid using this enum going forward.  You can specify your own strings to identify which ExternalUnit you need going forward.")]
    public enum ExternalUnits
    {
        /// <summary>
        /// LengthTiny is value 0, and the Length group runs from 0 to 9; its string Tiny is the
        /// same string that SpeedTiny, AreaTiny and others carry under their own measurement types.
        /// </summary>
        [ExternalUnit(MeasurementType.Length, "Tiny")]
        LengthTiny,
        [ExternalUnit(MeasurementType.Length, "Small")]
        LengthSmall,
        [ExternalUnit(MeasurementType.Length, "Medium")]
        LengthMedium,
        [ExternalUnit(MeasurementType.Length, "Large")]
        LengthLarge,
        /// <summary>
        /// From here on, the Length strings repeat the member name instead of using the shared size
        /// words.
        /// </summary>
        [ExternalUnit(MeasurementType.Length, "LengthSpecial")]
        LengthSpecial,
        [ExternalUnit(MeasurementType.Length, "DistanceSmall")]
        DistanceSmall,
        [ExternalUnit(MeasurementType.Length, "DistanceLarge")]
        DistanceLarge,
        [ExternalUnit(MeasurementType.Length, "LengthExtra001")]
        LengthExtra001,
        [ExternalUnit(MeasurementType.Length, "LengthExtra002")]
        LengthExtra002,
        [ExternalUnit(MeasurementType.Length, "LengthExtra003")]
        LengthExtra003,
        /// <summary>
        /// The Speed group starts at 10, right after the ten Length members.
        /// </summary>
        [ExternalUnit(MeasurementType.Speed, "Tiny")]
        SpeedTiny,
        [ExternalUnit(MeasurementType.Speed, "Small")]
        SpeedSmall,
        [ExternalUnit(MeasurementType.Speed, "Medium")]
        SpeedMedium,//12
        [ExternalUnit(MeasurementType.Speed, "Large")]
        SpeedLarge,
        [ExternalUnit(MeasurementType.Speed, "SpeedSpecial")]
        SpeedSpecial,
        [ExternalUnit(MeasurementType.Speed, "SpeedExtra001")]
        SpeedExtra001,
        [ExternalUnit(MeasurementType.Speed, "SpeedExtra002")]
        SpeedExtra002,
        [ExternalUnit(MeasurementType.Speed, "SpeedExtra003")]
        SpeedExtra003,
        /// <summary>
        /// Force starts at 18 and has no Tiny string, so its smallest shared size word is Small.
        /// </summary>
        [ExternalUnit(MeasurementType.Force, "Small")]
        ForceSmall,
        [ExternalUnit(MeasurementType.Force, "Medium")]
        ForceMedium,
        [ExternalUnit(MeasurementType.Force, "Large")]
        ForceLarge,
        /// <summary>
        /// ForceMass carries a string of its own rather than a size word, yet it is still filed
        /// under MeasurementType.Force.
        /// </summary>
        [ExternalUnit(MeasurementType.Force, "ForceMass")]
        ForceMass,
        [ExternalUnit(MeasurementType.Force, "ForceExtra001")]
        ForceExtra001,
        [ExternalUnit(MeasurementType.Force, "ForceExtra002")]
        ForceExtra002,
        [ExternalUnit(MeasurementType.Force, "ForceExtra003")]
        ForceExtra003,
        /// <summary>
        /// The LineLoad strings (values 25 to 34) do not follow the member names:
        /// LineLoadSmallSmall carries Tiny, LineLoadMediumLarge carries Medium, and the LineLoad
        /// member carrying Small is LineLoadLargeSmall.
        /// </summary>
        [ExternalUnit(MeasurementType.LineLoad, "Tiny")]
        LineLoadSmallSmall,
        [ExternalUnit(MeasurementType.LineLoad, "LineLoadSmallLarge")]
        LineLoadSmallLarge,
        [ExternalUnit(MeasurementType.LineLoad, "LineLoadMediumSmall")]
        LineLoadMediumSmall,
        [ExternalUnit(MeasurementType.LineLoad, "Medium")]
        LineLoadMediumLarge,
        [ExternalUnit(MeasurementType.LineLoad, "Small")]
        LineLoadLargeSmall,
        [ExternalUnit(MeasurementType.LineLoad, "Large")]
        LineLoadLargeLarge,
        [ExternalUnit(MeasurementType.LineLoad, "LineLoadSpecial")]
        LineLoadSpecial,
        [ExternalUnit(MeasurementType.LineLoad, "LineLoadExtra001")]
        LineLoadExtra001,
        [ExternalUnit(MeasurementType.LineLoad, "LineLoadExtra002")]
        LineLoadExtra002,
        [ExternalUnit(MeasurementType.LineLoad, "LineLoadExtra003")]
        LineLoadExtra003,
        /// <summary>
        /// The Angle members (35 to 39) use only strings prefixed with Angle, so no Angle unit
        /// answers to Tiny, Small, Medium or Large.
        /// </summary>
        [ExternalUnit(MeasurementType.Angle, "AngleRegular")]
        AngleRegular,
        [ExternalUnit(MeasurementType.Angle, "AngleSpecial")]
        AngleSpecial,
        [ExternalUnit(MeasurementType.Angle, "AngleExtra001")]
        AngleExtra001,
        [ExternalUnit(MeasurementType.Angle, "AngleExtra002")]
        AngleExtra002,
        [ExternalUnit(MeasurementType.Angle, "AngleExtra003")]
        AngleExtra003,
        /// <summary>
        /// Moment (40 to 47) gives its five sized members Tiny, Small, Medium, Large and ExtraLarge
        /// in order, whatever size words appear in the member names.
        /// </summary>
        [ExternalUnit(MeasurementType.Moment, "Tiny")]
        MomentSmallSmall,
        [ExternalUnit(MeasurementType.Moment, "Small")]
        MomentSmallMedium,
        [ExternalUnit(MeasurementType.Moment, "Medium")]
        MomentMediumSmall,
        [ExternalUnit(MeasurementType.Moment, "Large")]
        MomentMediumMedium,
        [ExternalUnit(MeasurementType.Moment, "ExtraLarge")]
        MomentLargeMedium,
        [ExternalUnit(MeasurementType.Moment, "MomentExtra001")]
        MomentExtra001,
        [ExternalUnit(MeasurementType.Moment, "MomentExtra002")]
        MomentExtra002,
        [ExternalUnit(MeasurementType.Moment, "MomentExtra003")]
        MomentExtra003,
        /// <summary>
        /// Area runs from 48 to 54 and stops at Medium; AreaSpecial and the Extra members carry
        /// their own names.
        /// </summary>
        [ExternalUnit(MeasurementType.Area, "Tiny")]
        AreaTiny,
        [ExternalUnit(MeasurementType.Area, "Small")]
        AreaSmall,
        [ExternalUnit(MeasurementType.Area, "Medium")]
        AreaMedium,
        [ExternalUnit(MeasurementType.Area, "AreaSpecial")]
        AreaSpecial,
        [ExternalUnit(MeasurementType.Area, "AreaExtra001")]
        AreaExtra001,
        [ExternalUnit(MeasurementType.Area, "AreaExtra002")]
        AreaExtra002,
        [ExternalUnit(MeasurementType.Area, "AreaExtra003")]
        AreaExtra003,
        /// <summary>
        /// Currency (55 to 59) is the first group to use the string Default; Pressure is the only
        /// other group here that uses it.
        /// </summary>
        [ExternalUnit(MeasurementType.Currency, "Default")]
        CurrencyNormal,
        /// <summary>
        /// CurrencyPenny answers to Small, not to a string naming the penny.
        /// </summary>
        [ExternalUnit(MeasurementType.Currency, "Small")]
        CurrencyPenny,
        [ExternalUnit(MeasurementType.Currency, "CurrencyExtra001")]
        CurrencyExtra001,
        [ExternalUnit(MeasurementType.Currency, "CurrencyExtra002")]
        CurrencyExtra002,
        [ExternalUnit(MeasurementType.Currency, "CurrencyExtra003")]
        CurrencyExtra003,
        /// <summary>
        /// PricePerLength runs from 60 to 68 here, and PerThousandLinealFeet, at 160 near the end
        /// of the enum, joins the same measurement type.
        /// </summary>
        [ExternalUnit(MeasurementType.PricePerLength, "Tiny")]
        PricePerLengthSmallTiny,
        [ExternalUnit(MeasurementType.PricePerLength, "Small")]
        PricePerLengthSmallSmall,
        [ExternalUnit(MeasurementType.PricePerLength, "Medium")]
        PricePerLengthSmallMedium,
        /// <summary>
        /// This member keeps a full-name string, while the next member, PricePerLengthLargeSmall,
        /// takes Large, so the size words skip over this one.
        /// </summary>
        [ExternalUnit(MeasurementType.PricePerLength, "PricePerLengthLargeTiny")]
        PricePerLengthLargeTiny,
        [ExternalUnit(MeasurementType.PricePerLength, "Large")]
        PricePerLengthLargeSmall,
        [ExternalUnit(MeasurementType.PricePerLength, "ExtraLarge")]
        PricePerLengthLargeMedium,
        [ExternalUnit(MeasurementType.PricePerLength, "PricePerLengthExtra001")]
        PricePerLengthExtra001,
        [ExternalUnit(MeasurementType.PricePerLength, "PricePerLengthExtra002")]
        PricePerLengthExtra002,
        [ExternalUnit(MeasurementType.PricePerLength, "PricePerLengthExtra003")]
        PricePerLengthExtra003,
        /// <summary>
        /// Volume covers 69 to 75 and follows the same Tiny, Small, Medium, Special pattern as
        /// Area.
        /// </summary>
        [ExternalUnit(MeasurementType.Volume, "Tiny")]
        VolumeTiny,
        [ExternalUnit(MeasurementType.Volume, "Small")]
        VolumeSmall,
        [ExternalUnit(MeasurementType.Volume, "Medium")]
        VolumeMedium,
        [ExternalUnit(MeasurementType.Volume, "VolumeSpecial")]
        VolumeSpecial,
        [ExternalUnit(MeasurementType.Volume, "VolumeExtra001")]
        VolumeExtra001,
        [ExternalUnit(MeasurementType.Volume, "VolumeExtra002")]
        VolumeExtra002,
        [ExternalUnit(MeasurementType.Volume, "VolumeExtra003")]
        VolumeExtra003,
        /// <summary>
        /// MomentOfInertia covers 76 to 81 and has no Special member.
        /// </summary>
        [ExternalUnit(MeasurementType.MomentOfInertia, "Tiny")]
        MomentOfInertiaTiny,
        [ExternalUnit(MeasurementType.MomentOfInertia, "Small")]
        MomentOfInertiaSmall,
        [ExternalUnit(MeasurementType.MomentOfInertia, "Medium")]
        MomentOfInertiaMedium,
        [ExternalUnit(MeasurementType.MomentOfInertia, "MomentOfInertiaExtra001")]
        MomentOfInertiaExtra001,
        [ExternalUnit(MeasurementType.MomentOfInertia, "MomentOfInertiaExtra002")]
        MomentOfInertiaExtra002,
        [ExternalUnit(MeasurementType.MomentOfInertia, "MomentOfInertiaExtra003")]
        MomentOfInertiaExtra003,
        /// <summary>
        /// Pressure (82 to 93) is one of the two twelve-member groups; two full-name members come
        /// before Default, and the size words then follow an order unrelated to the member names.
        /// </summary>
        [ExternalUnit(MeasurementType.Pressure, "PressureTinySmall")]
        PressureTinySmall,
        [ExternalUnit(MeasurementType.Pressure, "PressureTinyMedium")]
        PressureTinyMedium,
        [ExternalUnit(MeasurementType.Pressure, "Default")]
        PressureSmallMedium,
        [ExternalUnit(MeasurementType.Pressure, "Small")]
        PressureSmallLarge,//85
        [ExternalUnit(MeasurementType.Pressure, "Medium")]
        PressureMediumMedium,
        [ExternalUnit(MeasurementType.Pressure, "Large")]
        PressureLargeSmall,
        [ExternalUnit(MeasurementType.Pressure, "ExtraLarge")]
        PressureLargeMedium,
        /// <summary>
        /// PressureSpecialSmall, not PressureTinySmall, is the Pressure member that carries Tiny.
        /// </summary>
        [ExternalUnit(MeasurementType.Pressure, "Tiny")]
        PressureSpecialSmall,
        [ExternalUnit(MeasurementType.Pressure, "PressureSpecialMedium")]
        PressureSpecialMedium,
        [ExternalUnit(MeasurementType.Pressure, "PressureExtra001")]
        PressureExtra001,
        [ExternalUnit(MeasurementType.Pressure, "PressureExtra002")]
        PressureExtra002,
        [ExternalUnit(MeasurementType.Pressure, "PressureExtra003")]
        PressureExtra003,
        /// <summary>
        /// PricePerVolume starts at 94, right after the twelve Pressure members.
        /// </summary>
        [ExternalUnit(MeasurementType.PricePerVolume, "Tiny")]
        PricePerVolumeSmallTiny,
        [ExternalUnit(MeasurementType.PricePerVolume, "Small")]
        PricePerVolumeSmallSmall,
        [ExternalUnit(MeasurementType.PricePerVolume, "Medium")]
        PricePerVolumeSmallMedium,
        [ExternalUnit(MeasurementType.PricePerVolume, "PricePerVolumeLargeTiny")]
        PricePerVolumeLargeTiny,
        [ExternalUnit(MeasurementType.PricePerVolume, "Large")]
        PricePerVolumeLargeSmall,
        [ExternalUnit(MeasurementType.PricePerVolume, "ExtraLarge")]
        PricePerVolumeLargeLarge, // 99
        [ExternalUnit(MeasurementType.PricePerVolume, "PricePerVolumeExtra001")]
        PricePerVolumeExtra001, // 100
        [ExternalUnit(MeasurementType.PricePerVolume, "PricePerVolumeExtra002")]
        PricePerVolumeExtra002, // 101
        [ExternalUnit(MeasurementType.PricePerVolume, "PricePerVolumeExtra003")]
        PricePerVolumeExtra003, // 102
        /// <summary>
        /// PricePerWeight (103 to 107) uses only Small and Large among the shared size words.
        /// </summary>
        [ExternalUnit(MeasurementType.PricePerWeight, "Small")]
        PricePerWeightSmall, // 103
        [ExternalUnit(MeasurementType.PricePerWeight, "Large")]
        PricePerWeightLarge, // 104
        [ExternalUnit(MeasurementType.PricePerWeight, "PricePerWeightExtra001")]
        PricePerWeightExtra001, // 105
        [ExternalUnit(MeasurementType.PricePerWeight, "PricePerWeightExtra002")]
        PricePerWeightExtra002, // 106
        [ExternalUnit(MeasurementType.PricePerWeight, "PricePerWeightExtra003")]
        PricePerWeightExtra003, // 107
        /// <summary>
        /// PricePerArea runs from 108 to 116; its Medium string goes to PricePerAreaLargeTiny,
        /// while PricePerAreaSmallMedium keeps a full name.
        /// </summary>
        [ExternalUnit(MeasurementType.PricePerArea, "Tiny")]
        PricePerAreaSmallTiny,
        [ExternalUnit(MeasurementType.PricePerArea, "Small")]
        PricePerAreaSmallSmall,
        [ExternalUnit(MeasurementType.PricePerArea, "PricePerAreaSmallMedium")]
        PricePerAreaSmallMedium,
        [ExternalUnit(MeasurementType.PricePerArea, "Medium")]
        PricePerAreaLargeTiny,
        /// <summary>
        /// The noted 112 is PricePerAreaSmallTiny at 108 plus four.
        /// </summary>
        [ExternalUnit(MeasurementType.PricePerArea, "Large")]
        PricePerAreaLargeSmall, // 112
        [ExternalUnit(MeasurementType.PricePerArea, "ExtraLarge")]
        PricePerAreaLargeLarge,
        [ExternalUnit(MeasurementType.PricePerArea, "PricePerAreaExtra001")]
        PricePerAreaExtra001,
        [ExternalUnit(MeasurementType.PricePerArea, "PricePerAreaExtra002")]
        PricePerAreaExtra002,
        [ExternalUnit(MeasurementType.PricePerArea, "PricePerAreaExtra003")]
        PricePerAreaExtra003,
        /// <summary>
        /// Density (117 to 123) has no Medium string: DensityMediumSmall takes Small and
        /// DensityMediumLarge takes Large.
        /// </summary>
        [ExternalUnit(MeasurementType.Density, "Tiny")]
        DensitySmallTiny,
        [ExternalUnit(MeasurementType.Density, "Small")]
        DensityMediumSmall, // 118
        [ExternalUnit(MeasurementType.Density, "Large")]
        DensityMediumLarge,
        /// <summary>
        /// The noted 120 is 117 plus three.
        /// </summary>
        [ExternalUnit(MeasurementType.Density, "DensitySpecialLarge")]
        DensitySpecialLarge, // 120
        [ExternalUnit(MeasurementType.Density, "DensityExtra001")]
        DensityExtra001,
        [ExternalUnit(MeasurementType.Density, "DensityExtra002")]
        DensityExtra002,
        [ExternalUnit(MeasurementType.Density, "DensityExtra003")]
        DensityExtra003,
        /// <summary>
        /// Mass covers 124 to 129 and, unlike Density, does use Medium.
        /// </summary>
        [ExternalUnit(MeasurementType.Mass, "Small")]
        MassSmall,
        [ExternalUnit(MeasurementType.Mass, "Medium")]
        MassMedium,
        [ExternalUnit(MeasurementType.Mass, "Large")]
        MassLarge,
        [ExternalUnit(MeasurementType.Mass, "MassExtra001")]
        MassExtra001,
        [ExternalUnit(MeasurementType.Mass, "MassExtra002")]
        MassExtra002,
        [ExternalUnit(MeasurementType.Mass, "MassExtra003")]
        MassExtra003,
        /// <summary>
        /// FlexuralRigidity, at 130, is the only member of its measurement type in this enum and
        /// carries no size word.
        /// </summary>
        [ExternalUnit(MeasurementType.FlexuralRigidity, "FlexuralRigidity")]
        FlexuralRigidity,
        /// <summary>
        /// MassPerLength (131 to 140) repeats the LineLoad pattern: Tiny, Small, a full name,
        /// Medium, Large, ExtraLarge, then Special and the Extras.
        /// </summary>
        [ExternalUnit(MeasurementType.MassPerLength, "Tiny")]
        MassPerLengthSmallSmall,
        [ExternalUnit(MeasurementType.MassPerLength, "Small")]
        MassPerLengthSmallLarge,
        [ExternalUnit(MeasurementType.MassPerLength, "MassPerLengthMediumSmall")]
        MassPerLengthMediumSmall,
        [ExternalUnit(MeasurementType.MassPerLength, "Medium")]
        MassPerLengthMediumLarge,
        [ExternalUnit(MeasurementType.MassPerLength, "Large")]
        MassPerLengthLargeSmall,
        [ExternalUnit(MeasurementType.MassPerLength, "ExtraLarge")]
        MassPerLengthLargeLarge,
        [ExternalUnit(MeasurementType.MassPerLength, "MassPerLengthSpecial")]
        MassPerLengthSpecial,
        [ExternalUnit(MeasurementType.MassPerLength, "MassPerLengthExtra001")]
        MassPerLengthExtra001,
        [ExternalUnit(MeasurementType.MassPerLength, "MassPerLengthExtra002")]
        MassPerLengthExtra002,
        [ExternalUnit(MeasurementType.MassPerLength, "MassPerLengthExtra003")]
        MassPerLengthExtra003,
        /// <summary>
        /// MassPerArea (141 to 152) repeats the Pressure pattern, with two full names before the
        /// size words and Tiny placed on the first Special member.
        /// </summary>
        [ExternalUnit(MeasurementType.MassPerArea, "MassPerAreaTinySmall")]
        MassPerAreaTinySmall,
        [ExternalUnit(MeasurementType.MassPerArea, "MassPerAreaTinyMedium")]
        MassPerAreaTinyMedium,
        [ExternalUnit(MeasurementType.MassPerArea, "MassPerAreaSmallMedium")]
        MassPerAreaSmallMedium,
        [ExternalUnit(MeasurementType.MassPerArea, "Small")]
        MassPerAreaSmallLarge,
        [ExternalUnit(MeasurementType.MassPerArea, "Medium")]
        MassPerAreaMediumMedium,
        [ExternalUnit(MeasurementType.MassPerArea, "Large")]
        MassPerAreaLargeSmall,
        [ExternalUnit(MeasurementType.MassPerArea, "ExtraLarge")]
        MassPerAreaLargeMedium,
        [ExternalUnit(MeasurementType.MassPerArea, "Tiny")]
        MassPerAreaSpecialSmall,
        [ExternalUnit(MeasurementType.MassPerArea, "MassPerAreaSpecialMedium")]
        MassPerAreaSpecialMedium,
        [ExternalUnit(MeasurementType.MassPerArea, "MassPerAreaExtra001")]
        MassPerAreaExtra001,
        [ExternalUnit(MeasurementType.MassPerArea, "MassPerAreaExtra002")]
        MassPerAreaExtra002,
        [ExternalUnit(MeasurementType.MassPerArea, "MassPerAreaExtra003")]
        MassPerAreaExtra003,
        /// <summary>
        /// WeightPerVolume starts at 153 with Small, so it has no Tiny, and it ends at 159 as the
        /// trailing numbers show.
        /// </summary>
        [ExternalUnit(MeasurementType.WeightPerVolume, "Small")]
        WeightPerVolumeSmallTiny,
        [ExternalUnit(MeasurementType.WeightPerVolume, "Medium")]
        WeightPerVolumeMediumSmall,
        [ExternalUnit(MeasurementType.WeightPerVolume, "Large")]
        WeightPerVolumeMediumLarge,
        /// <summary>
        /// WeightPerVolumeSpecialLarge carries ExtraLarge, the largest shared word in its group.
        /// </summary>
        [ExternalUnit(MeasurementType.WeightPerVolume, "ExtraLarge")]
        WeightPerVolumeSpecialLarge,
        [ExternalUnit(MeasurementType.WeightPerVolume, "WeightPerVolumeExtra001")]
        WeightPerVolumeExtra001, // 157
        [ExternalUnit(MeasurementType.WeightPerVolume, "WeightPerVolumeExtra002")]
        WeightPerVolumeExtra002, // 158
        [ExternalUnit(MeasurementType.WeightPerVolume, "WeightPerVolumeExtra003")]
        WeightPerVolumeExtra003, // 159
        /// <summary>
        /// The trade units that material costs are given in: per thousand lineal feet, per
        /// thousand board feet and per hundred square feet (of a sheet, or of any other area).
        /// </summary>
        [ExternalUnit(MeasurementType.PricePerLength, "PerThousandLinealFeet")]
        PerThousandLinealFeet,
        /// <summary>
        /// At 161, this member belongs to PricePerVolume even though it sits after WeightPerVolume;
        /// the attribute, not the member's place in the enum, sets its measurement type.
        /// </summary>
        [ExternalUnit(MeasurementType.PricePerVolume, "PerThousandFeetBoardMeasure")]
        PerThousandFeetBoardMeasure,
        /// <summary>
        /// Both per-hundred-square-feet members (162 and 163) fall under PricePerArea with
        /// different strings, so each stays a separate unit of that type.
        /// </summary>
        [ExternalUnit(MeasurementType.PricePerArea, "PerHundredSquareFeetImperial")]
        PerHundredSquareFeetImperial,
        /// <summary>
        /// This is the last member, at 163; a member added after it would take 164.
        /// </summary>
        [ExternalUnit(MeasurementType.PricePerArea, "PerHundredSquareFeetSheetApplied")]
        PerHundredSquareFeetSheetApplied,
    }
}
