/*
 * Pairs report-wide information with a TableStrategy and passes DisplayTable on to it. The
 * constructor sets only ReportGeneralInformation, so TableStrategy must be assigned before
 * DisplayTable is called.
 */
using LanvaNor.Models;
using MigraDocCore.DocumentObjectModel.Tables;

namespace LanvaNor.Tables
{
    public class ReportTable
    {
        public ReportGeneralInformation ReportGeneralInformation { get; set; }
        public TableStrategy TableStrategy { get; set; }

        public ReportTable(ReportGeneralInformation reportGeneralInformation)
        {
            ReportGeneralInformation = reportGeneralInformation;
        }
       
        public void DisplayTable(Table table)
        {
            TableStrategy.DisplayTable(table);
        }

     
    }
}
