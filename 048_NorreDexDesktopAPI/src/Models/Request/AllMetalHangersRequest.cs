/*
 * Request body asking for all metal hangers under one building code, sent under the JSON key
 * buildingCode.
 */
using Newtonsoft.Json;
using GalraRen.Enums;

namespace NorreDex.DesktopAPI.Models.Request
{
    public class AllMetalHangersRequest
    {
        [JsonProperty(PropertyName = "buildingCode")]
        public DALTATO_BUILDING_CODE BuildingCode { get; set; }
        public AllMetalHangersRequest(DALTATO_BUILDING_CODE buildingCode)
        {
            BuildingCode = buildingCode;
        }
    }
}
