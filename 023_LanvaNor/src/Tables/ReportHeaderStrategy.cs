/*
 * Builds the page header of a member report as three lines plus project information, with the
 * centre of line three varying by member kind. ReportHeaderStrategy holds the report data and
 * general information. It delegates lines one and two, project info and section setup to
 * HeaderUtils with the MEMBERREPORT type, and builds line three itself. Subclasses supply
 * AddSpecificMemberInfo: joist and rafter headers extend the horizontal one, the vertical header
 * has its own, and the cover page header leaves it empty and switches to the COVERPAGEREPORT type.
 * Header is not set by the constructor and must be assigned before the display or project info
 * calls.
 */
namespace LanvaNor.Tables
{
    using LanvaNor.Models;
    using LanvaNor.Report;
    using LanvaNor.Utils;

    using MigraDocCore.DocumentObjectModel;
    using MigraDocCore.DocumentObjectModel.Tables;

    using System;

    public abstract class ReportHeaderStrategy : IReportHeaderStrategy
    {
        /// <summary>
        /// Width settings from ColumnWidths.getInstance, read by key and column index when line
        /// three is laid out.
        /// </summary>
        protected ColumnWidths _widths = ColumnWidths.getInstance();

        protected HeaderUtils _headerUtils = HeaderUtils.Instance();

        public HeaderFooter Header { get; set; }

        public MemberReportData Data { get; set; }

        public ReportGeneralInformation ReportGeneralInformation { get; set; }

        public ReportHeaderStrategy(MemberReportData data, ReportGeneralInformation reportGeneralInfo)
        {
            this.Data = data;
            this.ReportGeneralInformation = reportGeneralInfo;
        }

        public void DisplayHeaderLine1()
        {
            this._headerUtils.GetHeaderLine1(Header, this._widths, Data, ReportUtils.ReportType.MEMBERREPORT);
        }

        public void DisplayHeaderLine2()
        {
            this._headerUtils.GetHeaderLine2(Header, this._widths, Data, ReportUtils.ReportType.MEMBERREPORT);
        }

        public void DisplayHeaderLine3()
        {
            // Three columns with no side padding: title on the left, member-specific info centred,
            // report date on the right.
            Table table = Header.AddTable();
            Column column = TableUtils.AddColumn(table, this._widths.Get("HeaderLine3", 0), ParagraphAlignment.Left);
            Column column2 = TableUtils.AddColumn(table, this._widths.Get("HeaderLine3", 1), ParagraphAlignment.Center);
            Column column3 = TableUtils.AddColumn(table, this._widths.Get("HeaderLine3", 2), ParagraphAlignment.Right);
            column.LeftPadding = column.RightPadding = 0;
            column2.LeftPadding = column2.RightPadding = 0;
            column3.LeftPadding = column3.RightPadding = 0;
            table.Format.SpaceAfter = Unit.FromCentimeter(0.05);
          
            Row row = table.AddRow();
            string @string = "";
            // The title depends on the report source: framer, other API, or else the default title
            // whose '%1!s!' placeholder is replaced by the registered sign.
            if (this.ReportGeneralInformation.IsSourceFramer())
            {
                @string = Resources.Web.RallaViaMemberReport;
            }
            else if (this.ReportGeneralInformation.IsSourceAPIOther())
            {
                @string = Resources.Web.BCAnalysisEngineMemberReport;
            }
            else
            {
                @string = Resources.Language.BCCALC1SDESIGNREPORT.Replace("%1!s!", "®");
            }

            row[0].AddParagraph(@string);
            // The paragraph is created here and filled by the subclass, so an override that adds
            // nothing leaves the centre cell blank.
            this.AddSpecificMemberInfo(row[1].AddParagraph());
            row[2].AddParagraph(ProtoUtils.GetReportDate(ReportGeneralInformation, false));
        }

        public virtual void AddHeaderProjectInfo()
        {
            this._headerUtils.GetHeaderProjectInfo(Header, this._widths, Data, ReportGeneralInformation, ReportUtils.ReportType.MEMBERREPORT);
        }

        public virtual void InitSection(Section section)
        {
            this._headerUtils.InitSection(section, ReportUtils.ReportType.MEMBERREPORT);
        }

        protected abstract void AddSpecificMemberInfo(Paragraph par);
    }

    public class HorizontalReportHeaderStrategy : ReportHeaderStrategy
    {
        public HorizontalReportHeaderStrategy(MemberReportData data, ReportGeneralInformation reportGeneralInformation) : base(data, reportGeneralInformation)
        {
          
        }

        protected override void AddSpecificMemberInfo(Paragraph par)
        {
            this._headerUtils.GetHorizontalSpecificInfo(ref par, Data, ReportUtils.ReportType.MEMBERREPORT);
        }
    }

    public class JoistReportHeaderStrategy : HorizontalReportHeaderStrategy
    {
        public JoistReportHeaderStrategy(MemberReportData data, ReportGeneralInformation reportGeneralInformation) : base(data, reportGeneralInformation)
        {
        }

        protected override void AddSpecificMemberInfo(Paragraph par)
        {
            // Horizontal member info is written first, then joist details are appended to the same
            // paragraph.
            base.AddSpecificMemberInfo(par);
            this._headerUtils.GetHorizontalJoistSpecificInfo(ref par, Data, ReportGeneralInformation, ReportUtils.ReportType.MEMBERREPORT);
        }
    }

    public class RafterReportHeaderStrategy : HorizontalReportHeaderStrategy
    {
        public RafterReportHeaderStrategy(MemberReportData data, ReportGeneralInformation reportGeneralInformation) : base(data, reportGeneralInformation)
        {
        }

        protected override void AddSpecificMemberInfo(Paragraph par)
        {
            // Horizontal member info is written first, then rafter details are appended to the
            // same paragraph.
            base.AddSpecificMemberInfo(par);
            this._headerUtils.GetHorizontalRafterSpecificInfo(ref par, Data, ReportGeneralInformation, ReportUtils.ReportType.MEMBERREPORT);
        }
    }

    public class VerticalReportHeaderStrategy : ReportHeaderStrategy
    {
        public VerticalReportHeaderStrategy(MemberReportData data, ReportGeneralInformation reportGeneralInfo) : base(data, reportGeneralInfo)
        {
        }

        protected override void AddSpecificMemberInfo(Paragraph par)
        {
            this._headerUtils.GetVerticalSpecificInfo(ref par, Data, ReportGeneralInformation, ReportUtils.ReportType.MEMBERREPORT);
        }
    }

    public class CoverPageMemberHeaderStrategy : ReportHeaderStrategy
    {
        public CoverPageMemberHeaderStrategy(MemberReportData data, ReportGeneralInformation reportGeneralInformation) : base(data, reportGeneralInformation)
        {
        }

        /// <summary>
        /// Same helper call as the base version, but with the cover page report type.
        /// </summary>
        public override void AddHeaderProjectInfo()
        {
            this._headerUtils.GetHeaderProjectInfo(Header, this._widths, Data, ReportGeneralInformation, ReportUtils.ReportType.COVERPAGEREPORT);
        }

        /// <summary>
        /// The section is set up for the cover page report type instead of the member report type.
        /// </summary>
        public override void InitSection(Section section)
        {
            this._headerUtils.InitSection(section, ReportUtils.ReportType.COVERPAGEREPORT);
        }

        protected override void AddSpecificMemberInfo(Paragraph par)
        {
        }
    }

}
