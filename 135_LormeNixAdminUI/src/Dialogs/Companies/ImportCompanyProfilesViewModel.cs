/*
 * Drives a dialog that imports companies and their contacts from a CSV file into the configuration
 * blocks the user ticks. The constructor loads the available blocks from the company import API.
 * The user sets the file path, either typed or through Browse, and IsImportEnabled reports when a
 * path, at least one ticked block and an existing file are all present. ImportClicked reads every
 * CSV row, and GetCompanyData turns the rows into validated company objects, attaching each
 * contact to its company. The API then imports those companies. Local parse errors and errors
 * returned by the API are merged into the ImportResults text, which the user can copy to the
 * clipboard.
 */
using LormeNix.Administration.Resources;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities.Files;
using LormeNix.Infrastructure.Common.ConfigurationSource;
using LormeNix.Management.Diagnostics;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.CompanyImport;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace LormeNix.Admin.UI.Dialogs.Companies
{
  /// <summary>
  /// The state shared between commands is the file path, the Selected flags on ConfigurationBlocks
  /// and the ImportResults text. Set, OnPropertyChanged and OnRequestClose come from the
  /// EmptyViewModel base.
  /// </summary>
  public class ImportCompanyProfilesViewModel : EmptyViewModel
  {
    /// <summary>
    /// Data that comes from CSV file about the Company.
    /// </summary>
    private int _companyRow_RowTypeIndex = 0;
    /// <summary>
    /// Column positions are zero-based, and column 0 of every row is the row type, so company and
    /// contact rows can share one file. Column 1 holds the company ID in both layouts.
    /// </summary>
    private int _companyRow_CompanyIdIndex = 1;
    private int _companyRow_CompanyNameIndex = 2;
    private int _companyRow_ActiveCompanyFlagIndex = 3;
    private int _companyRow_AlternateNameIndex = 4;
    private int _companyRow_UseAlternateNameFlagIndex = 5;
    private int _companyRow_NotesIndex = 6;
    private int _companyRow_AddNotesToJobFlagIndex = 7;
    private int _companyRow_TaxIdIndex = 8;
    private int _companyRow_TaxExceptFlagIndex = 9;
    private int _companyRow_TaxOnDeliveryFlagIndex = 10;
    private int _companyRow_AccountSystemIdIndex = 11;
    private int _companyRow_CreditLimitIndex = 12;
    private int _companyRow_PostalAddressLine1Index = 13;
    private int _companyRow_PostalAddressLine2Index = 14;
    private int _companyRow_PostalAddressCityIndex = 15;
    private int _companyRow_PostalAddressStateIndex = 16;
    private int _companyRow_PostalAddressPostalCodeIndex = 17;
    private int _companyRow_BillingAddressLine1Index = 18;
    private int _companyRow_BillingAddressLine2Index = 19;
    private int _companyRow_BillingAddressCityIndex = 20;
    private int _companyRow_BillingAddressStateIndex = 21;
    private int _companyRow_BillingAddressPostalCodeIndex = 22;
    private int _companyRow_PhoneNumberAreaCodeIndex = 23;
    private int _companyRow_PhoneNumberLocalNumberIndex = 24;
    private int _companyRow_PhoneNumberExtensionIndex = 25;
    private int _companyRow_FaxNumberAreaCodeIndex = 26;
    private int _companyRow_FaxNumberLocalNumberIndex = 27;
    private int _companyRow_FaxNumberExtensionIndex = 28;
    private int _companyRow_EmailIndex = 29;
    private int _companyRow_WebsiteIndex = 30;
    private int _companyRow_TaxRateGroupNameIndex = 31;
    private int _companyRow_MarkupRateGroupNameIndex = 32;
    private int _companyRow_DiscountRateGroupNameIndex = 33;
    /// <summary>
    /// This is one more than the highest company index (33). A shorter row is rejected before any
    /// field beyond the ID is read, so every index above is in range afterwards. Extra trailing
    /// columns are accepted and ignored.
    /// </summary>
    private int _companyRow_NumberOfColumns = 34;
    
    /// <summary>
    /// Data that comes from CSV file about the Contact.
    /// </summary>
    private int _contactRow_RowTypeIndex = 0;  
    /// <summary>
    /// In a contact row this column names the owning company. It is matched against the IDs of the
    /// companies parsed earlier in the same import.
    /// </summary>
    private int _contactRow_CompanyIdIndex = 1;
    /// <summary>
    /// The contact's own ID sits in column 2, after the owning company ID. This differs from
    /// company rows, where the row's own ID is in column 1.
    /// </summary>
    private int _contactRow_ContactIdIndex = 2;
    private int _contactRow_FirstNameIndex = 3;
    private int _contactRow_MiddleNameIndex = 4;
    private int _contactRow_LastNameIndex = 5;
    private int _contactRow_SuffixIndex = 6;
    private int _contactRow_ActiveContactFlagIndex = 7;
    private int _contactRow_MainContactFlagIndex = 8;
    private int _contactRow_JobTitleIndex = 9;
    private int _contactRow_NotesIndex = 10;
    private int _contactRow_AddNotesToJobFlagIndex = 11;
    private int _contactRow_PostalAddressLine1Index = 12;
    private int _contactRow_PostalAddressLine2Index = 13;
    private int _contactRow_PostalAddressCityIndex = 14;
    private int _contactRow_PostalAddressStateIndex = 15;
    private int _contactRow_PostalAddressPostalCodeIndex = 16;
    private int _contactRow_PhoneNumberAreaCodeIndex = 17;
    private int _contactRow_PhoneNumberLocalNumberIndex = 18;
    private int _contactRow_PhoneNumberExtensionIndex = 19;
    private int _contactRow_OtherPhoneNumberAreaCodeIndex = 20;
    private int _contactRow_OtherPhoneNumberLocalNumberIndex = 21;
    private int _contactRow_OtherPhoneNumberExtensionIndex = 22;
    private int _contactRow_EmailIndex = 23;
    /// <summary>
    /// This is one more than the highest contact index (23). Shorter contact rows are skipped with
    /// an error.
    /// </summary>
    private int _contactRow_NumberOfColumns = 24;
    
    private readonly Guid _shellId;
    private readonly DelegateCommand _browseCommand;
    private readonly DelegateCommand _importCommand;
    /// <summary>
    /// Ticking a block changes nothing on this view model itself. This command exists so the view
    /// can force a fresh read of the computed IsImportEnabled.
    /// </summary>
    private readonly DelegateCommand _handleConfigBlockSelectionCommand;
    private readonly DelegateCommand _copyResultsCommand;
    private readonly DelegateCommand _closeCommand;

    private readonly IEventAggregator _eventAggregator;
    private readonly ICommonDialogService _commonDialogService;
    /// <summary>
    /// Every API call in the dialog goes through this instance: loading the blocks, field size
    /// limits, the import data factories and the import itself.
    /// </summary>
    private readonly LormeNix.ManagementApp.Interfaces.CompanyImport.IManagementCompanyImportAPI _importAPI;
    /// <summary>
    /// The path starts empty, so IsImportEnabled is false until a path is chosen or typed.
    /// </summary>
    private string _importFilePathName = string.Empty;
    /// <summary>
    /// The collection is created once in the constructor and never replaced. Bindings and the
    /// IsSelected queries in IsImportEnabled and ImportClicked always see the same instance.
    /// </summary>
    private readonly ObservableCollection<CompanyImportDisplayConfigBlock> _configurationBlocks;
    private string _importResults = string.Empty;
    
    public ImportCompanyProfilesViewModel(IEventAggregator eventAggregator, ICommonDialogService commonDialogService, Guid shellId)
    {
      this._eventAggregator = eventAggregator;
      this._commonDialogService = commonDialogService;
      this._shellId = shellId;

      // This must run before the configuration block loop below, which is the API's first use.
      this._importAPI = ManagementAPIFactory.Create<IManagementCompanyImportAPI>();

      this._browseCommand = new DelegateCommand(new Action(this.BrowseClicked));
      this._importCommand = new DelegateCommand(new Action(this.ImportClicked));
      // Only raises the change notification. IsImportEnabled is recomputed when the view reads it
      // again.
      this._handleConfigBlockSelectionCommand = new DelegateCommand(() => this.OnPropertyChanged(() => this.IsImportEnabled));
      // Puts the whole current results text on the clipboard as plain text, whether it is a
      // success message or an error report.
      this._copyResultsCommand = new DelegateCommand(() => Clipboard.SetData(DataFormats.Text, this.ImportResults));
      this._closeCommand = new DelegateCommand(() => { this.OnRequestClose(); });

      this._configurationBlocks = new ObservableCollection<CompanyImportDisplayConfigBlock>();
      // Each tuple from the API becomes one display block. The Id values of the blocks the user
      // leaves ticked are what ImportClicked sends to ImportCompanies.
      foreach (Tuple<Guid, string> configProfile in this._importAPI.GetConfigurationBlocks())
      {
        this._configurationBlocks
          .Add(new CompanyImportDisplayConfigBlock(
            configProfile.Item1, 
            configProfile.Item2,
            true
          ));
      }

      // Starts the results area with the no-import text rather than blank. The path setter resets
      // it to the same text.
      this.ImportResults = Resource.CompanyImport_NoImportPerformed;
    }

    public ICommand BrowseCommand
    {
      get { return this._browseCommand; }
    }

    public ICommand ImportCommand
    {
      get { return this._importCommand; }
    }

    public ICommand HandleConfigBlockSelectionCommand
    {
      get { return this._handleConfigBlockSelectionCommand; }
    }

    public ICommand CopyResultsCommand
    {
      get { return this._copyResultsCommand; }
    }

    public ICommand CloseCommand
    {
      get { return this._closeCommand; }
    }

    public string ImportFilePathName
    {
      get
      {
        return this._importFilePathName;
      }
      set
      {
        // Set returns true only when the value actually changed, so re-assigning the same path
        // keeps the current results.
        if (this.Set(ref this._importFilePathName, value, "ImportFilePathName"))
        {
          // IsImportEnabled depends on the path, so the view is told to re-read it.
          this.OnPropertyChanged(() => this.IsImportEnabled);
          // Results from a previous import described another file, so they are cleared when the
          // path changes.
          this.ImportResults = Resource.CompanyImport_NoImportPerformed;
        }
      }
    }

    public string ImportResults
    {
      get
      {
        return this._importResults;
      }
      set
      {
        this.Set(ref this._importResults, value, "ImportResults");
      }
    }

    public bool IsImportEnabled
    {
      get
      {
        // The checks short-circuit from cheapest to costliest. A null or whitespace-only path,
        // such as "   " (trimmed length 0), returns false before the block list or the disk is
        // touched. The file existence check runs on every read of this property, so the result
        // follows the file appearing or disappearing between reads.
        bool isImportEnabled = this.ImportFilePathName != null && this.ImportFilePathName.Trim().Length > 0 &&
          this._configurationBlocks.Any(cb => cb.IsSelected) &&
          FileSystemLogger.File.Exists(this.ImportFilePathName, "IsImportEnabled");

        return isImportEnabled;
      }
    }

    public ObservableCollection<CompanyImportDisplayConfigBlock> ConfigurationBlocks
    {
      get
      {
        return this._configurationBlocks;
      }
    }

    private void BrowseClicked()
    {
      // JobPath is passed together with the CSV file filter. The chosen path comes back through
      // the out parameter.
      bool? result = this._commonDialogService.ShowOpenFileDialog(Resource.FileFilter_CSVFiles, out string filePathName, ConfigLibraryConfigurationSource.JobPath, null, null);

      // The nullable result is compared with true, so both a cancelled dialog (false) and null
      // leave the current path unchanged.
      if (result == true)
      {
        // Assigning through the property, not the field, triggers the IsImportEnabled notification
        // and the results reset.
        this.ImportFilePathName = filePathName;
      }
    }

    /// <summary>
    /// Runs the whole import on the calling thread under a wait cursor, in three steps: read all
    /// rows, parse and validate them locally, then hand the valid companies to the API. A file read
    /// failure replaces the results with a failure report and ends the import before anything is
    /// parsed or sent. Each early return clears the override cursor itself.
    /// </summary>
    private void ImportClicked()
    {
      Mouse.OverrideCursor = Cursors.Wait;

      // The caller owns the row list and ReadCSVFile fills it. Rows already read stay in the list
      // even if reading later fails, but they are not used on that path.
      List<List<string>> allRows = new List<List<string>>();
      // C# requires the handlers for FileNotFoundException and DirectoryNotFoundException, which
      // derive from IOException, to come before the IOException handler. Any other IOException
      // falls to the third handler.
      try
      {
        // Read the contents of the text file into 'allRows'
        this.ReadCSVFile(allRows);
      }
      catch (FileNotFoundException ex)
      {
        this.ImportResults = this.GenerateErrorForCSVFileException(
          string.Format(Resource.CompanyImport_Error_CSVFileNotFound, this.ImportFilePathName), ex.Message);
        Mouse.OverrideCursor = null;
        return;
      }
      catch (DirectoryNotFoundException ex)
      {
        this.ImportResults = this.GenerateErrorForCSVFileException(
          string.Format(Resource.CompanyImport_Error_CSVDirectoryInvalid, this.ImportFilePathName), ex.Message);
        Mouse.OverrideCursor = null;
        return;
      }
      catch (IOException ex)
      {
        this.ImportResults = this.GenerateErrorForCSVFileException(
          string.Format(Resource.CompanyImport_Error_CSVPathInvalidSyntax, this.ImportFilePathName), ex.Message);
        Mouse.OverrideCursor = null;
        return;
      }
      catch (UnauthorizedAccessException ex)
      {
        this.ImportResults = this.GenerateErrorForCSVFileException(ex.Message, this.ImportFilePathName);
        Mouse.OverrideCursor = null;
        return;
      }

      // Parse the rows
      List<ICompanyImportData> companies = new List<ICompanyImportData>();
      // Holds the messages from local parsing and validation. These are separate from the errors
      // the API returns and are merged into the same report below.
      List<String> errors = new List<String>();
      // After this call, companies holds only rows that passed local validation, with their
      // contacts already attached, and errors lists every rejected row.
      this.GetCompanyData(allRows, companies, errors);

      // Call the API to create the companies
      IEnumerable<ICompanyImportError> importErrors;
      // Only the Id values of ticked blocks are sent. The companies list may be empty if every row
      // was rejected, and it is still passed to the API.
      bool importSuccessful = this._importAPI.ImportCompanies(companies, this._configurationBlocks.Where(cb => cb.IsSelected).Select(cb => cb.Id), out importErrors, true);
      
      // Cleared only after the API call returns, so the wait cursor covers both parsing and the
      // import.
      Mouse.OverrideCursor = null;

      // Generate the error messages
      if (importSuccessful && !errors.Any() && !importErrors.Any())
      {
        this.ImportResults = Resource.CompanyImport_FullImportSuccessful;
        return;
      }

      StringBuilder sb = new StringBuilder();
      // The header reflects only the API's result. Locally rejected rows are listed beneath it
      // either way.
      if (importSuccessful)
      {
        sb.AppendLine(Resource.CompanyImport_ValidCompaniesImportSuccessful);
      }
      else
      {
        sb.AppendLine(Resource.CompanyImport_ValidCompaniesImportFailed);
      }
      sb.AppendLine(Resource.CompanyImport_Errors);

      if (errors.Any())
      {
        foreach(string s in errors)
        {
          // A blank line before each entry keeps multi-line validation messages visually separate.
          sb.AppendLine();
          sb.AppendLine(s);
        }
      }

      // Each API error is mapped to localized text. Its additional information and its inner
      // exception follow, both using the same additional information format.
      foreach(ICompanyImportError ce in importErrors)
      {
        sb.AppendLine();
        sb.AppendLine(this.GetImportErrorMessage(ce));

        if (!string.IsNullOrWhiteSpace(ce.AdditionalInformation))
        {
          sb.AppendLine(string.Format(Resource.CompanyImport_Error_AdditionalInformation, ce.AdditionalInformation));
        }

        if (ce.InnerException != null)
        {
          // The inner exception's full ToString output goes into the report, so the copied results
          // carry its details.
          sb.AppendLine(string.Format(Resource.CompanyImport_Error_AdditionalInformation, ce.InnerException.ToString()));
        }
      }
      this.ImportResults = sb.ToString();
    }
    
    /// <summary>
    /// A new list is created for every row because each list is stored in allRows. Reusing one list
    /// would make every entry the same object. The loop stops when ReadRow returns false, and the
    /// list allocated for that final read is discarded. The using block closes the reader even when
    /// an exception propagates to ImportClicked's handlers.
    /// </summary>
    private void ReadCSVFile(List<List<string>> allRows)
    {
      using (CsvFileReader reader = new CsvFileReader(this.ImportFilePathName))
      {
        for (List<string> currentRow = new List<string>();
          reader.ReadRow(currentRow);
          currentRow = new List<string>())
        {
          allRows.Add(currentRow);
        }
      }
    }
    
    /// <summary>
    /// Makes two passes over all rows. Companies are parsed first so that a contact can find its
    /// company wherever it appears in the file. The row type is compared case-insensitively, and
    /// rows whose type matches neither company nor contact are ignored. The field limits are
    /// fetched once per import and shared by both passes.
    /// </summary>
    private void GetCompanyData(List<List<string>> allRows, List<ICompanyImportData> companies, List<string> errors)
    {
      ICompanyImportFieldSizeLimits validationLimits = this._importAPI.GetCompanyImportFieldSizeLimits();


      // Get Company Data
      foreach(List<string> cRow in allRows.Where(r => String.Compare(r[this._companyRow_RowTypeIndex], Resource.CompanyImport_CSVFile_RowTypeCompany, true) == 0))
      {
        // The ID is read before the column count check so that the column count error can name the
        // row. A row holding only a type column yields an empty ID.
        string companyID = cRow.Count() > this._companyRow_CompanyIdIndex ? cRow[this._companyRow_CompanyIdIndex] : string.Empty;
        int intVal;
        decimal decVal;

        // Make sure we have all columns, skip if not
        if (cRow.Count() < this._companyRow_NumberOfColumns)
        {
          // A short row is reported and skipped entirely, and none of its fields are read.
          errors.Add(string.Format(Resource.CompanyImport_CSVFile_IncorrectNumberOfCompanyColumns, companyID));
          continue;
        }

        // check for required, validation errors
        string companyName = cRow[this._companyRow_CompanyNameIndex];
        // All four checks run even after one fails, so a row with both an empty ID and an empty
        // name reports both problems at once.
        bool validated = true;
        if (String.IsNullOrWhiteSpace(companyID))
        {
          // When the ID is missing the company name identifies the row in the message, and when
          // the name is missing the ID does.
          errors.Add(this.GenerateValidationError(Resource.CompanyImport_Validation_MissingCompanyCompanyID, companyName));
          validated = false;
        }
        // Length is measured after trimming, so leading and trailing spaces do not count toward
        // the limit.
        if (companyID.Trim().Length > validationLimits.CompanyCompanyIDMaxLength)
        {
          errors.Add(this.GenerateValidationError(Resource.CompanyImport_Validation_CompanyCompanyIDTooLong, companyName));
          validated = false;
        }
        if (String.IsNullOrWhiteSpace(companyName))
        {
          errors.Add(this.GenerateValidationError(Resource.CompanyImport_Validation_MissingCompanyCompanyName, companyID));
          validated = false;
        }
        if (companyName.Trim().Length > validationLimits.CompanyCompanyNameMaxLength)
        {
          errors.Add(this.GenerateValidationError(Resource.CompanyImport_Validation_CompanyCompanyNameTooLong, companyName));
          validated = false;
        }

        if (validated)
        {
          // Transform into ImportData Object, add to companies
          ICompanyImportData newCompany = this._importAPI .CreateCompanyImportDataObject(companyID, companyName);

          // A flag is true only when the cell parses as the integer 1. For example "1" gives true,
          // while "0", "2", "yes" and an empty cell all give false.
          newCompany.IsActive = int.TryParse(cRow[this._companyRow_ActiveCompanyFlagIndex], out intVal) ? intVal == 1 : false;

          newCompany.CompanyAlternateName = cRow[this._companyRow_AlternateNameIndex];
          newCompany.UseCompanyAlternateName = int.TryParse(cRow[this._companyRow_UseAlternateNameFlagIndex], out intVal) ? intVal == 1 : false;

          newCompany.Notes = cRow[this._companyRow_NotesIndex];
          newCompany.AddNotesToJob = int.TryParse(cRow[this._companyRow_AddNotesToJobFlagIndex], out intVal) ? intVal == 1 : false;

          newCompany.TaxID = cRow[this._companyRow_TaxIdIndex];
          newCompany.IsTaxExempt = int.TryParse(cRow[this._companyRow_TaxExceptFlagIndex], out intVal) ? intVal == 1 : false;
          // No entry is added to errors for this, so the company is imported with its exempt flag
          // cleared and nothing in the report says so.
          if (String.IsNullOrWhiteSpace(newCompany.TaxID) && newCompany.IsTaxExempt)
          {
            // If no tax ID is provided, but company is marked tax exempt, make sure company is marked as NOT tax exempt, so it does not get imported as invalid
            newCompany.IsTaxExempt = false;
          }

          newCompany.TaxOnDelivery = int.TryParse(cRow[this._companyRow_TaxOnDeliveryFlagIndex], out intVal) ? intVal == 1 : false;

          newCompany.AccountingSystemID = cRow[this._companyRow_AccountSystemIdIndex];
          // The value is parsed with the current culture, and an empty or unparsable cell becomes
          // 0. For example "abc" becomes 0.0m.
          newCompany.CreditLimit = decimal.TryParse(cRow[this._companyRow_CreditLimitIndex], out decVal) ? decVal : 0.0m;

          // The company row's postal address columns fill BusinessAddress. The billing columns
          // fill the separate BillingAddress below.
          newCompany.BusinessAddress.Street1 = cRow[this._companyRow_PostalAddressLine1Index];
          newCompany.BusinessAddress.Street2 = cRow[this._companyRow_PostalAddressLine2Index];
          newCompany.BusinessAddress.City = cRow[this._companyRow_PostalAddressCityIndex];
          newCompany.BusinessAddress.State = cRow[this._companyRow_PostalAddressStateIndex];
          newCompany.BusinessAddress.PostalCode = cRow[this._companyRow_PostalAddressPostalCodeIndex];

          newCompany.BillingAddress.Street1 = cRow[this._companyRow_BillingAddressLine1Index];
          newCompany.BillingAddress.Street2 = cRow[this._companyRow_BillingAddressLine2Index];
          newCompany.BillingAddress.City = cRow[this._companyRow_BillingAddressCityIndex];
          newCompany.BillingAddress.State = cRow[this._companyRow_BillingAddressStateIndex];
          newCompany.BillingAddress.PostalCode = cRow[this._companyRow_BillingAddressPostalCodeIndex ];

          newCompany.BusinessPhoneNumber.AreaCode = cRow[this._companyRow_PhoneNumberAreaCodeIndex];
          newCompany.BusinessPhoneNumber.PhoneNumber = cRow[this._companyRow_PhoneNumberLocalNumberIndex];
          newCompany.BusinessPhoneNumber.Extension = cRow[this._companyRow_PhoneNumberExtensionIndex];

          newCompany.BusinessFaxNumber.AreaCode = cRow[this._companyRow_FaxNumberAreaCodeIndex];
          newCompany.BusinessFaxNumber.PhoneNumber = cRow[this._companyRow_FaxNumberLocalNumberIndex];
          newCompany.BusinessFaxNumber.Extension = cRow[this._companyRow_FaxNumberExtensionIndex];

          newCompany.BusinessEmailAddress = cRow[this._companyRow_EmailIndex];
          newCompany.BusinessWebsiteAddress = cRow[this._companyRow_WebsiteIndex];

          newCompany.TaxRateGroupName = cRow[this._companyRow_TaxRateGroupNameIndex];
          newCompany.MarkupRateGroupName = cRow[this._companyRow_MarkupRateGroupNameIndex];
          newCompany.DiscountRateGroupName = cRow[this._companyRow_DiscountRateGroupNameIndex];

          // Only validated companies are added. A contact that names a rejected company therefore
          // fails the owning company lookup later.
          companies.Add(newCompany);
        }
      }
      // End company data --------------------------------------------

      // Process Contact Data ---------------------------------------------------
      // Get list of contacts
      foreach (List<string> cRow in allRows.Where(r => String.Compare(r[this._contactRow_RowTypeIndex], Resource.CompanyImport_CSVFile_RowTypeContact, true) == 0))
      {
        // The contact ID is read before the column count check for the same reason as companyID,
        // so that the column count error can name the row.
        string contactID = cRow.Count() > this._contactRow_ContactIdIndex ? cRow[this._contactRow_ContactIdIndex] : string.Empty;
        int intVal;

        // Make sure we have all columns, skip if not
        if (cRow.Count() < this._contactRow_NumberOfColumns)
        {
          errors.Add(string.Format(Resource.CompanyImport_CSVFile_IncorrectNumberOfContactColumns, contactID));
          continue;
        }

        // check for required, validation errors
        string firstName = cRow[this._contactRow_FirstNameIndex];
        // As with companies, all checks run so that every problem in the row is reported together.
        bool validated = true;
        if (String.IsNullOrWhiteSpace(contactID))
        {
          errors.Add(this.GenerateValidationError(Resource.CompanyImport_Validation_MissingContactContactID, firstName));
          validated = false;
        }
        if (contactID.Trim().Length > validationLimits.ContactContactIDMaxLength)
        {
          errors.Add(this.GenerateValidationError(Resource.CompanyImport_Validation_ContactContactIDTooLong, contactID));
          validated = false;
        }
        if (String.IsNullOrWhiteSpace(firstName))
        {
          errors.Add(this.GenerateValidationError(Resource.CompanyImport_Validation_MissingContactFirstName, contactID));
          validated = false;
        }
        if (firstName.Trim().Length > validationLimits.ContactFirstNameMaxLength)
        {
          errors.Add(this.GenerateValidationError(Resource.CompanyImport_Validation_ContactFirstNameTooLong, contactID));
          validated = false;
        }


        if (validated)
        {
          // The contact object is built before the owning company is looked up, so a contact with
          // valid fields but an unknown company is still created and then dropped.
          IContactImportData newContact = this._importAPI.CreateContactImportDataObject(contactID, firstName);

          newContact.MiddleName = cRow[this._contactRow_MiddleNameIndex];
          newContact.LastName = cRow[this._contactRow_LastNameIndex];
          newContact.Suffix = cRow[this._contactRow_SuffixIndex];
          newContact.IsActive = int.TryParse(cRow[this._contactRow_ActiveContactFlagIndex], out intVal) ? intVal == 1 : false;
          newContact.IsMainContact = int.TryParse(cRow[this._contactRow_MainContactFlagIndex], out intVal) ? intVal == 1 : false;
          newContact.JobTitle = cRow[this._contactRow_JobTitleIndex];
          newContact.Notes = cRow[this._contactRow_NotesIndex];
          newContact.AddNotesToJob = int.TryParse(cRow[this._contactRow_AddNotesToJobFlagIndex], out intVal) ? intVal == 1 : false;
          newContact.BusinessAddress.Street1 = cRow[this._contactRow_PostalAddressLine1Index];
          newContact.BusinessAddress.Street2 = cRow[this._contactRow_PostalAddressLine2Index];
          newContact.BusinessAddress.City = cRow[this._contactRow_PostalAddressCityIndex];
          newContact.BusinessAddress.State = cRow[this._contactRow_PostalAddressStateIndex];
          newContact.BusinessAddress.PostalCode = cRow[this._contactRow_PostalAddressPostalCodeIndex];
          newContact.PhoneNumber.AreaCode = cRow[this._contactRow_PhoneNumberAreaCodeIndex];
          newContact.PhoneNumber.PhoneNumber = cRow[this._contactRow_PhoneNumberLocalNumberIndex];
          newContact.PhoneNumber.Extension = cRow[this._contactRow_PhoneNumberExtensionIndex];
          newContact.OtherPhoneNumber.AreaCode = cRow[this._contactRow_OtherPhoneNumberAreaCodeIndex];
          newContact.OtherPhoneNumber.PhoneNumber = cRow[this._contactRow_OtherPhoneNumberLocalNumberIndex];
          newContact.OtherPhoneNumber.Extension = cRow[this._contactRow_OtherPhoneNumberExtensionIndex];
          newContact.BusinessEmailAddress = cRow[this._contactRow_EmailIndex];

          // Find the company for this contact
          string owningCompanyId = cRow[this._contactRow_CompanyIdIndex];

          // Matches case-insensitively against the companies that passed validation, and the first
          // match wins. For example, a contact naming "acme" attaches to a company with ID "ACME".
          ICompanyImportData owningCompany = companies.FirstOrDefault(c => String.Compare(c.CompanyID, owningCompanyId, true) == 0);
          if (owningCompany == null)
          {
            // The contact is reported and not imported, because contacts reach the API only
            // through their company.
            errors.Add(String.Format(Resource.CompanyImport_CSVFile_CannotFindCompanyForContact, contactID, owningCompanyId));
            continue;
          }
            
          // The contact now travels inside its company in the list passed to ImportCompanies.
          owningCompany.AddContact(newContact);
        }
      }
    }

    /// <summary>
    /// Builds the complete results text for a file read failure, when nothing was parsed or sent.
    /// It holds the failure header, the errors header, the message, and then additionalInfo in the
    /// additional information format, with no trailing newline.
    /// </summary>
    private string GenerateErrorForCSVFileException(string errorMessage, string additionalInfo)
    {
      StringBuilder sb = new StringBuilder();
      sb.AppendLine(Resource.CompanyImport_ImportFailed);
      sb.AppendLine(Resource.CompanyImport_Errors);
      sb.AppendLine(errorMessage);
      sb.AppendFormat(Resource.CompanyImport_Error_AdditionalInformation, additionalInfo);
      return sb.ToString();
    }

    /// <summary>
    /// Returns two lines joined by a bare "\n" rather than Environment.NewLine. For example, a
    /// missing company ID with name "Acme" gives the missing ID message, then the additional
    /// information line containing "Acme".
    /// </summary>
    private string GenerateValidationError(string errorMessage, string additionalInfo)
    {
      string errorString = string.Format(Resource.CompanyImport_Error_AdditionalInformation, additionalInfo);
      return string.Format("{0}\n{1}", errorMessage, errorString);
    }

    /// <summary>
    /// Maps each API error type to its localized message, and the mapping is one to one. Additional
    /// information and inner exceptions are added by the caller, not here.
    /// </summary>
    private string GetImportErrorMessage(ICompanyImportError error)
    {
      string message = string.Empty;

      switch (error.ErrorType)
      {
        case CompanyImportErrorType.Error_NoCompaniesSupplied:
          message = Resource.CompanyImport_Error_NoCompaniesSupplied;
          break;
        case CompanyImportErrorType.Error_NoConfigurationBlocksSupplied:
          message = Resource.CompanyImport_Error_NoConfigurationBlocksSupplied;
          break;
        case CompanyImportErrorType.Error_NoPermissionToModifyCompanies:
          // Current user does not have permission to add/edit/remove companies
          message = Resource.CompanyImport_Error_NoPermissionToModifyCompanies;
          break;
        case CompanyImportErrorType.Importing_ErrorCreatingNewCompany:
          message = Resource.CompanyImport_Importing_ErrorCreatingNewCompany;
          break;
        case CompanyImportErrorType.Importing_ErrorSavingNewCompany:
          message = Resource.CompanyImport_Importing_ErrorSavingNewCompany;
          break;
        case CompanyImportErrorType.Validation_AddressCityTooLong:
          message = Resource.CompanyImport_Validation_AddressCityTooLong;
          break;
        case CompanyImportErrorType.Validation_AddressPostalCodeTooLong:
          message = Resource.CompanyImport_Validation_AddressPostalCodeTooLong;
          break;
        case CompanyImportErrorType.Validation_AddressStateTooLong:
          message = Resource.CompanyImport_Validation_AddressStateTooLong;
          break;
        case CompanyImportErrorType.Validation_AddressStreet1TooLong:
          message = Resource.CompanyImport_Validation_AddressStreet1TooLong;
          break;
        case CompanyImportErrorType.Validation_AddressStreet2TooLong:
          message = Resource.CompanyImport_Validation_AddressStreet2TooLong;
          break;
        case CompanyImportErrorType.Validation_CompanyAccountingSystemIDTooLong:
          message = Resource.CompanyImport_Validation_CompanyAccountingSystemIDTooLong;
          break;
        case CompanyImportErrorType.Validation_CompanyBusinessEmailAddressTooLong:
          message = Resource.CompanyImport_Validation_CompanyBusinessEmailAddressTooLong;
          break;
        case CompanyImportErrorType.Validation_CompanyBusinessWebsiteAddressTooLong:
          message = Resource.CompanyImport_Validation_CompanyBusinessWebsiteAddressTooLong;
          break;
        case CompanyImportErrorType.Validation_CompanyCompanyAlternateNameTooLong:
          message = Resource.CompanyImport_Validation_CompanyCompanyAlternateNameTooLong;
          break;
        case CompanyImportErrorType.Validation_CompanyCompanyIDAlreadyExists:
          message = Resource.CompanyImport_Validation_CompanyCompanyIDAlreadyExists;
          break;
        case CompanyImportErrorType.Validation_CompanyCompanyIDDuplicatesBeingImported:
          message = Resource.CompanyImport_Validation_CompanyCompanyIDDuplicatesBeingImported;
          break;
        case CompanyImportErrorType.Validation_CompanyCompanyIDInvalidCharacters:
          message = Resource.CompanyImport_Validation_CompanyCompanyIDInvalidCharacters;
          break;
        case CompanyImportErrorType.Validation_CompanyCompanyIDTooLong:
          message = Resource.CompanyImport_Validation_CompanyCompanyIDTooLong;
          break;
        case CompanyImportErrorType.Validation_CompanyCompanyNameInvalidCharacters:
          message = Resource.CompanyImport_Validation_CompanyCompanyNameInvalidCharacters;
          break;
        case CompanyImportErrorType.Validation_CompanyCompanyNameTooLong:
          message = Resource.CompanyImport_Validation_CompanyCompanyNameTooLong;
          break;
        case CompanyImportErrorType.Validation_CompanyDiscountRateGroupNameTooLong:
          message = Resource.CompanyImport_Validation_CompanyDiscountRateGroupNameTooLong;
          break;
        case CompanyImportErrorType.Validation_CompanyDiscountRateGroupNotInAllConfigurationBlocks:
          message = Resource.CompanyImport_Validation_CompanyDiscountRateGroupNotInAllConfigurationBlocks;
          break;
        case CompanyImportErrorType.Validation_CompanyInvalidUseCompanyAlternateNameSetting:
          message = Resource.CompanyImport_Validation_CompanyInvalidUseCompanyAlternateNameSetting;
          break;
        case CompanyImportErrorType.Validation_CompanyMarkupRateGroupNameTooLong:
          message = Resource.CompanyImport_Validation_CompanyMarkupRateGroupNameTooLong;
          break;
        case CompanyImportErrorType.Validation_CompanyMarkupRateGroupNotInAllConfigurationBlocks:
          message = Resource.CompanyImport_Validation_CompanyMarkupRateGroupNotInAllConfigurationBlocks;
          break;
        case CompanyImportErrorType.Validation_CompanyNotesTooLong:
          message = Resource.CompanyImport_Validation_CompanyNotesTooLong;
          break;
        case CompanyImportErrorType.Validation_CompanyPaymentTermsTooLong:
          message = Resource.CompanyImport_Validation_CompanyPaymentTermsTooLong;
          break;
        case CompanyImportErrorType.Validation_CompanyTaxIDTooLong:
          message = Resource.CompanyImport_Validation_CompanyTaxIDTooLong;
          break;
        case CompanyImportErrorType.Validation_CompanyTaxRateGroupNameTooLong:
          message = Resource.CompanyImport_Validation_CompanyTaxRateGroupNameTooLong;
          break;
        case CompanyImportErrorType.Validation_CompanyTaxRateGroupNotInAllConfigurationBlocks:
          message = Resource.CompanyImport_Validation_CompanyTaxRateGroupNotInAllConfigurationBlocks;
          break;
        case CompanyImportErrorType.Validation_CompanyTooManyMainContacts:
          message = Resource.CompanyImport_Validation_CompanyTooManyMainContacts;
          break;
        case CompanyImportErrorType.Validation_ContactContactIDAlreadyExists:
          message = Resource.CompanyImport_Validation_ContactContactIDAlreadyExists;
          break;
        case CompanyImportErrorType.Validation_ContactContactIDDuplicatesBeingImported:
          message = Resource.CompanyImport_Validation_ContactContactIDDuplicatesBeingImported;
          break;
        case CompanyImportErrorType.Validation_ContactContactIDTooLong:
          message = Resource.CompanyImport_Validation_ContactContactIDTooLong;
          break;
        case CompanyImportErrorType.Validation_ContactFirstNameTooLong:
          message = Resource.CompanyImport_Validation_ContactFirstNameTooLong;
          break;
        case CompanyImportErrorType.Validation_ContactJobTitleTooLong:
          message = Resource.CompanyImport_Validation_ContactJobTitleTooLong;
          break;
        case CompanyImportErrorType.Validation_ContactLastNameTooLong:
          message = Resource.CompanyImport_Validation_ContactLastNameTooLong;
          break;
        case CompanyImportErrorType.Validation_ContactMiddleNameTooLong:
          message = Resource.CompanyImport_Validation_ContactMiddleNameTooLong;
          break;
        case CompanyImportErrorType.Validation_ContactNotesTooLong:
          message = Resource.CompanyImport_Validation_ContactNotesTooLong;
          break;
        case CompanyImportErrorType.Validation_ContactSuffixTooLong:
          message = Resource.CompanyImport_Validation_ContactSuffixTooLong;
          break;
        case CompanyImportErrorType.Validation_ContactTitleTooLong:
          message = Resource.CompanyImport_Validation_ContactTitleTooLong;
          break;
        case CompanyImportErrorType.Validation_MissingCompanyCompanyID:
          message = Resource.CompanyImport_Validation_MissingCompanyCompanyID;
          break;
        case CompanyImportErrorType.Validation_MissingCompanyCompanyName:
          message = Resource.CompanyImport_Validation_MissingCompanyCompanyName;
          break;
        case CompanyImportErrorType.Validation_MissingContactContactID:
          message = Resource.CompanyImport_Validation_MissingContactContactID;
          break;
        case CompanyImportErrorType.Validation_MissingContactFirstName:
          message = Resource.CompanyImport_Validation_MissingContactFirstName;
          break;
        case CompanyImportErrorType.Validation_NonExistentConfigurationBlockId:
          message = Resource.CompanyImport_Validation_NonExistentConfigurationBlockId;
          break;
        case CompanyImportErrorType.Validation_PhoneNumberAreaCodeTooLong:
          message = Resource.CompanyImport_Validation_PhoneNumberAreaCodeTooLong;
          break;
        case CompanyImportErrorType.Validation_PhoneNumberExtensionTooLong:
          message = Resource.CompanyImport_Validation_PhoneNumberExtensionTooLong;
          break;
        case CompanyImportErrorType.Validation_PhoneNumberPhoneNumberTooLong:
          message = Resource.CompanyImport_Validation_PhoneNumberPhoneNumberTooLong;
          break;
        case CompanyImportErrorType.Validation_CompanyIsTaxExemptWithNoTaxID:
          message = Resource.CompanyImport_Validation_CompanyIsTaxExemptWithNoTaxID;
          break;
        case CompanyImportErrorType.Validation_ContactBusinessEmailAddressTooLong:
          message = Resource.CompanyImport_Validation_ContactBusinessEmailAddressTooLong;
          break;
        default:
          // Any error type without a case still produces a message, using the enum value's name
          // inserted into the unknown error text.
          message = string.Format(Resource.CompanyImport_ErrorUnknownError, error.ErrorType.ToString());
          break;
      }

      return message;
    }
  }
}
