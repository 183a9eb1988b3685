/*
 * Groups one project's attachments with the project, dealer and builder names and ids.
 */
using System.Collections.Generic;

namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class ProjectAttachmentDTO : IProjectAttachmentDTO
    {
        public string ProjectName { get; set; }
        public int ProjectId { get; set; }
        public string DealerName { get; set; }
        public int DealerId { get; set; }
        public string BuilderName { get; set; }
        public int BuilderId { get; set; }

        public List<AttachmentDTO> Attachments { get; set; }
        /// <summary>
        /// Builds a new list on each read by copying the references in Attachments. Adding to it
        /// leaves Attachments unchanged, and a null Attachments makes the List constructor throw.
        /// </summary>
        public List<IAttachmentDTO> AttachmentsDto 
        {
            get
            {
                return new List<IAttachmentDTO>(Attachments);
            }
        }
    }
}
