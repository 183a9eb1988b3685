using System;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// Boolean is 0 and is the default for an unset value type; add new kinds at the end so stored
    /// ordinals stay stable.
    /// </summary>
    public enum ExternalListValueType {
        Boolean,
        Integer,
        LongInteger,
        Float,
        Decimal,
        String,
        Color,
        Length,
        DateTime,
        /// <summary>
        /// Values of a list the user made (a selection list), of no fixed kind.
        /// </summary>
        Custom,
        /// <summary>
        /// No list chosen yet.
        /// </summary>
        NoneSelected,
        // Read by the Management report data provider (part 044), appended.
        Long
    }
}
