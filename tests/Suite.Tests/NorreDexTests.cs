using System.Collections.Generic;
using System.Linq;
using GalraRen.Enums;
using NorreDex.Core;
using NorreDex.DesktopAPI;
using NorreDex.DesktopAPI.Models;
using NorreDex.DesktopAPI.Models.Request;
using Xunit;

namespace Suite.Tests
{
    // The connector selector of part 016, and the desktop API of part 048 over it, with the
    // catalogues 016 ships in bin/Data (a LUS series of three face-mount hangers and an HU210, the
    // same models in the US and the Canadian file).
    public class NorreDexTests
    {
        static DaltatoHgrIn6 Joist2x10OnHeader(DALTATO_BUILDING_CODE code, int load, SSTHGR_MATL joistType = SSTHGR_MATL.SSTHGR_MATL_SAWN_DF)
        {
            var input = new DaltatoHgrIn6 { buildingCode = code, manufacturer = DALTATO_MANUFACTURER.DALTATO_GALTENIX, loadType = 100, upliftType = 160 };
            input.header.type = SSTHGR_MATL.SSTHGR_MATL_SAWN_DF;
            input.header.width = 3.5;
            input.header.height = 11.25;
            input.header.ply = 1;
            input.joist[0].type = joistType;
            input.joist[0].width = 1.5;
            input.joist[0].height = 9.25;
            input.joist[0].ply = 1;
            input.joist[0].loads.load = load;
            return input;
        }

        static DaltatoHgrResults6 Select(DaltatoHgrIn6 input)
        {
            List<DaltatoHgrResults6> results;
            var status = new NorreDex.Core.NorreDex().Calculate(new List<DaltatoHgrIn6> { input }, out results);
            Assert.Equal(DALTATOConnectorError.DALTATO_ERROR_NONE, status.Code);
            return results.Single();
        }

        static string List(List<DaltatoHgrOut6> outputs) =>
            string.Join(" | ", outputs.Select(o => $"{o.model} {o.load} ici {o.ici} ${o.msrp}"));

        static FlushRequest FlushJoistOnHeader(DALTATO_BUILDING_CODE code, int load) => new FlushRequest
        {
            FlushOption = "TOP",
            BuildingCode = code,
            Manufacturer = DALTATO_MANUFACTURER.DALTATO_GALTENIX,
            Sort = SSTHGR_SORT.SSTHGR_SORT_ICI,
            HangerOptions = new HangerOptionsModel(),
            DesignInformations = new DesignInformationsModel { DownloadDurationType = 100, UpliftLoadDurationType = 160 },
            CarryingMember = new FlushCarryingModel { Material = SSTHGR_MATL.SSTHGR_MATL_SAWN_DF, Width = 3.5, Depth = 11.25, Ply = 1 },
            CarriedMembers = { new JoistCarriedModel { Material = SSTHGR_MATL.SSTHGR_MATL_SAWN_DF, Width = 1.5, Depth = 9.25, Ply = 1, Loads = { Load = load } } },
        };

        [Fact]
        public void DesktopApiListsTheHangersThatCarryTheJoistWithTheirCosts()
        {
            // The dev environment asks the online service for no token when the API is made.
            var api = new API(new DesktopAPISettings { environment = Enums.APIenvironment.Dion, useOfflineAPI = true, timeoutMs = 200 });

            var us = api.GetHangers(FlushJoistOnHeader(DALTATO_BUILDING_CODE.DALTATO_IBC_2018, 300)).Outputs.Single();
            // LUS26 is too short for a 2x10; the rest are ranked by cost index, the cheapest at 100.
            Assert.Equal("LUS28 390 ici 100 $1.35 | LUS210 390 ici 121 $1.65 | HU210 1150 ici 329 $4.9", List(us.Outputs));
            Assert.Equal(new[] { 6, 0 }, us.Outputs[0].hNailQty);
            Assert.Equal(DALTATO_NAIL.DALTATO_NAIL_10D, us.Outputs[0].hNailType[0]);
            Assert.Contains("Install with all specified fasteners.", us.Outputs[0].notes);

            // The Canadian catalogue holds the same models; its rows carry their table loads.
            var ca = api.GetHangers(FlushJoistOnHeader(DALTATO_BUILDING_CODE.DALTATO_NBCC_2020, 1000)).Outputs.Single();
            Assert.Equal("LUS28 1050 ici 100 $1.35 | LUS210 1235 ici 121 $1.65 | HU210 2215 ici 329 $4.9", List(ca.Outputs));
        }

        // A request whose carried members were left out is refused as a bad request that says
        // why, like any request the mapping drops.
        [Fact]
        public void AFlushRequestWithoutCarriedMembersIsRefusedWithTheReason()
        {
            var api = new API(new DesktopAPISettings { environment = Enums.APIenvironment.Dion, useOfflineAPI = true, timeoutMs = 200 });
            var request = FlushJoistOnHeader(DALTATO_BUILDING_CODE.DALTATO_IBC_2018, 300);
            request.CarriedMembers = null;

            var refusal = Assert.Throws<NorreDex.Core.Exceptions.BadRequestException>(() => api.GetHangersMultiple(new List<FlushRequest> { request }));
            Assert.Equal("Request payload", refusal.Errors.Single().Name);
        }

        [Fact]
        public void UsCapacityComesFromTheJoistNailsAndLeavesOutTheWeakHangers()
        {
            // Four 10d joist nails through 18 ga steel hold 390 lbs, ten through 12 ga 1150 lbs,
            // below the 1235 and 2215 of the catalogue rows.
            var result = Select(Joist2x10OnHeader(DALTATO_BUILDING_CODE.DALTATO_IBC_2018, 1000));

            Assert.Equal("HU210 1150 ici 100 $4.9", List(result.outputs));
            Assert.Equal(10, result.outputs[0].jNailQty);
        }

        [Fact]
        public void CanadianSelectionCutsSpfJoistsOnRowsNotRatedForThem()
        {
            // An SPF joist on rows not rated for it keeps 71 percent: 1235 -> 876.85 -> 875.
            Assert.Equal("LUS210 875 ici 100 $1.65 | HU210 1575 ici 271 $4.9",
                List(Select(Joist2x10OnHeader(DALTATO_BUILDING_CODE.DALTATO_NBCC_2020, 800, SSTHGR_MATL.SSTHGR_MATL_SAWN_SPF)).outputs));
        }

        [Fact]
        public void SortByHeaderNailsRanksTheHangersByTheirHeaderNailCount()
        {
            var input = Joist2x10OnHeader(DALTATO_BUILDING_CODE.DALTATO_IBC_2018, 300);
            input.sort = SSTHGR_SORT.SSTHGR_SORT_HNAIL;

            Assert.Equal("LUS28 6 | LUS210 8 | HU210 18",
                string.Join(" | ", Select(input).outputs.Select(o => $"{o.model} {o.hNailQty[0]}")));
        }

        [Fact]
        public void RequestsOutsideTheRulesAreRefused()
        {
            List<DaltatoHgrResults6> results;
            var input = Joist2x10OnHeader(DALTATO_BUILDING_CODE.DALTATO_BUILDING_CODE_INVALID, 300);
            Assert.Equal(DALTATOConnectorError.DALTATO_ERROR_BUILDING, new NorreDex.Core.NorreDex().Calculate(new List<DaltatoHgrIn6> { input }, out results).Code);

            // A joist the size table does not hold: the error text comes from the catalogue's notes.
            input = Joist2x10OnHeader(DALTATO_BUILDING_CODE.DALTATO_IBC_2018, 300);
            input.joist[0].height = 13.5;
            var result = Select(input);
            Assert.Equal(DALTATOConnectorError.DALTATO_HGR_ERROR_JOIST, result.errors.Code);
            Assert.Equal("The joist size or material is not in the catalogue.", result.errors.Text);
            Assert.Null(result.outputs);

            // The US selector refuses the angled styles; ANY (above) and FACE pass.
            input = Joist2x10OnHeader(DALTATO_BUILDING_CODE.DALTATO_IBC_2018, 300);
            input.style = SSTHGR_STYLE.SSTHGR_STYLE_VA;
            Assert.Equal(DALTATOConnectorError.DALTATO_HGR_ERROR_STYLE, Select(input).errors.Code);
            input.style = SSTHGR_STYLE.SSTHGR_STYLE_FACE;
            Assert.Equal(3, Select(input).outputs.Count);
        }
    }
}
