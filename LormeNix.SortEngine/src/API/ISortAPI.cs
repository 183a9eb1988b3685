using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.SortEngine.Shared;

namespace LormeNix.SortEngine.API
{
    /// <summary>
    /// The sort engine's entry: it runs a sort scheme over the entities handed to it (the
    /// projects shell, part 182, groups items automatically with it).
    /// </summary>
    public interface ISortAPI
    {
    }

    /// <summary>
    /// The sort engine's entry as the projects shell registers it.
    /// </summary>
    public class SortAPI : ISortAPI
    {
    }

    /// <summary>
    /// What a sort run gives back.
    /// </summary>
    public class SortResult
    {
        /// <summary>
        /// The entities each activity of the run produced (the groups the projects shell creates),
        /// keyed by the activity's id (Key) and the id of the activity configuration it ran with
        /// (Value).
        /// </summary>
        public Dictionary<KeyValuePair<Guid, Guid>, List<ISortable>> ActivityResults { get; } = new Dictionary<KeyValuePair<Guid, Guid>, List<ISortable>>();

        /// <summary>
        /// The entities the activity with the given id produced, over all the configurations it
        /// ran with; empty where it produced none.
        /// </summary>
        public IEnumerable<ISortable> GetActivityResults(Guid activityId)
        {
            return ActivityResults.Where(r => r.Key.Key == activityId).SelectMany(r => r.Value ?? new List<ISortable>()).ToList();
        }
    }
}
