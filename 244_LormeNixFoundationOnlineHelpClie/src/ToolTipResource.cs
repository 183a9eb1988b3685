using Newtonsoft.Json;
using System;

namespace LormeNix.Foundation.OnlineHelpClient
{
    /// <summary>
    /// An object representing a link path a ToolTip is related to. 
    /// </summary>
    public class ToolTipResource
    {
        /// <summary>
        /// The unique identifier to use to retrieve this ToolTip Resource
        /// </summary>
        [JsonProperty]
        public int Id { get; set; }

        /// <summary>
        /// The name of the ToolTip Resource
        /// </summary> 
        [JsonProperty]
        public string Description { get; set; }

        /// <summary>
        /// The type of ToolTip Resource
        /// </summary> 
        [JsonProperty]
        public byte Type { get; set; }

        /// <summary>
        /// The URL linked to the ToolTip
        /// </summary> 
        [JsonProperty]
        public string URL { get; set; }
    }
}
