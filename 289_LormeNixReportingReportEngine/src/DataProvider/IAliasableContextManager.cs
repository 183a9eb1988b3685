using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.DataProvider {
    /// <summary>
    /// This implements an interface allowing a DataProvider to be aliased by another DataProvider, typically used by IVD and Summary
    /// DataProviders.
    /// </summary>
    public interface IAliasableContextManager : IContextManager {
        /// <summary>
        /// This the internal type name pairs this data provider can be aliased as.  
        /// </summary>
        List<String> AliasTypeNames { get; }
    }
}
