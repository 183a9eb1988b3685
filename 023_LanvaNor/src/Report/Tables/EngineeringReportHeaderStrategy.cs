using LanvaNor.Models;
using LanvaNor.Utils;
using AlveRen;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

namespace LanvaNor.Report.Tables
{
    public abstract class EngineeringReportHeaderStrategy : IReportHeaderStrategy
    {
        public HeaderFooter Header { get; set; }
        public MemberReportData Data { get; set; }
        public ReportGeneralInformation ReportGeneralInformation { get; set; }
        protected ColumnWidths _widths = ColumnWidths.getInstance();
        protected HeaderUtils _headerUtils = HeaderUtils.Instance();

        public EngineeringReportHeaderStrategy(MemberReportData data, ReportGeneralInformation reportGeneralInfo)
        {
            this.Data = data;
            this.ReportGeneralInformation = reportGeneralInfo;
        }

        public void DisplayHeaderLine1()
        {
            _headerUtils.GetHeaderLine1(this.Header, _widths,
                                        this.Data, ReportUtils.ReportType.ENGINEERINGREPORT);
        }

        public void DisplayHeaderLine2()
        {
            _headerUtils.GetHeaderLine2(this.Header, _widths,
                                        this.Data, ReportUtils.ReportType.ENGINEERINGREPORT);
        }

        /// <summary>
        /// Three columns sized from the "HeaderLine3Eng" key, which has no landscape variant: title
        /// on the left, member information in the center, report date on the right.
        /// </summary>
        public void DisplayHeaderLine3()
        {
            Table table = this.Header.AddTable();

            TableUtils.AddColumn(table, _widths.Get("HeaderLine3Eng", 0), ParagraphAlignment.Left);
            TableUtils.AddColumn(table, _widths.Get("HeaderLine3Eng", 1), ParagraphAlignment.Center);
            TableUtils.AddColumn(table, _widths.Get("HeaderLine3Eng", 2), ParagraphAlignment.Right);

            table.Format.SpaceAfter = Unit.FromCentimeter(0.05);

            Row row = table.AddRow();
            // The ® sign replaces the "%1!s!" placeholder in the title resource.
            row[0].AddParagraph(Resources.Language.QUABEVO1SENGINEERINGREPORT.Replace("%1!s!", "®"));
            AddSpecificMemberInfo(row[1].AddParagraph());
            row[2].AddParagraph(ProtoUtils.GetReportDate(ReportGeneralInformation));
        }

        protected abstract void AddSpecificMemberInfo(Paragraph par);

        /// <summary>
        /// Virtual, as is InitSection, so a subclass may replace the shared project block or the
        /// page setup.
        /// </summary>
        public virtual void AddHeaderProjectInfo()
        {
            _headerUtils.GetHeaderProjectInfo(this.Header,
                                              _widths,
                                              this.Data,
                                              this.ReportGeneralInformation,
                                              ReportUtils.ReportType.ENGINEERINGREPORT);
        }

        public virtual void InitSection(Section section)
        {
            _headerUtils.InitSection(section, ReportUtils.ReportType.ENGINEERINGREPORT);
        }
    }
}
