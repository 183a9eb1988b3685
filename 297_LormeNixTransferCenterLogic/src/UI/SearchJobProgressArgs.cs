/*
 * Reports the outcome of a job search as a sequence of results or an exception. The nested Builder
 * collects both, and Create passes them to the private constructor. Success reflects only whether
 * an exception was set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.Search;

namespace LormeNix.TransferCenter.Logic.UI
{
    internal sealed class SearchJobProgressArgs
    {
        #region Instance Constructors

        private SearchJobProgressArgs(IEnumerable<JobSearchResults> results, Exception exception = null)
        {
            // Null becomes an empty sequence, so Results is never null. The sequence reference is
            // stored as given, so a lazy query is re-enumerated on each read.
            _results = results ?? Enumerable.Empty<JobSearchResults>();
            _exception = exception;
        }

        #endregion

        #region Instance Properties

        public bool Success
        {
            // True whenever no exception was supplied, even if Results is empty.
            get { return (_exception == null); }
        }

        public Exception Exception
        {
            get { return _exception; }
        }

        public IEnumerable<JobSearchResults> Results
        {
            get { return _results; }
        }

        #endregion

        #region Instance Data

        private readonly Exception _exception;
        private readonly IEnumerable<JobSearchResults> _results;

        #endregion

        #region Nested Types

        public class Builder
        {
            #region Instance Properties

            public Exception Exception { get; set; }

            public IEnumerable<JobSearchResults> Results
            {
                get { return _results; }
                // Null is replaced with an empty sequence here as well, so the value passed to the
                // constructor is already non-null.
                set { _results = value ?? Enumerable.Empty<JobSearchResults>(); }
            }

            #endregion

            #region Instance Methods

            public SearchJobProgressArgs Create()
            {
                return new SearchJobProgressArgs(Results, Exception);
            }

            #endregion

            #region Instance Data

            /// <summary>
            /// Starts empty, so a builder with nothing set produces an empty, non-null Results.
            /// </summary>
            private IEnumerable<JobSearchResults> _results = Enumerable.Empty<JobSearchResults>();

            #endregion
        }
        #endregion
    }
}
