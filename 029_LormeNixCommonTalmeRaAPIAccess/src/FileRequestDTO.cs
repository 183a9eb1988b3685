/*
 * Describes one file transfer request and its outcome: the owning organization, builder and
 * project, the attachment with its lock, collision and overwrite values, status and error fields,
 * and a nested FileAccessDTO.
 */
namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class FileRequestDTO : IFileRequestDTO
    {
        public int OwningOrganizationId { get; set; }
        public int BuilderId { get; set; }
        public int ProjectId { get; set; }
        public string FileName { get; set; }
        public string AttachmentId { get; set; }
        public string LockId { get; set; }
        public string CollisionId { get; set; }
        public string OverwriteToken { get; set; }
        public string ModifiedByDisplayName { get; set; }
        public string ErrorMsg { get; set; }
        public string ReturnCode { get; set; }
        public string Status { get; set; }
        public string AttachmentType { get; set; }
        public FileAccessDTO FileAccess { get; set; }
        /// <summary>
        /// Interface view of FileAccess; it is null when no access block was set.
        /// </summary>
        public IFileAccessDTO FileAccessDto { get => FileAccess; }
        public string CreatedDate { get; set; }
        public string LastModified { get; set; }
        public string FolderPath { get; set; }
    }
}
