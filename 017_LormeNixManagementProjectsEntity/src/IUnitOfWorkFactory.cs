/*
 * Creates a unit of work of whatever type the caller names.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess
{
    public interface IUnitOfWorkFactory
    {
        TUnitOfWork Create<TUnitOfWork>();
    }
}
