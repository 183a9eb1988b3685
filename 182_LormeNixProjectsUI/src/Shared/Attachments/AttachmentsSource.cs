/*
 * Acts as the base for attachment sources. Subclasses supply the current path, how to generate a
 * new one and how to persist it. This class uses those members to create or move the root
 * directory through the path updater given at construction. Each operation assigns the new path to
 * AttachmentPath first and then saves it with UpdateAttachmentPath. If any broken rules come back,
 * it puts the old path back.
 */
using LormeNix.Common.BusinessEntities;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Validation;
using LormeNix.Management.Diagnostics;
using LormeNix.ProjectManagement.Resources;

namespace LormeNix.Projects.UI.Shared.Attachments
{
    public abstract class AttachmentsSource : IAttachmentsSource
    {
        private readonly AttachmentPathUpdater _pathUpdater;

        protected AttachmentsSource(AttachmentPathUpdater pathUpdater)
        {
            _pathUpdater = pathUpdater;
        }
        protected AttachmentPathUpdater PathUpdater
        {
            get
            {
                return _pathUpdater;
            }
        }

        public void CreateRootDirectory()
        {
            Log.Debug($"{nameof(AttachmentsSource)}.{nameof(CreateRootDirectory)}|start|");
            // Only a blank path is replaced by a generated one; an existing path is kept and its
            // directory is simply created.
            if (string.IsNullOrWhiteSpace(AttachmentPath.FullPath))
            {
                DirectoryPath oldPath = AttachmentPath;
                AttachmentPath = GenerateNewAttachmentPath();
                if (!string.IsNullOrWhiteSpace(AttachmentPath.FullPath))
                {
                    IList<BrokenRule> brokenRules = UpdateAttachmentPath();
                    if (brokenRules != null && brokenRules.Any())
                    {
                        // The previous path is restored and the method returns before creating the
                        // directory, so a rejected path is never used on disk.
                        AttachmentPath = oldPath;
                        MessageBoxEx.ShowErrorMessages(Resource.Attachment_FolderPathInvalidTitle, brokenRules);
                        return;
                    }
                }
            }
            // This is also reached when the generated path is blank, in which case the updater
            // receives that blank path.
            PathUpdater.CreateRootDirectory(AttachmentPath.FullPath);
            Log.Debug($"{nameof(AttachmentsSource)}.{nameof(CreateRootDirectory)}|finish|");
        }
        public bool IsNewAttachmentPathAvailable()
        {
            // Returns false when there is no current path or the generated one is blank. Otherwise
            // it is true only when the paths differ ignoring case, so "C:\A\x" against "c:\a\X"
            // counts as unchanged.
            if (!string.IsNullOrWhiteSpace(AttachmentPath.FullPath))
            {
                DirectoryPath newPath = GenerateNewAttachmentPath();
                if (!string.IsNullOrWhiteSpace(newPath.FullPath))
                {
                    bool result = !string.Equals(AttachmentPath.FullPath, newPath.FullPath, System.StringComparison.OrdinalIgnoreCase);
                    Log.Trace($"{nameof(AttachmentsSource)}.{nameof(IsNewAttachmentPathAvailable)}|IsNewAttachmentPathAvailable: {result}|");
                    return result;
                }
            }
            return false;
        }
        public List<BrokenRule> MoveAttachmentPath(bool useCurrentSource)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            DirectoryPath oldPath = AttachmentPath;
            // With no current path nothing is changed and an empty list is returned.
            if (!string.IsNullOrWhiteSpace(AttachmentPath.FullPath))
            {
                AttachmentPath = GenerateNewAttachmentPath();
                // The generated relative path must contain the transaction, project or structure
                // folder name. Otherwise the old path is put back and a single rule keyed
                // "Attachment_FolderPathInvalid" is returned.
                if (AttachmentPath.RelativePath.Contains(Resource.AttachmentFolderName_Transaction) ||
                    AttachmentPath.RelativePath.Contains(Resource.AttachmentFolderName_Project) ||
                    AttachmentPath.RelativePath.Contains(Resource.AttachmentFolderName_Structure))
                {
                    if (!string.IsNullOrWhiteSpace(AttachmentPath.FullPath))
                    {
                        brokenRules.AddRange(UpdateAttachmentPath());
                        if (brokenRules.Any())
                        {
                            AttachmentPath = oldPath;
                        }
                    }

                    // MoveRootDirectory runs even when saving produced rules, and it receives
                    // those rules. The two branches differ only in passing this source or null.
                    if (!useCurrentSource)
                    {
                        PathUpdater.MoveRootDirectory(oldPath, brokenRules, null);
                    }
                    else
                    {
                        PathUpdater.MoveRootDirectory(oldPath, brokenRules, this);
                    }
                }
                else
                {
                    AttachmentPath = oldPath;
                    brokenRules.Add(new BrokenRule("Attachment_FolderPathInvalid"));
                }
            }

            return brokenRules;
        }

        /// <summary>
        /// Gets the attachment directory.
        /// </summary>
        /// <returns>An object that contains the attachment directory information.</returns>
        public abstract DirectoryPath AttachmentPath { get; protected set; }
        public abstract string FacilityAttachmentFolder { get; }
        /// <summary>
        /// Used by create, check and move; a blank FullPath from it means no path could be
        /// generated.
        /// </summary>
        protected abstract DirectoryPath GenerateNewAttachmentPath();
        /// <summary>
        /// Persists whatever AttachmentPath currently holds, so callers assign the property first;
        /// any returned rule means the path was rejected.
        /// </summary>
        protected abstract IList<BrokenRule> UpdateAttachmentPath();
        public abstract void CreateRootDirectoryInfo();
    }
}
