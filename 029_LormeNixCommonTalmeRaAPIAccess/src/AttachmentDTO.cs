/*
 * Carries one attachment's name, numeric id, folder path and last-modified value as a string,
 * behind IAttachmentDTO.
 */
namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class AttachmentDTO : IAttachmentDTO
    {
        public string AttachmentName { get; set; }
        public int AttachmentId { get; set; }
        public string FolderPath { get; set; }
        public string LastModified { get; set; }
    }
}
