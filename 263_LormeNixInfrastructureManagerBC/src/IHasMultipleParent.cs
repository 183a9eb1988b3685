/*
 * Declares a way to get every parent of an entity as an array.
 */
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.ManagerBC
{
    public interface IHasMultipleParent
    {
        BaseEntity[] GetParents(BaseEntity entity);   
    }
}
