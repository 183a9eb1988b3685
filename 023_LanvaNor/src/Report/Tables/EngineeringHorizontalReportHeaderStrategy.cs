using LanvaNor.Models;
using LanvaNor.Utils;
using AlveRen;
using MigraDocCore.DocumentObjectModel;

namespace LanvaNor.Report.Tables
{
    public class EngineeringHorizontalReportHeaderStrategy : EngineeringReportHeaderStrategy
    {
        protected override void AddSpecificMemberInfo(Paragraph par)
        {
            _headerUtils.GetHorizontalSpecificInfo(ref par, this.Data, ReportUtils.ReportType.ENGINEERINGREPORT);
        }

        public EngineeringHorizontalReportHeaderStrategy(MemberReportData data,
            ReportGeneralInformation reportGeneralInformation) : base(data, reportGeneralInformation) { }
    }

    public class EngineeringJoistReportHeaderStrategy : EngineeringHorizontalReportHeaderStrategy
    {
        public EngineeringJoistReportHeaderStrategy(MemberReportData data,
            ReportGeneralInformation reportGeneralInformation) : base(data, reportGeneralInformation) { }

        /// <summary>
        /// The base text is written first, so the joist details follow the horizontal information
        /// in the same paragraph.
        /// </summary>
        protected override void AddSpecificMemberInfo(Paragraph par)
        {
            base.AddSpecificMemberInfo(par);
            _headerUtils.GetHorizontalJoistSpecificInfo(ref par, this.Data, this.ReportGeneralInformation, ReportUtils.ReportType.ENGINEERINGREPORT);
        }
    }

    public class EngineeringRafterReportHeaderStrategy : EngineeringHorizontalReportHeaderStrategy
    {
        public EngineeringRafterReportHeaderStrategy(MemberReportData data,
            ReportGeneralInformation reportGeneralInformation) : base(data, reportGeneralInformation) { }

        /// <summary>
        /// Same order as the joist header: horizontal information first, then the rafter details.
        /// </summary>
        protected override void AddSpecificMemberInfo(Paragraph par)
        {
            base.AddSpecificMemberInfo(par);
            _headerUtils.GetHorizontalRafterSpecificInfo(ref par, this.Data, this.ReportGeneralInformation, ReportUtils.ReportType.ENGINEERINGREPORT);
        }
    }

    public class EngineeringRoofBeamReportHeaderStrategy : EngineeringHorizontalReportHeaderStrategy
    {
        public EngineeringRoofBeamReportHeaderStrategy(MemberReportData data,
            ReportGeneralInformation reportGeneralInformation) : base(data, reportGeneralInformation) { }

        /// <summary>
        /// Same order again: horizontal information first, then the roof beam details.
        /// </summary>
        protected override void AddSpecificMemberInfo(Paragraph par)
        {
            base.AddSpecificMemberInfo(par);
            _headerUtils.GetHorizontalRoofBeamSpecificInfo(ref par, this.Data, this.ReportGeneralInformation, ReportUtils.ReportType.ENGINEERINGREPORT);
        }
    }
}
