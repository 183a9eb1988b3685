/*
 * Declares job-info reads for order transactions and the list of selectable sales people.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.JobInfo
{
	using System;
	using System.Collections.Generic;
	using LormeNix.Management.Projects.EntityFramework.Models.JobInfo;
	using LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo;

	public interface IOrderTransactionJobInfoRepository
	{
		/// <summary>
		/// Takes no arguments and returns employee models.
		/// </summary>
		IEnumerable<EmployeeModel> GetAvailableSalesPeople();

		/// <summary>
		/// Keyed by the transaction's Guid, not its long database id.
		/// </summary>
		IOrderTransactionJobInfo GetJobInfo(Guid orderTransactionId);
	}
}
