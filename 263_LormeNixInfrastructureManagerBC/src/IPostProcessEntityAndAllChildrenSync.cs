/*
 * Declares a callback that receives an entity, untyped, after an entity-and-all-children get.
 */
namespace LormeNix.Infrastructure.ManagerBC
{
    public interface IPostProcessEntityAndAllChildrenSync
    {
        void AfterEntityAndAllChildrenGet(object entity);
    }
}
