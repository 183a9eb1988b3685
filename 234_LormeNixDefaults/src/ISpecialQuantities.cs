/*
 * Reports, for gable studs, fillers and overhangs, an all-plies flag and a list of ply numbers.
 */
using System.Collections.Generic;

namespace LormeNix.Defaults
{
    public interface ISpecialQuantities
    {
        bool GableStudAllPlies { get; }
        bool FillerAllPlies { get; }
        bool OverhangAllPlies { get; }

        IList<int> GetGableStudPlies();
        IList<int> GetFillerPlies();
        IList<int> GetOverhangPlies();
    }
}
