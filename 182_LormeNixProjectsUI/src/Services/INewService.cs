/*
 * Creates groups, tract quotes and tract releases for a project. CreateNewGroup returns a nullable
 * long, and its project, parent and transaction arguments are optional and default to null.
 */
using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Projects.UI.Services
{
	public interface INewService
	{
		long? CreateNewGroup(GroupType groupType, Project project = null, BaseEntity parent = null, OrderTransaction orderTransaction = null);
		OrderTransaction CreateNewTractQuote(Project project, Guid shellId);
		void CreateNewTractRelease(Project project, Guid shellId, OrderTransaction transaction = null);
		void ShowTractOptionsDialog(Project project);
	}
}
