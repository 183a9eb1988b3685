/*
 * Holds the failed check statuses for one loading condition and standard connection; the two IDs
 * can be set, but the failure list cannot be replaced.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.ConnectionDesign.Interfaces
{
    public interface IStandardConnectionLog : ICloneable
    {
        Guid LoadingConditionID { get; set; }
        Guid StandardConnectionID { get; set; }

        List<StandardConnectionCheckStatus> StandardConnectionFailures { get; }
        int Count { get; }
    }
}
