using System;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Result types used for status reporting on trusses
    /// ORDER IS VERY IMPORTANT, PLEASE GIVE ME AN "OK" BEFORE EDITING!
    /// </summary>
    public enum TrussStatus
    {
        /// <summary>
        /// Reordering changes stored status values and any code comparing statuses by order, so
        /// append before DSN_MAX only.
        /// </summary>
        DSN_UNKNOWN = 0,
        DSN_OK,
        DSN_FAIL,
        [Obsolete]
        DSN_DETAILONLY,
        // 08/17/2020 MDLNeeded: display of Truss Detail in Engineer Report
        DSN_NONSTRUCTURAL = DSN_DETAILONLY,
        DSN_WARNING,
        DSN_NOTE,
        DSN_FAIL_UNTIL_RECYCLE,
        DSN_WARNING_UNTIL_RECYCLE,
        DSN_NOTE_UNTIL_RECYCLE,
        // 06/03/2022 MDLMacro: split warning into design and manufacturing warnings
        DSN_WARNING_DESIGN,
        DSN_WARNING_MANUFACTURE,
        /// <summary>
        /// DSN_MAX counts the statuses and must stay last.
        /// </summary>
        DSN_MAX
    }
}
