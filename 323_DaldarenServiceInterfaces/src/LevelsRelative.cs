using System;
using System.Collections.Generic;
using System.Linq;

namespace Daldaren.ServiceInterfaces
{
    // What the floor panel outputs (parts 058, 170, 171) read of a level: the levels directly
    // above it, whose walls they mark on the panel.
    public partial class BribeLio
    {
        /// <summary>
        /// The other levels of the level's job above it (above true) or below it, nearest first,
        /// at most count of them; none when the level lies in no job. The levels are taken in the
        /// building's order (SortedNumber, lowest first; levels of one number by their bottom
        /// elevation).
        /// </summary>
        public List<BribeLio> OtherLevelsRelativeToLevel(bool above, int count)
        {
            var others = new List<BribeLio>();
            IJob job = ContainingJob;
            if (job == null || count <= 0)
            {
                return others;
            }
            IEnumerable<BribeLio> jobLevels = job.GetLevels ?? job.Levels?.OfType<BribeLio>() ?? Enumerable.Empty<BribeLio>();
            List<BribeLio> ordered = jobLevels.Where(level => level != null).Distinct()
                .OrderBy(level => level.SortedNumber)
                .ThenBy(level => level.EntityBottomElevation)
                .ToList();
            int index = ordered.IndexOf(this);
            if (index < 0)
            {
                return others;
            }
            IEnumerable<BribeLio> side = above
                ? ordered.Skip(index + 1)
                : ordered.Take(index).Reverse();
            others.AddRange(side.Take(count));
            return others;
        }
    }
}
