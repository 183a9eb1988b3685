/*
 * Declares one parameterless read that returns a collection of sales delivery area models.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.JobSiteInfo
{
	using System.Collections.Generic;
	using LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo;

	public interface ISalesDeliveryAreaRepository
	{
		IEnumerable<SalesDeliveryAreaModel> GetSalesDeliveryAreas();
	}
}
