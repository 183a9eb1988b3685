using System;
using System.Collections.Generic;

namespace LormeNix.SortEngine.Shared
{
    /// <summary>
    /// What the sort engine asks a sort provider for: the items of one product type, with the
    /// values of the given order filter keys (their ids) filled in.
    /// </summary>
    public class SortDataRequestContext
    {
        public Guid SortProductTypeId { get; set; }

        public IList<Guid> OrderFilterKeys { get; set; } = new List<Guid>();
    }
}
