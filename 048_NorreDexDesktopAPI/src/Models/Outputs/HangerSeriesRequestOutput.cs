using Newtonsoft.Json;
using NorreDex.Core.Models;
using GalraRen.Enums;

namespace NorreDex.DesktopAPI.Models.Outputs
{
    public class HangerSeriesRequestOutput
    {
        [JsonIgnore]
        public DALTATO_BUILDING_CODE BuildingCode { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Building codes up to DALTATO_BUILDING_ICC map to "US", all later values to "CA", so enum
        /// order decides the locale.
        /// </summary>
        [JsonProperty(PropertyName = "locale")]
        public string Locale { get => BuildingCode <= DALTATO_BUILDING_CODE.DALTATO_US_LAST ? "US" : "CA"; }

        public HangerSeriesRequestOutput()
        {
        }

        public HangerSeriesRequestOutput(Serie serie, DALTATO_BUILDING_CODE buildingCode)
        {
            BuildingCode = buildingCode;
            Name = serie.Name;
        }
    }
}
