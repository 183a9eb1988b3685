/*
 * Describes a search as a case-insensitive map from field name to filter, a list of nested
 * subqueries, an operation and a Not flag. The constructor and the OnDeserializing hook both go
 * through Initialize. Initialize runs the private setters with null, so the map and the list exist
 * even after data contract deserialization, which skips the constructor. SetFilter and
 * RemoveFilter edit the map by field name, and IsEmpty walks the subquery tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.TransferCenter.SharedTypes.Search;

namespace LormeNix.TransferCenter.SharedTypes
{
    [Serializable]
    [DataContract]
    [KnownType(typeof(Dictionary<string, IJobSearchFilter>))]
    [KnownType(typeof(SimpleJobFilter))]
    [KnownType(typeof(StringJobFilter))]
    [KnownType(typeof(RangedJobFilter))]
    public sealed class JobSearchQuery
    {
        private Dictionary<string, IJobSearchFilter> _filters;
        private List<JobSearchQuery> _subQueries;

        private SearchQueryOperation _operation;
        private bool _not;

        public JobSearchQuery()
        {
            Initialize(new StreamingContext());
        }

        #region Public Properties

        [DataMember]
        public SearchQueryOperation Operation
        {
            get { return _operation; }
            set { _operation = value; }
        }

        [DataMember]
        public bool Not
        {
            get { return _not; }
            set { _not = value; }
        }

        [DataMember]
        public IReadOnlyDictionary<string, IJobSearchFilter> Filters
        {
            get { return _filters; }
            private set
            {
                // Rebuilds the map with a case-insensitive comparer, so deserialized or passed-in
                // entries are keyed without regard to case; keys that differ only in case collapse
                // into one, and the last one wins.
                _filters = new Dictionary<string, IJobSearchFilter>(StringComparer.InvariantCultureIgnoreCase);

                if (value != null)
                {
                    foreach (KeyValuePair<string, IJobSearchFilter> pair in value)
                    {
                        _filters[pair.Key] = pair.Value;
                    }
                }
            }
        }

        [DataMember]
        public List<JobSearchQuery> SubQueries
        {
            get { return _subQueries; }
            private set { _subQueries = value ?? new List<JobSearchQuery>(); }
        }

        // empty means it has no filters and also the subqueries, if any, are empty
        public bool IsEmpty
        {
            get
            {
                // An empty subquery list counts as empty, so a query with no filters and no
                // subqueries is empty; one filter anywhere in the tree makes it non-empty.
                return _filters.Count == 0 && _subQueries.All(q => q.IsEmpty);
            }
        }

        #endregion Public Properties

        public JobSearchQuery SetFilter(IJobSearchFilter filter)
        {
            if (filter == null)
                throw new ArgumentNullException(nameof(filter));

            // Overwrites any filter already set for the same field, ignoring case, and returns
            // this so calls can be chained.
            _filters[filter.Field] = filter;
            return this;
        }

        public bool RemoveFilter(string fieldName)
        {
            if (string.IsNullOrWhiteSpace(fieldName))
                throw new ArgumentNullException(nameof(fieldName));

            return _filters.Remove(fieldName);
        }

        [OnDeserializing]
        void Initialize(StreamingContext ctx)
        {
            SubQueries = null;
            Filters = null;
        }
    }
}
