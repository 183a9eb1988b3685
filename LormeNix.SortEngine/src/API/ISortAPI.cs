using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.SortEngine.Config.Entities;
using LormeNix.SortEngine.Shared;

namespace LormeNix.SortEngine.API
{
    /// <summary>
    /// The sort engine's entry: it runs a sort scheme over the entities handed to it (the
    /// projects shell, part 182, groups items automatically with it).
    /// </summary>
    public interface ISortAPI
    {
        /// <summary>
        /// Runs the scheme's sorts for the session without their activities: one result for each
        /// sort of the scheme (its child sorts after it), holding the groups of entities it sorted.
        /// </summary>
        IEnumerable<SortResult> ProcessSortSchemePreview(SortScheme sortScheme, ISortSessionContext sortSessionContext);

        /// <summary>
        /// Runs the activities of each result's sort over the groups it sorted, and gives the
        /// results back with the entities each activity produced.
        /// </summary>
        IEnumerable<SortResult> ProcessActivities(SortScheme sortScheme, ISortSessionContext sortSessionContext, IEnumerable<SortResult> results);
    }

    /// <summary>
    /// What a sort run gives back.
    /// </summary>
    public class SortResult
    {
        public SortResult(Sort sort)
        {
            Sort = sort;
        }

        /// <summary>
        /// The sort the result is of.
        /// </summary>
        public Sort Sort { get; }

        /// <summary>
        /// The groups of entities the sort sorted, in order.
        /// </summary>
        public List<List<ISortable>> SortedGroups { get; } = new List<List<ISortable>>();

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
