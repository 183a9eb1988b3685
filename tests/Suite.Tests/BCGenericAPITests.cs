using System;
using System.Linq;
using System.Text;
using AlveRen;
using BCGenericAPI;
using Xunit;

namespace Suite.Tests
{
    public class BCGenericAPITests
    {
        // One single-ply 1 1/2" x 9 1/4" member (product 1003), 4 m long, with a uniform
        // 1000 N/m dead load over its whole length, packed in a report description header.
        private static ReportDescriptionHeader Request(byte[] memberGuid)
        {
            var member = new MemberPayload
            {
                GUID = memberGuid,
                memberTypeEnum = MemberPayload.DesignEngineMemberTypeEnum.MT_JOIST,
                product = new Product { materialID = 1003, plies = 1, productWidth = 1.5, productDepth = 9.25 },
                horizontalMemberPayload = new HorizontalMemberPayloadDTO { length = 4.0 },
                loadDurationFactorsInput = new LoadDurationFactorsInput { DeadLoadDuration = 90, LiveLoadDuration = 100, SnowLoadDuration = 115, WindLoadDuration = 160, RoofLiveLoadDuration = 125 },
            };
            var load = new GenericLoad { loadType = GenericLoadType.LT_LinearLoad, load = new Load { start = 0.0, end = 4.0, loadID = 1 } };
            load.load.loadComponentColl.Add(new LoadComponent { loadComponentTypeEnum = LoadComponentTypeEnum.DEADLOAD, startValue = 1000f, endValue = 1000f });
            var parent = new GenericLoad { loadType = GenericLoadType.LT_LinearLoad, load = new Load() };
            parent.loadColl.Add(load);
            member.loadColl.Add(parent);

            var folder = new AnalysisProblems.Folder();
            folder.memberPayloadColl.Add(member);
            var problem = new AnalysisProblems { designMethodEnum = AnalysisProblems.DesignMethodologyEnum.NDS_ASD_US };
            problem.folderColl.Add(folder);
            return new ReportDescriptionHeader { payloadHeader = new PayloadHeader { analysisProblem = problem } };
        }

        [Fact]
        public void GenerateMemberReportPacksTheRequestAndReadsTheServiceAnswer()
        {
            var memberGuid = Guid.NewGuid().ToByteArray();

            var rgh = new BCGenericAPIEngine().GenerateMemberReport(Request(memberGuid));

            var solution = rgh.solutionHeader.solutionColl.Single();
            Assert.True(solution.isValid);
            Assert.Equal(memberGuid, solution.payloadGUID);
            // wL^2/8 at midspan and wL/2 at the ends for 1000 N/m over 4 m (2000 N m and 2000 N),
            // answered in foot-pounds, pounds and inches.
            var moment = solution.horizontalSpanningSolution.positiveMoment;
            Assert.Equal(1475.1, moment.designMoment, 1);
            Assert.Equal(78.74, moment.location, 2);
            Assert.Equal(449.6, solution.horizontalSpanningSolution.endShear.designShear, 1);
            // A dead load alone takes the dead load's duration (90 %) on the section's capacity.
            Assert.Equal(0.9, moment.loadDurationFactor, 3);
            Assert.Equal(4171.2, moment.controlMoment, 1);
            Assert.True(solution.pass);
            // The engine wrote a GUID into the request it sent, and the report came back for it.
            Assert.Equal(16, rgh.analysisHeader.GUID.Length);
            // The report is the PDF design report (part 023) of the analysed member.
            Assert.Equal("%PDF", Encoding.ASCII.GetString(rgh.reportPdfFile, 0, 4));
        }
    }
}
