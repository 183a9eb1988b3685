using Daldaren.Engineering;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    internal partial class FloorTruss
    {
        /// <summary>
        /// The truss's rows of the reports: the drawing of the truss, under its name (a floor
        /// truss has no design tag of its own), as a member report places it.
        /// </summary>
        public ReportTableCollection GetReportData()
        {
            ReportTableCollection tables = new ReportTableCollection();
            tables.Add(new MemberDrawingTable(EntityName, ID.ToString()));
            return tables;
        }
    }
}
