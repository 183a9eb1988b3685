using System.Collections.Generic;
using LormeNix.Foundation.Core;

namespace LormeNix.DatabaseBuilderAPI
{
    /// <summary>
    /// What a database is built with: its dataset, whether an existing database of the same name is
    /// replaced, and named options (such as "SysAdmin" and "SkipDefrag") for the build.
    /// </summary>
    public class DatabaseBuilderContext
    {
        public DatasetInfo DatasetInfo { get; set; }

        public bool OverwriteIfExist { get; set; }

        public IDictionary<string, object> PropertyBag { get; } = new Dictionary<string, object>();
    }
}
