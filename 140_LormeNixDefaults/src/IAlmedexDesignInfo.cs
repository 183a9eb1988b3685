/*
 * Extends IDesignInfo and ICloneable with design flags for stock-length checks, pinned and field
 * splices, wet service and long spans, plus an integer FailType.
 */
using System;

namespace LormeNix.Defaults
{
    public interface IAlmedexDesignInfo : IDesignInfo, ICloneable
    {
        bool CheckStockLength { get; set; }
        int FailType { get; set; }
        bool PinnedFieldSplices { get; set; }
        bool PinnedSplices { get; set; }
        bool WetService { get; set; }
        bool LongSpanDesign { get; set; }
        bool SpliceLocationsNeedChecking { get; set; }
        bool RevertPinnedSplices { get; set; }
    }

}
