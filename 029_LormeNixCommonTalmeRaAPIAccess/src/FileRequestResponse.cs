/*
 * Wraps a list of file requests with a success flag and an untyped Messages value.
 */
using System.Collections.Generic;

namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class FileRequestResponse
    {
        public List<FileRequestDTO> ReturnObject { get; set; }
        public bool Success { get; set; }
        public object Messages { get; set; }
    }
}
