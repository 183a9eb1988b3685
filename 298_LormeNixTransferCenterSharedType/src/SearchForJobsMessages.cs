/*
 * A request and response for a job search. The request carries one query and the response a
 * sequence of results. Each setter replaces null, with a new JobSearchQuery or an empty sequence,
 * so neither property is null after Init.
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
    public sealed class SearchForJobsRequest : DataContractBase
    {
        private JobSearchQuery _query;

        [DataMember]
        public JobSearchQuery Query
        {
            get { return _query; }
            set { SetObject(ref _query, value ?? new JobSearchQuery()); }
        }

        protected override void Init()
        {
            base.Init();
            Query = null;
        }
    }

    [Serializable]
    [DataContract]
    public sealed class SearchForJobsResponse : DataResponseBase
    {
        /// <summary>
        /// Typed as IEnumerable, so consumers enumerate whatever sequence was assigned; null
        /// becomes Enumerable.Empty rather than a list.
        /// </summary>
        private IEnumerable<JobSearchResults> _results;

        [DataMember]
        public IEnumerable<JobSearchResults> Results
        {
            get { return _results; }
            set { SetObject(ref _results, value ?? Enumerable.Empty<JobSearchResults>()); }
        }

        protected override void Init()
        {
            base.Init();
            Results = null;
        }
    }
}
