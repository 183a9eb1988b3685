using System;
using System.Collections.Generic;

namespace LormeNix.Foundation.Units
{
    /// <summary>
    /// External Unit is the combination of a Measurement Unit with a Display Format.
    /// The "external" name is intended to communicate that this combination is "external" to the Units assembly and is created by the client software.
    /// </summary>
    public interface IExternalUnit
    {
        /// <summary>
        /// The measurement type represented by this external unit.
        /// </summary>
        MeasurementType MeasurementType { get; }
        /// <summary>
        /// Name that identifies this external unit within its measurement type's group.
        /// </summary>
        string Name { get; }
        UnitFormat UnitFormat { get; }
        Enum MeasurementUnit { get; }
        /// <summary>
        /// Rounds to a decimal place. If Precision is null then fractions are used to rounding.
        /// </summary>
        int? Precision { get; }
        /// <summary>
        /// Nullable, so an unset display format can be told apart from an explicit one.
        /// </summary>
        DisplayFormat? UnitDisplayFormat { get; }

        string Format(object value);
        /// <summary>
        /// Pass true to have the hint pre-filled from this unit's current settings instead of left
        /// empty.
        /// </summary>
        IUnitFormatHint GetHint(bool populateWithCurrentConfigurations = false);
    }

    /// <summary>
    /// Holds all external units of one measurement type, plus the one used when none is chosen.
    /// </summary>
    internal interface IExternalUnitGroup
    {
        MeasurementType MeasurementType { get; }
        IExternalUnit DefaultExternalUnit { get; }

        IEnumerable<IExternalUnit> ExternalUnits { get; }
        /// <summary>
        /// Looks up a unit by its Name within this group only.
        /// </summary>
        IExternalUnit GetExternalUnit(string name);
        void AddExternalUnit(IExternalUnit externalUnit);
    }
}
