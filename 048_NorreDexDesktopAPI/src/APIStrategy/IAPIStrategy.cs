/*
 * Contract shared by the offline and online strategies: single and batched flush hanger selection,
 * plus catalogue lookups of hanger series and metal hangers filtered by building code.
 */
using NorreDex.DesktopAPI.Models.Outputs;
using NorreDex.DesktopAPI.Models.Request;
using GalraRen.Enums;
using System.Collections.Generic;

namespace NorreDex.DesktopAPI.APIStrategy
{
    internal interface IAPIStrategy
    {
        HangerOutput GetHangers(FlushRequest pInput);
        HangerOutput GetHangersMultiple(List<FlushRequest> pInputList);
        List<HangerSeriesRequestOutput> GetAllHangersSeries(DALTATO_BUILDING_CODE buildingCode);
        List<MetalHangerRequestOutput> GetAllMetalHangers(DALTATO_BUILDING_CODE buildingCode);
    }
}
