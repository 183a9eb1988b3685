/*
 * Carries an optional precision, display format and format id; the unit changes only through
 * TrySetMeasurementUnit, which reports success.
 */
using System;

namespace LormeNix.Foundation.Units
{
    public interface IUnitFormatHint
    {
        int? Precision { get; set; }
        DisplayFormat? UnitDisplayFormat { get; set; }
        Enum MeasurementUnit { get; }
        string UnitFormatId { get; set; }
        IExternalUnit ApplyHints(IExternalUnit externalUnit);
        bool TrySetMeasurementUnit(Enum measurementUnit);
    }
}
