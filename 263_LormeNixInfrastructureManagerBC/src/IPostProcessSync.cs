/*
 * Declares a callback that receives an entity, untyped, after a get.
 */
namespace LormeNix.Infrastructure.ManagerBC
{
    public interface IPostProcessSync
    {
        void AfterGet(object entity);
    }
}
