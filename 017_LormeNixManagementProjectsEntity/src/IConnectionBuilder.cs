/*
 * Supplies the connection string that the data contexts open with.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess
{
    public interface IConnectionBuilder
    {
        string GetConnectionString();
    }
}
