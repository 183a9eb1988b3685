/*
 * Backs a defaults screen that lists the stored schemes of each displayable suite and edits the
 * selected one in an embedded editor view model. Each SchemeItem holds a committed scheme plus a
 * working copy. Entering, saving or cancelling edit mode raises EditingScheme, and the outer view
 * model reacts by hooking or unhooking change listeners on the copy, handing it to the editor and
 * clearing HasChanges. Any property or collection change on a hooked copy sets HasChanges, which
 * enables Save and Cancel. Selecting another scheme, New and Copy first go through
 * SaveCurrentScheme, which may prompt, validate, save through the link service, discard the edits
 * or refuse the switch.
 */
using static LormeNix.Foundation.UI.Controls.MessageBoxEx;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.Utilities;
using LormeNix.TransferCenter.SharedTypes;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace LormeNix.TransferCenter.Logic.UI
{
    internal sealed class DefaultsViewModel : ValidatableViewModel, ISavableViewModel
    {
        /// <summary>
        /// Stage reported by EditingScheme: Begin when a fresh working copy is ready, Save after
        /// the copy was written back, Cancel when the copy is being thrown away.
        /// </summary>
        public enum EditSchemeState
        {
            Begin,
            Save,
            Cancel
        }

        /// <summary>
        /// IsEditingComplete true means the item drops the carried copy right after the event, so
        /// handlers get their last chance to detach from it.
        /// </summary>
        public class EditSchemeEventArgs : EventArgs
        {
            public EditSchemeEventArgs(Scheme scheme, EditSchemeState state, bool isEditingComplete)
            {
                Scheme = scheme;
                State = state;
                IsEditingComplete = isEditingComplete;
            }

            public Scheme Scheme { get; private set; }
            public EditSchemeState State { get; private set; }
            public bool IsEditingComplete { get; private set; }
        }

        /// <summary>
        /// Contains scheme, caches it and provides mechanism to control entering into edit mode
        /// </summary>
        public class SchemeItem : ObservableObject
        {
            private string _displayName = string.Empty;
            private string _suiteId = string.Empty;
            /// <summary>
            /// _scheme is the committed scheme and _editScheme the working copy; the item counts as
            /// editing exactly while _editScheme is non-null.
            /// </summary>
            private Scheme _scheme;
            private Scheme _editScheme;

            public string DisplayName
            {
                get
                {
                    return _displayName;
                }

                set
                {
                    // Null is stored as an empty string, so the property never returns null.
                    Set(ref _displayName, value ?? string.Empty);
                }
            }

            public string SuiteId
            {
                get
                {
                    return _suiteId;
                }

                set
                {
                    Set(ref _suiteId, value ?? string.Empty);
                }
            }

            public Scheme Scheme
            {
                get
                {
                    // While editing, callers get the working copy rather than the committed
                    // scheme, so every edit lands on the copy until SaveChanges copies it back.
                    return _editScheme ?? _scheme;
                }

                set
                {
                    // Replacing the committed scheme during an edit throws away the working copy
                    // and builds a new one from the new value, without raising Begin; a null value
                    // ends edit mode, because RefreshEditScheme then clears the copy.
                    if (Set(ref _scheme, value) && InEditMode)
                    {
                        RefreshEditScheme();
                    }
                }
            }

            public bool InEditMode
            {
                get
                {
                    return _editScheme != null;
                }
            }

            public event EventHandler<EditSchemeEventArgs> EditingScheme;

            /// <summary>
            /// Private, so only this class swaps the copy; a real change also notifies InEditMode
            /// and Scheme, since both are computed from this field.
            /// </summary>
            private Scheme EditScheme
            {
                get
                {
                    return _editScheme;
                }

                set
                {
                    if (Set(ref _editScheme, value))
                    {
                        OnPropertyChanged("InEditMode");
                        OnPropertyChanged("Scheme");
                    }
                }
            }

            /// <summary>
            /// Does nothing when already editing, so a second call never replaces unsaved edits;
            /// with no committed scheme no copy is made and Begin is not raised.
            /// </summary>
            public void EnterEditMode()
            {
                if (!InEditMode)
                {
                    RefreshEditScheme();

                    if (InEditMode)
                    {
                        BeginEditing();
                    }
                }
            }

            /// <summary>
            /// CopyFrom writes the copy into the committed object in place, so that object keeps
            /// its identity. With continueEditing false the Save event is marked complete, which
            /// ends edit mode and at once restarts it on a fresh copy; with true the same copy
            /// stays in use.
            /// </summary>
            public void SaveChanges(bool continueEditing = false)
            {
                if (InEditMode)
                {
                    if (_scheme != null)
                    {
                        _scheme.CopyFrom(EditScheme);
                    }

                    OnEditingScheme(EditSchemeState.Save, !continueEditing);
                }
            }

            /// <summary>
            /// Cancel is raised as complete, which drops the working copy and re-enters edit mode
            /// on a fresh copy of the committed scheme; with continueEditing the copy is refreshed
            /// and Begin raised once more.
            /// </summary>
            public void CancelChanges(bool continueEditing = false)
            {
                if (InEditMode)
                {
                    OnEditingScheme(EditSchemeState.Cancel, true);

                    if (continueEditing)
                    {
                        RefreshEditScheme();
                        BeginEditing();
                    }
                }
            }

            /// <summary>
            /// The copy is a new Scheme filled by CopyFrom, so edits never touch the committed
            /// object; with no committed scheme the copy becomes null and edit mode ends.
            /// </summary>
            private void RefreshEditScheme()
            {
                Scheme editScheme;

                if (_scheme != null)
                {
                    editScheme = new Scheme();
                    editScheme.CopyFrom(_scheme);
                }
                else
                {
                    editScheme = null;
                }

                EditScheme = editScheme;
            }

            private void BeginEditing()
            {
                OnEditingScheme(new EditSchemeEventArgs(EditScheme, EditSchemeState.Begin, false));
            }

            /// <summary>
            /// The event goes out before the copy is cleared, so handlers still receive the copy
            /// being finished; for a completed edit the item then re-enters edit mode, which raises
            /// Begin with a new copy.
            /// </summary>
            private void OnEditingScheme(EditSchemeState state, bool isEditingComplete)
            {
                OnEditingScheme(new EditSchemeEventArgs(EditScheme, state, isEditingComplete));

                if (isEditingComplete)
                {
                    EditScheme = null;
                    EnterEditMode();
                }
            }

            private void OnEditingScheme(EditSchemeEventArgs args)
            {
                EditingScheme?.Invoke(this, args);
            }
        }

        private readonly LinkGateway _linkGateway;
        private readonly Configuration _configuration;
        /// <summary>
        /// Template scheme per suite id from CreateNewScheme, kept so later New commands for that
        /// suite skip the service call; items only ever receive copies of it.
        /// </summary>
        private readonly Dictionary<string, Scheme> _initialSchemes = new Dictionary<string, Scheme>();
        /// <summary>
        /// Factors are fetched from this cache by suite id each time a scheme is selected.
        /// </summary>
        private readonly SchemeFactorsCache _schemeFactorsCache;
        /// <summary>
        /// Menu entry used last for New; the CurrentNewMenuItem setter keeps its IsSelected flag in
        /// step.
        /// </summary>
        private MenuItemWithCommand<string> _currentNewMenuCommand;
        private readonly DelegateCommand<SchemeItem> _copySchemeCommand;
        private readonly DelegateCommand<SchemeItem> _deleteSchemeCommand;
        private readonly DelegateCommand _saveCommand;
        private readonly DelegateCommand _cancelCommand;
        private readonly ObservableCollection<SchemeItem> _schemeItems = new ObservableCollection<SchemeItem>();
        private readonly EditSchemeControlViewModel _editSchemeViewModel;
        private readonly List<MenuItemWithCommand<string>> _newMenuCommands = new List<MenuItemWithCommand<string>>();
        private readonly bool _hasMultipleSuiteIds;
        private SchemeItem _selectedScheme;

        /// <summary>
        /// Loads the stored schemes of every displayable suite, builds one New menu entry per
        /// suite, creates the commands and finally selects the first scheme.
        /// </summary>
        public DefaultsViewModel(Configuration configuration, LinkGateway linkGateway)
        {
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            _linkGateway = linkGateway ?? throw new ArgumentNullException(nameof(linkGateway));
            _schemeFactorsCache = new SchemeFactorsCache(linkGateway);
            _editSchemeViewModel = new EditSchemeControlViewModel(linkGateway.UIService);
            // Keys serve as display names and values as suite ids, here and wherever items and
            // menu entries are built.
            SortedList<string, string> displayableSuiteIds = Utilities.GetDisplayableSuiteIds(_configuration);
            // One request object is reused, with only SuiteId changed for each suite.
            var request = new SchemesRequest();

            foreach (KeyValuePair<string, string> productData in displayableSuiteIds)
            {
                request.SuiteId = productData.Value;

                foreach (Scheme scheme in _linkGateway.LinkService.GetSchemes(request).Schemes)
                {
                    SchemeItem schemeItem = CreateSchemeItem(productData, scheme);
                    _schemeItems.Add(schemeItem);
                }
            }

            _hasMultipleSuiteIds = (displayableSuiteIds.Count > 1);
            // Each entry's identifier is the suite id and its command passes that suite's pair to
            // OnNewScheme; the lambda parameter gives each command its own pair.
            _newMenuCommands.AddRange(displayableSuiteIds.Select(p => new MenuItemWithCommand<string>(p.Value)
            {
                Text = p.Key,

                Command = new DelegateCommand(() =>
                {
                    OnNewScheme(p);
                })
            }));

            MenuItemWithCommand<string> firstCommand = _newMenuCommands.FirstOrDefault();

            // With no displayable suites, a placeholder entry whose command can never execute
            // keeps CurrentNewMenuItem non-null.
            if (firstCommand == null)
            {
                firstCommand = new MenuItemWithCommand<string>(string.Empty)
                {
                    Text = string.Empty,

                    Command = new DelegateCommand<Guid?>((Guid? id) =>
                    {
                        // Do nothing
                    }, (Guid? id) => false)
                };
            }

            CurrentNewMenuItem = firstCommand;
            // The commands must exist before the first scheme is selected below, because selecting
            // raises Begin and its handler calls EnableDisableCommands on them. Copy and Delete
            // are enabled whenever any scheme is selected, regardless of the item passed.
            _copySchemeCommand = new DelegateCommand<SchemeItem>(OnCopyScheme, HasSelectedScheme);
            _deleteSchemeCommand = new DelegateCommand<SchemeItem>(OnDeleteScheme, HasSelectedScheme);
            // Save and Cancel are enabled only while HasChanges is true.
            _saveCommand = new DelegateCommand(OnSave, () => HasChanges);
            _cancelCommand = new DelegateCommand(OnCancel, () => HasChanges);

            // We want to always select the first scheme, so the grid must set it after our load.
            SelectedScheme = _schemeItems.FirstOrDefault();
        }

        public MenuItemWithCommand<string> CurrentNewMenuItem
        {
            get
            {
                return _currentNewMenuCommand;
            }

            // Moves the IsSelected flag from the previous entry to the new one, and only when the
            // value actually changes.
            set
            {
                MenuItemWithCommand<string> previousMenuCommand = _currentNewMenuCommand;

                if (Set(ref _currentNewMenuCommand, value))
                {
                    if (previousMenuCommand != null)
                    {
                        previousMenuCommand.IsSelected = false;
                    }

                    if (_currentNewMenuCommand != null)
                    {
                        _currentNewMenuCommand.IsSelected = true;
                    }
                }
            }
        }

        public IEnumerable<MenuItemWithCommand<string>> NewMenuItems
        {
            get
            {
                return _newMenuCommands;
            }
        }

        public ICommand CopySchemeCommand
        {
            get
            {
                return _copySchemeCommand;
            }
        }

        public ICommand DeleteSchemeCommand
        {
            get
            {
                return _deleteSchemeCommand;
            }
        }

        public ICommand CancelChangesCommand
        {
            get
            {
                return _cancelCommand;
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return _saveCommand;
            }
        }

        public EditSchemeControlViewModel EditSchemeViewModel
        {
            get
            {
                return _editSchemeViewModel;
            }
        }

        public IEnumerable<SchemeItem> Schemes
        {
            get
            {
                return _schemeItems;
            }
        }

        public SchemeItem SelectedScheme
        {
            get
            {
                return _selectedScheme;
            }

            set
            {
                // Reference comparison, so selecting the current item again does nothing and never
                // prompts.
                if (_selectedScheme != value)
                {
                    // Save current scheme. Context is only switching if we have selected a new scheme
                    if (SaveCurrentScheme())
                    {
                        _selectedScheme = value;
                        // EditMode is reset to Edit here, so callers adding a new or copied item
                        // set New or Copy after this setter returns.
                        EditSchemeViewModel.EditMode = SchemeEditMode.Edit;

                        // A null selection leaves the editor with no scheme and no factors.
                        SchemeFactors factors = null;
                        Scheme scheme = null;

                        if (_selectedScheme != null)
                        {
                            // If the item is not editing yet this is its committed scheme;
                            // EnterEditMode below raises Begin, and OnEditScheme then puts the
                            // working copy into the editor while keeping these factors.
                            scheme = _selectedScheme.Scheme;
                            factors = _schemeFactorsCache.GetSchemeFactors(_selectedScheme.SuiteId, null, string.Empty);
                        }

                        _editSchemeViewModel.SetSchemeAndFactors(scheme, factors);

                        if (_selectedScheme != null)
                        {
                            _selectedScheme.EnterEditMode();
                        }

                        OnPropertyChanged("SelectedScheme");
                    }
                    else
                    {
                        // The decision whether to save or cancel has to be deferred until after
                        // the DataGrid response to the request made here to select the new row.
                        // (Setting HasChanges here prevents that request and changes don't save.)
                        // After such, we can revert the scheme selection to the original and
                        // return the grid back to its original selection.
                        SchemeItem original = _selectedScheme;
                        // No edit mode or editor change happens on this path, so the editor keeps
                        // showing the original scheme while the grid briefly shows the new row.
                        _selectedScheme = value;
                        OnPropertyChanged("SelectedScheme");

                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                        {
                            _selectedScheme = original;
                            OnPropertyChanged("SelectedScheme");
                        }));
                    }
                }
            }
        }

        public bool HasMultipleSuiteIds
        {
            get
            {
                return _hasMultipleSuiteIds;
            }
        }

        public override bool HasChanges
        {
            get
            {
                return base.HasChanges;
            }

            set
            {
                // CanExecuteChanged is raised on Save and Cancel only for a real change, so the
                // repeated sets from each scheme change cost nothing extra.
                if (base.HasChanges != value)
                {
                    base.HasChanges = value;
                    _saveCommand.RaiseCanExecuteChanged();
                    _cancelCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Marks the chosen suite's entry as current even if the switch is then refused, resolves
        /// pending edits, obtains a template scheme and adds an item filled from it.
        /// </summary>
        private void OnNewScheme(KeyValuePair<string, string> p)
        {
            string suiteId = p.Value;

            CurrentNewMenuItem = _newMenuCommands.FirstOrDefault(c => c.Identifier == suiteId);

            if (SaveCurrentScheme())
            {
                if (!_initialSchemes.TryGetValue(suiteId, out var scheme))
                {
                    // A failed creation is reported and leaves scheme null, so nothing is cached
                    // and no item is added; the next New for this suite asks the service again.
                    try
                    {
                        var request = new CreateNewSchemeRequest { SuiteId = suiteId };
                        scheme = _linkGateway.LinkService.CreateNewScheme(request).Scheme;

                    }
                    catch (Exception e)
                    {
                        scheme = null;
                        ShowError(e);
                    }

                    if (scheme != null)
                    {
                        // Cache scheme so we don't have to go back to the link for new factors.
                        _initialSchemes.Add(suiteId, scheme);
                    }
                }

                if (scheme != null)
                {
                    // Create new copy from the scheme (so we don't modify the cached scheme)
                    SchemeItem schemeItem = CreateSchemeItem(p, new Scheme());
                    // The item is not editing yet, so Scheme returns the committed object and the
                    // template goes straight into it.
                    schemeItem.Scheme.CopyFrom(scheme);

                    _schemeItems.Add(schemeItem);
                    // Selecting starts editing and clears HasChanges through the Begin event, so
                    // EditMode New and HasChanges true must come after this line; HasChanges true
                    // makes leaving the unsaved item prompt.
                    SelectedScheme = schemeItem;

                    _editSchemeViewModel.EditMode = SchemeEditMode.New;
                    HasChanges = true;
                }
            }
        }

        /// <summary>
        /// Every item is built through here so its EditingScheme event reaches OnEditScheme;
        /// DeleteScheme unhooks it again.
        /// </summary>
        private SchemeItem CreateSchemeItem(KeyValuePair<string, string> productData, Scheme scheme)
        {
            return CreateSchemeItem(productData.Key, productData.Value, scheme);
        }

        private SchemeItem CreateSchemeItem(string displayName, string suiteId, Scheme scheme)
        {
            var schemeItem = new SchemeItem
            {
                DisplayName = displayName,
                SuiteId = suiteId,
                Scheme = scheme
            };

            schemeItem.EditingScheme += OnEditScheme;

            return schemeItem;
        }

        private void OnCopyScheme(SchemeItem schemeItem)
        {
            // Copying is refused while pending edits on the current scheme stay unresolved; a null
            // item does nothing.
            if (SaveCurrentScheme() && schemeItem != null)
            {
                SchemeItem copySchemeItem = CreateSchemeItem(schemeItem.DisplayName, schemeItem.SuiteId, new Scheme());
                // The source's Scheme is its working copy while it is editing, so the copy matches
                // what the editor showed for it.
                copySchemeItem.Scheme.CopyFrom(schemeItem.Scheme);
                // The name is derived from the source name against the names of the items already
                // listed; the copy is added only afterwards.
                copySchemeItem.Scheme.Name = StringHelper.GenerateIncrementalName(copySchemeItem.Scheme.Name, _schemeItems.Select(item => item.Scheme.Name), false);
                _schemeItems.Add(copySchemeItem);
                SelectedScheme = copySchemeItem;
                // Copy mode and HasChanges are set after selection for the same reason as in
                // OnNewScheme.
                _editSchemeViewModel.EditMode = SchemeEditMode.Copy;
                HasChanges = true;
            }
        }

        private void OnDeleteScheme(SchemeItem schemeItem)
        {
            // The confirmation text includes the scheme name, and deletion goes ahead only on OK.
            string message = String.Format(Properties.Resources.ConfirmDeleteScheme, schemeItem.Scheme.Name);

            if (_linkGateway.UIService.ShowConfirmDialog(null, message,
                SharedTypes.Properties.Resources.TransferCenterDisplayName) == ResultValue.OK)
            {
                DeleteScheme(schemeItem);
            }
        }

        private void DeleteScheme(SchemeItem schemeItem)
        {
            bool hadChanges = HasChanges;

            try
            {
                // HasChanges is cleared before the selection is reset, so the SelectedScheme
                // setter does not prompt to save the scheme being removed. The item is unhooked,
                // removed and deselected only after the service delete returns.
                HasChanges = false;
                var request = new DeleteSchemeRequest { SuiteId = schemeItem.SuiteId, Scheme = schemeItem.Scheme };
                _linkGateway.LinkService.DeleteScheme(request);
                schemeItem.EditingScheme -= OnEditScheme;
                _schemeItems.Remove(schemeItem);
                SelectedScheme = null;
            }
            catch (Exception e)
            {
                // On failure the item stays in the list and the previous HasChanges value is
                // restored.
                ShowError(e, String.Format(Properties.Resources.ErrorDeletingScheme, schemeItem.Scheme.Name));
                HasChanges = hadChanges;
            }
        }

        private void OnSave()
        {
            // An explicit save: no confirmation prompt, and the working copy stays in use
            // afterwards.
            SaveCurrentScheme(false);
        }

        private void OnCancel()
        {
            if (_selectedScheme != null)
            {
                // A scheme the editor reports as existing is reverted and editing restarts on a
                // fresh copy; a new or copied scheme is removed through DeleteScheme instead.
                if (_editSchemeViewModel.IsExistingScheme)
                {
                    _selectedScheme.CancelChanges(true);
                }
                else
                {
                    DeleteScheme(_selectedScheme);
                }
            }
        }

        private bool HasSelectedScheme(SchemeItem schemeItem)
        {
            // The argument is ignored; only whether any scheme is selected matters.
            return _selectedScheme != null;
        }

        private void EnableDisableCommands()
        {
            _copySchemeCommand.RaiseCanExecuteChanged();
            _deleteSchemeCommand.RaiseCanExecuteChanged();
        }

        private void ShowError(Exception e, string message = null)
        {
            Utilities.HandleServiceException(e, _linkGateway.UIService, message);
        }

        /// <summary>
        /// Resolves pending edits before leaving the current scheme (isChangingContext true) or for
        /// an explicit save (false). Returns false to refuse the pending action, and true when
        /// there was nothing to resolve, the scheme was saved or the edits were discarded.
        /// </summary>
        private bool SaveCurrentScheme(bool isChangingContext = true)
        {
            // Nothing to resolve when nothing changed or the editor holds no scheme.
            if (HasChanges && _editSchemeViewModel.Scheme != null)
            {
                ResultValue result;

                if (isChangingContext)
                {
                    // When leaving, the user answers a confirmation dialog that includes Cancel;
                    // an explicit save goes ahead as if OK had been chosen.
                    result = _linkGateway.UIService.ShowConfirmDialog(null, Properties.Resources.UnsavedChangesDetected,
                        SharedTypes.Properties.Resources.TransferCenterDisplayName, MessageBoxExButton.Cancel);
                }
                else
                {
                    result = ResultValue.OK;
                }

                switch (result)
                {
                    case ResultValue.OK:
                        // Both this view model's rules and the editor's validation must pass; if
                        // either fails, the messages from both are shown together.
                        IEnumerable<Foundation.Validation.BrokenRule> brokenRules = Validate();
                        List<string> messages;

                        if (_editSchemeViewModel.Validate(out messages) && !brokenRules.Any())
                        {
                            // The working copy is written into the committed scheme before the
                            // service call. When leaving, this ends the edit, unhooking the copy's
                            // listeners and restarting on a fresh copy; on an explicit save the
                            // same copy stays in use. Either way OnEditScheme clears HasChanges.
                            _selectedScheme.SaveChanges(!isChangingContext);

                            try
                            {
                                // Scheme is now the current working copy, which matches the
                                // committed scheme; EditMode Edit makes a new or copied scheme
                                // count as existing from here on.
                                var request = new SaveSchemeRequest { SuiteId = _selectedScheme.SuiteId, Scheme = _selectedScheme.Scheme };
                                _linkGateway.LinkService.SaveScheme(request);
                                _editSchemeViewModel.EditMode = SchemeEditMode.Edit;
                            }
                            catch (Exception e)
                            {
                                // A failed save sets HasChanges again so the edits still count as
                                // pending; when leaving, the switch is refused, while an explicit
                                // save still returns true.
                                ShowError(e, String.Format(Properties.Resources.ErrorSavingScheme, _selectedScheme.Scheme.Name));
                                HasChanges = true;
                                EnableDisableCommands();

                                if (isChangingContext)
                                {
                                    return false;
                                }
                            }

                            // Refreshes bindings that read through SelectedScheme, whose Scheme
                            // may now be a different copy.
                            OnPropertyChanged("SelectedScheme");
                        }
                        else
                        {
                            string alertMessage = string.Join("\n",
                                brokenRules.Select(rule => rule.ErrorMessage).Concat(messages));

                            result = _linkGateway.UIService.ShowConfirmDialog(null, alertMessage,
                                SharedTypes.Properties.Resources.TransferCenterDisplayName, MessageBoxExButton.YesNoCancel);

                            // OK or cancel keeps the user on the invalid scheme. Every other
                            // answer falls through to discarding the edits.
                            if (result == ResultValue.OK || result == ResultValue.Cancel)
                            {
                                return false;
                            }

                            goto case ResultValue.No;
                        }

                        break;

                    // Cancel keeps the user on the current scheme with the edits intact.
                    case ResultValue.Cancel:
                        return false;

                    case ResultValue.No:
                        // The edits are reverted; a new or copied scheme is removed only when
                        // leaving it, and stays in the list when reached from an explicit save.
                        _selectedScheme.CancelChanges();

                        if (isChangingContext && !_editSchemeViewModel.IsExistingScheme)
                        {
                            DeleteScheme(_selectedScheme);
                        }

                        break;
                }
            }

            // Had no changes to save or chose an action that allows context to change
            return true;
        }

        /// <summary>
        /// Completion of Save or Cancel detaches listeners from the finished copy; Begin attaches
        /// them to the new copy and hands it to the editor with the factors already loaded. A Save
        /// that continues editing keeps its listeners. Every case then clears HasChanges and
        /// refreshes Copy and Delete.
        /// </summary>
        private void OnEditScheme(object sender, EditSchemeEventArgs args)
        {
            if (args.IsEditingComplete)
            {
                UnRegisterChangeListeners(args.Scheme);
            }
            else if (args.State == EditSchemeState.Begin)
            {
                RegisterChangeListeners(args.Scheme);
                _editSchemeViewModel.SetSchemeAndFactors(args.Scheme, _editSchemeViewModel.SchemeFactors);
            }

            HasChanges = false;
            EnableDisableCommands();
        }

        /// <summary>
        /// Looks for changes to the Scheme itself which has the essential values.
        /// </summary>
        private void RegisterChangeListeners(Scheme scheme)
        {
            // Hooks the scheme, its nested collections, the items already in StateOptions and
            // DeliveryAddresses, and RepairOptions; items added later are hooked by
            // OnSchemeChildCollectionChanged.
            scheme.PropertyChanged += OnSchemeChanged;
            scheme.CountryIds.CollectionChanged += OnSchemeChildCollectionChanged;

            scheme.StateOptions.CollectionChanged += OnSchemeChildCollectionChanged;

            foreach (var state in scheme.StateOptions)
            {
                state.PropertyChanged += OnSchemeChanged;
            }

            scheme.ExtractableFileTypeIds.CollectionChanged += OnSchemeChildCollectionChanged;
            scheme.DeliveryAddresses.CollectionChanged += OnSchemeChildCollectionChanged;

            foreach (var deliveryAddress in scheme.DeliveryAddresses)
            {
                deliveryAddress.PropertyChanged += OnSchemeChanged;
            }

            scheme.RepairOptions.PropertyChanged += OnSchemeChanged;
            scheme.RepairOptions.AvailableMaterialIds.CollectionChanged += OnSchemeChildCollectionChanged;
        }

        /// <summary>
        /// Looks for changes to the Scheme itself which has the essential values.
        /// </summary>
        private void UnRegisterChangeListeners(Scheme scheme)
        {
            // Detaches from the same objects RegisterChangeListeners attached to, so a thrown-away
            // copy no longer sets HasChanges here.
            scheme.PropertyChanged -= OnSchemeChanged;
            scheme.CountryIds.CollectionChanged -= OnSchemeChildCollectionChanged;

            scheme.StateOptions.CollectionChanged -= OnSchemeChildCollectionChanged;

            foreach (var state in scheme.StateOptions)
            {
                state.PropertyChanged -= OnSchemeChanged;
            }

            scheme.ExtractableFileTypeIds.CollectionChanged -= OnSchemeChildCollectionChanged;
            scheme.DeliveryAddresses.CollectionChanged -= OnSchemeChildCollectionChanged;

            foreach (var deliveryAddress in scheme.DeliveryAddresses)
            {
                deliveryAddress.PropertyChanged -= OnSchemeChanged;
            }

            scheme.RepairOptions.PropertyChanged -= OnSchemeChanged;
            scheme.RepairOptions.AvailableMaterialIds.CollectionChanged -= OnSchemeChildCollectionChanged;
        }

        private void OnSchemeChanged(object sender, PropertyChangedEventArgs args)
        {
            // Any change counts; the arguments are never read, so null is accepted.
            HasChanges = true;
        }

        /// <summary>
        /// Keeps item hooks in step with a collection: removed items are detached and added ones
        /// attached, touching only items that implement INotifyPropertyChanged. A Reset carries no
        /// OldItems, so nothing is detached for it.
        /// </summary>
        private void OnSchemeChildCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (INotifyPropertyChanged child in e.OldItems.OfType<INotifyPropertyChanged>())
                {
                    child.PropertyChanged -= OnSchemeChanged;
                }
            }

            if (e.NewItems != null)
            {
                foreach (INotifyPropertyChanged child in e.NewItems.OfType<INotifyPropertyChanged>())
                {
                    child.PropertyChanged += OnSchemeChanged;
                }
            }

            // A change to the collection itself also marks the scheme changed, including id
            // collections whose items never notify.
            OnSchemeChanged(sender, null);
        }
    }
}
