using System.Collections.Generic;
using Newtonsoft.Json;

namespace LormeNix.Foundation.OnlineHelpClient
{
    /// <summary>
    /// An object representing a ToolTip requested from the OnlineHelp API. 
    /// </summary>
    public class ToolTip
    {
        /// <summary>
        /// The unique identifier to use to retrieve this Tooltip
        /// </summary>
        [JsonProperty]
        public string Id { get; set; }

        /// <summary>
        /// The name of the Tooltip
        /// </summary> 
        [JsonProperty]
        public string Name { get; set; }

        /// <summary>
        /// The description of the Tooltip
        /// </summary> 
        [JsonProperty]
        public string Description { get; set; }

        /// <summary>
        /// The links path the Tooltip is associated with
        /// </summary> 
        [JsonProperty]
        public List<ToolTipResource> LinkedResources { get; set; }
    }
}
