/*
 * Wraps a list of design service tickets with a success flag and a list of message strings.
 */
using System.Collections.Generic;

namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class DesignServiceTicketsResponse
    {
        public List<DesignServiceTicketDTO> ReturnObject { get; set; }
        public bool Success { get; set; }
        public List<string> Message { get; set; }
    }
}
