/*
 * Builds an editable grid with one row per logical printer, where each row holds a facility-level
 * and, unless the view is facility-only, a user-level physical printer mapping for the current
 * user. The constructor loads the owner's saved mappings and clones them, or creates blank ones,
 * and wraps each pair in a LogicalPrinterDescriptor. Commands edit these copies in memory:
 * configure opens a print-settings dialog, and remove clears the printer name and settings. On OK,
 * each descriptor compares its copies with the stored records, and the combined changes are sent
 * in one UpdateChanges call before the handlers are detached and the window closes.
 */
namespace LormeNix.Reporting.ViewModel.Viewer
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;
  using System.Windows;
  using System.Windows.Data;
  using System.Windows.Input;
  using LormeNix.Infrastructure.Entity;
  using LormeNix.Infrastructure.ManagerBC;
  using LormeNix.Reporting.BusinessEntities.Printers;
  using LormeNix.Reporting.BusinessLogic.Printers;
  using LormeNix.Reporting.BusinessManagers.Printers;
  using LormeNix.Reporting.Controls;
  using LormeNix.Reporting.Helper.Output;
  using LormeNix.Reporting.Resources;
  using LormeNix.Reporting.SystemHelper;
  using LormeNix.Reporting.View.Viewer;
  using static LormeNix.Reporting.BusinessManagers.Helpers.LoggedInUserHelper;
  using static LormeNix.Reporting.BusinessManagers.SecurityLogic.ReportingSecurityManager;
  using static LormeNix.Reporting.Services.PageProcessingService.Rendering.PageRendering;
  using BrokenRule = LormeNix.Foundation.Validation.BrokenRule;

  public class PrinterMappingViewModel : BaseViewModel
  {
    #region Private Fields

    private OutputLogicalPrinterManagerBC _logicalPrinterManagerBC;

    private OutputPrinterMappingManagerBC _printerMappingManagerBC;

    private Dictionary<string, PrintQueueDescriptor> _printQueueDescriptorMap;

    private List<PrintQueueDescriptor> _printQueueDescriptors;

    private ListCollectionView _printers;

    private bool _showFacilityLevel;

    private bool _allowEditFacilityLevel;

    private bool _showUserLevel;

    #endregion Private Fields

    #region Public Constructors

    public PrinterMappingViewModel()
      : this(false)
    {
    }

    public PrinterMappingViewModel(bool facilityMappingsOnly)
    {
      // Facility rows are always shown; user rows are shown only when the view is not limited to
      // facility mappings.
      _showUserLevel = !facilityMappingsOnly;
      _showFacilityLevel = true;
      // Viewing facility mappings needs no permission, but changing or removing them is gated by
      // this flag in the command predicates.
      _allowEditFacilityLevel = CanCurrentUserExecute(BusinessEntities.SecurityLogic.ReportingPermission.ConfigureFacilityPrinter);

      _logicalPrinterManagerBC = ManagerBCMapper.Instance.GetManagerBC<OutputLogicalPrinterManagerBC, OutputLogicalPrinter>();
      _printerMappingManagerBC = ManagerBCMapper.Instance.GetManagerBC<OutputPrinterMappingManagerBC, OutputPrinterMapping>();

      OkCommand = new DelegateCommand(this.OnOk);
      ConfigureUserPrinterCommand = new DelegateCommand(ConfigureUserPrinter, CanConfigureUserPrinter);
      ConfigureFacilityPrinterCommand = new DelegateCommand(ConfigureFacilityPrinter, CanConfigureFacilityPrinter);
      RemoveUserPrinterCommand = new DelegateCommand(RemoveUserPrinter, CanRemoveUserPrinter);
      RemoveFacilityPrinterCommand = new DelegateCommand(RemoveFacilityPrinter, CanRemoveFacilityPrinter);

      Guid userId = UserId;
      Guid facilityId = FacilityIdFromUserId(userId);

      Dictionary<Guid, OutputPrinterMapping> userMappings = new Dictionary<Guid, OutputPrinterMapping>();
      Dictionary<Guid, OutputPrinterMapping> facilityMappings = new Dictionary<Guid, OutputPrinterMapping>();

      IList<OutputPrinterMapping> printerMappings = _printerMappingManagerBC.GetMappingsByOwner(userId, facilityId);

      // A record with both ids set goes to the user dictionary, a record with neither is ignored,
      // and a later record for the same logical printer replaces an earlier one.
      foreach (OutputPrinterMapping mapping in printerMappings)
      {
        if (mapping.UserId.HasValue)
        {
          userMappings[mapping.OutputLogicalPrinterId] = mapping;
        }
        else if (mapping.FacilityId.HasValue)
        {
          facilityMappings[mapping.OutputLogicalPrinterId] = mapping;
        }
      }

      List<LogicalPrinterDescriptor> logicalPrinterList = new List<LogicalPrinterDescriptor>();

      foreach (OutputLogicalPrinter logical in _logicalPrinterManagerBC.GetAllItems())
      {
        OutputPrinterMapping facilityMapping = null;
        OutputPrinterMapping userMapping = null;

        if (_showFacilityLevel)
        {
          if (facilityMappings.TryGetValue(logical.Id, out facilityMapping))
          {
            // The grid edits a clone, so the loaded record stays unchanged until OK sends the
            // changes.
            facilityMapping = facilityMapping.Clone() as OutputPrinterMapping;
          }
          else
          {
            // A logical printer with no stored record gets a blank mapping so the row can be
            // filled in; GetMappingChanges turns it into an insert only if a printer name is set.
            facilityMapping = new OutputPrinterMapping();
            facilityMapping.OutputLogicalPrinter = logical;
            facilityMapping.UserId = null;
            facilityMapping.FacilityId = facilityId;
          }
        }

        if (_showUserLevel)
        {
          if (userMappings.TryGetValue(logical.Id, out userMapping))
          {
            userMapping = userMapping.Clone() as OutputPrinterMapping;
          }
          else
          {
            userMapping = new OutputPrinterMapping();
            userMapping.OutputLogicalPrinter = logical;
            userMapping.UserId = userId;
            userMapping.FacilityId = null;
          }
        }
        LogicalPrinterDescriptor logicalPrinter = new LogicalPrinterDescriptor(this, logical, userMapping, facilityMapping);

        logicalPrinterList.Add(logicalPrinter);
      }
      _printers = new ListCollectionView(logicalPrinterList);
      // The sort uses the descriptor's Name property, which is the logical printer's UiName.
      _printers.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

      // Only printers named by the loaded mappings get queue descriptors, so the availability
      // check used by the configure commands knows only these names.
      _printQueueDescriptorMap = PrintQueueDescriptor.GetPrintQueueDescriptors(printerMappings);
      _printQueueDescriptors = new List<PrintQueueDescriptor>(_printQueueDescriptorMap.Values);
      _printQueueDescriptors.Sort();

      // Runs last because the sorted view must exist before its first item can be picked.
      SelectFirstLogicalPrinter();
    }

    #endregion Public Constructors

    #region Public Properties

    public ListCollectionView Printers
    {
      get
      {
        return _printers;
      }
    }

    /// <summary>
    /// Lists the installed physical printers on the user's machine.
    /// </summary>
    public IList<string> PhysicalPrinterList
    {
      get
      {
        // A new sorted list is built on each read, with an empty entry first to offer a choice
        // with no printer.
        List<string> printerList = new List<string>(OutputPrinterMappingBC.InstalledPrinterNames);
        printerList.Sort();
        printerList.Insert(0, string.Empty);

        return printerList;
      }
    }

    public OutputLogicalPrinter CurrentLogicalPrinter
    {
      get
      {
        return (_printers.CurrentItem as LogicalPrinterDescriptor)?.Printer;
      }
      // Matching is by Id, not by reference, so any instance with the same Id selects the row;
      // null or an unknown Id leaves the selection as it is.
      set
      {
        if (value != null)
        {
          foreach (LogicalPrinterDescriptor item in _printers)
          {
            if (item.Printer.Id == value.Id)
            {
              _printers.MoveCurrentTo(item);
              break;
            }
          }
        }
      }
    }

    public bool ShowFacilityLevel
    {
      get
      {
        return _showFacilityLevel;
      }
    }

    public bool AllowEditFacilityLevel
    {
      get
      {
        return _allowEditFacilityLevel;
      }
    }

    public bool ShowUserLevel
    {
      get
      {
        return _showUserLevel;
      }
    }

    /// <summary>
    /// Scans every row and stops at the first invalid one; a row's IsValid is kept current by its
    /// own RefreshPrinterMappingStatus.
    /// </summary>
    public bool HasInvalidMappings
    {
      get
      {
        foreach (LogicalPrinterDescriptor logicalPrinter in _printers)
        {
          if (!logicalPrinter.IsValid)
          {
            return true;
          }
        }
        return false;
      }
    }

    public IReadOnlyList<PrintQueueDescriptor> PrintQueueDescriptors
    {
      get
      {
        return _printQueueDescriptors;
      }
    }

    public ICommand OkCommand { get; private set; }
    public ICommand ConfigureUserPrinterCommand { get; private set; }
    public ICommand ConfigureFacilityPrinterCommand { get; private set; }
    public ICommand RemoveFacilityPrinterCommand { get; private set; }
    public ICommand RemoveUserPrinterCommand { get; private set; }
    #endregion Public Properties

    #region Private Methods

    private void SelectFirstLogicalPrinter()
    {
      if (_printers.Count > 0)
      {
        LogicalPrinterDescriptor logicalPrinter = _printers.GetItemAt(0) as LogicalPrinterDescriptor;
        if (logicalPrinter != null)
        {
          CurrentLogicalPrinter = logicalPrinter.Printer;
        }
      }
    }

    /// <summary>
    /// Returns true to continue saving. With invalid rows, the user is warned: Yes saves anyway, No
    /// closes the window without saving, and Cancel keeps it open for more edits.
    /// </summary>
    private bool Validate()
    {
      if (HasInvalidMappings)
      {
#pragma warning disable INFO1000
        var dialogResult = System.Windows.Forms.MessageBox.Show(ReportingResourceHelper.GetResourceString("LogicalPrinterMapping_InvalidMappings"),
              ReportingResourceHelper.GetResourceString("LogicalPrinterMapping_Title"),
              System.Windows.Forms.MessageBoxButtons.YesNoCancel,
              System.Windows.Forms.MessageBoxIcon.Warning);
#pragma warning restore INFO1000
        if (dialogResult == System.Windows.Forms.DialogResult.No)
        {
          this.Close();
          return false;
        }
        if (dialogResult == System.Windows.Forms.DialogResult.Cancel)
        {
          return false;
        }
      }
      return true;
    }

    private void OnOk(object parameter)
    {
      if (Validate())
      {
        // Each descriptor yields up to one change for its facility mapping and one for its user
        // mapping.
        List<ChangedEntity> changes = new List<ChangedEntity>();

        foreach (LogicalPrinterDescriptor logicalPrinter in _printers)
        {
          changes.AddRange(logicalPrinter.GetChanges());
        }

        if (changes.Count > 0)
        {
          IList<BrokenRule> brokenRules = _printerMappingManagerBC.UpdateChanges(changes.ToArray());

          // When the dialog reports broken rules, the method returns early, so the window stays
          // open and the rows keep their event handlers for further edits.
          if (BrokenRulesErrorWindowViewModel.ShowBrokenRulesDialog(brokenRules, "LogicalPrinterMapping_Title"))
          {
            return;
          }
        }

        // Detaching the handlers ends the rows' subscriptions to the mapping objects before the
        // window closes.
        foreach (LogicalPrinterDescriptor descriptor in _printers)
        {
          descriptor.Cleanup();
        }

        this.Close();
      }
    }

    /// <summary>
    /// Gives true only when the chosen level of the row names a printer and that name has a
    /// descriptor with a non-null PrintQueue; any other parameter, or a blank name, gives false.
    /// </summary>
    private bool IsPrinterAvailable(object parameter, bool checkFacilityMapping)
    {
      LogicalPrinterDescriptor logicalPrinter = parameter as LogicalPrinterDescriptor;
      if (logicalPrinter != null)
      {
        string mapping = checkFacilityMapping ? logicalPrinter.FacilityMapping : logicalPrinter.UserMapping;
        if (!string.IsNullOrWhiteSpace(mapping))
        {
          // A printer name with no entry, for example a printer picked in this session that was
          // not among the loaded mappings, gives false.
          PrintQueueDescriptor descriptor;
          _printQueueDescriptorMap.TryGetValue(mapping, out descriptor);
          return descriptor != null && descriptor.PrintQueue != null;
        }
      }
      return false;
    }

    private bool CanConfigureFacilityPrinter(object parameter)
    {
      // Needs both the facility permission from the constructor and a reachable queue for the
      // facility printer.
      return AllowEditFacilityLevel && IsPrinterAvailable(parameter, true);
    }

    private void ConfigureFacilityPrinter(object parameter)
    {
      LogicalPrinterDescriptor printer = parameter as LogicalPrinterDescriptor;
      if (printer != null)
      {
        // Settings are written into the mapping only when the dialog is confirmed, and the row is
        // refreshed only then.
        if (TryConfigurePrinter(printer.FacilityPrinterMapping))
        {
          printer.RefreshMappings();
        }
      }
    }

    private bool CanRemoveFacilityPrinter(object parameter)
    {
      LogicalPrinterDescriptor printer = parameter as LogicalPrinterDescriptor;
      return printer != null && AllowEditFacilityLevel && !string.IsNullOrEmpty(printer.FacilityMapping);
    }

    private void RemoveFacilityPrinter(object parameter)
    {
      LogicalPrinterDescriptor printer = parameter as LogicalPrinterDescriptor;
      if (printer != null)
      {
        // Only the in-memory copy is cleared; on OK, GetMappingChanges treats the blank printer
        // name as a delete of any stored record.
        RemovePrinterMapping(printer.FacilityPrinterMapping);
        printer.RefreshMappings();
      }
    }

    private bool CanConfigureUserPrinter(object parameter)
    {
      return IsPrinterAvailable(parameter, false);
    }

    private void ConfigureUserPrinter(object parameter)
    {
      LogicalPrinterDescriptor logicalPrinter = parameter as LogicalPrinterDescriptor;
      if (logicalPrinter != null)
      {
        if (TryConfigurePrinter(logicalPrinter.UserPrinterMapping))
        {
          logicalPrinter.RefreshMappings();
        }
      }
    }

    private bool CanRemoveUserPrinter(object parameter)
    {
      LogicalPrinterDescriptor printer = parameter as LogicalPrinterDescriptor;
      return printer != null && !string.IsNullOrEmpty(printer.UserMapping);
    }

    private void RemoveUserPrinter(object parameter)
    {
      LogicalPrinterDescriptor printer = parameter as LogicalPrinterDescriptor;
      if (printer != null)
      {
        RemovePrinterMapping(printer.UserPrinterMapping);
        printer.RefreshMappings();
      }
    }

    private bool TryConfigurePrinter(OutputPrinterMapping printerMapping)
    {
      if (printerMapping != null)
      {
        System.Printing.PrintQueue printQueue = null;

        // With no printer name, a null queue is passed on and the dialog starts from the saved
        // settings alone.
        if (!string.IsNullOrWhiteSpace(printerMapping.PhysicalPrinter))
        {
          printQueue = GetPrintQueue(printerMapping.PhysicalPrinter);
        }

        LormeNix.Reporting.BusinessManagers.Helpers.PrintSettings printSettings = new BusinessManagers.Helpers.PrintSettings(printQueue, printerMapping.PhysicalPrinterSettings);

        ConfigurePrinterWindow configWindow = new ConfigurePrinterWindow();
        ConfigurePrinterViewModel configViewModel = new ConfigurePrinterViewModel(false, printSettings);

        configWindow.DataContext = configViewModel;

        if (configWindow.ShowDialog() == true)
        {
          // Stores the confirmed settings as XML on the mapping copy; nothing is saved until OK.
          printerMapping.PhysicalPrinterSettings = configViewModel.ConfiguredPrintSettings.XmlPrinterSettings;
          return true;
        }
      }

      return false;
    }

    private void RemovePrinterMapping(OutputPrinterMapping printerMapping)
    {
      if (printerMapping != null)
      {
        printerMapping.PhysicalPrinter = string.Empty;
        printerMapping.PhysicalPrinterSettings = string.Empty;
      }
    }

    #endregion Private Methods

    #region Nested Classes

    /// <summary>
    /// One grid row: wraps a logical printer and its facility and user mapping copies, either of
    /// which may be null when its level is hidden. It listens to both mappings so changes to the
    /// printer name refresh the bindings and the row's validity; Cleanup must be called to detach
    /// these handlers.
    /// </summary>
    internal class LogicalPrinterDescriptor : BaseObservable
    {
      #region Private Fields

      private PrinterMappingViewModel _parentViewModel;
      private OutputLogicalPrinter _printer;

      private OutputPrinterMapping _userMapping;

      private OutputPrinterMapping _facilityMapping;

      private bool _isValid;

      #endregion Private Fields

      #region Public Constructors

      public LogicalPrinterDescriptor(PrinterMappingViewModel parentViewModel, OutputLogicalPrinter logicalPrinter, OutputPrinterMapping userMapping, OutputPrinterMapping facilityMapping)
      {
        _parentViewModel = parentViewModel;
        _printer = logicalPrinter;
        _userMapping = userMapping;
        _facilityMapping = facilityMapping;

        if (_userMapping != null)
        {
          // The handler keeps the row's bound strings and IsValid in step with edits made straight
          // on the mapping object, such as a printer chosen in the grid.
          _userMapping.PropertyChanged += OnMappingPropertyChanged;
        }
        if (_facilityMapping != null)
        {
          _facilityMapping.PropertyChanged += OnMappingPropertyChanged;
        }

        // Sets IsValid at creation, so HasInvalidMappings is correct before any edit.
        RefreshPrinterMappingStatus();
      }

      #endregion Public Constructors

      #region Public Properties

      public bool IsValid
      {
        get
        {
          return _isValid;
        }
        set
        {
          // Goes through UpdateProperty so the grid is told when validity changes.
          UpdateProperty("IsValid", ref _isValid, value);
        }
      }

      public string Name
      {
        get
        {
          return _printer.UiName;
        }
      }

      public string Description
      {
        get
        {
          return _printer.UiDescription;
        }
      }

      public OutputLogicalPrinter Printer
      {
        get
        {
          return _printer;
        }
      }

      /// <summary>
      /// Returns an empty string when the user level is hidden, so the Can... predicates see no
      /// printer name.
      /// </summary>
      public string UserMapping
      {
        get
        {
          if (_userMapping != null)
          {
            return _userMapping.PhysicalPrinter;
          }

          return string.Empty;
        }
      }

      public string FacilityMapping
      {
        get
        {
          if (_facilityMapping != null)
          {
            return _facilityMapping.PhysicalPrinter;
          }

          return string.Empty;
        }
      }

      public OutputPrinterMapping UserPrinterMapping
      {
        get
        {
          return _userMapping;
        }
      }

      public OutputPrinterMapping FacilityPrinterMapping
      {
        get
        {
          return _facilityMapping;
        }
      }

      #endregion Public Properties

      #region Public Methods

      /// <summary>
      /// Facility changes come before user changes; each mapping adds none or one change.
      /// </summary>
      public IList<ChangedEntity> GetChanges()
      {
        List<ChangedEntity> changes = new List<ChangedEntity>(2);

        if (_facilityMapping != null)
        {
          changes.AddRange(GetMappingChanges(_facilityMapping));
        }

        if (_userMapping != null)
        {
          changes.AddRange(GetMappingChanges(_userMapping));
        }

        return changes;
      }

      /// <summary>
      /// Raises change notices for both string properties, since a command acts on only one level
      /// but the grid binds to both, and then re-checks validity.
      /// </summary>
      public void RefreshMappings()
      {
        OnPropertyChanged("FacilityMapping");
        OnPropertyChanged("UserMapping");

        RefreshPrinterMappingStatus();
      }

      public void Cleanup()
      {
        if (_userMapping != null)
        {
          _userMapping.PropertyChanged -= OnMappingPropertyChanged;
        }
        if (_facilityMapping != null)
        {
          _facilityMapping.PropertyChanged -= OnMappingPropertyChanged;
        }
      }

      /// <summary>
      /// Compares the edited copy with the stored record found by Id. For example, a blank copy
      /// whose stored record exists gives a change with no new value, which the existing comment
      /// treats as a delete, while a blank copy with no stored record gives no change at all. The
      /// entity cache is passed on to the helper that builds the change.
      /// </summary>
      public static IList<ChangedEntity> GetMappingChanges(OutputPrinterMapping mapping)
      {
        // Look up the mapping in the database by its Id.

        OutputPrinterMapping existingInstance = ManagerBCMapper.Instance.GetManagerBC<OutputPrinterMappingManagerBC, OutputPrinterMapping>().Get(mapping.Id);

        // If the physical printer has been cleared out, treat it as deleted
        if (string.IsNullOrWhiteSpace(mapping.PhysicalPrinter))
        {
          mapping = null;
        }

        if (mapping != null || existingInstance != null)
        {
          return ManagerBCHelper.GetChanges(existingInstance, mapping, EntityCacheFactory.Instance.GetCache<OutputPrinterMapping>());
        }

        return new ChangedEntity[0];
      }

      #endregion Public Methods

      #region Private Methods

      /// <summary>
      /// A row counts as valid when at least one present mapping has no broken rules. For example,
      /// a valid facility mapping and an invalid user mapping give true, and a row with both
      /// mappings null gives false. A null or empty rule list counts as valid.
      /// </summary>
      private void RefreshPrinterMappingStatus()
      {
        bool mappingValid = false;
        List<BrokenRule> brokenRules = null;

        if (_facilityMapping != null)
        {
          brokenRules = OutputPrinterMappingBC.ValidatePrinterMapping(_facilityMapping, false);
          mappingValid = brokenRules == null || brokenRules.Count < 1;
        }
        if (_userMapping != null)
        {
          brokenRules = OutputPrinterMappingBC.ValidatePrinterMapping(_userMapping, false);
          // The OR keeps a valid facility result even when the user mapping fails.
          mappingValid |= brokenRules == null || brokenRules.Count < 1;
        }

        IsValid = mappingValid;
      }

      private void OnMappingPropertyChanged(object sender, PropertyChangedEventArgs e)
      {
        if (e.PropertyName == "PhysicalPrinter")
        {
          OutputPrinterMapping mapping = sender as OutputPrinterMapping;
          if (mapping != null)
          {
            // Selecting another physical printer discards the saved settings, so settings
            // configured for the old printer are not kept with the new one.
            mapping.PhysicalPrinterSettings = string.Empty;
          }

          RefreshMappings();
        }
      }

      #endregion Private Methods

      public override string ToString()
      {
        // Uses the logical printer's Name, not the UiName shown in the grid.
        return _printer.Name;
      }
    }

    #endregion Nested Classes
  }
}
