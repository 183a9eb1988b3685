/*
 * Adapts an OrderTransaction to the attachments source contract. The path is stored on the
 * transaction, and the facility folder comes from the project's facility. New paths are built by a
 * static OrderTransactionManagerBC helper from the transaction and the project. Saving goes
 * through a manager instance fetched from the mapper.
 */
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BusinessEntities;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.GeneralConfigurations;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.PlanConfiguration;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;

namespace LormeNix.Projects.UI.Shared.Attachments;

public sealed class TransactionSource : AttachmentsSource
{
    private readonly Project _project;
    private readonly OrderTransaction _transaction;

    public TransactionSource(AttachmentPathUpdater updater, OrderTransaction transaction, Project project)
        : base(updater)
    {
        _project = project;
        _transaction = transaction;
    }

    public override DirectoryPath AttachmentPath
    {
        get => _transaction.AttachmentPath;
        protected set => _transaction.AttachmentPath = value;
    }

    /// <summary>
    /// A null project or project facility throws here, because the transaction alone does not
    /// supply the folder.
    /// </summary>
    public override string FacilityAttachmentFolder => _project.Facility.TransactionAttachmentFolder;

    public override void CreateRootDirectoryInfo()
    {
        PathUpdater.CreateRootDirectoryInfo(_transaction);
    }

    protected override DirectoryPath GenerateNewAttachmentPath()
    {
        // No mapper lookup is needed here because the path generator is static.
        return OrderTransactionManagerBC.GenerateTransactionAttachmentFolderPath(_transaction, _project);
    }

    protected override IList<BrokenRule> UpdateAttachmentPath()
    {
        var orderTransactionManager = ManagerBCMapper.Instance.GetManagerBC<OrderTransactionManagerBC,
            OrderTransaction>();

        // Returns the broken rules from saving the whole transaction.
        return orderTransactionManager.Update(_transaction);
    }
}
