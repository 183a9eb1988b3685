/*
 * Declares a check that takes a child entity and reports success as a bool.
 */
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.ManagerBC
{
    public interface IRealizeEntity
    {
        bool RealizeEntity(BaseEntity childEntity);
    }
}
