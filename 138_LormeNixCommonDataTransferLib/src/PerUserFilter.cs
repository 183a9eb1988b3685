/*
 * Extends the common data filter with a user id, which stays Guid.Empty until assigned.
 */
using System;

namespace LormeNix.Common.DataTransferLib
{

    /// <remarks>Sample usage:
    /// <code>var x = new PerUserFilter();</code>
    /// </remarks>

    public sealed class PerUserFilter : CommonDataFilter
    {
        private Guid _userId = default;



        public Guid UserId
        {
            get { return _userId; }
            set { _userId = value;}
        }
    }
}
