/*
 * Declares one parameterless read that returns a collection of site models.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.JobSiteInfo
{
	using System.Collections.Generic;
	using LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo;

	public interface ISiteRepository
	{
		IEnumerable<SiteModel> GetSites();
	}
}
