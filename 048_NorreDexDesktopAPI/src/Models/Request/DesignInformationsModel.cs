/*
 * Two load duration codes sent as plain ints under downloadDurationType and
 * upliftLoadDurationType; both are 0 when unset.
 */
using Newtonsoft.Json;
using GalraRen.Enums;
using System;

namespace NorreDex.DesktopAPI.Models.Request
{
    [Serializable]
    public class DesignInformationsModel
    {
        [JsonProperty(PropertyName = "downloadDurationType")]
        public int DownloadDurationType { get; set; }
        
        [JsonProperty(PropertyName = "upliftLoadDurationType")]
        public int UpliftLoadDurationType { get; set; }
    }
}
