using Daldaren.Engineering;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    public partial class WoodWallHeader
    {
        /// <summary>
        /// The header's rows of the wall report: its members are already listed with the wall's
        /// members (WoodWall.GetReportData), so the header gives the drawing of its design, by
        /// its design tag, as a member report places it.
        /// </summary>
        public ReportTableCollection GetReportData()
        {
            ReportTableCollection tables = new ReportTableCollection();
            tables.Add(new MemberDrawingTable(DesignTag, ID.ToString()));
            return tables;
        }
    }
}
