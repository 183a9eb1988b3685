using System;
using LormeNix.Infrastructure.BusinessEntities.BusinessObjects;

namespace LormeNix.Infrastructure.AuditTracking
{
    /// <summary>
    /// One dynamic object: the business object it belongs to, its dynamic id and the path under
    /// which its properties are shown. A derived class says which of its properties a user may
    /// configure for auditing.
    /// </summary>
    public abstract class DynamicObjectData
    {
        protected DynamicObjectData(Guid businessObjectId, DynamicId dynamicId, PropertyPath fullPath)
        {
            BusinessObjectId = businessObjectId;
            DynamicId = dynamicId;
            FullPath = fullPath;
        }

        public Guid BusinessObjectId { get; }

        public DynamicId DynamicId { get; }

        public PropertyPath FullPath { get; }

        protected abstract bool IsPropertyUserConfigurable(Guid businessPropertyId);
    }
}
