/*
 * Declares three queries. Each takes a BaseEntity and returns IEntityFieldInfo entries, split into
 * root-entity children, child-entity children, and shared or associated entities.
 */
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.ManagerBC
{
    public interface IEntityChildrenInfo
    {
        IList<IEntityFieldInfo> GetRootEntityChildrenInfo(BaseEntity entity);
        IList<IEntityFieldInfo> GetChildEntityChildrenInfo(BaseEntity entity);
        IList<IEntityFieldInfo> GetSharedOrAssociatedEntitiesInfo(BaseEntity entity);
    }
}
