/*
 * Declares the reads behind a project overview: one project by long database id and the structure
 * tracking point configurations.
 */
namespace LormeNix.Management.Projects.EntityFramework.DataAccess.ProjectOverview
{
	using System.Collections.Generic;
	using LormeNix.Management.Projects.EntityFramework.Models;
	using LormeNix.Management.Projects.EntityFramework.Models.Tracking;

	public interface IProjectOverviewRepository
	{
		ProjectModel GetProjectByDatabaseId(long databaseId);
		IEnumerable<ConfigureTrackingPointModel> GetStructureTrackingPointConfigurations();
	}
}
