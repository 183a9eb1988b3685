/*
 * Declares a way to get the single parent of an entity.
 */
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.ManagerBC
{
    public interface IParent
    {
        BaseEntity GetParent(BaseEntity entity);
    }
}
