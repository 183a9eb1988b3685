/*
 * Loads the data for the company contacts dialog: the companies shown against a configuration
 * block, each carrying its own list of contacts. The constructor resolves a query manager and
 * starts the load at once, handing the running task to a progress dialog. The load runs on a
 * worker thread. It first queries the companies, then runs a second query per company row for its
 * contacts, filling the Companies list the view binds to. CloseCommand asks the view to close via
 * OnRequestClose.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.ManagerBC;
using System.Data;
using Microsoft.Win32;
using LormeNix.Foundation.UI.Converters;
using DevExpress.Mvvm;
using LormeNix.Common.Resources;

namespace LormeNix.Common.UI.Dialogs
{
   public sealed class CompanyContactsViewModel : EmptyViewModel
   {
      private readonly ICommonDialogService _commonDialogService;
      private readonly IConfigurationBlock _configurationBlock;
      private readonly Guid _ownerShellId;
      private readonly QueryManagerBC _qmbc;
      private readonly List<CompanyWrapper> _companies;
      private readonly DelegateCommand _closeCommand;

      public CompanyContactsViewModel(ICommonDialogService commonDialogService, IConfigurationBlock configurationBlock, Guid ownerShellId)
      {
         _commonDialogService = commonDialogService;
         _configurationBlock = configurationBlock;
         _ownerShellId = ownerShellId;

         // The query manager comes from a shared mapper keyed by manager and entity type, and
         // every search in this class runs through it.
         _qmbc = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>();

         _companies = new List<CompanyWrapper>();
         _closeCommand = new DelegateCommand(CloseClicked);

         // Loading starts from the constructor, so every field it reads must be assigned above
         // this call.
         GetCompanyWrappers();
      }

      public Guid OwnerShellId
      {
         get { return _ownerShellId; }
      }
      public List<CompanyWrapper> Companies
      {
         get { return _companies; }
      }

      public ICommand CloseCommand { get { return _closeCommand; } }

      
      #region Private Methods
      private void GetCompanyWrappers()
      {
         var asyncTask = GetCompanyWrappersAsync();
         // The task is started here and handed to the progress dialog with a header and message
         // from resources, rather than awaited by this method.
         _commonDialogService.ShowProgressDialog(asyncTask, Resource.LoadCompanyContacts_Header, Resource.LoadCompanyContacts_Message, 200, false);
      }

      private async Task GetCompanyWrappersAsync()
      {
         // The whole load, including every per-company contact query, runs inside one Task.Run, so
         // rows are added to Companies off the UI thread.
         await Task.Run(() =>
         {
            // Without a configuration block there is no block id to query with, so Companies stays
            // empty.
            if (_configurationBlock == null)
            {
               return;
            }

            string sql = string.Format(CompanyContactsSearchSql.GetAllCompanies, _configurationBlock.Id.ToString());

            DataTable companiesSearchResults = _qmbc.ExecuteSearch(sql);

            // Columns are looked up once by name and then reused for every row.
            DataColumn assignedColumn = companiesSearchResults.Columns[CompanyContactsSearchSql.Assigned];
            DataColumn companyNameColumn = companiesSearchResults.Columns["CompanyName"];
            DataColumn alternateNameColumn = companiesSearchResults.Columns["AlternateName"];
            DataColumn companyIdColumn = companiesSearchResults.Columns["CompanyId"];
            DataColumn accountingSystemIdColumn = companiesSearchResults.Columns["AccountingSystemId"];
            DataColumn salesPersonColumn = companiesSearchResults.Columns["SalesPerson"];
            DataColumn notesColumn = companiesSearchResults.Columns["Notes"];
            DataColumn blocksIdColumn = companiesSearchResults.Columns[CompanyContactsSearchSql.BlocksId];
            DataColumn companyProfilesIdColumn = companiesSearchResults.Columns[CompanyContactsSearchSql.CompanyProfilesId];

            foreach (DataRow companyRow in companiesSearchResults.Rows)
            {
               string notes = null;
               // Only non-blank string values are passed to ParsePlainTextFromRichText; DBNull or
               // whitespace leaves notes null.
               if (companyRow[notesColumn] is string tempCompanySummary && !string.IsNullOrWhiteSpace(tempCompanySummary))
               {
                  notes = FlowDocumentXmlHandler.ParsePlainTextFromRichText(tempCompanySummary);
               }

               List<ContactWrapper> contacts = new List<ContactWrapper>();

               // The company is added before its contacts are read, and the contacts list is
               // filled afterwards through the same reference. ConfigurationBlock gets the block's
               // organization name only when Assigned is true, which rows from the query's second
               // branch never are.
               _companies.Add(new CompanyWrapper()
               {
                  ConfigurationBlock = (bool)companyRow[assignedColumn] == true ? _configurationBlock.Organization.Name : null,
                  CompanyName = companyRow[companyNameColumn] as string,
                  AlternateName = companyRow[alternateNameColumn] as string,
                  CompanyId = companyRow[companyIdColumn] as string,
                  AccountingSystemId = companyRow[accountingSystemIdColumn] as string,
                  SalesPerson = companyRow[salesPersonColumn] as string,
                  Notes = notes,
                  Contacts = contacts,
               });

               // BlocksId is null for rows from the second branch of the company query, which
               // means the company is not linked to this block.
               Guid? blocksId = companyRow[blocksIdColumn] as Guid?;
               Guid companyProfilesId = (Guid)companyRow[companyProfilesIdColumn];

               // Retrieve Contacts    
               string contactsSql = CompanyContactsSearchSql.GetCompanyContactsByBlock;

               // Contact may be assigned without a block
               if (blocksId == null)
               {
                  // Example: a linked company gets its contacts for its profile id and this block,
                  // while an unlinked one gets its distinct contacts from other blocks. Both
                  // templates take the same two arguments.
                  contactsSql = CompanyContactsSearchSql.GetCompanyContactsNotInBlock; 
               }

               string tempContactsSql = string.Format(contactsSql, companyProfilesId.ToString(), _configurationBlock.Id.ToString());

               DataTable contactsSearchResults = _qmbc.ExecuteSearch(tempContactsSql);

               DataColumn nameColumn = contactsSearchResults.Columns["Name"];
               DataColumn jobTitleColumn = contactsSearchResults.Columns["JobTitle"];
               DataColumn emailAddressColumn = contactsSearchResults.Columns["EmailAddress"];
               // These two column names come from nameof on ContactWrapper, so they must match the
               // SQL aliases PhoneNumber and IsMainContact.
               DataColumn phoneNumberColumn = contactsSearchResults.Columns[nameof(ContactWrapper.PhoneNumber)];
               DataColumn contactNotesColumn = contactsSearchResults.Columns["Notes"];
               DataColumn isMainContactColumn = contactsSearchResults.Columns[nameof(ContactWrapper.IsMainContact)];

               foreach (DataRow contactRow in contactsSearchResults.Rows)
               {
                  string tempNotes = null;
                  if (contactRow[contactNotesColumn] is string tempContactNotes && !string.IsNullOrWhiteSpace(tempContactNotes))
                  {
                     tempNotes = FlowDocumentXmlHandler.ParsePlainTextFromRichText(tempContactNotes);
                  }

                  // IsMainContact is cast straight to bool, and both contact templates produce it
                  // as a BIT.
                  contacts.Add(new ContactWrapper()
                  {
                     Name = contactRow[nameColumn] as string,
                     JobTitle = contactRow[jobTitleColumn] as string,
                     EmailAddress = contactRow[emailAddressColumn] as string,
                     PhoneNumber = contactRow[phoneNumberColumn] as string,
                     Notes = tempNotes,
                     IsMainContact = (bool)contactRow[isMainContactColumn]
                  });
               }
            }
         });
      }

      /// <summary>
      /// Bound through CloseCommand; closing itself is left to the view via OnRequestClose.
      /// </summary>
      private void CloseClicked()
      {
         OnRequestClose();
      }
      #endregion
   }
}
