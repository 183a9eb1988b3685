using System;
using System.Linq;
using AlveRen;
using QualaRio.Connections;
using QualaRio.Models;
using Xunit;

namespace Suite.Tests
{
    public class QualaRioTests
    {
        // A 2-ply 1 3/4" x 11 7/8" LVL beam (product 1001 of the shipped catalogue), 4 m long,
        // with one uniform dead side load on its front ply.
        internal static MemberPayload TwoPlyBeam(byte[] guid, float sideLoad)
        {
            var payload = new MemberPayload
            {
                GUID = guid,
                memberTypeEnum = MemberPayload.DesignEngineMemberTypeEnum.MT_DROPPEDFLOORBEAM,
                product = new Product { materialID = 1001, plies = 2 },
                horizontalMemberPayload = new HorizontalMemberPayloadDTO { length = 4.0 },
                loadDurationFactorsInput = new LoadDurationFactorsInput { DeadLoadDuration = 90, LiveLoadDuration = 100, SnowLoadDuration = 115, WindLoadDuration = 160, RoofLiveLoadDuration = 125 },
            };
            var side = new GenericLoad
            {
                loadType = GenericLoadType.LT_LinearLoad,
                load = new Load { start = 0.0, end = 4.0, sideLoadTypeEnum = SideLoadTypeEnum.FRONTSIDE, loadID = 7, description = "Side" },
            };
            side.load.loadComponentColl.Add(new LoadComponent { loadComponentTypeEnum = LoadComponentTypeEnum.DEADLOAD, startValue = sideLoad, endValue = sideLoad });
            var parent = new GenericLoad { loadType = GenericLoadType.LT_LinearLoad, category = GenericLoadCategory.LC_Analysis, load = new Load() };
            parent.loadColl.Add(side);
            payload.loadColl.Add(parent);
            return payload;
        }

        internal static ReportGeneratedHeader Header(MemberPayload payload)
        {
            var rdh = new ReportDescriptionHeader { payloadHeader = new PayloadHeader { analysisProblem = new AnalysisProblems { designMethodEnum = AnalysisProblems.DesignMethodologyEnum.NDS_ASD_US } } };
            var rgh = new ReportGeneratedHeader { analysisHeader = rdh, solutionHeader = new SolutionHeader() };
            rgh.solutionHeader.solutionColl.Add(new Solution { payloadGUID = payload.GUID, isValid = true });
            return rgh;
        }

        [Fact]
        public void ConnectionAlgorithmGivesFastenersForATwoPlyBeamWithASideLoad()
        {
            var payload = TwoPlyBeam(Guid.NewGuid().ToByteArray(), 2000f);
            var rgh = Header(payload);

            new ConnectionFacade().PostAnalysis(rgh, new MemberModel(payload));

            var result = rgh.solutionHeader.solutionColl.Single().connectionResults;
            Assert.NotEqual(ConnectionTypeEnum.NOCONNECTION, result.connectionType);
            Assert.True(result.ocSpacing > 0);
            Assert.True(result.numRows >= 2);
            Assert.Equal(2, payload.connectionsInput.numPlies);
            Assert.Equal(result.connectionType, payload.connectionsInput.connectionType);
        }
    
        [Fact]
        public void SideLoadBeyondEveryPatternCapacityGetsNoConnection()
        {
            var payload = TwoPlyBeam(Guid.NewGuid().ToByteArray(), 500000f);
            var rgh = Header(payload);

            new ConnectionFacade().PostAnalysis(rgh, new MemberModel(payload));

            var result = rgh.solutionHeader.solutionColl.Single().connectionResults;
            Assert.Equal(ConnectionTypeEnum.NOCONNECTION, result.connectionType);
            Assert.True(result.sideLoading > 0);
        }

        [Fact]
        public void CoincidentSnowAndWindLoadsMergeKeepingTheirNegativeTerms()
        {
            var payload = new MemberPayload { horizontalMemberPayload = new HorizontalMemberPayloadDTO { length = 4.0 } };
            var parent = new GenericLoad { loadType = GenericLoadType.LT_LinearLoad, category = GenericLoadCategory.LC_Analysis, load = new Load() };
            var snow = new GenericLoad { loadType = GenericLoadType.LT_LinearLoad, load = new Load { start = 1.0, end = 2.0, loadID = 1 } };
            snow.load.loadComponentColl.Add(new LoadComponent { loadComponentTypeEnum = LoadComponentTypeEnum.SNOW_UNB_O, startValue = 100, endValue = 100 });
            // One load holding a pressure and a suction term of the same wind direction.
            var wind = new GenericLoad { loadType = GenericLoadType.LT_LinearLoad, load = new Load { start = 1.0, end = 2.0, loadID = 2 } };
            wind.load.loadComponentColl.Add(new LoadComponent { loadComponentTypeEnum = LoadComponentTypeEnum.WIND_PRIMARY_PLANNORTH_POS, startValue = 50, endValue = 50 });
            wind.load.loadComponentColl.Add(new LoadComponent { loadComponentTypeEnum = LoadComponentTypeEnum.WIND_PRIMARY_PLANNORTH_NEG, startValue = -30, endValue = -30 });
            parent.loadColl.Add(snow);
            parent.loadColl.Add(wind);
            payload.loadColl.Add(parent);

            var loads = (System.Collections.Generic.List<QualaRio.Interfaces.IConnectionLoad>)typeof(MemberModel)
                .GetMethod("GetLoads", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(new MemberModel(payload), null);

            // One positive load and one negative load, every term kept once.
            Assert.Equal(new[] { 150.0, -30.0 }, loads.Select(l => l.Components().Sum(c => c.StartValue())));
        }
    }
}
