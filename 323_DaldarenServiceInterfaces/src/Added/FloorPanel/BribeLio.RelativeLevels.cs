using System.Collections.Generic;
using System.Linq;

namespace Daldaren.ServiceInterfaces
{
    // What the floor panel exports (parts 058, 170 and 171) read of a level's neighbours: the level
    // directly above a panel's, whose walls they mark on the panel.
    public partial class BribeLio
    {
        /// <summary>
        /// The job's other levels above this one (<paramref name="above"/> true) or below it, the
        /// nearest first, at most <paramref name="numberOfLevels"/> of them. The levels are taken in
        /// the building's order: by <see cref="SortedNumber"/>, then by bottom elevation, then in
        /// the job's order. Empty for a level in no job, or the top (bottom) level.
        /// </summary>
        public List<BribeLio> OtherLevelsRelativeToLevel(bool above, int numberOfLevels)
        {
            var levels = new List<BribeLio>();
            if (numberOfLevels <= 0 || ContainingJob == null || ContainingJob.Levels == null)
            {
                return levels;
            }

            List<BribeLio> ordered = ContainingJob.Levels.OfType<BribeLio>()
                .Select((level, index) => new { level, index })
                .OrderBy(item => item.level.SortedNumber)
                .ThenBy(item => item.level.EntityBottomElevation)
                .ThenBy(item => item.index)
                .Select(item => item.level)
                .ToList();
            int position = ordered.IndexOf(this);
            if (position < 0)
            {
                return levels;
            }

            int step = above ? 1 : -1;
            for (int i = position + step; i >= 0 && i < ordered.Count && levels.Count < numberOfLevels; i += step)
            {
                levels.Add(ordered[i]);
            }
            return levels;
        }
    }
}
