/*
 * Adapts a Project to the attachments source contract. The path lives on the project, and the
 * facility folder comes from the project's facility. Generating a new folder path and saving the
 * project both go through ProjectManagerBC, which is fetched from the mapper on each call.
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
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;

namespace LormeNix.Projects.UI.Shared.Attachments;

public sealed class ProjectSource : AttachmentsSource
{
    private readonly Project _project;

    public ProjectSource(AttachmentPathUpdater updater, Project project)
        : base(updater)
    {
        _project = project;
    }

    public override DirectoryPath AttachmentPath
    {
        get => _project.AttachmentPath;
        protected set => _project.AttachmentPath = value;
    }

    /// <summary>
    /// Project.Facility must be set, or this throws NullReferenceException.
    /// </summary>
    public override string FacilityAttachmentFolder => _project.Facility.ProjectAttachmentFolder;

    public override void CreateRootDirectoryInfo()
    {
        // The updater receives the project itself as the attachable.
        PathUpdater.CreateRootDirectoryInfo(_project);
    }

    protected override DirectoryPath GenerateNewAttachmentPath()
    {
        var projectManager = ManagerBCMapper.Instance
            .GetManagerBC<ProjectManagerBC, Project>();

        return projectManager.GenerateProjectAttachmentFolderPath(_project);
    }

    protected override IList<BrokenRule> UpdateAttachmentPath()
    {
        var projectManager = ManagerBCMapper.Instance
            .GetManagerBC<ProjectManagerBC, Project>();

        // Saves the whole project, not just its path, and returns the broken rules reported by the
        // manager.
        return projectManager.Update(_project);
    }
}
