/*
 * Holds SQL templates used by CompanyContactsViewModel. Their composite-format placeholders are
 * filled by string.Format before the query runs, and the class also holds column names the caller
 * looks up in the results. One template lists companies against a configuration block. The other
 * two list a company's contacts, and the caller picks between them by whether the company row came
 * with a block id.
 */
namespace LormeNix.Common.UI.Dialogs
{
   public class CompanyContactsSearchSql
   {

      /// <summary>
      /// These names match the SQL aliases, so the reader can index result columns by the same
      /// constants.
      /// </summary>
      public const string Assigned = "Assigned";
      public const string BlocksId = "BlocksId";
      public const string CompanyProfilesId = "CompanyProfilesId";


      /// <summary>
      /// {0} is the block id. The first branch returns companies linked to that block, with
      /// Assigned taken from the link's IsActive flag, plus the accounting id and sales person from
      /// its details. The second branch returns every other company, with Assigned false and null
      /// block fields. Both branches inner join notes on the company's note type, so a company
      /// without that note row is not listed. The final ORDER BY sorts the whole union by company
      /// name.
      /// </summary>
      public const string GetAllCompanies =
         @"
         SELECT cpBlocks.IsActive AS Assigned
            ,cp.CompanyName
            ,cp.AlternateName
            ,cp.CompanyId
            ,cpBlockDetails.AccountingSystemId
            ,RTRIM(SalesPerson.[FirstName] + ' ' + SalesPerson.[LastName] + ' ' + ISNULL(SalesPerson.[Suffix], '')) AS SalesPerson
            ,cpn.Note AS Notes
            ,cpBlocks.BlocksId 
            ,cp.CompanyProfilesId
         FROM [BusinessMgmt].[CompanyProfiles] cp
         INNER JOIN [BusinessMgmt].[CompanyProfileNotes] cpn ON cp.NoteTypeId = cpn.NoteTypeId AND cp.CompanyProfilesId = cpn.CompanyProfilesId
         LEFT JOIN [BusinessMgmt].[CompanyProfileBlocks] cpBlocks ON cpBlocks.CompanyProfilesId = cp.CompanyProfilesId
         LEFT JOIN [BusinessMgmt].[CompanyProfileBlockDetails] cpBlockDetails ON cpBlockDetails.CompanyProfileBlocksId = cpBlocks.CompanyProfileBlocksId
         LEFT JOIN [BusinessMgmt].[Employees] AS Employee ON Employee.EmployeesID = cpBlockDetails.EmployeesID
         LEFT JOIN [Common].[Personnel] AS SalesPerson ON SalesPerson.PersonnelId = Employee.PersonnelID
         WHERE cpBlocks.BlocksId = '{0}'

         UNION ALL

         SELECT cast(0 AS BIT) AS Assigned
            ,cp.CompanyName
            ,cp.AlternateName
            ,cp.CompanyId
            ,NULL AS AccountingSystemId
            ,NULL AS SalesPerson
            ,cpn.Note AS Notes
            ,NULL AS BlocksId
            ,cp.CompanyProfilesId
         FROM [BusinessMgmt].[CompanyProfiles] cp
         INNER JOIN [BusinessMgmt].[CompanyProfileNotes] cpn ON cp.NoteTypeId = cpn.NoteTypeId AND cp.CompanyProfilesId = cpn.CompanyProfilesId
         WHERE cp.CompanyProfilesId NOT IN (
               SELECT cp.CompanyProfilesId
               FROM [BusinessMgmt].[CompanyProfiles] cp
               INNER JOIN [BusinessMgmt].[CompanyProfileBlocks] cpBlocks ON cpBlocks.CompanyProfilesId = cp.CompanyProfilesId
               WHERE cpBlocks.BlocksId = '{0}'
               )
         ORDER BY cp.CompanyName";

      /// <summary>
      /// {0} is the company profile id and {1} the block id. IsMainContact is 1 where the contact
      /// id equals the view's main contact id. Rows are sorted with main contacts first, then by
      /// name.
      /// </summary>
      public const string GetCompanyContactsByBlock =
         @"
         SELECT RTRIM(FirstName + ' ' + LastName + ' ' + ISNULL(Suffix, '')) AS Name,
            JobTitle,
            EmailAddress,
            DisplayPhone as PhoneNumber,
            Note AS Notes,
            CAST(CASE WHEN ContactsID = MainContactId THEN 1 ELSE 0 END AS BIT) IsMainContact
         FROM [LormeNix].[VwRptContactsDataSet]
         WHERE CompanyProfilesId = '{0}'
            AND BlocksId = '{1}'
         ORDER BY IsMainContact DESC, Name";

      /// <summary>
      /// Used for companies with no block link. It returns the company's distinct contacts whose
      /// BlocksId differs from {1}, with IsMainContact fixed to 0 and rows sorted by name.
      /// </summary>
      public const string GetCompanyContactsNotInBlock =
         @"
         SELECT DISTINCT RTRIM(FirstName + ' ' + LastName + ' ' + ISNULL(Suffix, '')) AS Name,
            JobTitle,
            EmailAddress,
            DisplayPhone as PhoneNumber,
            Note AS Notes,
            CAST(0 AS BIT) IsMainContact
         FROM [LormeNix].[VwRptContactsDataSet]
         WHERE CompanyProfilesId = '{0}'
            AND BlocksId != '{1}'
         ORDER BY Name";
   }
}
