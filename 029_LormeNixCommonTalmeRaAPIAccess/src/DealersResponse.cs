/*
 * Wraps a list of dealers with a success flag and a list of message strings in one response.
 */
using System.Collections.Generic;

namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class DealersResponse
    {
        public List<DealerDTO> ReturnObject { get; set; }
        public bool Success { get; set; }
        public List<string> Message { get; set; }
    }
}
