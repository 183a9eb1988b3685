/*
 * Ties an enum unit to the input strings it accepts and to display text that depends on the
 * format.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Foundation.Units
{
    public interface IUnitSymbol
    {
        Enum MeasurementUnit { get; }
        IEnumerable<string> ValidInputStrings { get; }
        string GetDisplayString(UnitSymbolFormat format);
    }
}
