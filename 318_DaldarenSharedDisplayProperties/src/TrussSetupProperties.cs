using System;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The job's truss set-up settings that part 088's auto-frame reads: whether a truss keeps its overhang
    /// at the roof's internal corners (read where a template leaves it to the job).
    /// </summary>
    [Serializable]
    public class TrussSetupProperties
    {
        public TrussSetupProperties()
        {
        }

        public TrussSetupProperties(TrussSetupProperties source)
        {
            OverhangAtInternalCorners = source.OverhangAtInternalCorners;
        }

        public bool OverhangAtInternalCorners { get; set; }
    }
}
