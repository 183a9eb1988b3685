using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Linq;
using AlveRen;
using BCGenericAPI;
using LanvaNor;
using LanvaNor.Report;
using LanvaNor.Tables;
using LanvaNor.Utils;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using PdfSharpCore.Pdf.IO;
using RenteVio;
using Xunit;

namespace Suite.Tests
{
    public class DesignReportTests
    {
        // One 12 ft (3.6576 m) beam of product 1003 on two 3.5" wall supports at its ends, with a
        // uniform dead load, designed and ready for its report.
        internal static ReportDescriptionHeader Beam(byte[] memberGuid, MemberPayload.MemberStatus status = MemberPayload.MemberStatus.VALID)
        {
            var beam = new HorizontalMemberPayloadDTO { length = 3.6576 };
            beam.supportColl.Add(new Support { start = 0f, end = 0.0889f, supportType = Support.SupportTypeEnum.WALL });
            beam.supportColl.Add(new Support { start = 3.5687f, end = 3.6576f, supportType = Support.SupportTypeEnum.WALL });
            var member = new MemberPayload
            {
                GUID = memberGuid,
                memberName = "B1",
                status = status,
                memberTypeEnum = MemberPayload.DesignEngineMemberTypeEnum.MT_JOIST,
                product = new Product { materialID = 1003, plies = 1 },
                horizontalMemberPayload = beam,
                loadDurationFactorsInput = new LoadDurationFactorsInput { DeadLoadDuration = 90, LiveLoadDuration = 100, SnowLoadDuration = 115, WindLoadDuration = 160, RoofLiveLoadDuration = 125 },
            };
            var load = new GenericLoad { loadType = GenericLoadType.LT_LinearLoad, load = new Load { start = 0.0, end = 3.6576, loadID = 1 } };
            load.load.loadComponentColl.Add(new LoadComponent { loadComponentTypeEnum = LoadComponentTypeEnum.DEADLOAD, startValue = 1000f, endValue = 1000f });
            var parent = new GenericLoad { loadType = GenericLoadType.LT_LinearLoad, load = new Load() };
            parent.loadColl.Add(load);
            member.loadColl.Add(parent);

            var folder = new AnalysisProblems.Folder();
            folder.memberPayloadColl.Add(member);
            var problem = new AnalysisProblems { designMethodEnum = AnalysisProblems.DesignMethodologyEnum.NDS_ASD_US, project = new AnalysisProblems.Project { name = "Garage" } };
            problem.folderColl.Add(folder);
            return new ReportDescriptionHeader { payloadHeader = new PayloadHeader { analysisProblem = problem }, printDesignReport = true };
        }

        // The solutions come from the generic API (part 030) over the calculation engine stand-in.
        internal static SolutionHeader Solve(ReportDescriptionHeader rdh)
        {
            return new BCGenericAPIEngine().GenerateMemberReport(rdh).solutionHeader;
        }

        private static int PageCount(byte[] pdf)
        {
            using (var document = PdfReader.Open(new MemoryStream(pdf), PdfDocumentOpenMode.Import))
                return document.PageCount;
        }

        [Fact]
        public void GenerateReportDrawsTheMemberOnAPdfPage()
        {
            var rdh = Beam(Guid.NewGuid().ToByteArray());

            var pdf = ReportGenerator.GenerateReport(rdh, Solve(rdh));

            Assert.Equal("%PDF", Encoding.ASCII.GetString(pdf, 0, 4));
            Assert.Equal(1, PageCount(pdf));
        }

        [Fact]
        public void ANotchRepairIsDrawnWhenTheSolutionHasNoCapacityControl()
        {
            // The stand-in engine gives no IRO_Capacity control, so the repair gets no
            // reinforcement; the member's page is still drawn.
            var rdh = Beam(Guid.NewGuid().ToByteArray());
            rdh.payloadHeader.analysisProblem.folderColl[0].memberPayloadColl[0].horizontalMemberPayload.notchRepairColl
                .Add(new HorizontalMemberPayloadDTO.NotchRepair { tag = 1, location = 1.8288, length = 0.1 });

            Assert.Equal(1, PageCount(ReportGenerator.GenerateReport(rdh, Solve(rdh))));
        }

        [Fact]
        public void GenerateReportHeaderFillsThePdfIntoTheSerializedHeader()
        {
            var rdh = Beam(Guid.NewGuid().ToByteArray());
            var request = new MemoryStream();
            ProtoBuf.Serializer.Serialize(request, new ReportGeneratedHeader { analysisHeader = rdh, solutionHeader = Solve(rdh) });
            request.Position = 0;

            var answer = ProtoBuf.Serializer.Deserialize<ReportGeneratedHeader>(ReportGenerator.GenerateReportHeader(request));

            Assert.Equal("%PDF", Encoding.ASCII.GetString(answer.reportPdfFile, 0, 4));
            Assert.Equal("B1", answer.analysisHeader.payloadHeader.analysisProblem.folderColl[0].memberPayloadColl[0].memberName);
        }

        [Fact]
        public void GenerateReportHeaderOnAStreamThatIsNoHeaderGivesAnEmptyStream()
        {
            var answer = ReportGenerator.GenerateReportHeader(new MemoryStream(Encoding.ASCII.GetBytes("not a report header")));

            Assert.Equal(0, answer.Length);
        }

        [Fact]
        public void AMemberLeftOutOfTheReportGivesNoPdf()
        {
            // Only valid or optimised members are reported; with none the document has no page
            // and the generator answers with no bytes.
            var rdh = Beam(Guid.NewGuid().ToByteArray(), MemberPayload.MemberStatus.MS_OTHER);

            Assert.Empty(ReportGenerator.GenerateReport(rdh, Solve(rdh)));
        }

        [Fact]
        public void AReportDatedOnTheHourKeepsItsDate()
        {
            var rdh = Beam(Guid.NewGuid().ToByteArray());
            rdh.payloadHeader.analysisProblem.project.reportDate = new AnalysisProblems.Date { year = 2024, month = 3, day = 5, hours = 9 };

            Assert.Equal("March 5, 2024 09:00:00", ProtoUtils.GetReportDate(ReportGenerator.GetReportGeneralInformation(rdh)));
        }

        [Fact]
        public void AMemberTakesTheSolutionOfItsGuidBeforeOneOfItsEntityId()
        {
            var member = new MemberPayload { GUID = Guid.NewGuid().ToByteArray(), entityID = Guid.NewGuid().ToByteArray() };
            var byEntityId = new Solution { payloadGUID = member.entityID };
            var byGuid = new Solution { payloadGUID = member.GUID };

            Assert.Same(byGuid, SolutionUtils.GetMemberSolution(member, new List<Solution> { byEntityId, byGuid }));
        }

        [Fact]
        public void ACoverPageListsAMemberWithoutControlValues()
        {
            var rdh = Beam(Guid.NewGuid().ToByteArray());
            rdh.bCoverPage = true;
            var solutions = Solve(rdh);
            solutions.solutionColl[0].rawControlValuesColl.Clear();

            Assert.Equal("%PDF", Encoding.ASCII.GetString(ReportGenerator.GenerateReport(rdh, solutions), 0, 4));
        }

        private static string CellText(Table table, int row, int column)
        {
            var paragraph = (Paragraph)table.Rows[row].Cells[column].Elements[0];
            return string.Concat(paragraph.Elements.OfType<Text>().Select(x => x.Content));
        }

        [Fact]
        public void AnEngineeringReportOfAMemberWithErrorsShowsTheErrorTable()
        {
            var rdh = Beam(Guid.NewGuid().ToByteArray());
            var solution = Solve(rdh).solutionColl[0];
            solution.rawControlValuesColl.Clear();
            solution.noteColl.Add(new Note { messageType = Note.DesignNoteMessageTypeEnum.ERROR_LEVEL, strText = SolutionUtils.GetBytes("Span too long") });
            var data = new MemberReportData(rdh.payloadHeader.analysisProblem.folderColl[0].memberPayloadColl[0], solution, true);

            var tables = ReportTablesHelper.GetEngineeringReportTablesEngine(ReportGenerator.GetReportGeneralInformation(rdh), data, true).GetEngineeringReportTables();

            Assert.IsType<ValidationErrorsStrategy>(Assert.Single(tables).TableStrategy);
        }

        [Fact]
        public void TheNotesTableListsOnlyTheNotesFlaggedForTheMemberReport()
        {
            var table = new Table();
            new NotesStrategy
            {
                ReportGeneralInformation = GeneralInformation(),
                Type = TableType.Notes,
                Notes = new List<Note>
                {
                    new Note { messageType = Note.DesignNoteMessageTypeEnum.INFORMATIONAL_LEVEL, strText = SolutionUtils.GetBytes("Shown") },
                    new Note { messageType = Note.DesignNoteMessageTypeEnum.INFORMATIONAL_LEVEL, strText = SolutionUtils.GetBytes("Left out"), includeInMemberReportDesignNotes = false },
                },
            }.DisplayTable(table);

            Assert.Equal(new[] { "Shown" }, table.Rows[1].Cells[0].Elements.OfType<Paragraph>().Select(p => string.Concat(p.Elements.OfType<Text>().Select(x => x.Content))));
        }

        private static LanvaNor.Models.ReportGeneralInformation GeneralInformation()
        {
            return ReportGenerator.GetReportGeneralInformation(Beam(Guid.NewGuid().ToByteArray()));
        }

        [Fact]
        public void TheSummaryPrintsTheHoleMomentAndHoleShearUnderTheirHeaders()
        {
            var rdh = Beam(Guid.NewGuid().ToByteArray());
            var solutions = Solve(rdh);
            var controls = solutions.solutionColl[0].rawControlValuesColl;
            controls.RemoveAll(x => x.complianceType == ControlValueDO.ComplianceTypeEnum.KmyM || x.complianceType == ControlValueDO.ComplianceTypeEnum.VvHD);
            controls.Add(new ControlValueDO { complianceType = ControlValueDO.ComplianceTypeEnum.KmyM, percentAllowable = 40 });
            controls.Add(new ControlValueDO { complianceType = ControlValueDO.ComplianceTypeEnum.VvHD, percentAllowable = 70 });

            var document = new SummaryReportStrategy(ReportGenerator.GetReportGeneralInformation(rdh), solutions).GetDocument();
            var summary = document.LastSection.Elements.OfType<Table>().Single(t => t.Rows.Count > 0 && t.Columns.Count == 21);

            Assert.Equal(new[] { "Hole Moment", "Hole Shear" }, new[] { CellText(summary, 0, 13), CellText(summary, 0, 14) });
            Assert.Equal(new[] { "40.0%", "70.0%" }, new[] { CellText(summary, 2, 13), CellText(summary, 2, 14) });
        }
    }
}
