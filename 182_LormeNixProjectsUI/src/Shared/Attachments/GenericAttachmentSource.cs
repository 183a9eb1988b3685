/*
 * Adapts any IGenericSourceFileAttachable to the attachments source contract, reading and writing
 * the path on the wrapped object and taking the facility folder from it. It neither builds a new
 * path nor persists anything.
 */
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Validation;
using LormeNix.ProjectManagement.BusinessEntities;

namespace LormeNix.Projects.UI.Shared.Attachments;

public sealed class GenericAttachmentSource : AttachmentsSource
{
    private readonly IGenericSourceFileAttachable attachable;

    public GenericAttachmentSource(AttachmentPathUpdater updater, IGenericSourceFileAttachable attachable)
        : base(updater)
    {
        this.attachable = attachable;
    }

    public override DirectoryPath AttachmentPath
    {
        get { return attachable.AttachmentPath; }
        protected set { attachable.AttachmentPath = value; }
    }

    public override string FacilityAttachmentFolder => attachable.FacilityAttachmentFolder;

    public override void CreateRootDirectoryInfo()
    {
        PathUpdater.CreateRootDirectoryInfo(attachable);
    }

    protected override DirectoryPath GenerateNewAttachmentPath()
    {
        // Offers the existing path as the new one, or null when its FullPath is null, empty or
        // whitespace; a null AttachmentPath throws here.
        return string.IsNullOrWhiteSpace(attachable.AttachmentPath.FullPath) ? null : attachable.AttachmentPath;
    }

    protected override IList<BrokenRule> UpdateAttachmentPath()
    {
        return new List<BrokenRule>();
    }
}
