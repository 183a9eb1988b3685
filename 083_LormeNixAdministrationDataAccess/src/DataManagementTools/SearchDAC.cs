/*
 * Runs fixed SQL searches over companies, employees and sales areas, each chosen by a
 * DedicatedSearchType value. GetSqlTemplate maps the type to one of the constant templates.
 * ExecuteDedicatedSearch fills that template's numbered placeholders from the caller's criteria
 * with string.Format, runs the text against a database built from the stored data context, and
 * loads the rows into a DataTable. The only instance state is that context, set once by the
 * constructor and read by every search. The column aliases in each template become the column
 * names of the returned table.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.DataManagementTools;
using LormeNix.Administration.Resources;
using LormeNix.Foundation.Core.Cache.ObjectCaching;
using LormeNix.Foundation.Core.Exceptions;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;

namespace LormeNix.Administration.DataAccess.DataManagementTools
{
    /// <summary>
    /// Holds no per-search state, so one instance can run any number of searches one after another;
    /// each call builds its own database and command.
    /// </summary>
    public class SearchDAC
    {
        #region Fields

        /// <summary>
        /// Set only by the constructor, which rejects null, and handed to DatabaseFactoryWrapper on
        /// every search.
        /// </summary>
        private readonly IDataContext _context;

        #endregion

        #region Constants

        /// <summary>
        /// Takes the block id as {0} inside quotes. The INNER JOIN on the selection list keeps only
        /// companies that have that list row. With no DISTINCT, a company with several detail rows
        /// for the block appears once per detail row. The first column is aliased [Customer Name],
        /// where the sibling company templates use [Company Name].
        /// </summary>
        private const string GetActiveCustomerTypeCompaniesSqlTemplate = @"
         SELECT cp.CompanyName AS [Customer Name]
            ,cp.CompanyID AS [Company ID]
            ,cp.AlternateName AS [Alternative Name]
            ,cpBlockDetails.AccountingSystemID AS [Accounting System ID]
            ,cp.CompanyProfilesID AS [ID]
         FROM [BusinessMgmt].[CompanyProfiles] cp
         INNER JOIN [BusinessMgmt].[CompanyProfileSelectionLists] cpl ON cpl.CompanyProfilesId = cp.CompanyProfilesId
            AND cpl.SelectionListsId = 'CBA2EC22-7A37-4011-8DB3-393DE01CEF19'
         INNER JOIN [BusinessMgmt].[CompanyProfileBlocks] cpBlocks ON cpBlocks.CompanyProfilesID = cp.CompanyProfilesID
         LEFT JOIN [BusinessMgmt].[CompanyProfileBlockDetails] cpBlockDetails ON cpBlockDetails.CompanyProfileBlocksId = cpBlocks.CompanyProfileBlocksId
         WHERE cp.IsActive = 1
            AND cpBlocks.BlocksId = '{0}'
            AND cpBlocks.IsActive = 1";

        /// <summary>
        /// The LEFT JOIN finds only the customer selection list row; a company that has it is left
        /// out, and DISTINCT keeps each remaining company to one row.
        /// </summary>
        private const string GetActiveNotCustomerTypeCompaniesSqlTemplate = @"
         SELECT DISTINCT cp.CompanyName AS [Company Name]
            ,cp.CompanyID AS [Company ID]
            ,cp.AlternateName AS [Alternative Name]
            ,cpBlockDetails.AccountingSystemID AS [Accounting System ID]
            ,cp.CompanyProfilesID AS [ID]
         FROM [BusinessMgmt].[CompanyProfiles] cp
         LEFT JOIN [BusinessMgmt].[CompanyProfileSelectionLists] cpl ON cpl.CompanyProfilesId = cp.CompanyProfilesID
            AND cpl.SelectionListsId = 'CBA2EC22-7A37-4011-8DB3-393DE01CEF19'
         INNER JOIN [BusinessMgmt].[CompanyProfileBlocks] cpBlocks ON cpBlocks.CompanyProfilesID = cp.CompanyProfilesID
         LEFT JOIN [BusinessMgmt].[CompanyProfileBlockDetails] cpBlockDetails ON cpBlockDetails.CompanyProfileBlocksId = cpBlocks.CompanyProfileBlocksId
         WHERE cp.IsActive = 1
            AND cpl.CompanyProfilesId IS NULL
            AND cpBlocks.BlocksId = '{0}'
            AND cpBlocks.IsActive = 1";

        /// <summary>
        /// Has the same shape as the template above, but the LEFT JOIN and IS NULL test drop
        /// companies that carry this other selection list row instead.
        /// </summary>
        private const string GetActiveNotOtherTypeCompaniesSqlTemplate = @"
         SELECT DISTINCT cp.CompanyName AS [Company Name]
            ,cp.CompanyID AS [Company ID]
            ,cp.AlternateName AS [Alternative Name]
            ,cpBlockDetails.AccountingSystemID AS [Accounting System ID]
            ,cp.CompanyProfilesID AS [ID]
         FROM [BusinessMgmt].[CompanyProfiles] cp
         LEFT JOIN [BusinessMgmt].[CompanyProfileSelectionLists] cpl ON cpl.CompanyProfilesId = cp.CompanyProfilesId
            AND cpl.SelectionListsId = '1D51D434-15CC-4674-AF58-BF702D4C8639'
         INNER JOIN [BusinessMgmt].[CompanyProfileBlocks] cpBlocks ON cpBlocks.CompanyProfilesID = cp.CompanyProfilesID
         LEFT JOIN [BusinessMgmt].[CompanyProfileBlockDetails] cpBlockDetails ON cpBlockDetails.CompanyProfileBlocksId = cpBlocks.CompanyProfileBlocksId
         WHERE cp.IsActive = 1
            AND cpl.CompanyProfilesId IS NULL
            AND cpBlocks.BlocksId = '{0}'
            AND cpBlocks.IsActive = 1";

        /// <summary>
        /// Has no placeholder, so any criteria passed to the search are ignored. The name is built
        /// by joining the parts with single spaces, trimming, then collapsing triple and double
        /// spaces. For example, Ann, NULL, Lee, NULL gives "Ann  Lee ", which trims to "Ann  Lee"
        /// and collapses to "Ann Lee". The INNER JOINs keep only employees with that skill row and
        /// a matching facility.
        /// </summary>
        private const string GetActiveSalesPersonSqlTemplate = @"
         SELECT  
               REPLACE(REPLACE(RTRIM(LTRIM(ISNULL( emp.FirstName,'')+' '+ISNULL(emp.MiddleName,'')+' '+ISNULL(emp.LastName,'')+' '+ISNULL(emp.Suffix,''))),'   ',' '),'  ',' ')
               AS [Employee Name],
                fac.FacilityName as [Facility],
               emp.Alias as [Employee Alias],
               emp.JobTitle as [Job Title],
               emp.EmployeesID as ID
                FROM [LormeNix].[VwPersonnelEmployees] emp
                INNER JOIN [BusinessMgmt].[EmployeeSkills] skills ON skills.EmployeesID = emp.EmployeesID AND skills.SelectionListsID = '89068675-65BE-487B-8ECA-A9A1D8ADB710'
                INNER JOIN [BusinessMgmt].[Facilities] fac ON fac.FacilitiesID = emp.FacilitiesID
                WHERE emp.IsActive = 1";

        /// <summary>
        /// Filters to the facility passed as {0}. The title comes from a LEFT JOIN, so an employee
        /// with no title row is still listed, and the trim removes the empty leading part.
        /// </summary>
        private const string GetActiveEmployeeSqlTemplate = @"
         SELECT  
             REPLACE(REPLACE(RTRIM(LTRIM(ISNULL(title.ListName,'')+' '+ISNULL( emp.FirstName,'')+' '+ISNULL(emp.MiddleName,'')+' '+ISNULL(emp.LastName,'')+' '+ISNULL(emp.Suffix,''))),'   ',' '),'  ',' ')  
             AS [Employee Name],
             emp.JobTitle as [Job Title],
             emp.Alias as [Employee Alias],
             emp.EmployeesID as ID
             FROM [LormeNix].[VwPersonnelEmployees] emp
             LEFT JOIN [BusinessMgmt].[ApplicationSelectionLists] title ON title.ApplicationSelectionListsID = emp.SelectionListsID
             WHERE emp.IsActive = 1
             AND emp.FacilitiesID = '{0}'";


        /// <summary>
        /// Returns PersonnelId, not EmployeesID, as ID. The name leaves out the middle name and
        /// title.
        /// </summary>
        private const string GetActiveEmployeePersonnelSqlTemplate = @"
         SELECT  
             REPLACE(REPLACE(RTRIM(LTRIM(ISNULL(emp.FirstName,'')+' '+ISNULL(emp.LastName,'') + ' ' + ISNULL(emp.Suffix, ''))),'   ',' '),'  ',' ')  
             AS [Employee Name],
             emp.PersonnelId as ID
             FROM [LormeNix].[VwPersonnelEmployees] emp
             WHERE emp.IsActive = 1
             AND emp.FacilitiesID = '{0}'";

        /// <summary>
        /// The first criterion is pasted verbatim inside IN ( ), so it must already be a
        /// comma-separated list of quoted ids with at least one entry. GROUP BY over the four
        /// output columns collapses an employee who matches several listed skills to one row.
        /// </summary>
        private const string GetActiveEmployeesHavingAtLeastOneSkill = @"
         WITH SkilledEmployees (
            [Employee Name]
            ,[Job Title]
            ,[Employee Alias]
            ,[ID]
            ,[SelectionListsID]
            )
         AS (
            SELECT REPLACE(REPLACE(RTRIM(LTRIM(ISNULL(title.ListName, '') + ' ' + ISNULL(emp.FirstName, '') + ' ' + ISNULL(emp.MiddleName, '') + ' ' + ISNULL(emp.LastName, '') + ' ' + ISNULL(emp.Suffix, ''))), '   ', ' '), '  ', ' ') AS [Employee Name]
               ,emp.JobTitle AS [Job Title]
               ,emp.Alias AS [Employee Alias]
               ,emp.EmployeesID AS ID
               ,es.[SelectionListsID]
            FROM [LormeNix].[VwPersonnelEmployees] emp
            LEFT JOIN [BusinessMgmt].[ApplicationSelectionLists] title ON title.ApplicationSelectionListsID = emp.SelectionListsID
            INNER JOIN [BusinessMgmt].[EmployeeSkills] es ON emp.EmployeesID = es.EmployeesID
            WHERE emp.IsActive = 1
               AND es.SelectionListsID IN (
                  {0}
                  )
            )
         SELECT [Employee Name]
            ,[Job Title]
            ,[Employee Alias]
            ,[ID]
         FROM SkilledEmployees
         GROUP BY [Employee Name]
            ,[Job Title]
            ,[Employee Alias]
            ,[ID]";

        /// <summary>
        /// The OR sits outside the IsActive test, and the skills are LEFT JOINed. As a result, the
        /// employee given as {1} is returned even when inactive or without any skill. Grouping
        /// still collapses that employee's several skill rows to one.
        /// </summary>
        private const string GetActiveEmployeesHavingAtLeastOneSkillAndSelectedEmployee = @"
         WITH SkilledEmployees (
            [Employee Name]
            ,[Job Title]
            ,[Employee Alias]
            ,[ID]
            ,[SelectionListsID]
            )
         AS (
            SELECT REPLACE(REPLACE(RTRIM(LTRIM(ISNULL(title.ListName, '') + ' ' + ISNULL(emp.FirstName, '') + ' ' + ISNULL(emp.MiddleName, '') + ' ' + ISNULL(emp.LastName, '') + ' ' + ISNULL(emp.Suffix, ''))), '   ', ' '), '  ', ' ') AS [Employee Name]
               ,emp.JobTitle AS [Job Title]
               ,emp.Alias AS [Employee Alias]
               ,emp.EmployeesID AS ID
               ,es.[SelectionListsID]
            FROM [LormeNix].[VwPersonnelEmployees] emp
            LEFT JOIN [BusinessMgmt].[ApplicationSelectionLists] title ON title.ApplicationSelectionListsID = emp.SelectionListsID
            LEFT JOIN [BusinessMgmt].[EmployeeSkills] es ON emp.EmployeesID = es.EmployeesID
            WHERE ((emp.IsActive = 1
               AND es.SelectionListsID IN (
                  {0}
                  )) 
                  OR (emp.EmployeesID = '{1}'))
            )
         SELECT [Employee Name]
            ,[Job Title]
            ,[Employee Alias]
            ,[ID]
         FROM SkilledEmployees
         GROUP BY [Employee Name]
            ,[Job Title]
            ,[Employee Alias]
            ,[ID]";

        /// <summary>
        /// Lists the sales areas of block {0}, minus one system list type. The CASE adds 1 to
        /// IsOperatingCompany: a flag of 1 gives 2, and a flag of 0 or NULL gives 1; both branches
        /// return the owning business name. When the block's owner is not a business, the subquery
        /// yields no row, and the NULL falls to ELSE, which looks the owner up as a facility. The
        /// result is cast to nvarchar(86), which cuts longer names.
        /// </summary>
        private const string GetSalesAreaByBlocksInHierarchy = @"
         SELECT [SalesDeliveryArea].[SaleDeliveryAreaName] AS [Name]
               , CAST((CASE (SELECT 1 + ISNULL(b.IsOperatingCompany,0) 
                                 FROM [Common].[Blocks] t, [BusinessMgmt].[Businesses] b 
                                 WHERE t.BlocksID = [SalesDeliveryArea].[BlocksID] AND t.OwnerID = b.BusinessesID)
                                 WHEN 2 THEN (SELECT b.BusinessName
                                              FROM [Common].[Blocks] t, [BusinessMgmt].[Businesses] b
                                                WHERE t.BlocksID = [SalesDeliveryArea].BlocksID AND t.OwnerID = b.BusinessesID)
                                 WHEN 1 THEN (SELECT b.BusinessName
                                              FROM [Common].[Blocks] t, [BusinessMgmt].[Businesses] b
                                                WHERE t.BlocksID = [SalesDeliveryArea].BlocksID AND t.OwnerID = b.BusinessesID)
                                 ELSE (SELECT f.FacilityName
                                              FROM [Common].[Blocks] t, [BusinessMgmt].[Facilities] f
                                                WHERE t.BlocksID = [SalesDeliveryArea].BlocksID AND t.OwnerID = f.FacilitiesID) END) AS nvarchar(86)) AS 'Organization Name'
               , [SalesDeliveryArea].[Description] AS [Description]
               , (SELECT TOP 1 BlocksID FROM [Common].[Blocks] WHERE [Common].[Blocks].BlocksID = [SalesDeliveryArea].[BlocksID]) AS [ConfigurationBlock]
               , (SELECT TOP 1 ListName FROM [BusinessMgmt].[ApplicationSelectionLists] WHERE [BusinessMgmt].[ApplicationSelectionLists].ApplicationSelectionListsID = [SalesDeliveryArea].[SystemSelectionListsID]) AS [Type]
               , [SalesDeliveryArea].[SalesDeliveryAreasID]
         FROM [BusinessMgmt].[SalesDeliveryAreas] AS [SalesDeliveryArea]
         WHERE [SalesDeliveryArea].BlocksID = '{0}'
         AND SystemSelectionListsId != '66A11453-7A36-406D-B578-A6EC7D0DC345'";

        /// <summary>
        /// The first half lists every company linked to block {0}, with [Assigned] taken from the
        /// link's IsActive, so inactive links show as 0. The second half adds every company with no
        /// link to that block, as unassigned with NULL accounting id and sales person.
        /// string.Format fills both {0} occurrences from the same first criterion. ORDER BY sorts
        /// the whole union.
        /// </summary>
        private const string GetAllCompanies = @"
         SELECT cpBlocks.IsActive AS [Assigned]
            ,cp.CompanyName AS [Company Name]
            ,cp.AlternateName AS [Alternative Name]
            ,cp.CompanyID AS [Company ID]
            ,cpBlockDetails.AccountingSystemID AS [Accounting System ID]
            ,RTRIM(SalesPerson.[FirstName] + ' ' + SalesPerson.[LastName] + ' ' + ISNULL(SalesPerson.[Suffix], '')) AS [Sales Person]
            ,cp.CompanyProfilesID AS [ID]
         FROM [BusinessMgmt].[CompanyProfiles] cp
         LEFT JOIN [BusinessMgmt].[CompanyProfileBlocks] cpBlocks ON cpBlocks.CompanyProfilesID = cp.CompanyProfilesID
         LEFT JOIN [BusinessMgmt].[CompanyProfileBlockDetails] cpBlockDetails ON cpBlockDetails.CompanyProfileBlocksId = cpBlocks.CompanyProfileBlocksId
         LEFT JOIN [BusinessMgmt].[Employees] AS Employee ON Employee.EmployeesID = cpBlockDetails.EmployeesID
         LEFT JOIN [Common].[Personnel] AS SalesPerson ON SalesPerson.PersonnelId = Employee.PersonnelID
         WHERE cpBlocks.BlocksId = '{0}'

         UNION ALL

         SELECT cast(0 AS BIT) AS [Assigned]
            ,cp.CompanyName AS [Company Name]
            ,cp.AlternateName AS [Alternative Name]
            ,cp.CompanyID AS [Company ID]
            ,NULL AS [Accounting System ID]
            ,NULL AS [Sales Person]
            ,cp.CompanyProfilesID AS [ID]
         FROM [BusinessMgmt].[CompanyProfiles] cp
         WHERE cp.CompanyProfilesID NOT IN (
               SELECT cp.CompanyProfilesID
               FROM [BusinessMgmt].[CompanyProfiles] cp
               INNER JOIN [BusinessMgmt].[CompanyProfileBlocks] cpBlocks ON cpBlocks.CompanyProfilesID = cp.CompanyProfilesID
               WHERE cpBlocks.BlocksId = '{0}'
               )
         ORDER BY cp.CompanyName";

        /// <summary>
        /// Keeps only active links to block {0}, so [Assigned] is 1 on every row. Unlinked
        /// companies are not returned.
        /// </summary>
        private const string GetAllCompaniesByBlock = @"
         SELECT cpBlocks.IsActive AS [Assigned]
            ,cp.CompanyName AS [Company Name]
            ,cp.AlternateName AS [Alternative Name]
            ,cp.CompanyID AS [Company ID]
            ,cpBlockDetails.AccountingSystemID AS [Accounting System ID]
            ,RTRIM(SalesPerson.[FirstName] + ' ' + SalesPerson.[LastName] + ' ' + ISNULL(SalesPerson.[Suffix], '')) AS [Sales Person]
            ,cp.CompanyProfilesID as [ID]
         FROM [BusinessMgmt].[CompanyProfiles] cp
         INNER JOIN [BusinessMgmt].[CompanyProfileBlocks] cpBlocks ON cpBlocks.CompanyProfilesID = cp.CompanyProfilesID
         LEFT JOIN [BusinessMgmt].[CompanyProfileBlockDetails] cpBlockDetails ON cpBlockDetails.CompanyProfileBlocksId = cpBlocks.CompanyProfileBlocksId
         LEFT JOIN [BusinessMgmt].[Employees] AS Employee ON Employee.EmployeesID = cpBlockDetails.EmployeesID
         LEFT JOIN [Common].[Personnel] AS SalesPerson ON SalesPerson.PersonnelId = Employee.PersonnelID
         WHERE cpBlocks.BlocksId = '{0}'
            AND cpBlocks.IsActive = 1
         ORDER BY cp.CompanyName";
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context"></param>
        public SearchDAC(IDataContext context)
        {
            // Fails at construction rather than at the first search, where CreateDatabase would
            // receive the null context.
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            _context = context;
        }

        #endregion

        #region Method

        /// <summary>
        /// Get Sql Template for a dedicated search
        /// </summary>
        /// <param name="sqlType"></param>
        /// <returns></returns>
        internal static string GetSqlTemplate(DedicatedSearchType sqlType)
        {
            // Stays empty for any type the switch does not list. ExecuteDedicatedSearch treats
            // that as "run nothing".
            string sqlStatement = string.Empty;

            // Each case maps exactly one enum value to one template constant; no template is
            // shared between cases.
            switch (sqlType)
            {
                case DedicatedSearchType.ActiveCustomerTypeCompanies:
                    {
                        sqlStatement = GetActiveCustomerTypeCompaniesSqlTemplate;
                    }
                    break;

                case DedicatedSearchType.ActiveNotCustomerTypeCompanies:
                    {
                        sqlStatement = GetActiveNotCustomerTypeCompaniesSqlTemplate;
                    }
                    break;

                case DedicatedSearchType.ActiveNotOtherTypeCompanies:
                    {
                        sqlStatement = GetActiveNotOtherTypeCompaniesSqlTemplate;
                    }
                    break;
                case DedicatedSearchType.ActiveSalesPeople:
                    {
                        sqlStatement = GetActiveSalesPersonSqlTemplate;
                    }
                    break;
                case DedicatedSearchType.ActiveEmployee:
                    {
                        sqlStatement = GetActiveEmployeeSqlTemplate;
                    }
                    break;
                case DedicatedSearchType.SalesAreaByBlocksInHierarchy:
                    {
                        sqlStatement = GetSalesAreaByBlocksInHierarchy;
                    }
                    break;
                case DedicatedSearchType.AllCompanies:
                    {
                        sqlStatement = GetAllCompanies;
                    }
                    break;

                case DedicatedSearchType.CompaniesByBlock:
                    {
                        sqlStatement = GetAllCompaniesByBlock;
                    }
                    break;

                case DedicatedSearchType.ActiveEmployeesWithAtLeastOneSkill:
                    {
                        sqlStatement = GetActiveEmployeesHavingAtLeastOneSkill;
                    }
                    break;

                case DedicatedSearchType.ActiveEmployeesWithAtLeastOneSkillOrSelectedEmployee:
                    {
                        sqlStatement = GetActiveEmployeesHavingAtLeastOneSkillAndSelectedEmployee;
                    }
                    break;

                case DedicatedSearchType.ActiveEmployeePersonnel:
                    {
                        sqlStatement = GetActiveEmployeePersonnelSqlTemplate;
                    }
                    break;
                // Any enum value without a case falls here and leaves the empty string, so a newly
                // added search type needs its own case to run.
                default:
                    break;
            }

            return sqlStatement;
        }

        /// <summary>
        /// Runs a dedicated search: its SQL template filled with the criteria in the order of its
        /// placeholders, read into one table. A search type with no template gives an empty table
        /// and runs nothing.
        /// </summary>
        public DataTable ExecuteDedicatedSearch(DedicatedSearchType searchType, params object[] criteria)
        {
            // Chooses the template before any database work, so an unmapped type costs no
            // connection.
            string template = GetSqlTemplate(searchType);
            var table = new DataTable();
            if (string.IsNullOrEmpty(template))
            {
                return table;
            }

            // Builds a fresh Database from the context on every call; nothing is cached between
            // searches.
            Database database = DatabaseFactoryWrapper.CreateDatabase(_context);
            // string.Format puts criteria[0] at {0}, criteria[1] at {1}, and so on. Extra criteria
            // are ignored. Fewer criteria than the template's highest placeholder throws
            // FormatException before a command exists. For example, the skill-or-selected search
            // called with ("'x','y'", employeeId) puts the quoted list into the IN clause and the
            // id into the equality test.
            using (DbCommand command = DACHelper.CreateCommand(database, string.Format(template, criteria), false))
            using (IDataReader reader = database.ExecuteReader(command))
            {
                // DataTable.Load reads every row and takes its columns from the reader's schema,
                // so callers address columns by the template aliases such as "ID". The reader is
                // disposed before the command, in reverse order of the using statements.
                table.Load(reader);
            }

            return table;
        }

        #endregion
    }
}
