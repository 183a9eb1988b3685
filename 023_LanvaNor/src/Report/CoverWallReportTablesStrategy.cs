/*
 * Wall report table set reused unchanged under a cover-wall name; the constructor only forwards
 * its three arguments to WallReportTablesStrategy.
 */
using LanvaNor.Models;
using AlveRen;
using System.Collections.Generic;

namespace LanvaNor.Report
{
    public class CoverWallReportTablesStrategy : WallReportTablesStrategy
    {
        public CoverWallReportTablesStrategy(ReportGeneralInformation reportGeneralInformation, WallPayload wallPayload, List<WallComponentReportData> components) :
            base(reportGeneralInformation, wallPayload, components)
        {

        }
    }
}
