/*
 * A do-nothing attachments source. Its path getter gives a new DirectoryPath built from an empty
 * string on every read, and writes are discarded. Root creation does nothing, the facility folder
 * is null, and UpdateAttachmentPath returns null rather than a list.
 */
using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Validation;

namespace LormeNix.Projects.UI.Shared.Attachments;

public class NullSource : AttachmentsSource
{
    public NullSource(AttachmentPathUpdater PathUpdater)
        : base(PathUpdater)
    {
    }

    public override DirectoryPath AttachmentPath
    {
        get => new DirectoryPath(string.Empty);
        protected set { }
    }

    public override string FacilityAttachmentFolder => null;

    public override void CreateRootDirectoryInfo()
    {
    }

    protected override DirectoryPath GenerateNewAttachmentPath()
    {
        return new DirectoryPath(string.Empty);
    }

    protected override IList<BrokenRule> UpdateAttachmentPath()
    {
        return null;
    }
}
