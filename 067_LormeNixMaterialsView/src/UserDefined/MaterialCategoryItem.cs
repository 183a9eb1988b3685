/*
 * Presents one material category inside the material selector and keeps its list of materials in
 * step with the parent view model. The list of selector items is built lazily from the category's
 * licensed materials. For user-defined categories it also offers new, clone and delete actions,
 * building one "new" menu command per allowed material type. Changing SelectedMaterial drives a
 * fixed sequence: save the old item's consider lists, reset the parent's design standard, raise
 * change notifications, reload design display settings, then load the new item's consider lists.
 * Apply writes the edited items back to the category, its inventory and its application
 * categories; RefreshAfterCommit updates them after a commit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.UI.DisplaySettings;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.BusinessInterfaces;
using Prism.Commands;
using LormeNix.Materials.View.Properties;

namespace LormeNix.Materials.View.UserDefined
{
    /// <summary>
    /// The constructor is private, so instances come from CreateList. Each instance shares the
    /// parent's PropertyTypes, design standard and DesignDataAccessorFactory.
    /// </summary>
    public sealed class MaterialCategoryItem : HandleBase
    {
        #region Fields

        /// <summary>
        /// Holds one entry per material type that can be added. It stays empty unless the category
        /// is user-defined, because SetNewMaterialCommands only fills it when IsNewEnabled.
        /// </summary>
        private List<MenuItemWithCommand> _menuItems = new List<MenuItemWithCommand>();
        private readonly MaterialSelectorViewModel _parent;
        private readonly ApplicationCategoryHandle _appCat;
        private readonly BlockHandle _block;
        private readonly MaterialCategoryHandle _matCat;
        private MaterialCategoryPartCodes _materialCategoryPartCodes;
        private ObservableCollection<MaterialSelectorItem> _materials;
        private MaterialSelectorItem _selectedMaterial;
        private MenuItemWithCommand _currentMenuItem;
        private MaterialType _materialType;
        private List<MaterialPropertyType> _materialPropertyTypes;
        private readonly List<MaterialPropertyItem> _materialPropertyItems;
        private bool _showDesignCategory;
        private readonly PropertyDataAccessorFactory _propertyDataAccessorFactory;
        /// <summary>
        /// Holds the application category IDs this category belongs to. It is filled once in the
        /// constructor and read by IsApplicable and Apply.
        /// </summary>
        private readonly HashSet<Guid> _appCatIds;

        #endregion

        #region Properties

        internal MaterialSelectorViewModel Parent
        {
            get { return _parent; }
        }
        
        internal DataHandle Data
        {
            get { return MMSController.DataHandle; }
        }

        public PropertyTypeCollection PropertyTypes
        {
            get { return _parent.PropertyTypes; }
        }

        public MaterialCategoryHandle Handle
        {
            get { return _matCat; }
        }

        public string Name
        {
            get { return _matCat.Name; }
        }

        public string Shape
        {
            get { return _matCat.ShapeItem.Name; }
        }

        public MaterialCategoryPartCodes MaterialCategoryPartCodes
        {
            get
            {
                // The part codes are looked up by category id on first read and cached. A null
                // lookup result is not cached, so the next read looks it up again.
                if (_materialCategoryPartCodes == null)
                {
                    _materialCategoryPartCodes = Data.PartCodeMaterialCollection[_matCat.Id];                    
                }
                return _materialCategoryPartCodes;
            }
        }

        public ObservableCollection<MaterialSelectorItem> Materials
        {
            get
            {
                // Built from the category's licensed materials on first read, and again after ResetMaterials.
                if (_materials == null)
                {
                    int order = 0;
                    // The counter is pre-incremented, so orders start at 1: three licensed
                    // materials get orders 1, 2 and 3. CreateMaterial and CloneMaterial continue
                    // from the highest of these.
                    _materials = new ObservableCollection<MaterialSelectorItem>(_matCat.LicensedMaterials.Select(m => new MaterialSelectorItem(this, m, ++order)));
                }
                return _materials;
            }
            // Only ResetMaterials assigns here, and it assigns null. The getter then rebuilds the
            // list on its next read, and the notification makes bindings perform that read.
            private set
            {
                if (ReferenceEquals(value, _materials))
                    return;

                _materials = value;

                OnPropertyChanged(nameof(Materials));
            }
        }

        public MaterialSelectorItem SelectedMaterial
        {
            get { return _selectedMaterial; }
            set
            {
                if (ReferenceEquals(value, _selectedMaterial))
                    return;

                // The outgoing item's consider lists are saved before the field changes, because
                // the parent saves from the item passed in.
                if (_selectedMaterial != null)
                {
                    _parent.SaveSelectedConsiderLists(_selectedMaterial);
                }

                // The design standard is reset before LoadDesignValues runs below, because
                // DesignValues reads the parent's SelectedDesignStandard.
                _parent.SetDesignStandardToDefault();

                _selectedMaterial = value;

                // Every property listed here is computed from _selectedMaterial, so each needs its
                // own notification after the swap.
                OnPropertyChanged(nameof(SelectedMaterial));
                OnPropertyChanged(nameof(IsCloneEnabled));
                OnPropertyChanged(nameof(IsEnabled));
                OnPropertyChanged(nameof(IsReadOnly));
                OnPropertyChanged(nameof(HasDesignUsage));
                OnPropertyChanged(nameof(DesignRowSpan));
                OnPropertyChanged(nameof(ShowDesignValues));
                OnPropertyChanged(nameof(ShowDesignUsage));
                // This must run after the field is assigned, because LoadDesignValues reads
                // _selectedMaterial rather than taking a parameter.
                LoadDesignValues();

                _parent.SetSelectedConsiderLists(_selectedMaterial);
            }
        }

        public bool HasMultipleNewCommands
        {
            // With two or more addable types the view can offer a choice of type; with one or none
            // it cannot.
            get { return _menuItems.Count > 1; }
        }

        public IEnumerable<MenuItemWithCommand> MenuItems
        {
            get { return _menuItems; }
            set
            {
                if (ReferenceEquals(value, _menuItems))
                    return;

                // Copies the sequence with ToList, so later changes to the caller's sequence do
                // not reach this list; null is stored as null.
                _menuItems = value != null ? value.ToList() : null;
                OnPropertyChanged(nameof(MenuItems));
            }
        }

        public MenuItemWithCommand CurrentMenuItem
        {
            get { return _currentMenuItem; }
            // The IsSelected flag moves with the current item: the previous item is cleared before
            // the new one is marked.
            set
            {
                if (ReferenceEquals(value, _currentMenuItem))
                    return;

                if (_currentMenuItem != null)
                {
                    _currentMenuItem.IsSelected = false;
                }
                _currentMenuItem = value;
                if (_currentMenuItem != null)
                {
                    _currentMenuItem.IsSelected = true;
                }

                OnPropertyChanged(nameof(CurrentMenuItem));
            }
        }
        
        public DelegateCommand DeleteMaterialCommand { get; private set; }

        public bool IsNewEnabled
        {
            // Only user-defined categories can create materials; CreateMaterial returns null for
            // any other category.
            get { return _matCat is UserDefinedMaterialCategoryHandle; }
        }
        public bool IsCloneEnabled
        {
            get
            {
                if (_selectedMaterial == null)
                    return false;

                // Clone targets must be user-defined categories in the parent's list, so a
                // built-in source can be cloned only if a user-defined category of the matching
                // shape exists there.
                List<UserDefinedMaterialCategoryHandle> udMatCatsInCategoryList = _parent.MaterialCategories.Select(mc => mc.Handle).OfType<UserDefinedMaterialCategoryHandle>().ToList();
                bool hasRectangularMatCats = udMatCatsInCategoryList.Any(mc => mc.ShapeItem == ShapeItem.Rectangular);
                bool hasIShapeMatCats = udMatCatsInCategoryList.Any(mc => mc.ShapeItem == ShapeItem.IShape);

                // Because && binds tighter than ||, each category kind is paired with its own
                // shape check. For example, a selected timber material with one user-defined
                // rectangular category in the list gives true, while an I-shape EWP source in that
                // same list gives false.
                return _matCat is TimberCategoryHandle && hasRectangularMatCats ||
                       _matCat is RectangularEWPCategoryHandle && hasRectangularMatCats ||
                       _matCat is IShapeEWPCategoryHandle && hasIShapeMatCats;
            }
        }

        public MaterialType MaterialClassType
        {
            get { return _materialType; }
        }

        public List<MaterialPropertyType> MaterialPropertyTypes
        {
            // Cached after the first read. User-defined categories get editable property types and
            // other categories get display-only ones. The constructor reads this through
            // LoadPropertyTypes, so the parent's PropertyTypes must be ready before construction.
            get
            {
                if (_materialPropertyTypes == null)
                {
                    UserDefinedMaterialCategoryHandle usrMatCat = _matCat as UserDefinedMaterialCategoryHandle;
                    if (usrMatCat != null)
                    {
                        _materialPropertyTypes = usrMatCat.GetEditPropertyTypes(PropertyTypes).ToList();
                    }
                    else
                    {
                        _materialPropertyTypes = _matCat.GetDisplayPropertyTypes(PropertyTypes).ToList();
                    }
                }
                return _materialPropertyTypes; 
            }
        }
        
        public List<MaterialPropertyItem> MaterialPropertyItems
        {
            get { return _materialPropertyItems; }
        }

        public Visibility ShowDesignValues
        {
            get { return HasDesignValues ? Visibility.Visible : Visibility.Collapsed; }
        }

        public bool HasDesignValues
        {
            get
            {
                return _selectedMaterial?.HasDesignValues ?? false;
            }
        }

        public Visibility ShowDesignUsage
        {
            get { return HasDesignUsage ? Visibility.Visible : Visibility.Collapsed; }
        }

        public bool HasDesignUsage
        {
            get
            {
                return _selectedMaterial?.HasDesignUsage ?? false;
            }
        }

        public Visibility ShowDesignCategory
        {
            get { return _showDesignCategory ? Visibility.Visible : Visibility.Collapsed; }
        }

        public IDesignValues DesignValues
        {
            // Returns null when nothing is selected. Otherwise the result depends on the parent's
            // current design standard, so it changes when that standard changes.
            get { return _selectedMaterial?.GetDesignValues(_parent.SelectedDesignStandard); }
        }

        public int DesignRowSpan
        {
            get
            {
                // The value is 1 when the selected material has design values and 2 when it has
                // none or nothing is selected.
                return HasDesignValues ? 1 : 2;
            }
        }

        public bool IsEnabled
        {
            get { return _selectedMaterial?.IsModifiable ?? false; }
        }

        public bool IsReadOnly
        {
            get { return !IsEnabled; }
        }

        public PropertyDataAccessorFactory PropertyDataAccessorFactory
        {
            get { return _propertyDataAccessorFactory; }
        }

        public Visibility ShowMaterialPartCode
        {
            // This property and ShowLengthPartCode are opposites: a stock-length category shows
            // the length part code and hides the material part code.
            get { return _matCat.IsStockLength ? Visibility.Collapsed : Visibility.Visible; }
        }

        public Visibility ShowLengthPartCode
        {
            get { return _matCat.IsStockLength ? Visibility.Visible : Visibility.Collapsed; }
        }
        #endregion

        #region Constructor

        private MaterialCategoryItem(MaterialSelectorViewModel parent, MaterialCategoryHandle matCat, ApplicationCategoryHandle appCat, BlockHandle block)
        {
            _parent = parent;
            _appCat = appCat;
            _matCat = matCat;
            _block = block;
            // First() throws if the category lists no material types. The first type becomes the
            // default for new materials and for the initially selected menu command.
            _materialType = _matCat.MaterialTypes.First();
            _showDesignCategory = true;
            DeleteMaterialCommand = new DelegateCommand(OnDeleteMaterial);

            UserDefinedMaterialCategoryHandle userDefinedMatCat = _matCat as UserDefinedMaterialCategoryHandle;
            // Property items are loaded before the accessor factory is built because the factory
            // receives this list; userDefinedMatCat is null for other categories.
            _materialPropertyItems = LoadPropertyTypes();
            _propertyDataAccessorFactory = new PropertyDataAccessorFactory(userDefinedMatCat, _materialPropertyItems);

            // Predefined categories take their application IDs from the category itself: the
            // application group for a built-in handle, or ApplicationMaterialCategoryIDs for a
            // user-defined one.
            if (_matCat.IsPredefined)
            {
                _appCatIds = new HashSet<Guid>(userDefinedMatCat == null ? _matCat.ApplicationGroup.Applications : userDefinedMatCat.ApplicationMaterialCategoryIDs);
            }
            else
            {
                //There are legacy situations where a Predefined MatCat is missing from UDM. This is used to add a user-defined MatCat on the fly in these situations.
                Guid shapeItemId = _matCat.ShapeItem.PredefinedMaterialCategoryId;
                // The matching predefined category is found through the shape item's predefined
                // id, first among current categories and then among obsolete ones. If neither
                // lookup finds a user-defined handle, the set stays empty and IsApplicable returns
                // false for every id.
                UserDefinedMaterialCategoryHandle predefinedMatCat = (Data.MaterialCategoryCollection.Find(shapeItemId) as UserDefinedMaterialCategoryHandle) ??
                                                        (Data.GetObsoleteMaterialCategory(shapeItemId) as UserDefinedMaterialCategoryHandle);
                _appCatIds = new HashSet<Guid>(predefinedMatCat == null ? Enumerable.Empty<Guid>() : predefinedMatCat.ApplicationGroup.Applications);
            }

            SetNewMaterialCommands();
            // No material is selected yet during construction, so this call returns at its first
            // check.
            LoadDesignValues();
        }

        #endregion

        #region Public Members

        public static IEnumerable<MaterialCategoryItem> CreateList(MaterialSelectorViewModel parent, ApplicationCategoryHandle appCat, BlockHandle block)
        {
            IEnumerable<MaterialCategoryHandle> materialCategories = MMSController.DataHandle.MaterialCategoryCollection;
            if (appCat != null)
            {
                // With a null appCat every category is listed; otherwise only categories whose
                // application group contains that id are kept.
                materialCategories = materialCategories.Where(mc => mc.ApplicationGroup.Contains(appCat.Id));
            }

            // Select is deferred, so every enumeration of the returned sequence constructs new
            // items, each running the full constructor.
            var items = materialCategories.Select(mc => new MaterialCategoryItem(parent, mc, appCat, block));

            
            return items;
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Runs from a "new" menu command. The current material must pass validation first, so an
        /// invalid edit blocks creating another material.
        /// </summary>
        void OnNewMaterial(MaterialType materialType)
        {
            if (!ValidateCurrentMaterial())
                return;

            if (_menuItems?.Count > 0)
            {
                // The menu item matching the requested type becomes current, and its type becomes
                // the default for later creations.
                MenuItemWithCommand nextMenuItem = _menuItems.FirstOrDefault(c => c.MaterialClassType == materialType);
                if (nextMenuItem != null)
                {
                    CurrentMenuItem = nextMenuItem;
                    _materialType = nextMenuItem.MaterialClassType;
                }
            }

            MaterialSelectorItem newMatSelItem = CreateMaterial();
            if (newMatSelItem == null)
                return;
            // The new item is added to the list and selected, which runs the whole
            // SelectedMaterial sequence; focus then moves to the name field and the parent is
            // flagged as changed.
            _materials.Add(newMatSelItem);
            SelectedMaterial = newMatSelItem;
            OnPropertyChanged("MaterialItems");
            _parent.View.SetFocusOnMaterialName();
            _parent.HasChanges = true;
        }

        void OnDeleteMaterial()
        {
            // Removing the item and then clearing the selection makes the setter save the removed
            // item's consider lists before the selection becomes null.
            if ((_materials != null) && (_selectedMaterial != null))
            {
                _materials.Remove(_selectedMaterial);
                SelectedMaterial = null;
            }
        }

        public bool IsApplicable(Guid appCatId)
        {
            return _appCatIds.Contains(appCatId);
        }

        internal bool ValidateCurrentMaterial()
        {
            // Passes when nothing is selected or the selection is not modifiable; only a
            // modifiable selection is checked by the parent.
            return _selectedMaterial == null || !_selectedMaterial.IsModifiable || _parent.ValidateSelectedMaterial();
        }
        
        MaterialSelectorItem CreateMaterial()
        {
            UserDefinedMaterialCategoryHandle usrMatCat = _matCat as UserDefinedMaterialCategoryHandle;
            if (usrMatCat == null)
                return null;

            // Description is set to "." and then to the empty string, so the final assignment is a
            // change from a non-empty value and leaves the description empty.
            UserDefinedMaterialHandle usrMat = usrMatCat.CreateMaterial(_materialType);
            usrMat.Description = ".";
            usrMat.Description = string.Empty;

            // New orders continue after the highest existing order: orders 1 to 5 give 6, and an
            // empty list gives 1. Orders freed by deletions are not reused.
            int order = _materials.Any() ? _materials.Max(m => m.NameCell.Order) : 0;
            MaterialSelectorItem item = new MaterialSelectorItem(this, usrMat, ++order);
            return item;
        }

        public void CloneMaterial(MaterialDisplayHandle materialDisplay)
        {
            UserDefinedMaterialCategoryHandle usrMatCat = _matCat as UserDefinedMaterialCategoryHandle;
            // Does nothing unless this category is user-defined and the source material supports
            // cloning.
            if (usrMatCat == null || !(materialDisplay.Material is ICloneMaterial))
                return;

            // The names to avoid are all licensed material names in this category plus the source
            // name itself, so the generated name differs from the source name.
            HashSet<string> existingNames = new HashSet<string>(_matCat.LicensedMaterials.Select(m => m.Name)) { materialDisplay.Name.Text };
            var newCloneName = StringHelper.GenerateIncrementalName(materialDisplay.Name.Text, existingNames, false); 
            // The clone is created with the new name and this category's id as the owner.
            var cloneMaterialHandle = ((ICloneMaterial)materialDisplay.Material).Clone(newCloneName, usrMatCat.Id, false);
            cloneMaterialHandle.Description = ".";
            cloneMaterialHandle.Description = string.Empty;

            // Orders are numbered as in CreateMaterial; the clone is added before it is selected
            // so the list already contains it when selection runs.
            int order = _materials.Any() ? _materials.Max(m => m.NameCell.Order) : 0;
            MaterialSelectorItem item = new MaterialSelectorItem(this, cloneMaterialHandle, ++order);
            _materials.Add(item);
            OnPropertyChanged("MaterialItems");
            SelectedMaterial = item;
        }

        void SetNewMaterialCommands()
        {
            List<MenuItemWithCommand> newCommands = new List<MenuItemWithCommand>();
            if (IsNewEnabled)
            {
                foreach (MaterialType materialClassType in _matCat.MaterialTypes)
                {
                    bool visibleForMatType = true;
                    // Declared inside the loop, so each command's lambda captures its own copy of
                    // the type to create.
                    MaterialType onNewMaterialType = materialClassType;
                    // Fire-resistive types appear only when the parent is licensed for design
                    // values. Listed types create a material of their own type, and every other
                    // type creates the category's current default type.
                    switch (materialClassType)
                    {
                            // Check to see if Fire Resistive is available
                            case MaterialType.FireRetardant:
                            case MaterialType.EWPFRProperties:
                            case MaterialType.SteelFRProperties:
                            visibleForMatType = _parent.IsLicensedDesignValues;
                            break;
                            case MaterialType.DimensionalLumberUDM:
                            case MaterialType.RectangularEWPUDM:
                            case MaterialType.Steel:
                            case MaterialType.RectangularUDM:
                            case MaterialType.Plate:
                            case MaterialType.SheetUDM:
                            case MaterialType.Hanger:
                            case MaterialType.Connector:
                            case MaterialType.GeneralHardware:
                            break;
                            default:
                            onNewMaterialType = _materialType;
                        break;
                    }

                    if (visibleForMatType)
                    {
                        MenuItemWithCommand newCommand = new MenuItemWithCommand(materialClassType, new DelegateCommand(() => OnNewMaterial(onNewMaterialType)));
                        newCommands.Add(newCommand);
                        // A command whose type equals the default type is marked current here;
                        // this choice is overwritten below.
                        if (materialClassType == _materialType)
                        {
                            newCommand.IsSelected = true;
                            CurrentMenuItem = newCommand;
                        }
                    }
                }
            }

            MenuItems = newCommands;

            // After the list is assigned, the first command always becomes current. This matches
            // the default type when that type was visible, since the default is the category's
            // first type.
            if (newCommands.Any())
            {
                newCommands[0].IsSelected = true;
                CurrentMenuItem = newCommands[0];
            }

            // The design category is shown only when there is more than one command, for example a
            // category allowing both a standard type and a fire-resistive type with the
            // design-values license.
            _showDesignCategory = _menuItems.Count > 1;
        }

        List<MaterialPropertyItem> LoadPropertyTypes()
        {
            List<MaterialPropertyItem> items = new List<MaterialPropertyItem>();
            PropertyTypeCollection propertyTypes = PropertyTypes;

            UserDefinedMaterialCategoryHandle usrMatCat = _matCat as UserDefinedMaterialCategoryHandle;
            // Only user-defined categories have stored property definitions; other categories
            // start with an empty lookup, so every definition is newly created.
            Dictionary<Guid, PropertyDefinitionHandle> lookupByPropertyTypeID = usrMatCat == null ? new Dictionary<Guid, PropertyDefinitionHandle>() : usrMatCat.PropertyDefinitionCollection.GetLookupByPropertyTypeID();

            foreach (var propertyType in MaterialPropertyTypes)
            {
                Guid key = propertyType.PropertyTypeID;
                PropertyTypeHandle foundPropType = propertyTypes.Find(key);
                // Property types missing from the parent's PropertyTypes are skipped and get no
                // item.
                if (foundPropType != null)
                {
                    PropertyDefinitionHandle propDef;
                    if (!lookupByPropertyTypeID.TryGetValue(key, out propDef))
                    {
                        propDef = propertyType.CreateNewPropertyDefinition();
                    }
                    else
                    {
                        // An existing integer property with a non-negative display unit is reset
                        // to -1; any other existing definition is reused unchanged.
                        if (propertyType.Type == MaterialPropertyType.TypeEnum.Int && propDef.DisplayUnitType >= 0)
                            propDef.DisplayUnitType = -1;
                    }

                    MaterialPropertyItem item = new MaterialPropertyItem(false, foundPropType, propDef, propertyType.DisplayName);
                    items.Add(item);
                }
            }
            // Items are sorted by display name with String.Compare, which is culture-sensitive,
            // not ordinal.
            items.Sort((a, b) => String.Compare(a.DisplayName, b.DisplayName));

            return items;
        }
        #endregion

        #region Design

        internal void LoadDesignValues()
        {
            MaterialSelectorItem selectedItem = _selectedMaterial;
            if (selectedItem == null)
                return;

            // Without design values, only the notification is raised, so the view clears its
            // display while the factory's settings stay untouched.
            if (!selectedItem.HasDesignValues)
            {
                OnPropertyChanged(nameof(DesignValues));
                return;
            }

            // The current display settings are detached from any material before they are
            // replaced.
            RegisterMaterialWithDisplaySettings(null);

            IDesignValues designValues = this.DesignValues;
            IDisplaySettings displaySettings = null;
            if (designValues != null)
            {
                IDesignStandardDisplaySettingsProvider designStandardDisplaySettingsProvider = designValues as IDesignStandardDisplaySettingsProvider;
                if (designStandardDisplaySettingsProvider != null)
                {
                    // A provider specific to the design standard takes priority. It receives the
                    // parent's design code, converted through int into the engineering interface's
                    // enum.
                    displaySettings = designStandardDisplaySettingsProvider.GetDisplaySettings(selectedItem.V4Material, (LormeNix.EngineeringInterfaces.DesignStandard)(int)_parent.SelectedDesignStandard.DesignCode);
                }
                else
                {
                    IDisplaySettingsProvider displaySettingsProvider = designValues as IDisplaySettingsProvider;
                    if (displaySettingsProvider != null)
                    {
                        displaySettings = displaySettingsProvider.GetDisplaySettings();
                    }                    
                }

                //We want this object to be lazy created and not run for all design objects
                if (displaySettings == null)
                {
                    // The default settings are created only when neither provider gives settings,
                    // so they are not built for every design object. If designValues is null, the
                    // factory receives null settings.
                    displaySettings = DefaultDisplaySettings.Create(designValues);
                }
            }

            _parent.DesignDataAccessorFactory.DisplaySettings = displaySettings;
            //reset the data accessor factory so it re-registers the callback in designDatafactoryChanged
            RegisterMaterialWithDisplaySettings(_selectedMaterial.V4Material);

            OnPropertyChanged(nameof(DesignValues));
            // The parent is told that its factory changed, so views bound to it pick up the new
            // settings.
            _parent.ForcePropertyChange(nameof(MaterialSelectorViewModel.DesignDataAccessorFactory));
        }

        private void RegisterMaterialWithDisplaySettings(IMaterial v4material)
        {
            // Only settings that implement IDataRequester<IMaterial> take part; for any others
            // both registration calls do nothing.
            var dataRequester = _parent.DesignDataAccessorFactory.DisplaySettings as IDataRequester<IMaterial>;
            if (dataRequester == null)
                return;

            // The callback returns the material it was given, and it is invoked once right away so
            // the settings collect data now. Passing null detaches the settings from any material.
            dataRequester.CollectData = () => v4material;
            dataRequester.CollectData();
        }
        #endregion

        #region Apply
        public void ResetMaterials()
        {
            Materials = null;
        }

        public void Apply(MaterialSelectorItem selectedMaterial)
        {
            // If the list was never built, no item was edited, so there is nothing to write back.
            if (_materials == null)
                return;

            // Inventory is passed to each item only when the parent has the inventory privilege;
            // otherwise items receive null.
            MaterialCategoryInventoryHandle inventory = _parent.HasInventoryPrivilege ? _parent.Block.InventoryCollection[_matCat.Id] : null;

            if (_matCat is UserDefinedMaterialCategoryHandle)
            {
                // The target application categories are those whose ids are in _appCatIds,
                // collected once before the loop.
                List<ApplicationCategoryHandle> targetAppCategories = Data.ApplicationCategoryCollection.Where(ac => _appCatIds.Contains(ac.Id)).ToList();

                foreach (MaterialSelectorItem materialItem in _materials)
                {
                    // IsModifiable is read before the item is applied, so the item's state
                    // beforehand decides whether it is registered.
                    bool isNew = materialItem.IsModifiable;                    
                    materialItem.Apply(selectedMaterial, inventory);
                    if (isNew)
                    {
                        // The material is added to the category only if it is not already there,
                        // so applying twice adds no duplicate. Each target application category
                        // then marks it as included for this category.
                        if (_matCat.FindMaterial(materialItem.Handle.Id) == null)
                            _matCat.MaterialCollection.Add(materialItem.Handle);
                        foreach (ApplicationCategoryHandle ac in targetAppCategories)
                            ac.ApplicationMaterials[_matCat.Id][materialItem.Handle.Id] = true;
                    }
                }
            }
            else
            {
                foreach (MaterialSelectorItem item in _materials)
                    item.Apply(selectedMaterial, inventory);
            }
        }

        public void RefreshAfterCommit()
        {
            // IsEnabled depends on the selected item's IsModifiable, which a commit may change.
            OnPropertyChanged("IsEnabled");

            if (_materials != null)
            {
                foreach (var materialItem in _materials)
                {
                    materialItem.RefreshAfterCommit();
                }
            }
        }

        #endregion
    }
}
