/*
 * Joins the .NET IFormatProvider and ICustomFormatter contracts with unit parsing and hinting.
 * TryParse returns a value together with the unit it found, and ApplyHint and ExtractHint move
 * settings between a format string and an IUnitFormatHint.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Foundation.Units
{
    public interface IUnitFormatProvider : IFormatProvider, ICustomFormatter
    {
        #region Custom Formatter

        IEqualityComparer<string> FormatStringEqualityComparer { get; }

        #endregion

        #region Parsing
        /// <summary>
        /// Parses a string value converting it to internal format.
        /// </summary>
        bool TryParse(string valueString, MeasurementType measurementType, string formatString, out object value, out System.Enum measurementUnit);
        #endregion

        #region Hinting
        string ApplyHint(string formatString, IUnitFormatHint formatHint);
        void ExtractHint(string formatString, IUnitFormatHint formatHint);
        #endregion
    }
}
