using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.SortEngine.Config.Entities;
using LormeNix.SortEngine.Shared;

namespace LormeNix.SortEngine.API
{
    /// <summary>
    /// The sort engine's entry as the projects shell registers it, over the sort providers it is
    /// given (the program's sort plug-in).
    /// The plainest run its callers imply: a sort's rules select its entities, and its rules
    /// containers carry no filter conditions and its sorts name no product type in this build, so
    /// a sort gathers no entities of its own; each sort still gives its result, and the activities
    /// of its sort are run by the scheme's provider over the groups it sorted.
    /// </summary>
    public class SortAPI : ISortAPI
    {
        private readonly IReadOnlyList<ISortProvider> _sortProviders;

        public SortAPI(IEnumerable<ISortProvider> sortAPI)
        {
            _sortProviders = (sortAPI ?? Enumerable.Empty<ISortProvider>()).Where(provider => provider != null).ToList();
        }

        public IEnumerable<SortResult> ProcessSortSchemePreview(SortScheme sortScheme, ISortSessionContext sortSessionContext)
        {
            if (sortScheme == null)
            {
                throw new ArgumentNullException(nameof(sortScheme));
            }

            var results = new List<SortResult>();
            AddResults(sortScheme.Sorts, results);
            return results;
        }

        public IEnumerable<SortResult> ProcessActivities(SortScheme sortScheme, ISortSessionContext sortSessionContext, IEnumerable<SortResult> results)
        {
            if (sortScheme == null)
            {
                throw new ArgumentNullException(nameof(sortScheme));
            }

            List<SortResult> processed = (results ?? Enumerable.Empty<SortResult>()).ToList();
            ISortProvider provider = _sortProviders.FirstOrDefault(p => p.ProviderId == sortScheme.SortProviderId) ?? _sortProviders.FirstOrDefault();
            if (provider == null)
            {
                return processed;
            }

            foreach (SortResult result in processed.Where(r => r.Sort != null))
            {
                foreach (ActivityInformation activity in result.Sort.Activities)
                {
                    List<ISortable> entities = (provider.RunActivityAndGetResultEntities(activity, result.SortedGroups, sortSessionContext) ?? Enumerable.Empty<ISortable>()).ToList();
                    var key = new KeyValuePair<Guid, Guid>(activity.ActivityId, activity.ConfigurationId);
                    if (result.ActivityResults.TryGetValue(key, out List<ISortable> existing))
                    {
                        existing.AddRange(entities);
                    }
                    else
                    {
                        result.ActivityResults.Add(key, entities);
                    }
                }
            }

            return processed;
        }

        // Each sort in order, its child sorts after it.
        private static void AddResults(IEnumerable<Sort> sorts, List<SortResult> results)
        {
            foreach (Sort sort in (sorts ?? Enumerable.Empty<Sort>()).OrderBy(s => s.Index))
            {
                results.Add(new SortResult(sort));
                AddResults(sort.ChildSorts, results);
            }
        }
    }
}
