using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.DAC;

namespace LormeNix.Common
{
    /// <summary>
    /// This interface is there as companion to IRefreshAware.
    /// This interface is there to allow parent/child data type of refresh operation.
    /// </summary>
    public interface IRefreshByParentAware : IRefreshAware
    {
        /// <summary>
        /// The SQL that reads record versions, with parent-type statements keyed by type.
        /// </summary>
        string GetRecordVersionSql();
        Dictionary<Type, string> GetParentTypeSqlStatements();

        Type GetEntityType();
    }
}
