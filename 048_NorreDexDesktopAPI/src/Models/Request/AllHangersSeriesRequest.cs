/*
 * Request body asking for all hanger series under one building code, sent under the JSON key
 * buildingCode.
 */
using Newtonsoft.Json;
using GalraRen.Enums;

namespace NorreDex.DesktopAPI.Models.Request
{
    public class AllHangersSeriesRequest
    {
        [JsonProperty(PropertyName = "buildingCode")]
        public DALTATO_BUILDING_CODE BuildingCode { get; set; }

        public AllHangersSeriesRequest(DALTATO_BUILDING_CODE buildingCode)
        {
            BuildingCode = buildingCode;
        }
    }
}
