/*
 * Wraps a list of project attachment groups with a success flag and untyped messages.
 */
using System.Collections.Generic;

namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class ProjectAttachmentsResponse
    {
        public List<ProjectAttachmentDTO> ReturnObject { get; set; }
        public bool Success { get; set; }
        public List<object> Messages { get; set; }
    }
}
