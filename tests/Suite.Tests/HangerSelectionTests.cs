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

        [Fact]
        public void ColumnCapsHoldSideBeamLoadsAndSizesWithinTheirLimits()
        {
            // CCT44 carries 5000 lb (about 22241 N) on its side beam and 14000 lb (about 62275 N) in all.
            ColumnCapInputModel TCap(double sideBeamLoadNewtons)
            {
                var input = EndCap(20000);
                input.columnCapType = ColumnCapModel.CapTypeEnum.T_Cap;
                input.Members.Add(new Member { position = Member.MemberPosition.Side_Beam_A, productClass = Member.MemberMaterial.Beam_VersaLam, plies = 2, width = 0.04445, depth = 0.3016, load = sideBeamLoadNewtons });
                return input;
            }
            Assert.Equal("CCT44", Assert.Single(ColumnCapHelper.GetSimpsonColumnCaps(TCap(20000))).Sku);
            Assert.Empty(ColumnCapHelper.GetSimpsonColumnCaps(TCap(30000)));
            // A size from Min up to Max fits, one above Max does not.
            var range = new ColumnCapModel.GeometryModel.Dimension(0.0889, 0.08, 0.1);
            Assert.True(range.IsValid(0.09));
            Assert.False(range.IsValid(0.12));
        }

        [Fact]
        public void HangerRunnerTakesAnotherFolderWhenTheDefaultOneIsMissing()
        {
            // No Simpson folder stands under bin/bin here, the default the runner looks for.
            string folder = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "simpson-" + System.Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                ColumnCapAPI.HangerAPI.SimpsonHangerRunner.Initialize(folder);
            }
            finally
            {
                System.IO.Directory.Delete(folder);
            }
        }

        [Fact]
        public void HangerApiPassesNoErrorBodyOrTokenOnAndGivesLoadsInNewtons()
        {
            // The stand-in answers an unknown token with 401 and an error body.
            Assert.Equal(string.Empty, SimpsonAPI.GenericAPIResponse("gws/pbs/data", token: "unknown-token"));
            // Nothing listens on port 1, so the call fails; the text names the request, not the token.
            string failure = SimpsonAPI.GenericAPIResponse("http://127.0.0.1:1/gws/pbs/data", token: "secret-token");
            Assert.Contains("127.0.0.1:1/gws/pbs/data", failure);
            Assert.DoesNotContain("secret-token", failure);
            // A hanger's capacity goes from pounds to newtons at 4.4482216152605 N/lb.
            var hanger = ColumnCapAPI.HangerAPI.SimpsonOutputToProtoMapper.ToProto(new ColumnCapAPI.HangerAPI.SimpsonDtos.DaltatoHgrOut6Dto { load = 1000 });
            Assert.Equal(4448.2216152605, hanger.capacities.maxLoad, 6);
        }
    }
}
