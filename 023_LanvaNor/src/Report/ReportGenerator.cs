/*
 * Turns a report request into PDF bytes. GenerateReportHeader deserializes a protobuf
 * ReportGeneratedHeader, stores the generated PDF in its reportPdfFile and serializes it back into
 * a new stream. The other GenerateReport overloads fill that field in place or return the bytes.
 * DoGenerateReport builds one ReportGeneralInformation, sets the resource culture, gathers
 * DocumentInfo items (optional cover, then either a summary or a depth-first walk of the folder
 * tree) and renders them all into one PdfDocument. The folder walk sets IsMultiplePages on the
 * shared report information and sets member status values as it goes.
 */
using QualaRio.Lateral;
using QualaRio.Utils;
using LanvaNor.Models;
using LanvaNor.Utils;
using CSUtil.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AlveRen;
using System.Drawing.Printing;
using QualaRio.Load;
using System.Globalization;

namespace LanvaNor.Report
{
    public class ReportGenerator
    {
        /// <summary>
        /// GenerateReport already catches its own errors, so this catch mainly covers deserializing
        /// the input and serializing the output. Those failures give an empty stream instead of an
        /// exception.
        /// </summary>
        public static Stream GenerateReportHeader(Stream rghStream)
        {
            try
            {
                var rgh = ProtoBuf.Serializer.Deserialize<ReportGeneratedHeader>(rghStream);
                rgh.reportPdfFile = ReportGenerator.GenerateReport(rgh.analysisHeader, rgh.solutionHeader);

                var rghOutput = new MemoryStream();
                ProtoBuf.Serializer.Serialize<ReportGeneratedHeader>(rghOutput, rgh);
                // The stream is rewound so the caller reads the serialized header from its start.
                rghOutput.Position = 0;
                return rghOutput;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "GenerateReportHeaderError", LoggingLevel.Error);

                return new MemoryStream();
            }
        }

        /// <summary>
        /// Fills reportPdfFile on the given header in place. On failure it gets the empty array
        /// that GenerateReport returns.
        /// </summary>
        public static void GenerateReport(ReportGeneratedHeader rgh)
        {
            rgh.reportPdfFile = ReportGenerator.GenerateReport(rgh.analysisHeader, rgh.solutionHeader);
        }

        /// <summary>
        /// Any exception in generation is logged, and an empty array is returned as the failure
        /// result.
        /// </summary>
        public static byte[] GenerateReport(ReportDescriptionHeader rdh, SolutionHeader sh)
        {
            try
            {
                return DoGenerateReport(rdh, sh);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "GenerateReportError", LoggingLevel.Error);
                return new byte[0];
            }
        }

        private static byte[] DoGenerateReport(ReportDescriptionHeader rdh, SolutionHeader sh)
        {
            var docInfos = new List<DocumentInfo>();
            var doc = new PdfSharpCore.Pdf.PdfDocument();

            var reportGeneralInfo = GetReportGeneralInformation(rdh);
            // Must run before any engine is created, because report text comes from
            // Resources.Language and Resources.Web, whose Culture this sets.
            SetCulture(reportGeneralInfo.IsFrench);
            // The cover page is added first, so it comes first in the rendered PDF. Like the other
            // steps, a failure is logged under its own tag and rethrown, so GenerateReport still
            // returns an empty array.
            if (rdh.bCoverPage)
            {
                try
                {
                    // The cover engine gets the whole solution collection, not one member's
                    // solution.
                    docInfos.Add(ReportHelper.GetReportEngine(reportGeneralInfo, sh.solutionColl, false).GenerateDocument());
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "C_bCoverPage", LoggingLevel.Error);
                    throw;
                }
            }

            // A summary report replaces the per-folder walk entirely, so member, wall and floor
            // documents are produced only when the summary is disabled.
            if (rdh.summaryReportIsEnable)
            {
                try
                {
                    ReportEngine reportEngine = ReportHelper.GetSummaryReportEngine(reportGeneralInfo, sh);
                    // A null engine means no summary document is added, and rendering still goes
                    // on with whatever is in docInfos.
                    if (reportEngine != null)
                    {
                        var docInfo = reportEngine.GenerateDocument();
                        docInfos.Add(docInfo);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, "summaryReportIsEnable", LoggingLevel.Error);
                    throw;
                }
            }
            else
            {
                // Top-level folders are walked in their stored order, and each adds its documents
                // in turn.
                reportGeneralInfo.AnalysisProblems.folderColl.ForEach(x => docInfos.AddRange(ExploreFolderAndGenerateDocuments(x, sh.solutionColl, reportGeneralInfo)));
            }

            try
            {
                DocumentUtils.RenderDocsToPDF(doc, docInfos, reportGeneralInfo.IsUS, reportGeneralInfo.IsFrench, rdh.bCoverPage);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, "RenderDocsToPDF", LoggingLevel.Error);
                throw;
            }

            return DocumentUtils.SavePDFToBytes(doc);
        }

        /// <summary>
        /// engineeringReport is treated as a flag: any non-zero value turns the engineering report
        /// on. The arguments must keep the constructor's order.
        /// </summary>
        public static ReportGeneralInformation GetReportGeneralInformation(ReportDescriptionHeader rdh)
        {
            var analysis = rdh.payloadHeader.analysisProblem;

            var isFrench = rdh.culture == CultureEnum.French;
            return new ReportGeneralInformation(
                            rdh.printMetricReport
                            , QualaRio.Utils.LocaleUtils.IsUS(rdh)
                            , isFrench
                            , analysis
                            , rdh.source
                            , rdh.reportDetailColl
                            , rdh.bCoverPage
                            , rdh.wallReportType
                            , rdh.printDesignReport
                            , rdh.engineeringReport != 0
                            );
        }

        private static void SetCulture(bool isFrench)
        {
            // Only French gets "fr". Every other culture value falls back to "en".
            var culture = new CultureInfo(isFrench ? "fr" : "en");

            Resources.Language.Culture = culture;
            Resources.Web.Culture = culture;
        }

        /// <summary>
        /// Depth-first recursion. A folder's subfolder documents come first, then its own members
        /// sorted by bookmark name, then each wall with its component documents, then floors.
        /// </summary>
        private static List<DocumentInfo> ExploreFolderAndGenerateDocuments(AnalysisProblems.Folder folder, List<Solution> solutions, ReportGeneralInformation reportGeneralInfo)
        {
            var docs = new List<DocumentInfo>();

            // Subfolders with the most nested subfolders go first. Counts 0, 3, 1 give the order
            // 3, 1, 0, and because OrderByDescending is stable, ties keep their original order.
            var subFolders = folder.subFolderColl.OrderByDescending(x => x.subFolderColl.Count).ToList();
            // IsMultiplePages is only ever OR-ed, so once any folder sets it, it stays true for
            // the rest of the report.
            reportGeneralInfo.IsMultiplePages |= subFolders.Count > 1;
            subFolders.ForEach(x => docs.AddRange(ExploreFolderAndGenerateDocuments(x, solutions, reportGeneralInfo)));

            reportGeneralInfo.IsMultiplePages |= folder.memberPayloadColl.Count > 1 || folder.wallPayloadColl.Count > 1;
            reportGeneralInfo.IsMultiplePages |= reportGeneralInfo.IsMemberDesignReport && reportGeneralInfo.IsEngineeringReport;
            // This marks where the subfolder documents end. Only the later member documents are
            // then sorted by BookmarkName, so [A, B] from subfolders plus members "M2", "M1"
            // become A, B, M1, M2.
            var subFolderDocCount = docs.Count;
            foreach (var memberPayload in folder.memberPayloadColl)
            {
                // A failure on one member is logged and skips only that member. The wall and floor
                // loops below have no such catch.
                try
                {
                    // The design and engineering flags are independent, so one member can produce
                    // two documents.
                    if (reportGeneralInfo.IsMemberDesignReport)
                    {
                        ReportEngine reportEngine = ReportHelper.GetReportEngine(reportGeneralInfo, memberPayload, SolutionUtils.GetMemberSolution(memberPayload, solutions), false);
                        if (reportEngine != null)
                        {
                            docs.Add(reportEngine.GenerateDocument());
                        }
                    }

                    if (reportGeneralInfo.IsEngineeringReport)
                    {
                        ReportEngine reportEngine = ReportHelper.GetEngineeringReportEngine(reportGeneralInfo, memberPayload, SolutionUtils.GetMemberSolution(memberPayload, solutions), false);
                        if (reportEngine != null)
                        {
                            docs.Add(reportEngine.GenerateDocument());
                        }
                    }

                }
                catch (Exception e)
                {
                    Logger.Log(e, "Error in ExploreFolderAndGenerateDocuments", LoggingLevel.Error);
                }
            }

            // Put the walls under after members
            docs = docs.Take(subFolderDocCount).Concat(docs.Skip(subFolderDocCount).OrderBy(x => x.BookmarkName)).ToList();

            foreach (var wallPayload in folder.wallPayloadColl)
            {
                var reportEngine = ReportHelper.GetReportEngine(reportGeneralInfo, wallPayload, solutions, true);
                if (reportEngine != null)
                {
                    docs.Add(reportEngine.GenerateDocument());
                }

                var memberWallPayloads = WallUtils.SortWallMemberPayload(wallPayload);
                // Components with status MS_IGNORE are left out of the critical search and of the
                // component printing below.
                var analysablesComp = memberWallPayloads.Where(x => x.memberPayload.status != MemberPayload.MemberStatus.MS_IGNORE);

                // Only components whose GUID matches a member in this folder are kept. GUIDs are
                // compared element by element, and each one is paired with the folder's payload
                // object, while its solution is looked up with the component's own payload.
                var solutionsList = analysablesComp
                                    .Where(x => folder.memberPayloadColl.Any(y => y.GUID.SequenceEqual(x.memberPayload.GUID)))
                                    .Select(x => new WallComponentReportData(
                                                    folder.memberPayloadColl.First(y => y.GUID.SequenceEqual(x.memberPayload.GUID))
                                                    , SolutionUtils.GetMemberSolution(x.memberPayload, solutions)
                                                    , x.position
                                                    , reportGeneralInfo.IsUS));

                var criticalSolutionsList = WallUtils.GetCriticalWallComponents(wallPayload, solutionsList);
                // This changes the status on the folder's member payloads, so later steps and
                // reports see these critical members as MS_ANALYSIS.
                criticalSolutionsList.ForEach(x => x.Member.status = MemberPayload.MemberStatus.MS_ANALYSIS);

                var reportOnlyCriticalMembers = reportGeneralInfo.WallReportType == WallReportPrintTypeEnum.CriticalAndGoverning;
                var reportGoverningMembersOnly = reportGeneralInfo.WallReportType == WallReportPrintTypeEnum.GoverningMemberOnly;
                // The list of names already printed is rebuilt for each wall, so duplicate names
                // are skipped within one wall but not across walls.
                var memberNamesAlreadyPrinted = new List<string>();
                // GoverningMemberOnly prints each critical component once by name. Any
                // WallReportType other than the two handled here prints only the wall document.
                if(reportGoverningMembersOnly)
                {
                    foreach (var rgm in criticalSolutionsList)
                    {
                        if(!memberNamesAlreadyPrinted.Contains(rgm.Member.memberName))
                        {
                            memberNamesAlreadyPrinted.Add(rgm.Member.memberName);
                            var meReportEngine = ReportHelper.GetReportEngine(reportGeneralInfo, rgm.Member, SolutionUtils.GetMemberSolution(rgm.Member, solutions), true);
                            if (meReportEngine != null)
                            {
                                docs.Add(meReportEngine.GenerateDocument());
                            }

                        }
                    }

                    // Skips the CriticalAndGoverning block for this wall.
                    continue;
                }

                // CriticalAndGoverning prints every non-ignored component once by name, not only
                // the critical ones.
                if (reportOnlyCriticalMembers)
                {
                    foreach(var dc in analysablesComp)
                    {
                        if(!memberNamesAlreadyPrinted.Contains(dc.memberPayload.memberName))
                        {
                            memberNamesAlreadyPrinted.Add(dc.memberPayload.memberName);
                            // The status is set before the engine is requested, so GetReportEngine
                            // receives a payload already marked MS_ANALYSIS.
                            dc.memberPayload.status = MemberPayload.MemberStatus.MS_ANALYSIS;

                            var meReportEngine = ReportHelper.GetReportEngine(reportGeneralInfo, dc.memberPayload, SolutionUtils.GetMemberSolution(dc.memberPayload, solutions), true);
                            if (meReportEngine != null)
                            {
                                docs.Add(meReportEngine.GenerateDocument());
                            }
                        }
                    }
                }

            }

            // Floors come after all walls of the folder and are not checked for duplicates.
            foreach (var floorPayload in folder.floorPayloadColl)
            {
                ReportEngine reportEngine = ReportHelper.GetReportEngine(reportGeneralInfo, floorPayload, solutions, false);
                if (reportEngine != null)
                {
                    docs.Add(reportEngine.GenerateDocument());
                }
            }

            return docs;
        }

        /// <summary>
        /// Flattens the folder tree into report data. Folder members are kept when
        /// ShowMemberInReport allows it, and wall components when they are not MS_IGNORE. A member
        /// listed both in the folder and as a wall component gives two entries.
        /// </summary>
        private static List<MemberReportData> ExploreFolderAndExtractData(AnalysisProblems.Folder folder, List<Solution> solutions, ReportGeneralInformation reportGeneralInfo)
        {
            var data = new List<MemberReportData>();

            folder.subFolderColl.ForEach(x => data.AddRange(ExploreFolderAndExtractData(x, solutions, reportGeneralInfo)));

            foreach (var memberPayload in folder.memberPayloadColl)
            {
                if (SolutionUtils.ShowMemberInReport(memberPayload))
                    data.Add(new MemberReportData(memberPayload, SolutionUtils.GetMemberSolution(memberPayload, solutions), reportGeneralInfo.IsUS));
            }

            foreach (var wallPayload in folder.wallPayloadColl)
            {
                foreach (var comp in wallPayload.memberPayloadColl)
                {
                    if (comp.memberPayload.status != MemberPayload.MemberStatus.MS_IGNORE)
                        data.Add(new MemberReportData(comp.memberPayload, SolutionUtils.GetMemberSolution(comp.memberPayload, solutions), reportGeneralInfo.IsUS));
                }
            }

            // The final sort by member name drops the folder order.
            return data.OrderBy(x => x.Member.memberName).ToList();
        }
    }
}
