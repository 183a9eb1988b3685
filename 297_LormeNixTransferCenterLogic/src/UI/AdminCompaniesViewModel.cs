/*
 * Loads the user's registered companies through the link service and lets them be edited in place,
 * then saves or discards the edits. Each company is wrapped in an edit item that keeps an Original
 * and a Current copy. The item listens for property changes on Current, its Company and its
 * Address, marks itself changed and passes the event on. The view model listens to every item and
 * mirrors its HasChanges, which in turn enables or disables the save and cancel commands. Save
 * sends one changed company to the service and resets all items, while cancel resets all items
 * back to Original.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.Logic.Properties;
using Prism.Commands;
using System.Linq;

namespace LormeNix.TransferCenter.Logic.UI
{
  internal sealed class AdminCompaniesViewModel : ValidatableViewModel, ISavableViewModel, IDisposable
  {
    #region Fields
    private readonly LinkGateway _linkGateway;
    private readonly ObservableCollection<UserRegisteredCompanyEditItem> _companies;
    private readonly DelegateCommand<CancelEventArgs> _saveCommand;
    private readonly DelegateCommand _cancelCommand;
    /// <summary>
    /// Passed as the owner to the confirm dialog; it may be null when the view has not set it.
    /// </summary>
    private IntPtr? _ownerWindowHandle;
    private readonly IUIService _uiService;
    #endregion

    #region Constructor
    public AdminCompaniesViewModel(LinkGateway linkGateway, IUIService uiService)
    {
      _linkGateway = linkGateway ?? throw new ArgumentNullException(nameof(linkGateway));
      _uiService = uiService   ?? throw new ArgumentNullException(nameof(uiService));

      // Both commands are enabled only while HasChanges is true, and NotifyHasChanges makes them
      // re-query this.
      _saveCommand = new DelegateCommand<CancelEventArgs>(eventArgs => OnSave(eventArgs), e => HasChanges);
      _cancelCommand = new DelegateCommand(OnCancel, () => HasChanges);
      // The service call that fetches companies runs here, during construction.
      _companies = LoadCompaniesList();
    }
    #endregion

    #region Properties
    /// <summary>
    /// The current AppLauncher top-level window (via <see cref="System.Windows.Interop.WindowInteropHelper.Handle"/>).
    /// Needed when launching a Dialog window
    /// </summary>
    // The view sets this to prevent an error when launching the dialog if the window was closed:
    // System.InvalidOperationException: Owner must be non-null, and must not be the same object as child.
    [ExcludeFromCodeCoverage]
    public IntPtr? OwnerWindowHandle
    {
      get => _ownerWindowHandle;
      set => Set(ref _ownerWindowHandle, value);
    }

    public ICommand SaveCommand => _saveCommand;

    public ICommand CancelChangesCommand => _cancelCommand;

    public ObservableCollection<UserRegisteredCompanyEditItem> Companies => _companies;

    #endregion

    #region Methods
    /// <summary> Give user an opportunity to save changes before proceeding </summary>
    [ExcludeFromCodeCoverage]
    public bool PromptSaveCancelDialog()
    {
      bool isValid = true;
      // When there are no pending changes, no dialog is shown and true is returned.
      bool canExecuteSave = SaveCommand.CanExecute(null);
      
      if (canExecuteSave)
      {
        MessageBoxEx.ResultValue result = _uiService.ShowConfirmDialog(null, Resources.System_Question_Cancel_Msg, SharedTypes.Properties.Resources.TransferCenterDisplayName, MessageBoxEx.MessageBoxExButton.YesNoCancel, _ownerWindowHandle);
        switch (result)
        {
          case MessageBoxEx.ResultValue.Yes:
            var eventArgs = new CancelEventArgs();
            SaveCommand.Execute(eventArgs);
            // OnSave never sets Cancel, so this stays false unless the save throws before
            // returning.
            if (eventArgs.Cancel)
              isValid = false;
            break;

          case MessageBoxEx.ResultValue.No:
            CancelChangesCommand.Execute(null);
            break;

          case MessageBoxEx.ResultValue.Cancel:
            isValid = false;
            break;

          // Any other dialog result is handled like Cancel, so the caller does not proceed.
          default:
            isValid = false;
            break;
        }
      }

      // True means the caller may proceed: there was nothing to save, the changes were saved, or
      // they were discarded.
      return isValid;
    }

    private void OnSave(CancelEventArgs eventArgs)
    {
      var request = new SaveCompaniesRequest();
      // Only the first item flagged HasChanges is sent per save. Id, BillingNumber and MiNumber
      // come from Original, and the company details come from Current.
      var companyEditItem = Companies.FirstOrDefault(f => f.HasChanges);

      var currentCompany = new RegisteredCompany
      {
        BillingNumber = companyEditItem.Original.BillingNumber,
        Id = companyEditItem.Original.Id,
        MiNumber = companyEditItem.Original.MiNumber
      };

      currentCompany.Company.CopyFrom(companyEditItem.Current.Company);

      request.RegisteredCompany = currentCompany;

      _linkGateway.LinkService.SaveUserAssignedCompanies(request);
      // Original takes Current's values after the service call, so the Reset below keeps the saved
      // edit instead of reverting it.
      companyEditItem.Original.CopyFrom(companyEditItem.Current);
      
      // we just aren't doing any reporting here
      // ignore the result since we know it will be good
      Companies.ToList().ForEach(comp => comp.Reset());
      
      // Reset raises item events that reach Item_PropertyChanged. Setting the flag after all the
      // resets makes false the final state.
      HasChanges = false;
      NotifyHasChanges();

    }

    private void OnCancel()
    {
      // The edits are discarded by copying each item's Original fields back into Current.
      Companies.ToList().ForEach((comp) => comp.Reset());

      HasChanges = false;
      NotifyHasChanges();
    }

    private ObservableCollection<UserRegisteredCompanyEditItem> LoadCompaniesList()
    {
      // converting to ObservableCollection since the collection needs observable but the collection doesnt. needed by our grid control.
      ObservableCollection<UserRegisteredCompanyEditItem> companies = new ObservableCollection<UserRegisteredCompanyEditItem>(_linkGateway.LinkService.GetUserAssignedCompanies(new GetCompaniesRequest()).RegisteredCompanies.Select(s=> { 
        return new UserRegisteredCompanyEditItem(s); 
      }));

      // add the event here, since we cannot tell the event was added from the collection
      // added being the keyword
      foreach (UserRegisteredCompanyEditItem uc in companies)
      {
        // Handlers are attached here because the items are created here and not through
        // collection-change notifications. Dispose detaches them again.
        uc.PropertyChanged += Item_PropertyChanged;
      }

      return companies;
    }

    private void NotifyHasChanges()
    {
      // Raises the HasChanges notification and makes both commands re-evaluate their CanExecute.
      OnPropertyChanged(() => HasChanges);

      _saveCommand.RaiseCanExecuteChanged();
      _cancelCommand.RaiseCanExecuteChanged();
    }

    private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      var item = (UserRegisteredCompanyEditItem)sender;
      // The flag follows whichever item raised last. For example, if item A is edited and then
      // item B raises with HasChanges false, the view-model flag becomes false.
      HasChanges = item.HasChanges;
      NotifyHasChanges();
    }

    public void Dispose()
    {
      if (Companies != null || Companies.Count > 0)
      {
        foreach (var comp in Companies)
        {
          // The item's Dispose detaches its three inner handlers, and then the view model's own
          // handler is removed.
          comp.Dispose();
          comp.PropertyChanged -= Item_PropertyChanged;
        }
      }
    }

    #endregion

    #region Classes

    /// <summary>
    /// Holds an Original and a Current copy of one company, and flags HasChanges whenever Current,
    /// its Company or its Address raises PropertyChanged.
    /// </summary>
    internal class UserRegisteredCompanyEditItem : Observable, IDisposable
    {
      private RegisteredCompany _current;

      private RegisteredCompany _original;

      private bool _hasChange;

      public UserRegisteredCompanyEditItem(RegisteredCompany company)
      {
        _original = company.Clone();
        _current  = company.Clone();

        // Event handlers need to be individually attached, because the object inside "Current" are not observed.
        _current.PropertyChanged += Edit_PropertyChanged;
        // Each nested object raises its own events, so each one gets its own handler. Dispose
        // removes exactly these three.
        _current.Company.PropertyChanged += Edit_PropertyChanged;
        _current.Company.Address.PropertyChanged += Edit_PropertyChanged;
      }

      public bool HasChanges
      {
        get => _hasChange;
        set => Set(ref _hasChange, value);
      }

      public RegisteredCompany Current => _current;

      public RegisteredCompany Original => _original;

      /// <summary>
      /// Only the address fields, Fax, Name and Phone are copied back. BillingNumber, Id and
      /// MiNumber on Current are left as they are.
      /// </summary>
      public void Reset()
      {

        _current.Company.Address.Address1 = _original.Company.Address.Address1;
        _current.Company.Address.Address2 = _original.Company.Address.Address2;
        _current.Company.Address.City = _original.Company.Address.City;
        _current.Company.Address.State = _original.Company.Address.State;
        _current.Company.Address.PostalCode = _original.Company.Address.PostalCode;
        _current.Company.Fax = _original.Company.Fax;
        _current.Company.Name = _original.Company.Name;
        _current.Company.Phone = _original.Company.Phone;

        // The model should call this if there are any Observers that need to be notified
        OnPropertyChanged(nameof(Current));
        // The assignments above can fire Edit_PropertyChanged, which sets HasChanges to true, so
        // it must be cleared last.
        HasChanges = false;
      }
      
      private void Edit_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
        HasChanges = true;
        // The inner property name is forwarded unchanged, and the view model's listener reads
        // HasChanges whatever the name is.
        OnPropertyChanged(e.PropertyName);
      }

      public void Dispose()
      {
        if (_current != null)
        {
          _current.PropertyChanged -= Edit_PropertyChanged;
          _current.Company.PropertyChanged -= Edit_PropertyChanged;
          _current.Company.Address.PropertyChanged -= Edit_PropertyChanged;
        }
      }
    }
    #endregion
  }
}
