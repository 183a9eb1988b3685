/*
 * Wraps a list of builders with a success flag and a list of message strings in one response.
 */
using System.Collections.Generic;

namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class BuildersResponse
    {
        public List<BuilderDTO> ReturnObject { get; set; }
        public bool Success { get; set; }
        public List<string> Message { get; set; }
    }
    
}
