/*
 * Groups the sub filters of one grid, keyed by their Id, and derives its overall state from them.
 * The filter is modified or active when any sub filter is, and valid when no sub filter that
 * implements IValidatable reports itself invalid. The constructor rejects duplicate ids, and its
 * message lists each repeated occurrence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    [Serializable]
    public sealed class GridFilter : Observable
    {
        public GridFilter(int gridId, IEnumerable<IGridSubFilter> subFilters)
        {
            if (subFilters == null)
            {
                throw new ArgumentNullException("subFilters");
            }

            // Each occurrence after the first is recorded, so ids 1, 2, 2, 2 report "2, 2".
            // Checking first also matters because ToDictionary would throw without naming the ids.
            var uniqueIds = new HashSet<int>();
            var dupIds = new List<int>();
            foreach (var sf in subFilters)
            {
                if (!uniqueIds.Add(sf.Id))
                {
                    dupIds.Add(sf.Id);
                }
            }

            if (dupIds.Count > 0)
            {
                throw new ArgumentException(string.Format("Duplicate filter ids discovered within the list of " +
                    "submitted sub filters: {0}", string.Join(", ", dupIds.Select(item => item.ToString()))));
            }

            _gridId = gridId;
            // The sequence is enumerated a second time here, and a null element would fail on
            // sf.Id in either pass.
            _subFilters = subFilters.ToDictionary(sf => sf.Id);
        }

        public bool IsModified
        {
            get { return _subFilters.Values.Any(f => f.IsModified); }
        }

        public bool IsActive
        {
            get { return _subFilters.Values.Any(s => s.IsActive); }
        }

        public bool IsValid
        {
            // Sub filters that do not implement IValidatable are ignored, so an empty set counts
            // as valid.
            get { return !_subFilters.Values.OfType<IValidatable>().Any(item => !item.IsValid); }
        }

        public int GridId
        {
            get { return _gridId; }
        }

        public IReadOnlyDictionary<int, IGridSubFilter> SubFilters
        {
            get { return _subFilters; }
        }

        public IEnumerable<string> ValidationErrors
        {
            get
            {
                // Only ISingleValueSubFilter instances contribute messages, each formatted as
                // "Name: error". ToArray fixes the result at the moment of the call.
                return _subFilters
                    .Values
                    .OfType<ISingleValueSubFilter>()
                    .Where(item => !item.IsValid)
                    .Select(item => item.Name + ": " + item.ValidationError)
                    .ToArray();
            }
        }

        private readonly int _gridId;

        private readonly Dictionary<int, IGridSubFilter> _subFilters;
    }
}
