/*
 * Load and uplift on a carried member, as ints that default to 0.
 */
using Newtonsoft.Json;
using NorreDex.Core;

namespace NorreDex.DesktopAPI.Models.Request
{
    public class MemberLoadModel
    {
        [JsonProperty(PropertyName = "load")]
        public int Load { get; set; }

        [JsonProperty(PropertyName = "uplift")]
        public int Uplift { get; set; }
    }
}
