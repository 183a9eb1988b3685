/*
 * Declares structure job-info reads: one lookup by Guid, one parameterless category list and one
 * price lookup by long database id.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.JobInfo
{
	using System;
	using System.Collections.Generic;
	using LormeNix.Management.Projects.EntityFramework.Models;
	using LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo;

	public interface IStructureJobInfoRepository
	{
		IStructureJobInfo GetJobInfo(Guid structureId);

		IEnumerable<ApplicationSelectionListModel> GetAvailableStructureCategories();

		/// <summary>
		/// The return type is a non-nullable decimal, so the contract cannot express a missing
		/// price as null.
		/// </summary>
		decimal GetContractPrice(long structureDbId);
	}
}
