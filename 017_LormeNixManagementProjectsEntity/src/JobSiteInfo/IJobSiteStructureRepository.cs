/*
 * Declares one lookup returning structure job info for a long database id.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.JobSiteInfo
{
	using LormeNix.Management.Projects.EntityFramework.Models.JobSiteInfo;

	public interface IJobSiteStructureRepository
	{
		IStructureJobInfo GetStructure(long databaseId);
	}
}
