/*
 * Edits the delivery addresses of one product and sends them to the link service on save. Each
 * address is wrapped in an edit item that keeps the loaded object plus a working copy and an edit
 * state. The commands only change states and set HasChanges. OnSave then walks every item, calls
 * add, update or delete, and commits or removes it. Items marked for deletion stay in the backing
 * collection but are hidden by the view filter until saved. Cancel drops new items and copies the
 * originals back, and choosing another product disposes every item and reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Mvvm;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.TransferCenter.SharedTypes;

namespace LormeNix.TransferCenter.Logic.UI;

internal sealed class AddressesViewModel : EmptyViewModel, ISavableViewModel {
  private readonly DelegateCommand<CancelEventArgs> _saveCommand;
  private readonly DelegateCommand _cancelCommand;
  private readonly DelegateCommand _newAddressCommand;
  private readonly DelegateCommand _copyAddressesCommand;
  private readonly DelegateCommand _deleteAddressesCommand;
  /// <summary>
  /// Backing list of every edit item, including ones marked Deleting; the grid sees it only through
  /// _deliveryAddresses.
  /// </summary>
  private readonly ObservableCollection<DeliveryAddressEditItem> _deliveryAddressItems;
  /// <summary>
  /// Default view sorted by company name that filters out Deleting items; state changes are item
  /// property changes, so callers must call Refresh before the filter is applied again.
  /// </summary>
  private readonly ICollectionView _deliveryAddresses;
  private readonly ObservableCollection<DeliveryAddressEditItem> _selectedDeliveryAddresses;

  private bool _hasChanges;
  private readonly LinkGateway _linkGateway;
  /// <summary>
  /// The Value of the selected pair is used as the suite id for loading and for every service
  /// request.
  /// </summary>
  private readonly SortedList<string, string> _products;
  private KeyValuePair<string, string> _selectedProduct;

  private readonly SchemeFactorsCache _schemeFactorsCache;

  public AddressesViewModel(Configuration configuration, LinkGateway linkGateway) {

    if (configuration == null) {
      throw new ArgumentNullException(nameof(configuration));
    }

    _linkGateway = linkGateway ?? throw new ArgumentNullException(nameof(linkGateway));
    _schemeFactorsCache = new SchemeFactorsCache(linkGateway);

    _products = Utilities.GetDisplayableSuiteIds(configuration);

    _saveCommand = new DelegateCommand<CancelEventArgs>(OnSave, e => HasChanges);
    _cancelCommand = new DelegateCommand(OnCancel, () => HasChanges);
    _newAddressCommand = new DelegateCommand(OnNewAddress, HasSelectedProduct);
    _copyAddressesCommand = new DelegateCommand(OnCopyAddresses, HasCheckedAddresses);
    _deleteAddressesCommand = new DelegateCommand(OnDeleteAddresses, HasCheckedAddresses);

    _deliveryAddressItems = new ObservableCollection<DeliveryAddressEditItem>();

    _deliveryAddresses = CollectionViewSource.GetDefaultView(_deliveryAddressItems);
    _deliveryAddresses.SortDescriptions.Add(new SortDescription($"{nameof(DeliveryAddressEditItem.Current)}.{nameof(DeliveryAddress.Company)}.{nameof(DeliveryAddress.Company.Name)}", ListSortDirection.Ascending));
    _deliveryAddresses.Filter = IsNotDeletedAddress;
    _selectedDeliveryAddresses = new ObservableCollection<DeliveryAddressEditItem>();
    // On an empty product list, FirstOrDefault yields a pair with null Key and Value, so nothing
    // is loaded and NewAddressCommand stays disabled.
    SelectedProduct = _products.FirstOrDefault();
  }

  public KeyValuePair<string, string> SelectedProduct {
    get => _selectedProduct;
    set {
      if (Set(ref _selectedProduct, value)) {
        // The copy is needed because removing items changes the collection being enumerated;
        // pending edits of the previous product are discarded without saving.
        var localAddressCache = new List<DeliveryAddressEditItem>(_deliveryAddressItems);
        RemoveAddressesFromGrid(localAddressCache);
        _selectedDeliveryAddresses.Clear();

        string localSuiteId =_selectedProduct.Value;
        if (localSuiteId != null) {
          SchemeFactors schemeFactors = _schemeFactorsCache.GetSchemeFactors(localSuiteId, null, string.Empty);
          if (schemeFactors != null) {
            foreach (var localAddress in schemeFactors.DeliveryAddresses) {
              AddAddressToGrid(localAddress);
            }
          }
        }
      }
    }
  }

  public bool HasChanges {
    get => _hasChanges;
    set => Set(ref _hasChanges, value);
  }

  internal LinkGateway LinkGateway => _linkGateway;

  public SortedList<string, string> Products => _products;

  public bool HasMultipleSuiteIds => _products.Count > 1;

  public ICollectionView DeliveryAddresses => _deliveryAddresses;

  public ObservableCollection<DeliveryAddressEditItem> SelectedDeliveryAddresses => _selectedDeliveryAddresses;

  #region Commands

  public ICommand CancelChangesCommand { get => _cancelCommand; }
  public ICommand SaveCommand { get => _saveCommand; }
  public ICommand NewAddressCommand { get => _newAddressCommand; }
  public ICommand CopyAddressesCommand { get => _copyAddressesCommand; }
  public ICommand DeleteAddressesCommand { get => _deleteAddressesCommand; }

  #endregion

  /// <summary>
  /// Any property change on the item sets HasChanges, including changes to its State;
  /// RemoveAddressFromGrid undoes this subscription.
  /// </summary>
  private DeliveryAddressEditItem AddAddressToGrid(DeliveryAddress address) {
    var newItem = new DeliveryAddressEditItem(address);
    newItem.PropertyChanged += Address_PropertyChanged;
    _deliveryAddressItems.Add(newItem);
    return newItem;
  }

  private void RemoveAddressFromGrid(DeliveryAddressEditItem address) {
    address.PropertyChanged -= Address_PropertyChanged;
    _deliveryAddressItems.Remove(address);
    address.Dispose();
  }

  private void RemoveNewAddressesFromGrid(IEnumerable<DeliveryAddressEditItem> addresses) {
    // ToList materialises the matches first, because OnCancel passes the backing list itself and
    // removal mutates it.
    List<DeliveryAddressEditItem> addressesToRemove = addresses.Where(item => item.IsCreating).ToList();
    RemoveAddressesFromGrid(addressesToRemove);
  }

  private void RemoveAddressesFromGrid(IEnumerable<DeliveryAddressEditItem> addresses) {
    foreach (var item in addresses) {
      RemoveAddressFromGrid(item);
    }
  }

  private void Address_PropertyChanged(object sender, PropertyChangedEventArgs e) {
    HasChanges = true;
  }

  private IEnumerable<string> Validate() {

    var errors = new List<string>();

    // Each flag is passed by ref across all items, so the Utilities helpers carry their state over
    // the whole list; the five address fields all share nameIsValid.
    bool nameIsValid = true
      , sealCopiesIsValid = true
      , coverLetterCopiesIsValid = true;

    // Items marked for deletion are not validated.
    foreach (var item in _deliveryAddressItems.Where(item => !item.IsDeleting).Select(item => item.Current)) {

      Utilities.ValidateNonBlank(item.Company.Name, errors, ref nameIsValid);
      Utilities.ValidateNonBlank(item.Company.Address.Address1, errors, ref nameIsValid);
      Utilities.ValidateNonBlank(item.Company.Address.City, errors, ref nameIsValid);
      Utilities.ValidateNonBlank(item.Company.Address.State, errors, ref nameIsValid);
      Utilities.ValidateNonBlank(item.Company.Address.PostalCode, errors, ref nameIsValid);
      Utilities.ValidateSealCopies(item.Info.SealCopies, errors, ref sealCopiesIsValid);
      Utilities.ValidateCoverLetterCopies(item.Info.CoverLetterCopies, errors, ref coverLetterCopiesIsValid);
    }

    return errors;
  }

  internal void OnSave(CancelEventArgs eventArgs) {

    if (eventArgs != null) {
      // Cancel starts true, so a validation failure or a service exception leaves it set; it is
      // cleared only after every item succeeds.
      eventArgs.Cancel = true;
    }

    IEnumerable<string> errors = Validate();
    if (errors.Any()) {
      string errorText = string.Join("\n", errors);
      _linkGateway.UIService.ShowError(null, errorText);
      return;
    }

    var linkService = _linkGateway.LinkService;
    // A copy, because deleted items are removed from the backing list inside the loop.
    var itemsToSave = new List<DeliveryAddressEditItem>(_deliveryAddressItems);

    _selectedDeliveryAddresses.Clear();

    string localSuiteId = _selectedProduct.Value;
    try {
      foreach (DeliveryAddressEditItem item in itemsToSave) {
        if (item.IsCreating) {

          var request = new AddDeliveryAddressRequest {
            SuiteId = localSuiteId,
            Address = item.Current
          };
          // The id returned by the service is stored in the working copy before Restore(true)
          // commits it to the original.
          item.Current.Info.Id = linkService.AddDeliveryAddress(request).AddressId;
          // Restore(true) copies the working copy into the original and resets the state to
          // UnModified.
          item.Restore(true);
        } else if (item.IsModifying) {
          var request = new UpdateDeliveryAddressRequest {
            SuiteId = localSuiteId,
            Address = item.Current
          };
          linkService.UpdateDeliveryAddress(request);
          item.Restore(true);
        } else if (item.IsDeleting) {
          var request = new DeleteDeliveryAddressRequest {
            SuiteId = localSuiteId,
            Address = item.Current
          };
          linkService.DeleteDeliveryAddress(request);
          // A deleted item is removed and disposed only after the service call returns.
          RemoveAddressFromGrid(item);
        }
      }

      // Set after the loop because the State changes made by Restore inside it raise
      // PropertyChanged, which sets HasChanges back to true. If one request throws, earlier items
      // are already committed, later ones stay pending and HasChanges stays true.
      HasChanges = false;
      if (eventArgs != null) {
        eventArgs.Cancel = false;
      }
    } catch (Exception ex) {
      Utilities.HandleServiceException(ex, _linkGateway.UIService);
    }

    // The view is refreshed even when the save fails.
    _deliveryAddresses.Refresh();
  }

  private void OnCancel() {

    _selectedDeliveryAddresses.Clear();
    // New items go first, so that Restore(false) only reverts items that exist in the store;
    // reverting also undoes Deleting marks.
    RemoveNewAddressesFromGrid(_deliveryAddressItems);

    var itemsToRestore = new List<DeliveryAddressEditItem>(_deliveryAddressItems);
    foreach (var item in itemsToRestore) {
      item.Restore(false);
    }
    _deliveryAddresses.Refresh();
    // Cleared last, because copying originals back and resetting states both raise item events
    // that set HasChanges.
    HasChanges = false;
  }

  private void OnDeleteAddresses() {

    IEnumerable<DeliveryAddressEditItem> selectedItems = SaveAndClearSelections();

    // Unsaved new items among the selection are simply dropped. The selection list still holds
    // them, but their Creating state excludes them from the next query, so only stored items are
    // marked Deleting.
    RemoveNewAddressesFromGrid(selectedItems);

    var itemsToDelete = selectedItems.Where(item => !item.IsCreating);
    foreach (var item in itemsToDelete) {
      item.State = EditMode.Deleting;
    }

    _deliveryAddresses.Refresh();
    HasChanges = true;
  }

  private void OnNewAddress() {
    _selectedDeliveryAddresses.Clear();
    CreateNewAddress(null);
  }

  private IEnumerable<DeliveryAddressEditItem> SaveAndClearSelections() {
    var selection = new List<DeliveryAddressEditItem>(_selectedDeliveryAddresses);
    _selectedDeliveryAddresses.Clear();
    return selection;
  }

  /// <summary>
  /// Returns a new item in the Creating state, either blank or copied from fromAddress. Clearing
  /// the copied id makes the save send it as an add, so the service assigns a fresh id.
  /// </summary>
  private DeliveryAddressEditItem CreateNewAddress(DeliveryAddressEditItem fromAddress) {
    var companyAddress = new DeliveryAddress();
    if (fromAddress != null) {
      companyAddress.CopyFrom(fromAddress.Current);
      companyAddress.Info.Id = null;
    }
    var newItem = AddAddressToGrid(companyAddress);
    newItem.State = EditMode.Creating;
    HasChanges = true;
    return newItem;
  }

  private bool HasSelectedProduct() => _selectedProduct.Key != null;

  private bool HasCheckedAddresses() => _selectedDeliveryAddresses.Any();

  private bool IsNotDeletedAddress(object obj) => (obj is DeliveryAddressEditItem item) && !item.IsDeleting;

  private void OnCopyAddresses() {

    // The "new" name generated for the copied address doesn't have to be unique,
    // but it does when we attempt to save the copied item to the server data
    // store.  We need to remember all the existing address names so we don't
    // generate conflicts.
    var existingNames = new List<string>(_deliveryAddressItems.Select(item => item.Current.Company.Name));

    var selectedItems = SaveAndClearSelections();
    foreach (var item in selectedItems) {
      var newItem = CreateNewAddress(item);
      newItem.Current.Company.Name = StringHelper.GenerateIncrementalName(item.Current.Company.Name, existingNames, false);
      existingNames.Add(newItem.Current.Company.Name);
    }
    _deliveryAddresses.Refresh();
  }

  /// <summary>
  /// Pairs the loaded object (_original, kept as the same reference) with a copy (_current) that
  /// the grid edits, and tracks the edit state.
  /// </summary>
  internal class DeliveryAddressEditItem : Observable, IDisposable {

    private readonly DeliveryAddress _current;
    private readonly DeliveryAddress _original;
    private EditMode _state;

    public DeliveryAddressEditItem(DeliveryAddress item) {

      _original = item;

      _current = new DeliveryAddress();
      _current.CopyFrom(_original);

      // Listening to the nested Company, Address and Info objects catches edits to any field, not
      // just top-level properties.
      _current.PropertyChanged += Edit_PropertyChanged;
      _current.Company.PropertyChanged += Edit_PropertyChanged;
      _current.Company.Address.PropertyChanged += Edit_PropertyChanged;
      _current.Info.PropertyChanged += Edit_PropertyChanged;
    }

    /// <summary>
    /// When isSaving is true, the edits are committed into the original; when false, the original
    /// is copied back over the edits. It does nothing when the state is UnModified.
    /// </summary>
    public void Restore(bool isSaving) {
      if (State != EditMode.UnModified) {
        DeliveryAddress source = isSaving ? _current : _original;
        DeliveryAddress target = isSaving ? _original : _current;
        target.CopyFrom(source);
        State = EditMode.UnModified;
      }
    }

    public EditMode State {
      get => _state;
      set {
        if (Set(ref _state, value)) {
          // The three derived flags change along with State, so their notifications are raised
          // too.
          OnPropertyChanged(nameof(IsCreating));
          OnPropertyChanged(nameof(IsModifying));
          OnPropertyChanged(nameof(IsDeleting));
        }
      }
    }

    public bool IsCreating { get => _state == EditMode.Creating; }
    public bool IsModifying { get => _state == EditMode.Modifying; }
    public bool IsDeleting { get => _state == EditMode.Deleting; }


    public DeliveryAddress Current { get => _current; }
    public DeliveryAddress Original { get => _original; }

    /// <summary>
    /// The first edit moves UnModified to Modifying, while Creating and Deleting are kept. The
    /// property name is forwarded so the view model's handler sets HasChanges.
    /// </summary>
    private void Edit_PropertyChanged(object sender, PropertyChangedEventArgs e) {
      if (State == EditMode.UnModified) {
        State = EditMode.Modifying;
      }
      OnPropertyChanged(e.PropertyName);
    }

    /// <summary>
    /// Detaches from the same four objects hooked in the constructor.
    /// </summary>
    public void Dispose() {
      _current.PropertyChanged -= Edit_PropertyChanged;
      _current.Company.PropertyChanged -= Edit_PropertyChanged;
      _current.Company.Address.PropertyChanged -= Edit_PropertyChanged;
      _current.Info.PropertyChanged -= Edit_PropertyChanged;
    }
  }
}
