using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders
{
    /// <summary>
    /// The projects' manager, as the projects screens (part 182) are handed it.
    /// </summary>
    public partial interface IProjectManagerBC
    {
        Project Get(Guid id = default(Guid), long? databaseId = null);

        List<BrokenRule> Update(Project entity);

        Project GetProjectByOrderTransaction(OrderTransaction orderTransaction);

        // The members the projects screens call through the contract (part 182).
        List<BrokenRule> Insert(Project entity);

        Project GetProjectByOrderTransactionId(Guid orderTransactionId, long? orderTransactionDbId = null);

        bool IsProjectAMultiFamilyProject(long projectDbId);

        bool IsProjectATractProject(long projectDbId);

        void RefreshProjectWithoutChildren(Project project);

        void RefreshProject(Project project);

        Project CreateNewProject(LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.Facility facility);

        LormeNix.Common.BusinessEntities.DirectoryPath GenerateProjectAttachmentFolderPath(Project project);
    }
}
