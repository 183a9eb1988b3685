/*
 * Contract for the engineering report's tables, a shorter set than IReportTablesStrategy.
 */
using LanvaNor.Models;
using LanvaNor.Tables;

namespace LanvaNor.Report.Tables.Engineering
{
    public interface IEngineeringReportTablesStrategy
    {
        #region fields & properties

        ReportGeneralInformation ReportGeneralInformation { get; set; }

        #endregion

        #region public methods

        /// <summary>
        /// Shares its name with IReportTablesStrategy.AddErrorTable, but the interfaces are
        /// unrelated, so one class may implement both.
        /// </summary>
        TableStrategy AddErrorTable();

        TableStrategy AddModificationFactorsTable();

        TableStrategy AddProductDataTable();

        TableStrategy AddGeneralDataTable();

        TableStrategy AddLoadCasesTable();

        TableStrategy AddMaximumValuesTable();

        #endregion

    }
}
