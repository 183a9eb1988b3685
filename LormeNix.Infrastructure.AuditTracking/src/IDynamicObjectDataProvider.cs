using System;
using System.Collections.Generic;

namespace LormeNix.Infrastructure.AuditTracking
{
    /// <summary>
    /// Gives the dynamic objects (objects defined by data, such as tracking points) of one kind of
    /// business object.
    /// </summary>
    public interface IDynamicObjectDataProvider
    {
        Guid BusinessObjectId { get; }

        IEnumerable<DynamicObjectData> GetDynamicObjectData();
    }

    /// <summary>
    /// A business object map whose objects are dynamic makes their provider.
    /// </summary>
    public interface IDynamicObjectDataProviderFactory
    {
        IDynamicObjectDataProvider CreateProvider();
    }
}
