/*
 * Drives the screen where users edit the material categories they may create materials in,
 * together with the property types and materials of the selected category. Changing the selection
 * goes through OnSelectedMaterialCategoryChanged, which reloads the property list
 * (LoadPropertyItems), rebuilds the material grid's dynamic columns and rows (LoadMaterials), and
 * recomputes the new-material commands before raising notifications for every dependent property.
 * Commands open modal windows. When a window returns true, the view model edits the shared
 * DataHandle in place (categories, property types, block inventory and application flags),
 * rebuilds the rows and sets HasChanges. DoSave later commits the DataHandle through
 * MMSController. InitModel must attach the view before any reload runs, because LoadMaterials
 * writes columns straight into the view's grid.
 */
namespace LormeNix.Materials.View
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Timers;
    using System.Windows;
    using System.Windows.Threading;

    using DevExpress.Xpf.Grid;

    using Unity;

    using LormeNix.Common.UI.Navigation;
    using LormeNix.Common.UI.UserControls.Formulas;
    using LormeNix.Common.UI.ViewModel;
    using LormeNix.Foundation.UI.Validation.Rules;
    using LormeNix.Foundation.UI.ViewModel;
    using LormeNix.Foundation.Units;
    using LormeNix.Foundation.Utilities;
    using LormeNix.Foundation.Validation;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Materials.API;
    using LormeNix.Materials.Common;
    using LormeNix.Materials.Model;
    using LormeNix.Materials.ModelAccess;
    using LormeNix.Materials.Security;
    using LormeNix.Materials.View.Composite;
    using LormeNix.Materials.View.UserDefined;
    using LormeNix.Materials.View.UserDefined.Material;
    using LormeNix.MaterialManagement.BusinessInterfaces.Utilites;
    using LormeNix.MaterialManagement.Resources;

    using Prism.Commands;
    using Prism.Events;

    /// <summary>
    /// View model for the user-defined materials screen; through ILocalValidatable it also answers
    /// local validation requests for the category name.
    /// </summary>
    public sealed class UserDefinedViewModel: MaterialSoftLockingAwareViewModel, ILocalValidatable
    {
        private readonly IUnityContainer _container;
        private readonly MMSController _controller;
        /// <summary>
        /// Set only by InitModel. LoadMaterials, OnNewMaterialCategory, OnNewProperty and the
        /// refused-selection path of SelectedMaterialCategory all reach into it, so they depend on
        /// InitModel having run.
        /// </summary>
        private UserDefinedView _view;

        /// <summary>
        /// Read once in the constructor. It gates the copy and clone buttons and the engineered and
        /// dimensional lumber entries of the new-material menu.
        /// </summary>
        private readonly bool _isLicensedDesignValues;

        /// <summary>
        /// Categories that allow material creation and are not obsolete.
        /// GetSelectedUDMMaterialCategory and BuildUserEditableMaterialCategories rebuild it from
        /// Data, and OnDeleteMaterialCategory reads neighbour entries from it.
        /// </summary>
        private List<UserMaterialCategoryHandle> _userEditableMaterialCategories;
        private UserMaterialCategoryHandle _selectedMaterialCategory;
        /// <summary>
        /// Current grid selection. The constructor subscribes to its changes, so the edit and
        /// delete enablement properties are re-announced whenever items are added, removed or
        /// cleared.
        /// </summary>
        private readonly ObservableCollection<UserMaterialItem> _selectedMaterials = new ObservableCollection<UserMaterialItem>();
        /// <summary>
        /// Replaced as a whole on every reload rather than edited in place, so the Materials setter
        /// can renumber Order each time.
        /// </summary>
        private ObservableCollection<UserMaterialItem> _materials;
        private List<MaterialPropertyItem> _materialPropertyItems;
        private MaterialPropertyItem _selectedMaterialPropertyItem;

        private List<MenuItemWithCommand> _menuItems = new List<MenuItemWithCommand>();
        private bool _hasMultipleNewCommands;
        private MenuItemWithCommand _currentMenuItem;

        /// <summary>
        /// True while a newly created or reshaped category is being edited. Any selection change
        /// clears it, and DoSave resets the field.
        /// </summary>
        private bool _isInNew;

        private FormulaLookUpViewModel _formulaLookUpViewModel = null;

        private readonly DelegateCommand<object> _newMaterialCategoryCommand;
        private readonly DelegateCommand<object> _deleteMaterialCategoryCommand;
        private readonly DelegateCommand _newPropertyCommand;
        private readonly DelegateCommand _editPropertyCommand;
        private readonly DelegateCommand _deletePropertyCommand;
        private readonly DelegateCommand _editMaterialCommand;
        private readonly DelegateCommand<object> _deleteMaterialCommand;
        private readonly DelegateCommand<object> _copyMaterialCommand;
        private readonly DelegateCommand _cloneMaterialCommand;
        
        public override MaterialNavigationEnum MaterialNavigationId => MaterialNavigationEnum.UserDefined;

        public IUnityContainer Container => _container;

        public MMSController Controller => _controller;

        public UserDefinedView View => _view;

        public string ModelDisplayName => Resource.Navigation_UserDefinedMaterial;

        public bool IsLicensedDesignValues => _isLicensedDesignValues;

        public override string TelemetryScreenName => "User Defined Materials";

        /// <summary>
        /// Shared data handle held by MMSController. Every edit in this class goes to objects
        /// reached through it, and only DoSave persists them.
        /// </summary>
        internal DataHandle Data => MMSController.DataHandle;

        internal BlockHandle Block => Data.SelectedBlockHandle;

        public PropertyTypeCollection PropertyTypes => Data.PropertyTypeCollection;

        public List<UserMaterialCategoryHandle> UserEditableMaterialCategories => _userEditableMaterialCategories;

        public UserMaterialCategoryHandle SelectedMaterialCategory
        {
            get => _selectedMaterialCategory;
            set
            {
                // Null is rejected with ArgumentNullException. Selecting the handle that is
                // already selected is a no-op and raises no notification.
                if (value == null)
                    throw new ArgumentNullException("SelectedMaterialCategory");
                if (value == _selectedMaterialCategory)
                    return;
                // When the current category has pending errors, the switch is refused. The posted
                // action first announces the requested value and then the old one, so anything
                // bound to SelectedMaterialCategory sees a change and is pushed back to the
                // category that stays selected. Posting at ContextIdle runs this after the work
                // already queued on the dispatcher.
                if (_selectedMaterialCategory != null && MaterialManagementUIHelpers.HasExitingTimeErrors(this))
                {
                    UserMaterialCategoryHandle temp = _selectedMaterialCategory;
                    _view.Dispatcher.BeginInvoke(
                        new Action(() =>
                               {
                                   _selectedMaterialCategory = value;
                                   OnPropertyChanged("SelectedMaterialCategory");
                                   _selectedMaterialCategory = temp;
                                   OnPropertyChanged("SelectedMaterialCategory");
                               }),
                        DispatcherPriority.ContextIdle,
                        null);
                    return;
                }
                // Normal path: store the category, reload and notify through the shared routine.
                OnSelectedMaterialCategoryChanged(value);
            }
        }

        public ObservableCollection<UserMaterialItem> Materials
        {
            get => _materials;
            set
            {
                if (value == _materials)
                {
                    return;
                }

                _materials = value;
                // Rows are numbered from 1 in collection order; for three items the Order values
                // become 1, 2 and 3.
                int sortOrder = 1;
                foreach (UserMaterialItem item in _materials)
                {
                    item.Order = sortOrder++;
                }

                OnPropertyChanged("Materials");
            }
        }

        public string Name
        {
            // Every category-backed property reads through the selected handle and falls back to
            // an empty or default value when nothing is selected.
            get => _selectedMaterialCategory?.Name ?? String.Empty;
            set
            {
                if (_selectedMaterialCategory == null)
                    return;

                // Null is treated as empty and surrounding whitespace is trimmed, so "  Oak " is
                // stored as "Oak". A value that is equal after trimming raises nothing.
                string newName = (value ?? String.Empty).Trim();
                if (newName == _selectedMaterialCategory.Name)
                    return;
                _selectedMaterialCategory.Name = newName;
                OnPropertyChanged("Name");
            }
        }

        public string Description
        {
            get => _selectedMaterialCategory?.Description ?? String.Empty;
            set
            {
                if (_selectedMaterialCategory == null)
                    return;

                if (value == _selectedMaterialCategory.Description)
                    return;
                _selectedMaterialCategory.Description = value;
                OnPropertyChanged("Description");
            }
        }

        public string Note
        {
            get => _selectedMaterialCategory?.Note ?? String.Empty;
            set
            {
                if (_selectedMaterialCategory == null)
                    return;

                if (value == _selectedMaterialCategory.Note)
                    return;
                _selectedMaterialCategory.Note = value;
                OnPropertyChanged("Note");
            }
        }

        /// <summary>
        /// Builds a new collection on every read, so each binding gets its own copy of the shape
        /// list.
        /// </summary>
        public static ObservableCollection<ShapeItem> ShapeItems => new ObservableCollection<ShapeItem>(ShapeItem.ShapeItems);

        public ShapeItem ShapeItem
        {
            get => _selectedMaterialCategory?.ShapeItem ?? ShapeItem.NotDefined;
            set
            {
                if (_selectedMaterialCategory == null)
                    return;

                if (value == _selectedMaterialCategory.ShapeItem)
                    return;
                // SetShapeItem may replace the selected category with a handle of another
                // subclass. Properties and materials are then reloaded from that handle before the
                // notifications go out.
                SetShapeItem(value);
                LoadPropertyItems();
                LoadMaterials();
                OnPropertyChanged("ShapeItem");
                OnPropertyChanged("MaterialPropertyItems");
            }
        }

        public bool IsEnabledShapeItems
        {
            // The shape can be chosen only for a new user-defined category that holds no materials
            // yet; these are the same conditions SetShapeItem checks before it acts.
            get => _selectedMaterialCategory is UserDefinedMaterialCategoryHandle udmch && udmch.IsNew && _selectedMaterialCategory.MaterialCollection.Count == 0;
        }

        public bool IsUserDefined => _selectedMaterialCategory?.IsPredefined == false;

        public bool IsStockLength
        {
            get => _selectedMaterialCategory?.IsStockLength == true;
            set
            {
                if (_selectedMaterialCategory == null)
                    return;

                if (value == _selectedMaterialCategory.IsStockLength)
                    return;
                // Only generic categories accept a stock-length change. For other handles the
                // value is dropped and no notification is raised.
                if (_selectedMaterialCategory is GenericMaterialCategoryHandle gmch)
                {
                    gmch.SetIsStockLength(value);
                    OnPropertyChanged("IsStockLength");
                }
            }
        }

        public List<MaterialPropertyItem> MaterialPropertyItems
        {
            get => _materialPropertyItems;
            // SetObject stores the value and notifies only when the reference differs.
            private set => SetObject(ref _materialPropertyItems, value);
        }

        public MaterialPropertyItem SelectedProperty
        {
            get => _selectedMaterialPropertyItem;
            set
            {
                // Dependent state is refreshed only when SetObject reports an actual change.
                if (SetObject(ref _selectedMaterialPropertyItem, value, "SelectedProperty"))
                {
                    OnPropertyChanged(nameof(IsSelectedPropertyUserDefined));
                    // Force the property grid to update since changing the user property of a prop
                    // type doesn't cause notifications in the prop grid
                    _selectedMaterialPropertyItem?.Type.ForcePropertyChanged(nameof(PropertyTypeHandle.IsUserDefined));
                }
            }
        }

        public bool IsSelectedPropertyUserDefined => _selectedMaterialPropertyItem?.Type.IsUserDefined ?? false;

        // With the design values license, you can copy only if the category is not an odd size or hybrid category
        public Visibility MaterialCopyCommandVisibility
        {
            get
            {
                // A missing selection also collapses the button. MaterialCloneCommandVisibility
                // relies on this before it reads the category's shape.
                if (!_isLicensedDesignValues || _selectedMaterialCategory == null || _selectedMaterialCategory is OddSizeCategoryHandle || _selectedMaterialCategory is HybridCategoryHandle)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        // With the design values license, if there are no other categories for the same shape type (that are predefined)
        // then hide the clone button
        public Visibility MaterialCloneCommandVisibility
        {
            get
            {
                // Starting from the copy visibility guarantees a selected category before its
                // ShapeItem is read. The button also collapses when no non-obsolete category
                // outside UserMaterialCategoryHandle shares the shape; that is the same set
                // OnCloneMaterial offers as clone sources.
                var result = MaterialCopyCommandVisibility;
                if (result == Visibility.Visible &&
                    (_selectedMaterialCategory.ShapeItem == ShapeItem.NotDefined || //don't hook undefined
                    _selectedMaterialCategory.ShapeItem == ShapeItem.Strip || // don't hook strips
                    _selectedMaterialCategory.ShapeItem == ShapeItem.Composite || // don't hook composites
                    !Data.MaterialCategoryCollection.Any(mc =>
                        !mc.IsObsolete &&
                        !(mc is UserMaterialCategoryHandle) &&
                        (mc.ShapeItem == _selectedMaterialCategory.ShapeItem))))
                {
                    result = Visibility.Collapsed;
                }
                return result;
            }
        }

        /// <summary>
        /// Editing needs a selection and is never offered for hybrid categories, which
        /// OnEditMaterial also ignores.
        /// </summary>
        public bool IsMaterialListEditEnabled => IsMaterialListDeleteEnabled && !(_selectedMaterialCategory is HybridCategoryHandle);

        public bool IsMaterialListDeleteEnabled => _selectedMaterials.Count > 0;

        public ObservableCollection<UserMaterialItem> SelectedMaterials => _selectedMaterials;

        public bool HasMultipleNewCommands
        {
            get => _hasMultipleNewCommands;
            set => Set(ref _hasMultipleNewCommands, value);
        }

        public IEnumerable<MenuItemWithCommand> MenuItems
        {
            get => _menuItems;
            // Null becomes an empty list and any sequence is copied into a List, so _menuItems is
            // never null.
            set => SetObject(ref _menuItems, value?.ToList() ?? new List<MenuItemWithCommand>());
        }

        public MenuItemWithCommand CurrentMenuItem
        {
            get => _currentMenuItem;
            set
            {
                // The previous item is captured before SetObject overwrites the field, so the old
                // item can be unmarked and only the new one stays IsSelected.
                var previousSelectedItem = _currentMenuItem;
                if (SetObject(ref _currentMenuItem, value, "CurrentMenuItem"))
                {
                    if (previousSelectedItem != null)
                        previousSelectedItem.IsSelected = false;

                    if (_currentMenuItem != null)
                        _currentMenuItem.IsSelected = true;
                }
            }
        }

        public bool IsCompositeShape
        {
            get
            {
                var materialCategoryHandle = _selectedMaterialCategory;

                if (materialCategoryHandle == null)
                    return false;
                return materialCategoryHandle.ShapeItem.Shape == ShapeType.Composite;
            }
        }

        /// <summary>
        /// Stock length may be chosen only while the shape is still NotDefined on a category whose
        /// shape may still change.
        /// </summary>
        public bool IsStockLengthOptionEnabled => _selectedMaterialCategory?.ShapeItem == ShapeItem.NotDefined && IsEnabledShapeItems;

        public bool IsInNew
        {
            get => _isInNew;
            set => Set(ref _isInNew, value);
        }

        public FormulaLookUpViewModel FormulaLookUpViewModel
        {
            get
            {
                // Resolved from the container and initialized on first read; later reads return
                // the same instance.
                if (_formulaLookUpViewModel == null)
                {
                    _formulaLookUpViewModel = _container.Resolve<FormulaLookUpViewModel>();
                    _formulaLookUpViewModel.Initialize();
                }
                return _formulaLookUpViewModel;
            }
        }

        public bool IsDoubleClickEditAllowed
        {
            get
            {
                // Evaluated on every read from the current user's privileges and the data handle's
                // qualifiers. Double-click editing needs the Update flag.
                Privilege privilegeHolder = SecurityHelper.GetCurrentUserPrivileges(MaterialPermission.None, MMSController.DataHandle.Qualifiers);
                return privilegeHolder.HasFlag(Privilege.Update);
            }
        }

        public DelegateCommand<object> NewMaterialCategoryCommand => _newMaterialCategoryCommand;

        public DelegateCommand<object> DeleteMaterialCategoryCommand => _deleteMaterialCategoryCommand;

        public DelegateCommand NewPropertyCommand => _newPropertyCommand;

        public DelegateCommand EditPropertyCommand => _editPropertyCommand;

        public DelegateCommand DeletePropertyCommand => _deletePropertyCommand;

        public DelegateCommand EditMaterialCommand => _editMaterialCommand;
        public DelegateCommand<object> DeleteMaterialCommand => _deleteMaterialCommand;

        public DelegateCommand<object> CopyMaterialCommand => _copyMaterialCommand;
        public DelegateCommand CloneMaterialCommand => _cloneMaterialCommand;

        /// <summary>
        /// Only the loaded grid columns are removed. The 2 columns on the left are always kept and the newly loaded dynamic columns are inserted right after the 2nd column.
        /// </summary>
        private readonly int _numberOfColumnsToKeepOnLeft = 2;

        public UserDefinedViewModel(
            IUnityContainer container,
            MMSController controller,
            IEventAggregator eventAggregator,
            BusinessLevelModifierViewModel modifier,
            Guid shellId,
            SavableViewModelDependencies dependencies)
            : base(eventAggregator, dependencies, modifier, shellId)
        {
            // Both dependencies are required. The remaining parameters are passed to the base
            // class without checks here.
            if (container == null)
                throw new ArgumentNullException("container");
            if (controller == null)
                throw new ArgumentNullException("controller");

            _container = container;
            _controller = controller;
            // The collection is owned by this object, so the subscription lives exactly as long as
            // the view model.
            _selectedMaterials.CollectionChanged += OnSelectedMaterialsChanged;
            _newMaterialCategoryCommand = new DelegateCommand<object>(OnNewMaterialCategory);
            _deleteMaterialCategoryCommand = new DelegateCommand<object>(OnDeleteMaterialCategory);
            _newPropertyCommand = new DelegateCommand(OnNewProperty);
            _editPropertyCommand = new DelegateCommand(OnEditProperty);
            _deletePropertyCommand = new DelegateCommand(OnDeleteProperty);
            _deleteMaterialCommand = new DelegateCommand<object>(OnDeleteMaterial);
            _copyMaterialCommand = new DelegateCommand<object>(OnCopyMaterial);
            _cloneMaterialCommand = new DelegateCommand(OnCloneMaterial);
            _editMaterialCommand = new DelegateCommand(OnEditMaterial);

            // The license is checked once per instance, so a license change is seen only by a new
            // view model.
            LicenseHelper licenseHelper = new LicenseHelper(null);
            _isLicensedDesignValues = licenseHelper.IsLicensedForUserDefinedEngineeringValues();

            // Only the field is set here and nothing is loaded yet, because LoadMaterials needs
            // the view that InitModel supplies later.
            _selectedMaterialCategory = GetSelectedUDMMaterialCategory();

            LockZone = MaterialSoftLock.LockingZone.NotLocked;
        }

        private void OnSelectedMaterialCategoryChanged(UserMaterialCategoryHandle value)
        {
            // The selection is written back to the shared collection so the data handle and this
            // screen agree. IsInNew is cleared because any switch ends the new-category state.
            _selectedMaterialCategory = value;
            Data.MaterialCategoryCollection.Selected = _selectedMaterialCategory;
            IsInNew = false;

            // Properties load before materials. The new-material commands are computed from the
            // material types of the category that has just been selected.
            LoadPropertyItems();
            LoadMaterials();
            UpdateNewMaterialCommands();

            // Every property derived from the selected category is re-announced, since none of
            // them is stored separately.
            OnPropertyChanged("SelectedMaterialCategory");
            OnPropertyChanged("Name");
            OnPropertyChanged("Description");
            OnPropertyChanged("ShapeItem");
            OnPropertyChanged("Note");
            OnPropertyChanged("IsStockLength");
            OnPropertyChanged("IsEnabledShapeItems");
            OnPropertyChanged("IsUserDefined");
            OnPropertyChanged("IsCompositeShape");
            OnPropertyChanged(nameof(IsStockLengthOptionEnabled));
            OnPropertyChanged(nameof(MaterialCopyCommandVisibility));
            OnPropertyChanged(nameof(MaterialCloneCommandVisibility));
        }

        private void OnNewMaterialCategory(object parameter)
        {
            // No new category is created while the current one has errors.
            if (MaterialManagementUIHelpers.HasExitingTimeErrors(this))
                return;
            // New categories start as generic handles with a fresh id. Choosing a shape later
            // replaces the handle through SetShapeItem.
            GenericMaterialCategoryHandle selectedMaterialCategory = new GenericMaterialCategoryHandle(Guid.NewGuid());
            Data.MaterialCategoryCollection.Add(selectedMaterialCategory);
            HasChanges = true;
            // BuildUserEditableMaterialCategories selects the new handle and, through
            // OnSelectedMaterialCategoryChanged, resets IsInNew to false, so IsInNew must be set
            // after this call.
            BuildUserEditableMaterialCategories(selectedMaterialCategory);
            IsInNew = true;
            Mode = Foundation.UI.ViewModel.Mode.Edit;
            // The list scrolls to the new entry and focus moves to the name box.
            _view._udmCategories.ScrollIntoView(_selectedMaterialCategory);
            _view._txtBoxCategoryName.Focus();
        }

        private void OnDeleteMaterialCategory(object parameter)
        {
            // Only user-defined categories can be deleted; for any other handle the command does
            // nothing.
            UserDefinedMaterialCategoryHandle userDefinedMaterialCategory = _selectedMaterialCategory as UserDefinedMaterialCategoryHandle;
            if (userDefinedMaterialCategory == null)
                return;
            // The index is taken from the list as it was before the deletion. The neighbour below
            // is read from that same list, because the argument is evaluated before
            // BuildUserEditableMaterialCategories rebuilds it.
            int deletedCategoryIndex = _userEditableMaterialCategories.IndexOf(_selectedMaterialCategory);
            // An unsaved category is removed outright together with its materials. A saved one and
            // each of its materials are only flagged obsolete, which also keeps it out of the
            // rebuilt editable list.
            if (userDefinedMaterialCategory.IsNew)
            {
                userDefinedMaterialCategory.MaterialCollection.Clear();
                Data.MaterialCategoryCollection.Remove(userDefinedMaterialCategory);
            }
            else
            {
                foreach (MaterialHandle icObsoleteMaterial in userDefinedMaterialCategory.MaterialCollection)
                {
                    icObsoleteMaterial.IsObsolete = true;
                }

                userDefinedMaterialCategory.IsObsolete = true;
            }
            HasChanges = true;
            // The selection moves to the previous entry, or to the next one when the first entry
            // was deleted: deleting index 3 selects index 2, and deleting index 0 selects index 1.
            if (deletedCategoryIndex > 0)
            {
                deletedCategoryIndex--;
            }
            else
            {
                deletedCategoryIndex++;
            }
            BuildUserEditableMaterialCategories(_userEditableMaterialCategories[deletedCategoryIndex]);
        }

        private void OnNewProperty()
        {
            // The dialog opens with empty fields, a NotDefined data type and an unknown
            // measurement type.
            MaterialPropertyWindow editPropertyDialog = new MaterialPropertyWindow(this, "", "", DataType.Create(DataTypeEnum.NotDefined), MeasurementType.Unknown, "");
            if (ShowDialog(editPropertyDialog))
            {
                // Property types created here are always user-defined, which is what later allows
                // OnEditProperty and OnDeleteProperty to act on them.
                PropertyTypeHandle newProperty = new PropertyTypeHandle
                {
                    Name = editPropertyDialog.PropertyName,
                    Description = editPropertyDialog.PropertyDescription,
                    DataType = editPropertyDialog.PropertyDataType.Type,
                    MeasurementType = (short)editPropertyDialog.PropertyMeasurementType,
                    EnumType = editPropertyDialog.PropertyEnumType,
                    IsUserDefined = true
                };
                Data.PropertyTypeCollection.Add(newProperty);
                OnPropertyChanged(nameof(PropertyTypeHandle));

                // Only the PropertyTypeID of this handle is used, to find the new property among
                // the reloaded items.
                PropertyDefinitionHandle newPropertyDefinition = new PropertyDefinitionHandle(newProperty.Id, (int)newProperty.MeasurementType);
                LoadPropertyItems();
                foreach (MaterialPropertyItem materialProperty in MaterialPropertyItems)
                {
                    if (materialProperty.Definition.PropertyTypeID == newPropertyDefinition.PropertyTypeID)
                    {
                        if (_view != null)
                        {
                            // One-shot handler: it is attached just before the new item is
                            // selected and detaches itself after scrolling, so the grid scrolls
                            // only for this selection.
                            _view._propertyListDataGrid.SelectionChanged += OnPropertyTypeSelectionChanged;
                        }
                        SelectedProperty = materialProperty;
                        break;
                    }
                }
                LoadMaterials();
                HasChanges = true;
            }
        }

        private void OnPropertyTypeSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (sender is System.Windows.Controls.DataGrid grid)
            {
                // Detaching first keeps later selection changes from scrolling the grid.
                grid.SelectionChanged -= OnPropertyTypeSelectionChanged;
                grid.ScrollIntoView(grid.SelectedItem);
            }
        }

        private void OnEditProperty()
        {
            PropertyTypeHandle selectedProperty = SelectedProperty?.Type;
            // Only user-defined property types may be edited. Built-in types and an empty
            // selection return without opening the dialog.
            if (selectedProperty?.IsUserDefined != true)
            {
                return;
            }

            MaterialPropertyWindow editPropertyDialog = new MaterialPropertyWindow(this, selectedProperty.Name, selectedProperty.Description, DataType.Create(selectedProperty.DataType), (MeasurementType)selectedProperty.MeasurementType, selectedProperty.EnumType);
            if (ShowDialog(editPropertyDialog))
            {
                selectedProperty.Name = editPropertyDialog.PropertyName;
                selectedProperty.Description = editPropertyDialog.PropertyDescription;
                selectedProperty.DataType = editPropertyDialog.PropertyDataType.Type;
                selectedProperty.MeasurementType = (short)editPropertyDialog.PropertyMeasurementType;
                selectedProperty.EnumType = editPropertyDialog.PropertyEnumType;
                // The handle was changed in place, so the item is invalidated and re-announced.
                // Columns and rows are then rebuilt to reflect the new type or unit.
                SelectedProperty.Invalidate();
                OnPropertyChanged("SelectedProperty");
                LoadMaterials();
            }
        }

        private void OnDeleteProperty()
        {
            PropertyTypeHandle selectedProperty = SelectedProperty?.Type;
            // Deleting is likewise limited to user-defined property types.
            if (selectedProperty?.IsUserDefined != true)
            {
                return;
            }

            // The position is recorded before the reload so the selection can stay at the same
            // index afterwards.
            int selectedPropertyIndex = MaterialPropertyItems.IndexOf(SelectedProperty);
            // Definitions of the type are removed from every non-predefined editable category, not
            // only the selected one, and each category's property-type cache is cleared.
            foreach (UserMaterialCategoryHandle umCategory in UserEditableMaterialCategories.Where(mc => !mc.IsPredefined))
            {
                umCategory.PropertyDefinitionCollection.RemoveByPropertyTypeID(selectedProperty.Id);
                umCategory.ClearPropertyTypeCache();
            }

            Data.PropertyTypeCollection.Remove(selectedProperty);
            LoadPropertyItems();
            // Items after the deleted one move up, so the same index picks the next item. When the
            // deleted item was last, the index equals Count and the last item is taken. Example:
            // deleting index 4 of 5 leaves 4 items, so index 4 equals Count and item 3 is
            // selected.
            if (MaterialPropertyItems.Count > 0)
                SelectedProperty = selectedPropertyIndex == MaterialPropertyItems.Count ? MaterialPropertyItems.Last() : MaterialPropertyItems[selectedPropertyIndex];
            else
                SelectedProperty = null;
            LoadMaterials();
            HasChanges = true;
        }

        private void OnNewMaterial()
        {
            // Composite categories use their own window. Every other category must expose exactly
            // one material type, or an ApplicationException is thrown. This overload is the
            // default new-material command built by UpdateNewMaterialCommands.
            if (_selectedMaterialCategory.ShapeItem == ShapeItem.Composite)
                OnNewComposite();
            else
            {
                if (_selectedMaterialCategory.MaterialTypes.Count() != 1)
                {
                    throw new ApplicationException("Programming error - cannot call OnNewMaterial from a selected material category having more than one class type");
                }
                OnNewMaterial(_selectedMaterialCategory.MaterialTypes.First(), _selectedMaterialCategory.ShapeItem);
            }
        }

        private bool ShowDialog(Window view)
        {
            // The parent handle is set to zero before the modal window is shown.
            MaterialManagementUIHelpers.SetParentWinHnd(view, (IntPtr)0);
            bool? returnValue = view.ShowDialog();
            // A null dialog result counts as cancel, so only an explicit true lets the caller
            // apply changes.
            return returnValue.HasValue ? returnValue.Value : false;
        }

        private void OnNewComposite()
        {
            // The cast relies on the composite shape having produced a
            // CompositeMaterialCategoryHandle, which is what SetShapeItem creates for that shape.
            CompositeMaterialCategoryHandle compositeMaterialCategory = (CompositeMaterialCategoryHandle)_selectedMaterialCategory;
            CompositeMaterialWindow newCompositeMaterialDialog = new CompositeMaterialWindow(this, compositeMaterialCategory);
            if (ShowDialog(newCompositeMaterialDialog))
                UpdateMaterials();
        }

        private void OnNewMaterial(MaterialType materialType, ShapeItem shape)
        {
            // set the selected item in the menu to the selected material type
            if (_menuItems.Count > 0)
            {
                // Searched only when a menu exists; a type with no entry leaves the current item
                // unchanged.
                MenuItemWithCommand menuItem = _menuItems.FirstOrDefault(c => c.MaterialClassType == materialType);
                if (menuItem != null)
                {
                    CurrentMenuItem = menuItem;
                }
            }

            Guid predefinedMaterialCategoryID;
            // The cast requires a user-defined category handle and throws InvalidCastException for
            // any other kind.
            UserDefinedMaterialCategoryHandle selectedUserDefinedCategory = (UserDefinedMaterialCategoryHandle)_selectedMaterialCategory;
            predefinedMaterialCategoryID = shape.PredefinedMaterialCategoryId;
            // A shape with no predefined category id of its own falls back to the selected
            // category's id, so the application list is read from that category instead.
            if (predefinedMaterialCategoryID == Guid.Empty)
            {
                predefinedMaterialCategoryID = selectedUserDefinedCategory.Id;
            }
            var categoryList = GetApplicationMaterialCategoryList(predefinedMaterialCategoryID);
            // The dialog offers the application categories linked to that category's application
            // group. The list is empty when the category found is not user-defined.
            var applicationCategoryItems = ApplicationCategoryItem.GetApplicationCategoryItems(this, Data.ApplicationCategoryCollection, categoryList);
            CommonMaterialWindow newMaterialDialog = new CommonMaterialWindow(this, selectedUserDefinedCategory, materialType, applicationCategoryItems);
            if (ShowDialog(newMaterialDialog))
                UpdateMaterials();
        }

        private void OnNewHybrid()
        {
            HybridMaterialWindow newHybridMaterialDialog = new HybridMaterialWindow(this);
            if (ShowDialog(newHybridMaterialDialog))
                UpdateMaterials();
        }

        private void OnNewOddSize()
        {
            OddSizeMaterialWindow newOddSizeDialog = new OddSizeMaterialWindow(this);
            if (ShowDialog(newOddSizeDialog))
                UpdateMaterials();
        }

        private void OnDeleteMaterial(object parameter)
        {
            // Inventory of the current category in the selected block. Each deleted material is
            // switched off there and in every application category before it leaves the category's
            // collection.
            MaterialCategoryInventoryHandle inventory = Block.InventoryCollection[_selectedMaterialCategory.Id];
            // Application categories are snapshotted once and reused for every deleted material.
            List<ApplicationCategoryHandle> appCategories = Data.ApplicationCategoryCollection.ToList();
            foreach (UserMaterialItem deletedMaterial in _selectedMaterials)
            {
                inventory[deletedMaterial.UserMaterial.Id] = false;
                foreach (ApplicationCategoryHandle appCategory in appCategories)
                {
                    appCategory.ApplicationMaterials[_selectedMaterialCategory.Id][deletedMaterial.UserMaterial.Id] = false;
                }
                _selectedMaterialCategory.MaterialCollection.Remove(deletedMaterial.UserMaterial);
            }
            // The loop above enumerates _selectedMaterials, so it can only be cleared afterwards.
            // The edit and delete flags are then re-announced and the rows rebuilt.
            _selectedMaterials.Clear();
            OnPropertyChanged("IsMaterialListEditEnabled");
            OnPropertyChanged("IsMaterialListDeleteEnabled");
            UpdateMaterials();
        }

        private void OnEditMaterial()
        {
            // Hybrid categories have no edit dialog. Odd-size and composite categories use their
            // own windows.
            if (_selectedMaterialCategory is HybridCategoryHandle)
                return;
            if (_selectedMaterialCategory is OddSizeCategoryHandle)
            {
                OnEditOddSize();
                return;
            }
            if (ShapeItem == ShapeItem.Composite)
            {
                OnEditComposite();
                return;
            }

            UserDefinedMaterialCategoryHandle userDefinedMaterialCategory = (UserDefinedMaterialCategoryHandle)_selectedMaterialCategory;
            // Only the first selected material is edited; with nothing selected the method
            // returns.
            UserMaterialItem editMaterial = _selectedMaterials.FirstOrDefault();
            if (editMaterial == null)
            {
                return;
            }

            Guid predefinedMaterialCategoryID = ShapeItem.PredefinedMaterialCategoryId;
            if (predefinedMaterialCategoryID == Guid.Empty)
            {
                predefinedMaterialCategoryID = userDefinedMaterialCategory.Id;
            }
            var categoryList = GetApplicationMaterialCategoryList(predefinedMaterialCategoryID);
            var applicationCategoryItems = ApplicationCategoryItem.GetApplicationCategoryItems(this, Data.ApplicationCategoryCollection, categoryList);
            CommonMaterialWindow newMaterialDialog = new CommonMaterialWindow(this, userDefinedMaterialCategory, editMaterial.UserMaterial, applicationCategoryItems);
            if (ShowDialog(newMaterialDialog))
            {
                // An edit does not change the number of materials, so BuildMaterials is enough.
                // UpdateMaterials would also re-announce the shape flags, which depend on that
                // count.
                BuildMaterials();
                HasChanges = true;
            }
        }

        private void OnEditOddSize()
        {
            // Reads the first selected material and uses it directly, so a selection must exist
            // when this runs.
            UserMaterialItem editMaterial = _selectedMaterials.FirstOrDefault();
            OddSizeMaterialWindow oddSize = new OddSizeMaterialWindow(this, editMaterial.UserMaterial);
            if (ShowDialog(oddSize))
            {
                BuildMaterials();
                HasChanges = true;
            }
        }

        private void OnEditComposite()
        {
            CompositeMaterialCategoryHandle compositeMaterialCategory = (CompositeMaterialCategoryHandle)_selectedMaterialCategory;
            UserMaterialItem editMaterial = _selectedMaterials.FirstOrDefault();

            CompositeMaterialWindow compositeMaterialDialog = new CompositeMaterialWindow(this, compositeMaterialCategory, editMaterial.UserMaterial);
            if (ShowDialog(compositeMaterialDialog))
            {
                BuildMaterials();
                HasChanges = true;
            }
        }

        private void OnCopyMaterial(object parameter)
        {
            // Nothing is copied without a selection.
            if (_selectedMaterials.Count == 0)
                return;

            MaterialCategoryInventoryHandle inventory = Block.InventoryCollection[_selectedMaterialCategory.Id];
            foreach (UserMaterialItem selectedMaterial in _selectedMaterials)
            {
                UserDefinedMaterialHandle selectedUserDefinedMaterial = selectedMaterial.UserMaterial as UserDefinedMaterialHandle;
                // Only user-defined materials are copied; other items in the selection are
                // skipped.
                if (selectedUserDefinedMaterial == null)
                    continue;
                string originalName = selectedMaterial.OriginalName;
                // The name is generated against the category's current names. These already
                // include copies added earlier in this loop, so copies made in the same pass are
                // named against each other.
                string generatedName = StringHelper.GenerateIncrementalName(originalName, _selectedMaterialCategory.MaterialCollection.Select(mi => mi.OriginalName), false);
                UserDefinedMaterialHandle copiedUserDefinedMaterial = selectedUserDefinedMaterial.Copy(generatedName);
                _selectedMaterialCategory.MaterialCollection.Add(copiedUserDefinedMaterial);
                // The copy is switched on in the block inventory and takes the source material's
                // flag in each application category.
                inventory[copiedUserDefinedMaterial.Id] = true;
                foreach (ApplicationCategoryHandle appCategoryHandle in Data.ApplicationCategoryCollection)
                    appCategoryHandle.ApplicationMaterials[_selectedMaterialCategory.Id][copiedUserDefinedMaterial.Id] =
                        appCategoryHandle.ApplicationMaterials[_selectedMaterialCategory.Id][selectedUserDefinedMaterial.Id];
            }
            UpdateMaterials();
        }

        private void OnCloneMaterial()
        {
            // Cloning targets only user-defined categories.
            UserDefinedMaterialCategoryHandle selectedUserDefinedCategory = _selectedMaterialCategory as UserDefinedMaterialCategoryHandle;
            if (selectedUserDefinedCategory == null)
                return;

            // Sources are non-obsolete categories outside UserMaterialCategoryHandle with the same
            // shape, the same condition MaterialCloneCommandVisibility checks. The query is lazy
            // and is evaluated again each time it is enumerated.
            var otherCategories = Data.MaterialCategoryCollection.Where(
                        mc => !mc.IsObsolete &&
                        !(mc is UserMaterialCategoryHandle) &&
                        (mc.ShapeItem == _selectedMaterialCategory.ShapeItem));
            if (!otherCategories.Any())
                return;

            string titleOfControl = String.Format(Resource.UserDefinedMaterialCloneMaterials_Title, _selectedMaterialCategory.Name);
            CloneMaterialWindow cloneMaterialWindow = new CloneMaterialWindow(this, titleOfControl, otherCategories);
            if (ShowDialog(cloneMaterialWindow))
            {
                if (cloneMaterialWindow.ViewModel.CloneMaterials.Any())
                {
                    MaterialCategoryInventoryHandle inventory = Block.InventoryCollection[_selectedMaterialCategory.Id];

                    // The taken names are all current material names plus every chosen clone name,
                    // trimmed.
                    List<string> allNames = _materials.Select(m => m.OriginalName).ToList();
                    allNames.AddRange(cloneMaterialWindow.ViewModel.CloneMaterials.Select((m => m.Name.Text.Trim())));

                    foreach (var clonedMaterial in cloneMaterialWindow.ViewModel.CloneMaterials)
                    {
                        // Before each clone is named, one copy of its own name is removed
                        // (List.Remove drops the first match), so the name does not count against
                        // itself while the other clones' names stay reserved. The generated name
                        // is then added so later clones avoid it. Example: existing "A" with
                        // clones "A" and "B" gives [A, A, B]; the first clone removes one "A" and
                        // is named against [A, B].
                        allNames.Remove(clonedMaterial.Name.Text.Trim());
                        string generatedName = StringHelper.GenerateIncrementalName(clonedMaterial.Name.Text, allNames, false);
                        allNames.Add(generatedName);
                        UserDefinedMaterialHandle newClonedMaterial = selectedUserDefinedCategory.CreateFromClone(generatedName, clonedMaterial);
                        // Each clone is switched on in the block inventory of the selected
                        // category.
                        inventory[newClonedMaterial.Id] = true;
                    }

                    UpdateMaterials();
                }
            }
        }

        internal void InitModel(UserDefinedView view)
        {
            // Stores the view and then performs the first load that the constructor skipped. It
            // must run before any other reload, since LoadMaterials uses the view's grid.
            _view = view;

            LoadPropertyItems();
            LoadMaterials();
            UpdateNewMaterialCommands();
        }

        private UserMaterialCategoryHandle GetSelectedUDMMaterialCategory()
        {
            // The Cast requires every creatable, non-obsolete category to be a
            // UserMaterialCategoryHandle; any other kind throws InvalidCastException.
            _userEditableMaterialCategories = Data.MaterialCategoryCollection.Where(mc => mc.CanMaterialBeCreated && !mc.IsObsolete).Cast<UserMaterialCategoryHandle>().ToList();
            MaterialCategoryHandle oldMaterialCategory = Data.MaterialCategoryCollection.Selected;
            UserMaterialCategoryHandle selected = oldMaterialCategory as UserMaterialCategoryHandle;
            // Keeps the data handle's current selection when it is in the editable list, otherwise
            // takes the first entry. First throws if the list is empty, so at least one editable
            // category must exist.
            if (selected == null || !_userEditableMaterialCategories.Any(mc => mc == selected))
                selected = _userEditableMaterialCategories.First();
            return selected;
        }

        public void SetShapeItem(ShapeItem shapeItem)
        {
            UserDefinedMaterialCategoryHandle currentCategory = _selectedMaterialCategory as UserDefinedMaterialCategoryHandle;
            // Only a new user-defined category without materials can change shape; in every other
            // case nothing happens.
            if (currentCategory == null || !currentCategory.IsNew || currentCategory.MaterialCollection.Count > 0)
                return;

            // The old handle is removed and its replacement is inserted at the same index with the
            // same Id, so the list position and identity survive the type change.
            int indexInCategory = Data.MaterialCategoryCollection.IndexOf(currentCategory);
            Data.MaterialCategoryCollection.Remove(currentCategory);
            UserDefinedMaterialCategoryHandle newCategory;
            // Each shape maps to its own handle subclass. Shaped handles also receive the
            // application category list of the shape's predefined category.
            if (shapeItem == ShapeItem.NotDefined)
            {
                newCategory = new GenericMaterialCategoryHandle(currentCategory.Id);
            }
            else if (shapeItem == ShapeItem.Composite)
            {
                newCategory = new CompositeMaterialCategoryHandle(currentCategory.Id);
            }
            else if (shapeItem == ShapeItem.Fastener)
            {
                newCategory = new UDMFastenerCategoryHandle(currentCategory.Id, GetApplicationMaterialCategoryList(shapeItem.PredefinedMaterialCategoryId));
            }
            else if (shapeItem == ShapeItem.Insulation)
            {
                newCategory = new UDMInsulationCategoryHandle(currentCategory.Id, GetApplicationMaterialCategoryList(shapeItem.PredefinedMaterialCategoryId));
            }
            else if (shapeItem == ShapeItem.Flat)
            {
                newCategory = new UDMSheetCategoryHandle(currentCategory.Id, GetApplicationMaterialCategoryList(shapeItem.PredefinedMaterialCategoryId));
            }
            else if (shapeItem == ShapeItem.IShape)
            {
                newCategory = new UDMIShapeCategoryHandle(currentCategory.Id, GetApplicationMaterialCategoryList(shapeItem.PredefinedMaterialCategoryId));
            }
            else if (shapeItem == ShapeItem.CShape)
            {
                newCategory = new UDMCShapeCategoryHandle(currentCategory.Id, GetApplicationMaterialCategoryList(shapeItem.PredefinedMaterialCategoryId));
            }
            else if (shapeItem == ShapeItem.TShape)
            {
                newCategory = new UDMTShapeCategoryHandle(currentCategory.Id, GetApplicationMaterialCategoryList(shapeItem.PredefinedMaterialCategoryId));
            }
            else if (shapeItem == ShapeItem.Receptacle)
            {
                newCategory = new UDMReceptacleCategoryHandle(currentCategory.Id, GetApplicationMaterialCategoryList(shapeItem.PredefinedMaterialCategoryId));
            }
            else if (shapeItem == ShapeItem.Rectangular)
            {
                newCategory = new UDMRectangularCategoryHandle(currentCategory.Id, GetApplicationMaterialCategoryList(shapeItem.PredefinedMaterialCategoryId));
            }
            else if (shapeItem == ShapeItem.Strip)
            {
                newCategory = new UDMStripBracingCategoryHandle(currentCategory.Id, GetApplicationMaterialCategoryList(shapeItem.PredefinedMaterialCategoryId));
            }
            else
            {
                throw new ArgumentOutOfRangeException("Unknown shape type " + shapeItem.Name);
            }

            newCategory.Description = currentCategory.Description;
            // Stock length and unit base type come from the shape's predefined category, searched
            // among obsolete categories as well. Without one, the default unit base type for the
            // new handle's stock-length value is used.
            var predefinedCategory = Data.MaterialCategoryCollection.Find(shapeItem.PredefinedMaterialCategoryId) ?? Data.GetObsoleteMaterialCategory(shapeItem.PredefinedMaterialCategoryId);
            if (predefinedCategory != null)
            {
                newCategory.IsStockLength = predefinedCategory.IsStockLength;
                newCategory.UnitBaseType = predefinedCategory.UnitBaseType;
            }
            else
            {
                newCategory.UnitBaseType = MaterialCategoryHandle.GetDefaultUnitBaseType(newCategory.IsStockLength);
            }

            newCategory.ImagesId = currentCategory.ImagesId;
            newCategory.Name = currentCategory.Name;
            newCategory.Note = currentCategory.Note;
            // Definitions are keyed by property type id; Dictionary.Add throws if the old category
            // holds two definitions for the same type.
            Dictionary<Guid, PropertyDefinitionHandle> toMove = new Dictionary<Guid, PropertyDefinitionHandle>();
            foreach (PropertyDefinitionHandle definition in currentCategory.PropertyDefinitionCollection)
            {
                toMove.Add(definition.PropertyTypeID, definition);
            }
            // First, definitions for property types the new shape defines are carried over.
            // Entries belonging to the old shape are then dropped, and what remains (definitions
            // the user added) is added unless the new handle already has that type. Example: old
            // shape {p1, p2} plus user p9, new shape {p2, p3}: p2 moves, p1 is dropped, p9 is
            // kept.
            foreach (Guid propertyTypeID in newCategory.ShapeItem.PropertyTypeIDs)
            {
                PropertyDefinitionHandle newDefintion;
                if (toMove.TryGetValue(propertyTypeID, out newDefintion))
                {
                    newCategory.AddPropertyDefinition(newDefintion);
                }
            }
            foreach (Guid propertyTypeID in currentCategory.ShapeItem.PropertyTypeIDs)
            {
                if (toMove.ContainsKey(propertyTypeID))
                {
                    toMove.Remove(propertyTypeID);
                }
            }
            foreach (PropertyDefinitionHandle definition in toMove.Values)
            {
                if (newCategory.PropertyDefinitionCollection.FindByPropertyTypeID(definition.PropertyTypeID) == null)
                {
                    newCategory.AddPropertyDefinition(definition);
                }
            }

            // The rebuild selects the new handle and clears IsInNew, so IsInNew is set again last.
            Data.MaterialCategoryCollection.Insert(indexInCategory, newCategory);
            BuildUserEditableMaterialCategories(newCategory);
            OnPropertyChanged(nameof(IsStockLength));
            OnPropertyChanged(nameof(IsStockLengthOptionEnabled));
            IsInNew = true;
        }

        private IEnumerable<Guid> GetApplicationMaterialCategoryList(Guid idPredefined)
        {
            // Obsolete categories are searched too. A category that is missing or not user-defined
            // yields an empty list.
            MaterialCategoryHandle predefined = Data.MaterialCategoryCollection.Find(idPredefined) ?? Data.GetObsoleteMaterialCategory(idPredefined);
            return (predefined as UserDefinedMaterialCategoryHandle)?.ApplicationGroup.Applications ?? Enumerable.Empty<Guid>();
        }

        private void LoadPropertyItems()
        {
            // Nothing is loaded without a selection.
            if (_selectedMaterialCategory == null)
                return;

            List<MaterialPropertyItem> materialPropertyItems = new List<MaterialPropertyItem>();
            PropertyTypeCollection propertyTypeCollection = PropertyTypes;
            // Predefined categories are read-only, so none of their items can be edited.
            bool allowEdits = !_selectedMaterialCategory.IsPredefined;

            // The category's existing definitions, keyed by property type id. Types without one
            // get a fresh definition below.
            Dictionary<Guid, PropertyDefinitionHandle> lookup = _selectedMaterialCategory.PropertyDefinitionCollection.GetLookupByPropertyTypeID();

            foreach (MaterialPropertyType propertyType in _selectedMaterialCategory.GetEditPropertyTypes(propertyTypeCollection))
            {
                Guid id = propertyType.PropertyTypeID;
                // Property types missing from the collection are skipped.
                PropertyTypeHandle property = propertyTypeCollection.Find(id);
                if (property != null)
                {
                    PropertyDefinitionHandle definition;
                    if (!lookup.TryGetValue(id, out definition))
                    {
                        definition = propertyType.CreateNewPropertyDefinition();
                    }
                    else
                    {
                        if (propertyType.Type == MaterialPropertyType.TypeEnum.Enum && definition.DisplayUnitType >= 0)
                        {
                            // Editable enums are not allowed to have unit conversions - This can only happen for
                            // a real property that has been changed to a editable enum. There is no conceptual difference
                            // between a edit enum and a dropdown enum so we are fixing this issue here.
                            definition.DisplayUnitType = -1;
                        }
                        else 
                        {
                            // For Edit real field the display type will be set to -1 if it is arise from an editable enum,
                            // which is no longer is. So we just set its value to default since predefined material has this valid value.
                            // Notes: I am modifying the definition of the user property instead of predefined one since
                            // the user can edit it if the value is zero
                            RealPropertyType realPropertyType;
                            if (propertyType.Type == MaterialPropertyType.TypeEnum.Real
                                 && definition.DisplayUnitType < 0
                                 && PredefinedPropertyType.LookupReal.TryGetValue(id, out realPropertyType))
                            {
                                definition.DisplayUnitType = realPropertyType.ExternalUnits;
                            }
                        }
                    }
                    // An item is editable only in a non-predefined category and only when the
                    // property is not part of the shape itself.
                    MaterialPropertyItem materialPropertyItem = new MaterialPropertyItem(allowEdits && !_selectedMaterialCategory.ShapeItem.IsPropertyOfShape(property), property, definition, propertyType.DisplayName);
                    
                    // Membership toggles are handled only for editable categories, while unit
                    // changes are tracked for every item.
                    if (allowEdits)
                        materialPropertyItem.PropertyChanged += OnIsPropertyOfMaterialChanged;
                    materialPropertyItem.PropertyChanged += OnDisplayUnitChanged;
                    materialPropertyItems.Add(materialPropertyItem);
                }
            }
            // The category's own items are sorted by display name with a culture-sensitive
            // String.Compare.
            materialPropertyItems.Sort((a, b) => String.Compare(a.DisplayName, b.DisplayName));
            // For editable categories, every remaining property type is appended after the
            // category's own items, also sorted, so the user can add it. The set difference yields
            // the ids not yet shown.
            if (allowEdits)
            {
                SortedSet<Guid> displayed = new SortedSet<Guid>(from i in materialPropertyItems select i.Type.Id);
                SortedSet<Guid> notDisplayed = new SortedSet<Guid>(from t in propertyTypeCollection select t.Id);
                notDisplayed.ExceptWith(displayed);
                List<MaterialPropertyItem> notDisplayedItems = new List<MaterialPropertyItem>();
                foreach (Guid t in notDisplayed)
                {
                    PropertyTypeHandle type = propertyTypeCollection.Find(t);
                    if (type != null)
                    {
                        MaterialPropertyItem materialPropertyItem = new MaterialPropertyItem(type);
                        materialPropertyItem.PropertyChanged += OnIsPropertyOfMaterialChanged;
                        materialPropertyItem.PropertyChanged += OnDisplayUnitChanged;
                        notDisplayedItems.Add(materialPropertyItem);
                    }
                }
                notDisplayedItems.Sort((a, b) => String.Compare(a.DisplayName, b.DisplayName));
                materialPropertyItems.AddRange(notDisplayedItems);
            }

            // The private setter notifies only because a new list instance is assigned.
            MaterialPropertyItems = materialPropertyItems;
        }

        private void LoadMaterials()
        {
            // Rows are cleared before the columns change. With no selection the method stops here
            // and leaves the list empty.
            Materials = new ObservableCollection<UserMaterialItem>();

            if (_selectedMaterialCategory == null)
                return;

            // remove all the columns except the ones kept on the left
            IList<GridColumn> columns = _view._materialGrid.Columns;

            // Removing from the end keeps the lower indexes valid while columns are deleted.
            for (var i = columns.Count - 1; i >= _numberOfColumnsToKeepOnLeft; i--)
            {
                columns.RemoveAt(i);
            }

            // With both kept columns present the offset is 0, so each new column is inserted at
            // Count, after the kept ones, in display-property order. Example: 6 columns shrink to
            // 2, and three property columns then land at indexes 2, 3 and 4.
            var insertOffset = columns.Count - _numberOfColumnsToKeepOnLeft;

            PropertyTypeCollection pCollection = PropertyTypes;

            foreach (MaterialPropertyType displayPropertyType in _selectedMaterialCategory.GetDisplayPropertyTypes(pCollection))
            {
                GridColumn gc = UnboundGridColumnBuilder.Create(displayPropertyType);

                var insertPosition = columns.Count - insertOffset;
                columns.Insert(insertPosition, gc);
            }

            // Rows are loaded only after the column set has been rebuilt.
            Materials = new ObservableCollection<UserMaterialItem>(_selectedMaterialCategory.GetMaterialItems(Data));
        }

        private void OnIsPropertyOfMaterialChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsPropertyOfMaterial changes matter. Checking adds the item's definition to the
            // selected category and unchecking removes it; the grid then reloads because its
            // columns follow the definitions.
            if (sender is MaterialPropertyItem senderItem && e.PropertyName == "IsPropertyOfMaterial")
            {
                if (senderItem.IsPropertyOfMaterial)
                    _selectedMaterialCategory.AddPropertyDefinition(senderItem.Definition);
                else
                    _selectedMaterialCategory.RemovePropertyDefinition(senderItem.Definition);
                LoadMaterials();
            }
        }

        private void OnDisplayUnitChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reacts only to unit changes on properties that belong to the material.
            if (sender is MaterialPropertyItem senderItem && e.PropertyName == "SelectedDisplayUnit" && senderItem.IsPropertyOfMaterial)
            {
                // It may be troublesome to figure out when the editable enum field will be edited, so just make a new wrapper and just assign to the selected category any time it changes
                if (_selectedMaterialCategory.PropertyDefinitionCollection.Find(senderItem.Definition.Id) == null)
                {
                    _selectedMaterialCategory.AddPropertyDefinition(senderItem.Definition);
                }
                else
                {
                    // An existing definition was edited in place, so only the category's cached
                    // property types are dropped.
                    _selectedMaterialCategory.ClearPropertyTypeCache();
                }
                LoadMaterials();
                HasChanges = true;
            }
        }

        private void BuildMaterials()
        {
            if (_selectedMaterialCategory == null)
            {
                Materials = new ObservableCollection<UserMaterialItem>();
                return;
            }

            // The selection is remembered by material Id, because the rebuild creates new item
            // objects.
            HashSet<Guid> previouslySelected = new HashSet<Guid>(_selectedMaterials.Select(m => m.UserMaterial.Id));

            Materials = new ObservableCollection<UserMaterialItem>(_selectedMaterialCategory.GetMaterialItems(Data));

            // Clearing and re-adding raise CollectionChanged, which re-announces the edit and
            // delete flags.
            _selectedMaterials.Clear();
            foreach (Guid id in previouslySelected)
            {
                // Example: with ids {a, b} selected and b deleted, only the new item for a is
                // reselected.
                UserMaterialItem item = _materials.FirstOrDefault(m => m.UserMaterial.Id == id);
                if (item != null)
                {
                    _selectedMaterials.Add(item);
                }
            }
            // If nothing survived and the category has exactly one material, that material is
            // selected.
            if (_selectedMaterials.Count == 0 && _materials.Count == 1)
            {
                _selectedMaterials.Add(_materials[0]);
            }
        }

        private void OnSelectedMaterialsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("IsMaterialListEditEnabled");
            OnPropertyChanged("IsMaterialListDeleteEnabled");
        }

        private void UpdateMaterials()
        {
            // Besides rebuilding, this re-announces the shape flags, which depend on the material
            // count, and marks the screen as changed.
            BuildMaterials();
            OnPropertyChanged("IsEnabledShapeItems");
            OnPropertyChanged(nameof(IsStockLengthOptionEnabled));
            HasChanges = true;
        }

        private void UpdateNewMaterialCommands()
        {
            if (_selectedMaterialCategory == null)
                return;

            // Each material type of the category yields at most one menu entry; the design-value
            // types are included only with the license.
            HasMultipleNewCommands = false;
            List<MenuItemWithCommand> menuItems = new List<MenuItemWithCommand>();
            foreach (MaterialType materialType in _selectedMaterialCategory.MaterialTypes)
            {
                MenuItemWithCommand menuItem = null;
                switch (materialType)
                {
                    case MaterialType.RectangularUDM:
                        // Each lambda captures the foreach variable, and C# gives every iteration
                        // its own copy, so each command keeps its own material type.
                        menuItem = new MenuItemWithCommand(materialType, new DelegateCommand(() => OnNewMaterial(materialType, ShapeItem.Rectangular)));
                        break;
                    case MaterialType.RectangularEWPUDM:
                        if (_isLicensedDesignValues)
                        {
                            menuItem = new MenuItemWithCommand(materialType, new DelegateCommand(() => OnNewMaterial(materialType, ShapeItem.Rectangular)));
                        }
                        break;
                    case MaterialType.DimensionalLumberUDM:
                        if (_isLicensedDesignValues)
                        {
                            menuItem = new MenuItemWithCommand(materialType, new DelegateCommand(() => OnNewMaterial(materialType, ShapeItem.Rectangular)));
                        }
                        break;
                    case MaterialType.IShapeUDM:
                        menuItem = new MenuItemWithCommand(materialType, new DelegateCommand(() => OnNewMaterial(materialType, ShapeItem.IShape)));
                        break;
                    case MaterialType.IShapeEWPUDM:
                        if (_isLicensedDesignValues)
                        {
                            menuItem = new MenuItemWithCommand(materialType, new DelegateCommand(() => OnNewMaterial(materialType, ShapeItem.IShape)));
                        }
                        break;
                    case MaterialType.CShapeUDM:
                        menuItem = new MenuItemWithCommand(materialType, new DelegateCommand(() => OnNewMaterial(materialType, ShapeItem.CShape)));
                        break;
                    case MaterialType.TShapeUDM:
                        menuItem = new MenuItemWithCommand(materialType, new DelegateCommand(() => OnNewMaterial(materialType, ShapeItem.TShape)));
                        break;
                    case MaterialType.ReceptacleUDM:
                        menuItem = new MenuItemWithCommand(materialType, new DelegateCommand(() => OnNewMaterial(materialType, ShapeItem.Receptacle)));
                        break;
                    case MaterialType.FastenerUDM:
                        menuItem = new MenuItemWithCommand(materialType, new DelegateCommand(() => OnNewMaterial(materialType, ShapeItem.Fastener)));
                        break;
                    case MaterialType.Insulation:
                        menuItem = new MenuItemWithCommand(materialType, new DelegateCommand(() => OnNewMaterial(materialType, ShapeItem.Insulation)));
                        break;
                    case MaterialType.SheetUDM:
                        menuItem = new MenuItemWithCommand(materialType, new DelegateCommand(() => OnNewMaterial(materialType, ShapeItem.Flat)));
                        break;
                    case MaterialType.StripUDM:
                        menuItem = new MenuItemWithCommand(materialType, new DelegateCommand(() => OnNewMaterial(materialType, ShapeItem.Strip)));
                        break;
                    // Hybrid and odd-size lumber open their own windows. Any other type uses the
                    // parameterless OnNewMaterial, which requires exactly one material type.
                    case MaterialType.HybridLumber:
                        menuItem = new MenuItemWithCommand(materialType, new DelegateCommand(OnNewHybrid));
                        break;
                    case MaterialType.OddSizeLumber:
                        menuItem = new MenuItemWithCommand(materialType, new DelegateCommand(OnNewOddSize));
                        break;
                    default:
                        menuItem = new MenuItemWithCommand(materialType, new DelegateCommand(OnNewMaterial));
                        break;
                }

                if (menuItem != null)
                    menuItems.Add(menuItem);
            }

            if (menuItems.Count > 1) // a single command is hooked directly to the button so don't use the menu
            {
                // MenuItems is replaced only when there is more than one entry; with a single
                // entry the previous MenuItems list is left as it was.
                HasMultipleNewCommands = true;
                MenuItems = menuItems;
            }

            // The first entry always becomes current. An empty list throws
            // ArgumentOutOfRangeException, so every selectable category needs at least one
            // creatable type.
            CurrentMenuItem = menuItems[0];
        }

        public void BuildUserEditableMaterialCategories(UserMaterialCategoryHandle selectedMaterialCategory)
        {
            // Same filter and cast as GetSelectedUDMMaterialCategory.
            _userEditableMaterialCategories = Data.MaterialCategoryCollection.Where(mc => mc.CanMaterialBeCreated && !mc.IsObsolete).Cast<UserMaterialCategoryHandle>().ToList();
            // While the list change is announced, the field points at the first entry of the new
            // list. OnSelectedMaterialCategoryChanged then applies the requested category, with no
            // equality check.
            _selectedMaterialCategory = _userEditableMaterialCategories.First();
            OnPropertyChanged("UserEditableMaterialCategories");
            OnSelectedMaterialCategoryChanged(selectedMaterialCategory);
        }

        public override IList<BrokenRule> Validate()
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            // Starts with the base class's rules, then adds one rule per material whose name
            // exceeds 80 characters: a name of 80 passes and one of 81 fails.
            brokenRules.AddRange(base.Validate());

            foreach (UserMaterialItem item in _materials)
            {
                if (item.OriginalName.Length > 80)
                    brokenRules.Add(new BrokenRule("UserDefinedMaterial_NameTooLong", new List<string> { item.OriginalName }));
            }
            return brokenRules;
        }

        public bool DoLocalValidate(object value, RuleBase rule)
        {
            // Passes when nothing is selected, for blank names, and for any rule other than name
            // uniqueness.
            if (_selectedMaterialCategory == null)
                return true;

            if (rule is Rules.NameUniqueValidationRule)
            {
                string name = (string)value;
                if (string.IsNullOrWhiteSpace(name))
                    return true;

                // The comparison is case-insensitive on the trimmed input, against non-obsolete
                // categories plus obsolete predefined ones, excluding the selected category by Id.
                // Example: " STEEL " becomes "steel" and fails if another category is named
                // "Steel".
                name = name.Trim().ToLower();
                List<MaterialCategoryHandle> materialCategories = Data.MaterialCategoryCollection.Where(mc => !mc.IsObsolete).ToList();
                materialCategories.AddRange(Data.ObsoleteMaterialCategories.Where(mc => mc.IsPredefined));
                return !materialCategories.Where(mc => mc.Id != _selectedMaterialCategory.Id).Any(mc => name.Equals(mc.Name.ToLower()));
            }

            return true;
        }

        protected override ResultInfo DoSave()
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            try
            {
                // The data handle's selection is synced to this screen's before the collection is
                // sorted and committed.
                if (_selectedMaterialCategory != Data.MaterialCategoryCollection.Selected)
                {
                    Data.MaterialCategoryCollection.Selected = _selectedMaterialCategory;
                }

                Data.MaterialCategoryCollection.Sort();
                MMSController.CommitChanges();
                // Tells the exporter cache that the design and metric material sections changed
                // for the modifier's organization.
                MaterialsExporterCache.AddChangesToCache(_modifier.OrganizationId, UpdatedMaterialsSectionFlags.Designs | UpdatedMaterialsSectionFlags.MetricMaterials);
                // The field is set directly, so no IsInNew notification is raised; only the shape
                // flags are re-announced.
                _isInNew = false;
                OnPropertyChanged("IsEnabledShapeItems");
                OnPropertyChanged(nameof(IsStockLengthOptionEnabled));
            }
            catch (Exception exception)
            {
                // Any exception becomes a single broken rule carrying its message. A successful
                // save returns a result with no rules.
                brokenRules.Add(new BrokenRule(exception.Message));
            }
            return new ResultInfo(brokenRules);
        }

        public override void RefreshView()
        {
            // Nothing is refreshed before InitModel has supplied the view.
            if (_view == null)
                return;
            // The old selection is dropped because every row is rebuilt.
            _selectedMaterials.Clear();
            UserMaterialCategoryHandle toSelect = GetSelectedUDMMaterialCategory();
            // The field is cleared so the selection reads as null while the list change is
            // announced. OnSelectedMaterialCategoryChanged then reloads everything, even when
            // toSelect is the same handle as before.
            _selectedMaterialCategory = null;
            OnPropertyChanged("UserEditableMaterialCategories");
            OnSelectedMaterialCategoryChanged(toSelect);
        }
    }
}
