/*
 * Event arguments bound to one shell by its Id, optionally carrying a job search query.
 */
using System;
using LormeNix.Foundation.UI.Events;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.Search;

namespace LormeNix.TransferCenter.Logic.UI
{
    internal sealed class SearchJobEventArgs : ShellAwareEventArgs
    {
        #region Instance Constructors

        /// <summary>
        /// query defaults to null, so handlers must allow Query to be null.
        /// </summary>
        public SearchJobEventArgs(Guid shellId, JobSearchQuery query = null)
            : base(shellId)
        {
            _query = query;
        }

        #endregion

        #region Instance Properties

        public JobSearchQuery Query
        {
            get { return _query; }
        }

        #endregion

        #region Instance Data

        private readonly JobSearchQuery _query;

        #endregion
    }
}
