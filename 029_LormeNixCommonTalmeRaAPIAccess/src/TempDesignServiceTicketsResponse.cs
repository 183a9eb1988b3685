/*
 * Wraps a list of temporary design service tickets with a success flag and message strings.
 */
using System.Collections.Generic;

namespace LormeNix.Common.TalmeRaAPIAccess
{
  internal class TempDesignServiceTicketsResponse
  {
    public List<TempDesignServiceTicketDTO> ReturnObject { get; set; }
    public bool Success { get; set; }
    public List<string> Message { get; set; }
  }
}
