/*
 * Chooses which header strategy a new HeaderEngine wraps, with one overload per report kind:
 * member, wall, floor, multi-member cover page, summary and engineering member reports. Each call
 * returns a fresh engine. The choice depends on cover-page status, horizontal versus vertical, and
 * member-type flags or the member's type enum.
 */
using System.Collections.Generic;
using LanvaNor.Models;
using LanvaNor.Report.Header;
using LanvaNor.Report.Tables;
using LanvaNor.Tables;
using AlveRen;
using MigraDocCore.DocumentObjectModel;
using System.Linq;

namespace LanvaNor
{
    public class HeaderHelper
    {
        /// <summary>
        /// The cover page takes priority: when IsCoverPage is set, isHorizontal, isJoist and
        /// isRafter are ignored. For horizontal members isJoist is checked before isRafter, so both
        /// true gives the joist header; a member that is not horizontal always gets the vertical
        /// header.
        /// </summary>
        public static HeaderEngine GetHeaderEngine(ReportGeneralInformation reportGeneralInformation, MemberReportData data, 
            bool isHorizontal = false, bool isJoist = false, bool isRafter = false)
        {
            HeaderEngine headerEngine = null;

            if (reportGeneralInformation.IsCoverPage)
                headerEngine = new HeaderEngine(new CoverPageMemberHeaderStrategy(data, reportGeneralInformation));
            else if (isHorizontal)
            {
                if (isJoist)
                    headerEngine = new HeaderEngine(new JoistReportHeaderStrategy(data, reportGeneralInformation));
                else if (isRafter)
                    headerEngine = new HeaderEngine(new RafterReportHeaderStrategy(data, reportGeneralInformation));
                else
                    headerEngine = new HeaderEngine(new HorizontalReportHeaderStrategy(data, reportGeneralInformation));
            }
            else
            {
                headerEngine = new HeaderEngine(new VerticalReportHeaderStrategy(data, reportGeneralInformation));
            }
            return headerEngine;
        }

        /// <summary>
        /// Walls get the cover-page wall header when IsCoverPage is set and the wall report header
        /// otherwise; build number, code report and orientation pass to either one unchanged.
        /// </summary>
        public static HeaderEngine GetHeaderEngine(ReportGeneralInformation reportGeneralInformation, WallPayload wallPayload, int buildNumber, string codeReport, Orientation orientation)
        {
            HeaderEngine headerEngine = null;
            if (reportGeneralInformation.IsCoverPage)
                headerEngine = new HeaderEngine(new CoverPageWallHeaderStrategy(wallPayload, reportGeneralInformation, buildNumber, codeReport, orientation));
            else
                headerEngine = new HeaderEngine(new WallReportHeaderStrategy(wallPayload, reportGeneralInformation, buildNumber, codeReport, orientation));

            return headerEngine;
        }

        /// <summary>
        /// Floors have a single header strategy with no cover-page case.
        /// </summary>
        public static HeaderEngine GetHeaderEngine(ReportGeneralInformation reportGeneralInformation, FloorPayload floorPayload, int buildNumber, string codeReport, Orientation orientation)
        {
            HeaderEngine headerEngine = new HeaderEngine(new FloorReportHeaderStrategy(floorPayload, reportGeneralInformation, buildNumber, codeReport, orientation));
            return headerEngine;
        }

        /// <summary>
        /// Builds the cover page for a list of several members.
        /// </summary>
        public static HeaderEngine GetHeaderEngine(ReportGeneralInformation reportGeneralInformation, List<MemberReportData> dataList)
        {
            return new HeaderEngine(new CoverPageHeaderStrategy(dataList, reportGeneralInformation));
        }

        public static HeaderEngine GetHeaderEngine(ReportGeneralInformation reportGeneralInformation, SolutionHeader sh)
        {
            // Takes the build number from the first solution in the header's collection, falling
            // back to 0 when the header or its collection is null or the collection is empty; for
            // example, a null sh gives 0.
            var buildNumber = sh != null && sh.solutionColl != null && sh.solutionColl.Count > 0 ? sh.solutionColl.ElementAt(0).buildNumber : 0;
            return new HeaderEngine(new SummaryHeaderStrategy(reportGeneralInformation, buildNumber));
        }

        /// <summary>
        /// Unlike GetHeaderEngine, the member type is read from data.Member.memberTypeEnum instead
        /// of flags, and there is no cover-page case. A horizontal member that is not a joist,
        /// rafter or roof beam gets the generic horizontal engineering header, and data is
        /// dereferenced only on the horizontal path.
        /// </summary>
        public static HeaderEngine GetEngineeringHeaderEngine(ReportGeneralInformation reportGeneralInformation, MemberReportData data, bool isHorizontal = false)
        {
            HeaderEngine headerEngine = null;

            if (isHorizontal)
            {
                if (data.Member.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.MT_JOIST)
                    headerEngine = new HeaderEngine(new Report.Tables.EngineeringJoistReportHeaderStrategy(data, reportGeneralInformation));
                else if (data.Member.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.MT_RAFTER)
                    headerEngine = new HeaderEngine(new Report.Tables.EngineeringRafterReportHeaderStrategy(data, reportGeneralInformation));
                else if (data.Member.memberTypeEnum == MemberPayload.DesignEngineMemberTypeEnum.MT_ROOFBEAM)
                    headerEngine = new HeaderEngine(new Report.Tables.EngineeringRoofBeamReportHeaderStrategy(data, reportGeneralInformation));
                else
                    headerEngine = new HeaderEngine(new Report.Tables.EngineeringHorizontalReportHeaderStrategy(data, reportGeneralInformation));

            }
            else
                headerEngine = new HeaderEngine(new Report.Tables.EngineeringVerticalReportHeaderStrategy(data, reportGeneralInformation));

            return headerEngine;
        }

    }
}
