/*
 * Declares a single add operation for purchase order number models, returning nothing.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.JobInfo
{
	using LormeNix.Management.Projects.EntityFramework.Models.JobInfo;

	public interface IPurchaseOrderNumberRepository
	{
		void Add(PurchaseOrderNumberModel model);
	}
}
