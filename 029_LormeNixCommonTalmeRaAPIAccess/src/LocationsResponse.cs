/*
 * Wraps a list of locations with a success flag and a list of message strings.
 */
using System.Collections.Generic;

namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class LocationsResponse
    {
        public List<LocationDTO> ReturnObject { get; set; }
        public bool Success { get; set; }
        public List<string> Message { get; set; }
    }
}
