/*
 * Search filters for hanger selection: member size, a web stiffener setting and series and model
 * names. The constructor gives zero sizes, SSTHGR_WS_FREE and empty strings, so a new filter
 * serializes Series and Model as "" rather than null.
 */
using Newtonsoft.Json;
using NorreDex.Core.Models;
using GalraRen.Enums;
using System;
using static NorreDex.Core.DaltatoHgrFilterIn;

namespace NorreDex.DesktopAPI.Models.Request
{
    [Serializable]
    public class FiltersModel
    {
        [JsonProperty(PropertyName = "width")]
        public double Width { get; set; }

        [JsonProperty(PropertyName = "depth")]
        public double Depth { get; set; }

        [JsonProperty(PropertyName = "webStiffeners")]
        public SSTHGR_WEB_STIFFENER WebStiffeners { get; set; }

        [JsonProperty(PropertyName = "series")]
        public string Series { get; set; }

        [JsonProperty(PropertyName = "model")]
        public string Model { get; set; }

        public FiltersModel()
        {
            Width = 0;
            Depth = 0;
            WebStiffeners = SSTHGR_WEB_STIFFENER.SSTHGR_WS_FREE;
            Series = "";
            Model = "";
        }
    }
}
