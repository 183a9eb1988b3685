/*
 * Exposes a settable internal measurement unit, typed as any Enum value.
 */
using System;

namespace LormeNix.Foundation.Units
{
    internal interface ISupportsInternalUnits
    {
        Enum InternalMeasurementUnit { get; set; }
    }
}
