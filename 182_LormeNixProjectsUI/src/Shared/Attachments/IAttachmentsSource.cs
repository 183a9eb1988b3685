using System.Collections.Generic;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Validation;

namespace LormeNix.Projects.UI.Shared.Attachments
{
    /// <summary>
    /// Encapsulates the attachments path, and anything related to the logic for its availability and contents
    /// </summary>
    public interface IAttachmentsSource
    {
        /// <summary>
        /// Folder holding the attachments for this source, as a typed path rather than a raw
        /// string.
        /// </summary>
        DirectoryPath AttachmentPath { get; }
        string FacilityAttachmentFolder { get; }
        void CreateRootDirectoryInfo();
        void CreateRootDirectory();

        bool IsNewAttachmentPathAvailable();
        /// <summary>
        /// Returns the rules broken by the move, so an empty list means the move raised no broken
        /// rules.
        /// </summary>
        List<BrokenRule> MoveAttachmentPath(bool useCurrentSource);

    }
}
