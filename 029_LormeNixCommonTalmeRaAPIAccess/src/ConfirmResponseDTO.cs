/*
 * Defines the per-file result of a confirm call and the envelope that returns those results with a
 * success flag.
 */
using System.Collections.Generic;

namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class ConfirmResponseDTO : IConfirmResponseDTO
    {
        public string FileName { get; set; }
        public string ReturnCode { get; set; }
        public string ErrorMsg { get; set; }
        public string ModifiedByDisplayName { get; set; }
        public string LastModified { get; set; }
    }

    internal class ConfirmResponse
    {
        /// <summary>
        /// Holds one ConfirmResponseDTO per file, each with its own ReturnCode and ErrorMsg.
        /// </summary>
        public List<ConfirmResponseDTO> ReturnObject { get; set; }
        public bool Success { get; set; }
        public object Messages { get; set; }
    }
}
