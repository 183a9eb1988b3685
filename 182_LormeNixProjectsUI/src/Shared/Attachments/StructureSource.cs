/*
 * Adapts a Structure to the attachments source contract. The path is kept on the structure, but
 * the facility folder is taken from the facility of the project passed in. Path generation needs
 * the transaction and the project as well. StructureManagerBC is fetched from the mapper on each
 * call to generate the path or to save the structure.
 */
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Foundation.Validation;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;

namespace LormeNix.Projects.UI.Shared.Attachments;

public sealed class StructureSource : AttachmentsSource
{
    private readonly Project _project;
    private readonly OrderTransaction _transaction;
    private readonly Structure _structure;

    public StructureSource(AttachmentPathUpdater updater, OrderTransaction transaction, Project project,
        Structure structure)
        : base(updater)
    {
        _project = project;
        _transaction = transaction;
        _structure = structure;
    }

    public override DirectoryPath AttachmentPath
    {
        get => _structure.AttachmentPath;
        protected set => _structure.AttachmentPath = value;
    }

    /// <summary>
    /// This depends on the project, not the structure, so a null project or facility throws here
    /// even though the path itself comes from the structure.
    /// </summary>
    public override string FacilityAttachmentFolder => _project.Facility.StructureAttachmentFolder;

    public override void CreateRootDirectoryInfo()
    {
        PathUpdater.CreateRootDirectoryInfo(_structure);
    }

    protected override DirectoryPath GenerateNewAttachmentPath()
    {
        var structureManager = ManagerBCMapper.Instance
            .GetManagerBC<StructureManagerBC, Structure>();

        // The Edit folder type is always requested.
        return structureManager.GenerateStructureFolderPath(_structure, _transaction, _project, FolderType.Edit);
    }

    protected override IList<BrokenRule> UpdateAttachmentPath()
    {
        var structureManager = ManagerBCMapper.Instance
            .GetManagerBC<StructureManagerBC, Structure>();

        return structureManager.Update(_structure);
    }
}
