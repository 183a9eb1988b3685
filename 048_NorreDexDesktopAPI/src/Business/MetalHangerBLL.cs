/*
 * Reads the hanger catalogue for a building code from the core engine, creating a new engine for
 * each call. Each core Hanger or Serie is projected into an output model that also carries the
 * building code. An empty result from the engine yields an empty list.
 */
using NorreDex.Core;
using NorreDex.DesktopAPI.Models.Outputs;
using GalraRen.Enums;
using System.Collections.Generic;
using System.Linq;
namespace NorreDex.DesktopAPI.Business
{
    public class MetalHangerBLL
    {
        public List<MetalHangerRequestOutput> GetAllMetalHangers (DALTATO_BUILDING_CODE buildingCode)
        {
            Core.NorreDex shs = new Core.NorreDex();
            List<Core.Models.Hanger> hangers = shs.GetAllMetalHangers(buildingCode);
            return hangers.Select(h => new MetalHangerRequestOutput(h, buildingCode)).ToList();
        }

        public List<HangerSeriesRequestOutput> GetAllHangersSeries (DALTATO_BUILDING_CODE buildingCode)
        {
            Core.NorreDex shs = new Core.NorreDex();
            List<Core.Models.Serie> hangerSeries = shs.GetAllHangersSeries(buildingCode);
            return hangerSeries.Select(h => new HangerSeriesRequestOutput(h, buildingCode)).ToList();
        }
    }
}
