/*
 * Pairs a provider id, Guid.Empty until set, with a filter of data id strings; the filter is
 * created with the object and can be edited but not replaced.
 */
using System;

namespace LormeNix.Common.DataTransferLib
{

    /// <remarks>Sample usage:
    /// <code>var x = new ProviderIdFilter();</code>
    /// </remarks>

    public sealed class ProviderIdFilter
    {
        private readonly ItemFilter<string> _includeDataIds = new ItemFilter<string>();
        private Guid _providerId = default;



        public Guid ProviderId
        {
            get { return _providerId; }
            set { _providerId = value;}
        }
        
        public ItemFilter<string> IncludeDataIds
        {
            get { return _includeDataIds;}
        }
    }
}
