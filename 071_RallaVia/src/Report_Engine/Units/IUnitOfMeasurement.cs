using System;
using System.Globalization;

namespace RallaVia.Report_Engine.Units
{
    /// <summary>
    /// Supplies the symbol to display for a unit, looked up by unit name.
    /// </summary>
    public interface IUnitGlobalizer
    {
        string GetGlobalizeDefaultSymbol(string unitName);
    }

    /// <summary>
    /// Defines units that may be measured, ie Inches, pounds, etc
    /// </summary>
    public interface IUnitOfMeasurement : ICloneable
    {
        /// <summary>
        /// Values are held in the kind's base unit. Converting between two units of one kind goes
        /// through ConvertToBaseUnit, then ConvertToUnit.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Settable at runtime; the PDF report setup replaces the inch symbol with a double quote,
        /// which affects every later use.
        /// </summary>
        string DefaultSymbol { get; set; }

        /// <summary>
        /// Returns True if this unit is in the International system SI
        /// </summary>
        bool IsInternationalSystem { get; }

        /// <summary>
        /// Returns True if this unit is the base unit
        /// </summary>
        bool IsBaseUnit { get; }

        IUnitGlobalizer Globalizer { get; set; }

        /// <summary>
        /// Converts a value of BaseUnits to a value in Units of this unit
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        double ConvertToUnit(double value);

        /// <summary>
        /// Converts a value in Units of this unit to a value of BaseUnits
        /// </summary>
        /// <param name="valueInActiveUnit"></param>
        /// <returns></returns>
        double ConvertToBaseUnit(double valueInActiveUnit);

        /// <summary>
        /// Converts a value in Units of the active unit to a value of BaseUnits
        /// Doesn't throw expections.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        bool TryConvertToBaseUnit(ref double value);

        /// <summary>
        /// Converts a value in BeseUnits to a value of this unit
        /// Doesn't throw expections.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        bool TryConvertToUnit(ref double value);

        /// <summary>
        /// Converts a value in BaseUnits units into a string representation
        /// </summary>
        /// <param name="valueInBaseUnit"></param>
        /// <param name="precision"></param>
        /// <param name="symbol"></param>
        /// <returns></returns>
        string Format(double valueInBaseUnit, int precision, bool symbol);

        /// <summary>
        /// Tries to convert a string that represent a value in BaseUnits into the a double
        /// </summary>
        /// <param name="str"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        bool TryParseInBaseUnit(string str, out double result);

        string GetStringPrecision(int precision, CultureInfo culture);
    }
}
