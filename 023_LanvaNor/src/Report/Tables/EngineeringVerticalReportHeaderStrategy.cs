using LanvaNor.Models;
using LanvaNor.Utils;
using AlveRen;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

namespace LanvaNor.Report.Tables
{
    /// <summary>
    /// Header for vertical members. Unlike the horizontal variant, the report's general information
    /// is passed through to HeaderUtils as well.
    /// </summary>
    public class EngineeringVerticalReportHeaderStrategy : EngineeringReportHeaderStrategy
    {
        public EngineeringVerticalReportHeaderStrategy(MemberReportData data,
            ReportGeneralInformation reportGeneralInfo) : base(data, reportGeneralInfo){}

        protected override void AddSpecificMemberInfo(Paragraph par)
        {
            _headerUtils.GetVerticalSpecificInfo(ref par, this.Data, this.ReportGeneralInformation, ReportUtils.ReportType.ENGINEERINGREPORT);
        }
    }
}
