using System;
using System.Collections.Generic;

namespace LormeNix.SortEngine.Logging
{
    /// <summary>
    /// The sort scheme log settings, stored as XML: the ids of the sort schemes whose runs are logged.
    /// </summary>
    [Serializable]
    public class SortSchemeSettings
    {
        public List<Guid> Settings { get; set; } = new List<Guid>();
    }
}
