using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using ConnectorInformation = AlveRen.ConnectorInformation;
using AnalysisProblems = AlveRen.AnalysisProblems;
using BCCalcHangerEngine;
using ColumnCapAPI;
using SimpsonPbsService;
using Xunit;

namespace Suite.Tests
{
    // Inside the namespace: part 080 declares a top-level namespace Member.
    using Member = ColumnCapAPI.ColumnCapInputModel.ConnectingMember;

    public class HangerSelectionTests
    {
        // Joist sawn (0) on a sawn header (0); field 3 is the joist height, 4 its width, 5 and 6
        // the header width and height, 15 the premium setting.
        const string SawnJoist2x6 = "0;0;0;5.5;1.5;3;7.25;1;1000;0;0;0;0;0;0;0;0;0";

        [Fact]
        public void CanadianWrapperCountsAndReadsTheHangersThatFitTheJoist()
        {
            var wrapper = SimpsonWrapper.Instance;

            Assert.Equal(2, wrapper.GetHangers(SawnJoist2x6, " "));
            // model;seat;load;uplift;face nails;top flange nails;joist nails;width;height;note;cost index
            Assert.Equal("JUS26;1.5;1165;785;4-10d;;4-10d;1.5625;6.5;None;1", wrapper.GetHanger(0));
            Assert.StartsWith("LUS26;", wrapper.GetHanger(1));
        }

        [Fact]
        public void CanadianWrapperGivesZeroWhenTheSelectorRefusesTheRequest()
        {
            // A header height of 0 parses but the selector refuses it.
            Assert.Equal(0, SimpsonWrapper.Instance.GetHangers("0;0;0;5.5;1.5;3;0;1;1000;0;0;0;0;0;0;0;0;0", " "));
            // A field that does not parse is not caught.
            Assert.Throws<System.FormatException>(() => SimpsonWrapper.Instance.GetHangers("0;0;0;x;1.5;3;7.25;1;1000;0;0;0;0;0;0;0;0;0", " "));
        }

        [Fact]
        public void HangerEngineIsOnlyMadeForSimpsonAndUsp()
        {
            Assert.NotNull(HangerHelper.GetHangerEngine(default(AnalysisProblems.DesignMethodologyEnum), ConnectorInformation.HangerManufacturerEnum.kHangerUSP));
            Assert.Null(HangerHelper.GetHangerEngine(default(AnalysisProblems.DesignMethodologyEnum), ConnectorInformation.HangerManufacturerEnum.kHangerCullen));
        }
    }

    public sealed class ColumnCapCatalogFixture : System.IDisposable
    {
        public readonly SimpsonPbsServiceStandIn Service;

        public ColumnCapCatalogFixture()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string prefix = "http://127.0.0.1:" + port + "/";
            Service = new SimpsonPbsServiceStandIn(prefix, "suite-client", "suite-secret");
            SimpsonAPI.baseURL = prefix;
            SimpsonCapWrapper.ClientId = "suite-client";
            SimpsonCapWrapper.ClientSecret = "suite-secret";
        }

        public void Dispose() => Service.Dispose();
    }

    public class ColumnCapTests : IClassFixture<ColumnCapCatalogFixture>
    {
        static ColumnCapInputModel EndCap(double mainBeamLoadNewtons)
        {
            var input = new ColumnCapInputModel { columnCapType = ColumnCapModel.CapTypeEnum.End_Cap };
            // 3.5 in LVL column; the main beam is two 1.75 in LVL plies, looked up as 3.5 in.
            input.Members.Add(new Member { position = Member.MemberPosition.Column, productClass = Member.MemberMaterial.Column_LVL, plies = 1, width = 0.0889, depth = 0.0889 });
            input.Members.Add(new Member { position = Member.MemberPosition.Main_Beam, productClass = Member.MemberMaterial.Beam_VersaLam, plies = 2, width = 0.04445, depth = 0.3016, load = mainBeamLoadNewtons, uplift = 2000 });
            return input;
        }

        [Fact]
        public void HangerEngineSelectsTheColumnCapsThatFitTheMembersAndLoads()
        {
            List<ColumnCapModel> caps = ColumnCapHelper.GetSimpsonColumnCaps(EndCap(20000));

            var cap = Assert.Single(caps);
            Assert.Equal("CC44", cap.Sku);
            Assert.Equal(41.5, cap.Installation.InstalledCost);
            Assert.Equal(10000 * 4.4482216152605, cap.Capacities.MainBeam.Download, 6);
        }

        [Fact]
        public void ColumnCapRulesLoadsStyleAndRotation()
        {
            // Over the main beam capacity of 10000 lb (about 44482 N).
            Assert.Empty(ColumnCapHelper.GetSimpsonColumnCaps(EndCap(45000)));
            // The same sku is found per style and rotation.
            Assert.True(ColumnCapHelper.GetSimpsonColumnCap("CC44", ColumnCapModel.CapTypeEnum.Mid_Cap, true).AllowRotation);
            Assert.Null(ColumnCapHelper.GetSimpsonColumnCap("CC44", ColumnCapModel.CapTypeEnum.Mid_Cap, false));
            // Skus with an X are dropped from the catalog.
            Assert.Null(ColumnCapHelper.GetSimpsonColumnCap("ECC44X", ColumnCapModel.CapTypeEnum.End_Cap, false));
        }
    }
}
