/*
 * Extends the base tract unit of work with a Reload operation.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Tract
{
	public interface ITractUnitOfWork : IBaseTractUnitOfWork
	{
		void Reload();
	}
}
