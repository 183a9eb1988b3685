using ActiproSoftware.Windows.Data.Filtering;
using LormeNix.Common.ConfigurationBlockComponent;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.EntityType.BusinessManagers;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.Resources;
using LormeNix.Infrastructure.UI;
using LormeNix.Infrastructure.UI.DisplaySettings.Actipro;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Security;
using LormeNix.Materials.View;
using LormeNix.Materials.View.Rules;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;


namespace LormeNix.Materials.View.UserDefined
{
    /// <summary>
    /// The ViewModel for the Material Selector Window which acts as the main UI for the engineering team
    /// For the most part, it stores the data of the selected material category tab, selected material tab, selected design standard and the list of materials for the current material category - which consists of the material category tabs 
    /// </summary>
    public sealed class MaterialSelectorViewModel : ValidatableViewModel, ILocalValidatable
    {
        #region Private Members
        /// <summary>
        /// Caches the validation error objects that will be bound to a Validator.Errors which will in turn be displayed on the UI
        /// </summary>
        private readonly ObservableCollection<ValidationError> _validationErrors = new ObservableCollection<ValidationError>();

        /// <summary>
        /// Defines a filter that is supported a data view.
        /// </summary>
        /// <remarks>
        /// The class ActiproPropertyDataFilter is defind in the inforstructure layer - it implements the IDataFilter interface.
        /// </remarks>
        private readonly ActiproPropertyDataFilter _materialPropertiesDataFilter = new ActiproPropertyDataFilter();
        private readonly PropertyDataAccessorFactory.IndexPropertySorter _propertyDataComparer = new PropertyDataAccessorFactory.IndexPropertySorter();
        private readonly ActiproDataFactory<DesignPropertyModel> _designDataAccessorFactory = new ActiproDataFactory<DesignPropertyModel>();
        private readonly ActiproPropertyDataFilter _designValuesDataFilter = new ActiproPropertyDataFilter();
        private readonly ActiproDataModelComparer _designDataComparer = new ActiproDataModelComparer();
        private readonly bool _isLicensedDesignValues;

        private readonly BlockHandle _block;
        private readonly CostCategoryHandle _costCategory;
        private readonly MaterialSelectorWindow _view;

        /// <summary>
        /// The list of material categories - these are the tabs in the window
        /// </summary>
        /// <remarks>Set in constructor</remarks>
        private readonly List<MaterialCategoryItem> _materialCategories;

        /// <summary>
        /// Backing property for <see cref="SelectedMaterialCategoryIndex"/>
        /// </summary>
        private int _selectedMaterialCategoryIndex;

        /// <summary>
        /// The item of <see cref="_materialCategories"/> which is currently selected
        /// </summary>
        private MaterialCategoryItem _selectedMaterialCategory;

        /// <summary>
        /// Backing field for <see cref="SelectedDesignStandard"/>
        /// </summary>
        private DesignStandard _selectedDesignStandard;

        /// <summary>
        /// Backing field for <see cref="ApplicationListTree"/>
        /// </summary>
        /// <remarks>Set in <see cref="BuildApplicationListTree"/>, which is called in the constructor</remarks>
        private List<ApplicationListNode> _applicationListTree;

        /// <summary>
        /// Whether the user has privileges to select inventory materials - as found in the <see cref="MMSController.DataHandle.Qualifiers"/>
        /// </summary>
        /// <remarks>Set in constructor</remarks>
        private readonly bool _hasInventoryPrivilege;
        
        /// <summary>
        /// Whether the user has privileges to view part codes - as found in the <see cref="MMSController.DataHandle.Qualifiers"/>
        /// </summary>
        /// <remarks>Set in constructor</remarks>
        private readonly bool _hasPartCodePrivilege;

        /// <summary>
        /// The <see cref="ApplicationCategoryHandle"/> of the <see cref="BlockHandle"/> in use
        /// </summary>
        private readonly ApplicationCategoryHandle _appCat;

        /// <summary>
        /// Whether the user has privileges to add/remove/edit consider lists - as found in the <see cref="MMSController.DataHandle.Qualifiers"/>
        /// </summary>
        /// <remarks>Set in constructor</remarks>
        private readonly bool _hasMaterialListPrivilege;

        /// <summary>
        /// Backing property for <see cref="ShowOnlyInventory"/>
        /// </summary>
        private bool _showOnlyInventory = true;

        /// <summary>
        /// Represents the validator for the material properties
        /// </summary>
        private readonly MaterialPropertiesValidator _matPropsValidator = new MaterialPropertiesValidator();

        #endregion //Private Members


        #region Constructor
        /// <summary>
        /// Constructor for a MaterialSelectorViewModel
        /// </summary>
        /// <param name="view">The view this ViewModel is backing for</param>
        /// <param name="appCat">The application category of <paramref name="block"/></param>
        /// <param name="block">The block being edited</param>
        /// <param name="costCategory">The cost category the block will use if it is created in this method</param>
        public MaterialSelectorViewModel(MaterialSelectorWindow view, ApplicationCategoryHandle appCat, BlockHandle block, CostCategoryHandle costCategory)
        {
            _view = view;
            _appCat = appCat;
            _block = block;
            _costCategory = costCategory;
            LicenseHelper licenceHelper = new LicenseHelper();
            // This is evaluated once. A licence change while the window is open has no effect.
            _isLicensedDesignValues = licenceHelper.IsLicensedForUserDefinedEngineeringValues();

            // InventoryRaw - inventory materials include both assembled components and raw materials, reusing the privileges of the InventoryRaw category
            Privilege userPrivilege = SecurityHelper.GetCurrentUserPrivileges(MaterialPermission.InventoryAssignment, Qualifiers);
            // Full access means the PartialAll flag. The Create flag grants access only in
            // Protected mode.
            _hasInventoryPrivilege = userPrivilege.HasFlag(Privilege.CRUD) || (Mode == Mode.Protected && userPrivilege.HasFlag(Privilege.Create));

            // Test for UDM list permissions - only test if the user has inventory privileges
            _hasMaterialListPrivilege = false;
            // List privilege is never granted without inventory privilege, even when the list
            // permission itself is held.
            if (_hasInventoryPrivilege)
            {
                Privilege listPrivilege = SecurityHelper.GetCurrentUserPrivileges(MaterialPermission.MaterialListSetup, Qualifiers);
                _hasMaterialListPrivilege = listPrivilege.HasFlag(Privilege.CRUD) || (Mode == Mode.Protected && listPrivilege.HasFlag(Privilege.Create));
            }

            // UDMDetailed - detailed material includes both lumber, i-shape and open web truss assembled components, reusing the privileges of UDMDetailed category
            Privilege partCodePrivilege = SecurityHelper.GetCurrentUserPrivileges(MaterialPermission.MaterialPartCodes, Qualifiers);
            _hasPartCodePrivilege = partCodePrivilege.HasFlag(Privilege.CRUD) || (Mode == Mode.Protected && partCodePrivilege.HasFlag(Privilege.Create));

            // Build the materials for each tab - materials only have to be iterated once, and the cost when switching tabs is minimal after this
            // Then pick the tab selected based on the block
            _materialCategories = MaterialCategoryItem.CreateList(this, _appCat, block).ToList();
            // The first tab starts as selected. This assigns the field directly, so no validation
            // or consider-list save runs during construction.
            _selectedMaterialCategory = _materialCategories.FirstOrDefault();

            // any change to a design value marks the view model as changed
            _designDataAccessorFactory.ValueChanged += OnDesignDataAccessorFactory_ValueChanged;

            // This must run before anything calls SetSelectedConsiderLists or
            // SaveSelectedConsiderLists, because both walk _applicationListTree and would fail on
            // null.
            BuildApplicationListTree();

            // set to default design standard - usually cross/standard
            SetDesignStandardToDefault();

            CloneMaterialCommand = new DelegateCommand(OnCloneMaterial);
            

        }

        private void OnCloneMaterial()
        {
            // The command does nothing when no material is selected. No feedback is shown to the
            // user.
            if(_selectedMaterialCategory?.SelectedMaterial == null)
                return;
            
            List<MaterialCategoryItem> validCategories;
            // Only timber and rectangular EWP materials can be copied into a rectangular
            // user-defined tab, and only I-shape EWP into an I-shape tab. Any other source
            // category returns without copying.
            if (_selectedMaterialCategory.Handle is TimberCategoryHandle || _selectedMaterialCategory.Handle is RectangularEWPCategoryHandle)
            {
                validCategories = _materialCategories.Where(mc => mc.Handle is UDMRectangularCategoryHandle).ToList();
            }
            else if(_selectedMaterialCategory.Handle is IShapeEWPCategoryHandle)
            {
                validCategories = _materialCategories.Where(mc => mc.Handle is UDMIShapeCategoryHandle).ToList();
            }
            else
            {
                return;
            }

            
            MaterialCategoryItem targetCategory;
            // The picker dialog appears only when there is a real choice. With exactly one target
            // it is used directly, and with none the command returns.
            if (validCategories.Count > 1)
            {
                var dialog = new SelectMaterialCategory(new SelectMaterialCategoryViewModel(validCategories));
                MaterialManagementUIHelpers.SetParentWinHnd(dialog, _view.Handle);
                dialog.ShowDialog();
                
                // Cancelling or closing the dialog leaves the selection and the data untouched.
                if (dialog.ViewModel.Result != MessageBoxEx.ResultValue.OK)
                {
                    return;
                }

                targetCategory = dialog.ViewModel.SelectedMaterialCategory;
            }
            else if (validCategories.Count == 1)
            {
                targetCategory = validCategories[0];
            }
            else
            {
                return;//no valid category - currently not a valid path
            }

            //create a detached handle
            var cloned = _selectedMaterialCategory.Handle.CreateMaterialDisplay(_selectedMaterialCategory.SelectedMaterial.Handle, Data, true);

            // The category is switched before cloning. If the current material fails validation,
            // the setter refuses the switch and nothing is cloned.
            SelectedMaterialCategory = targetCategory;
            if (_selectedMaterialCategory != targetCategory)
                return;
            targetCategory.CloneMaterial(cloned);
            //force material to be saved if we clone - cloning isn't technically a change
            HasChanges = true;
        }
        #endregion //Constructor

        #region Public Properties
        /// <summary>
        /// Whether the license allows user-defined engineering values
        /// </summary>
        /// <returns></returns>
        public bool IsLicensedDesignValues
        {
            get { return _isLicensedDesignValues; }
        }

        /// <summary>
        /// Gets the data handle from <see cref="MMSController.DataHandle"/>
        /// </summary>
        internal DataHandle Data
        {
            get { return MMSController.DataHandle; }
        }

        /// <summary>
        /// Gets the <see cref="BlockHandle"/> being edited
        /// </summary>
        internal BlockHandle Block
        {
            get { return _block; }
        }

        /// <summary>
        /// Gets the <see cref="CostCategoryHandle"/> which will be used if a block is being created. It is NOT to be used if the block already exists!
        /// </summary>
        internal CostCategoryHandle CostCategory
        {
            get { return _costCategory; }
        }

        /// <summary>
        /// Gets the property types from <see cref="Data"/>
        /// </summary>
        public PropertyTypeCollection PropertyTypes
        {
            get { return Data.PropertyTypeCollection; }
        }

        /// <summary>
        /// Gets the View this ViewModel is backing for
        /// </summary>
        public MaterialSelectorWindow View
        {
            get { return _view; }
        }

        /// <summary>
        /// Gets the list of categories for this block
        /// </summary>
        public List<MaterialCategoryItem> MaterialCategories
        {
            get { return _materialCategories; }
        }

        /// <summary>
        /// Gets/sets the index of the selected category.
        /// </summary>
        public int SelectedMaterialCategoryIndex
        {
            get { return _selectedMaterialCategoryIndex; }
            set { Set(ref _selectedMaterialCategoryIndex, value, nameof(SelectedMaterialCategoryIndex)); }
        }

        /// <summary>
        /// Gets/sets the selected <see cref="MaterialCategoryItem"/> on the tab selected
        /// </summary>
        public MaterialCategoryItem SelectedMaterialCategory
        {
            get { return _selectedMaterialCategory; }
            set
            {
                if (value == _selectedMaterialCategory)
                    return;

                // A null current category is only possible before the first tab exists. In that
                // case there is nothing to validate and the switch goes ahead.
                if (_selectedMaterialCategory != null && !_selectedMaterialCategory.ValidateCurrentMaterial())
                {
                    // Validation of the current material failed, so the change is refused. The
                    // selected index is restored on a later dispatcher pass because the tab
                    // control is still applying the user's click. Raising PropertyChanged here
                    // pushes the old category back to the binding.
                    Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => SelectedMaterialCategoryIndex = MaterialCategories.IndexOf(_selectedMaterialCategory)), null);
                    OnPropertyChanged(nameof(SelectedMaterialCategory));
                    return;
                }

                // Set current standard to the standard or cross standard
                SetDesignStandardToDefault();

                // Checkbox state in the consider list panel belongs to the outgoing material. It
                // must be written back before _selectedMaterialCategory is replaced, or those
                // selections are lost.
                if (_selectedMaterialCategory?.SelectedMaterial != null)
                    SaveSelectedConsiderLists(_selectedMaterialCategory.SelectedMaterial);
                
                // The field is assigned directly, not through Set. This keeps the veto path above
                // the only place that can reject a change.
                _selectedMaterialCategory = value;
                OnPropertyChanged(nameof(SelectedMaterialCategory));
                
                // The panel is rebuilt for the incoming material. A null category or a null
                // material clears every checkbox and disables the nodes.
                SetSelectedConsiderLists(_selectedMaterialCategory?.SelectedMaterial);
            }
        }

        /// <summary>
        /// Gets the path used to lookup validation rules for the currently selected material
        /// </summary>
        /// <remarks>
        /// Returns the name of the Type for the currently selected material in <see cref="SelectedMaterialCategory"/>, or String.Empty if no material is selected
        /// </remarks>
        public string ValidationRulesPath
        {
            // This is an empty string when no material is selected, so no rule set matches.
            get { return _selectedMaterialCategory?.SelectedMaterial?.V4Material.GetType().Name ?? String.Empty; }
        }

        /// <summary>
        /// Gets the cache of validation error objects for binding to a Validator.Errors
        /// </summary>
        public ObservableCollection<ValidationError> ValidationErrors
        {
            get { return _validationErrors; }
        }

        /// <summary>
        /// Gets the object which is used to filter the properties grid's visible list of properties 
        /// </summary>
        public IDataFilter MaterialPropertiesDataFilter
        {
            get { return _materialPropertiesDataFilter; }
        }

        /// <summary>
        /// Gets the object which is used to sort the list of properties for a material
        /// </summary>
        public IComparer<PropertyDataAccessor> PropertyDataComparer
        {
            get { return _propertyDataComparer; }
        }

        /// <summary>
        /// Gets the factory which provides the current list of design values for the currently selected material - see <see cref="MaterialCategoryItem.DesignValues"/>
        /// </summary>
        public ActiproDataFactory<DesignPropertyModel> DesignDataAccessorFactory
        {
            get { return _designDataAccessorFactory; }
        }

        /// <summary>
        /// Gets the object which is used to filter the design sheet's visible list of property values 
        /// </summary>
        public IDataFilter DesignValuesDataFilter
        {
            get { return _designValuesDataFilter; }
        }

        /// <summary>
        /// Gets the object which is used to sort the list of design property values
        /// </summary>
        public ActiproDataModelComparer DesignDataComparer
        {
            get { return _designDataComparer; }
        }

        /// <summary>
        /// Gets the name of the document. This controls the title of the window
        /// </summary>
        public string DocumentName
        {
            get { return string.Format(LormeNix.MaterialManagement.Resources.Resource.UserDefinedMaterialSetupWindow_Title, _appCat?.Name ?? string.Empty); }
        }

        /// <summary>
        /// Gets the list of all <see cref="DesignStandard"/> objects
        /// </summary>
        public IEnumerable<DesignStandard> DesignStandards
        {
            get { return DesignStandard.List; }
        }

        /// <summary>
        /// Gets/sets the selected design standard
        /// </summary>
        /// <remarks>
        /// Set to <see cref="DesignStandard.DefaultDesignStandard"/> in constructor, and whenever <see cref="SelectedMaterialCategory"/> changes
        /// </remarks>
        public DesignStandard SelectedDesignStandard
        {
            get { return _selectedDesignStandard; }
            set
            {
                // Set returns false for an equal value, which avoids a redundant reload.
                if (Set(ref _selectedDesignStandard, value, nameof(SelectedDesignStandard)))
                {
                    //only reload if this is an actual change
                    _selectedMaterialCategory?.LoadDesignValues();
                }
            }
        }

        /// <summary>
        /// Gets/sets whether the material list should only contain inventory materials. A checkbox is bound to this property, it filters the materials being displayed.
        /// </summary>
        public bool ShowOnlyInventory
        {
            get { return _showOnlyInventory; }
            set
            {
                // Every tab rebuilds its material list, not just the visible one, so the filter
                // applies whichever tab is shown next.
                if (Set(ref _showOnlyInventory, value, nameof(ShowOnlyInventory)))
                {
                    foreach (var materialCategoryItem in _materialCategories)
                    {
                        materialCategoryItem.ResetMaterials();
                    }
                }
            }
        }
        
        
        /// <summary>
        /// Gets the root-level list of nodes in the list of application groupings in the Consider List panel.
        /// </summary>
        /// <remarks>
        /// This is a tree of nested nodes.
        /// </remarks>
        public List<ApplicationListNode> ApplicationListTree
        {
            get { return _applicationListTree; }
        }

        /// <summary>
        /// Gets the list of product level qualifiers from <see cref="MMSController.DataHandle"/>
        /// </summary>
        public IList<Guid> Qualifiers
        {
            get { return MMSController.DataHandle.Qualifiers; }
        }

        /// <summary>
        /// Gets whether the user has privileges to select inventory materials - as found in the <see cref="Qualifiers"/>
        /// </summary>
        public bool HasInventoryPrivilege
        {
            get { return _hasInventoryPrivilege; }
        }
        
        /// <summary>
        /// Gets whether the user has privileges to view part codes - as found in the <see cref="Qualifiers"/>
        /// </summary>
        public bool HasPartCodePrivilege
        {
            get { return _hasPartCodePrivilege; }
        }

        /// <summary>
        /// A command that will create a copy of the selected material in a compatible user-defined material tab
        /// </summary>
        /// <remarks>Opens a dialog to select the target material tab if more than one option is available</remarks>
        public DelegateCommand CloneMaterialCommand { get; private set; }
        #endregion //Public Properties

        #region Event Handlers
        /// <summary>
        /// Even thandler for when the DesignDataAccessorFactory value changes
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">Event arguments</param>
        private void OnDesignDataAccessorFactory_ValueChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any design value edit marks the model dirty, including edits that restore the
            // original value.
            HasChanges = true;
        }

        #endregion //Event Handlers

        #region Public Methods
        /// <summary>
        /// Gets any results of custom rule validation of the CurrentMaterial - we only check NameUnique on the editable materials on the base view model
        /// </summary>
        /// <param name="value">The value passed to the validator</param>
        /// <returns>True if the value passes; otherwise false.</returns>
        public bool DoLocalValidate(object value, RuleBase rule)
        {
            // With no category selected, the material is treated as read-only, so the
            // name-uniqueness rule passes.
            bool isReadOnly = _selectedMaterialCategory?.IsReadOnly ?? true;
            // Every rule other than NameUniqueValidationRule passes here. Those rules are decided
            // by the base validator.
            bool nameIsUnique = !(rule is NameUniqueValidationRule) || isReadOnly || CheckNameUnique(value);
            return nameIsUnique;
        }

        /// <summary>
        /// Checks if the material category the user is working with has a unique name
        /// </summary>
        /// <param name="value">The value passed to the validator</param>
        /// <returns>True if the value passes; otherwise false.</returns>
        private bool CheckNameUnique(object value)
        {
            // The cast assumes the rule always passes a string. A non-string value throws
            // InvalidCastException, and a null name is never found in the set, so it passes.
            var nameValue = (String)value;
            // Names are compared ignoring case under the current culture. For example, "Beam"
            // clashes with "beam".
            var materialNames = new HashSet<string>(_selectedMaterialCategory.Handle.LicensedMaterials.Select(m => m.Name), StringComparer.CurrentCultureIgnoreCase);
            return !materialNames.Contains(nameValue); 
        }

        /// <summary>
        /// Sets the DesignStandard to the default ("Standard"/"SI") - used if the material category currently selected has no standard specific design values
        /// </summary>
        /// <remarks>Raises the <see cref="ViewModel.PropertyChanged"/> event for <see cref="SelectedDesignStandard"/></remarks>
        public void SetDesignStandardToDefault()
        {
            // The field is assigned directly, bypassing the SelectedDesignStandard setter. Design
            // values are therefore not reloaded here.
            _selectedDesignStandard = DesignStandard.DefaultDesignStandard;
            OnPropertyChanged(nameof(SelectedDesignStandard));
        }

        /// <summary>
        /// Forces the <see cref="ViewModel.PropertyChanged"/> event to be raised
        /// </summary>
        /// <param name="propertyname">The name of the property being tracked.</param>
        public void ForcePropertyChange(String propertyname)
        {
            OnPropertyChanged(propertyname);
        }

        /// <summary>
        /// Validates <see cref="SelectedMaterialCategory"/>.<see cref="MaterialCategoryItem.SelectedMaterial"/> using <see cref="Validate"/>
        /// </summary>
        /// <returns></returns>
        internal bool ValidateSelectedMaterial()
        {
            IList<BrokenRule> listBrokenRules = Validate();
            if (listBrokenRules.Count > 0)
            {
                MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.System_Error_ValidatingData, listBrokenRules);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates the material properties for the current material against the specialised <see cref="MaterialPropertiesValidator"/>
        /// </summary>
        /// <returns>The list of <see cref="BrokenRule"/> objects representing the validation errors (if any)</returns>
        public override IList<BrokenRule> Validate()
        {
            // The base rule list is appended to, so it must be a mutable list.
            IList<BrokenRule> rules = base.Validate();
            var currentMaterial = _selectedMaterialCategory?.SelectedMaterial;
            if (currentMaterial != null)
            {
                foreach (var rule in _matPropsValidator.GetBrokenRules(currentMaterial.Name,
                    currentMaterial.Description, currentMaterial.MaterialClassType,
                    currentMaterial.Properties))
                {
                    rules.Add(rule);
                }
            }
            return rules;
        }
        #endregion //Public Methods

        #region Save
        /// <summary>
        /// Saves the consider lists of the selected material, applies it to every material category and commits the data
        /// </summary>
        /// <returns>True if save was successful, otherwise false</returns>
        /// <remarks>
        /// Nothing is committed if there are no changes and the selected material is already in inventory.<br/>
        /// Also refreshes every <see cref="MaterialCategoryItem"/> after the commit</remarks>
        public bool Save()
        {
            // Errors that are still pending on exit block the save before anything is written.
            if (MaterialManagementUIHelpers.HasExitingTimeErrors(this))
                return false;

            // Get block material
            var selectedMaterialItem = _selectedMaterialCategory?.SelectedMaterial;

            bool added = false;
            if (selectedMaterialItem != null)
            {
                // Without inventory privilege, added stays false. Only HasChanges can then trigger
                // a commit.
                if (_hasInventoryPrivilege)
                {
                    MaterialKey materialKey = selectedMaterialItem.Handle.Key;
                    // The material counts as added when the block's inventory does not yet flag
                    // this key. Committing that is enough reason to save, even with HasChanges
                    // false.
                    added = !Block.InventoryCollection[materialKey.MaterialCategoryKey][materialKey.EntityID];
                }
                // This runs before the HasChanges check because it can itself set HasChanges when
                // any list is ticked.
                SaveSelectedConsiderLists(selectedMaterialItem);
            }

            // Nothing is committed when the flag is clear and the selected material is already in
            // the block's inventory. The method still returns true, so the window can close as if
            // the save had succeeded.
            if (!HasChanges && !added)
                return true;

            foreach (MaterialCategoryItem materialCategory in _materialCategories)
            {
                // Every category receives the selected material, including categories that do not
                // own it. selectedMaterialItem may be null here if only other changes are pending.
                materialCategory.Apply(selectedMaterialItem); // Force apply the material to handles
            }

            bool saved;
            try
            {
                Data.Commit();
                // HasChanges is cleared only after a successful commit. On failure it stays set,
                // so the user is still prompted to save.
                HasChanges = false; // Changes are saved, reset the flag.
                saved = true;
            }
            catch (Exception ex)
            {
                // Any commit failure is shown and turned into a false return value. The consider
                // lists are still resynced and the grids still refreshed afterwards.
                MessageBoxEx.ShowErrorMessage(ex.Message, null);
                saved = false;
            }

            // after commit, update consider lists
            if (_selectedMaterialCategory?.SelectedMaterial != null)
            {
                // resync selected considerlist with new handle, override selected materials to use consider list instead
                SetSelectedConsiderLists(_selectedMaterialCategory.SelectedMaterial);
            }

            // Update material grids in case any materials have been added or deleted from inventory.
            // This will also rebind the list of properties to a new data model, the new material's details.
            foreach (var materialCategory in _materialCategories)
            {
                // This runs whether or not the commit succeeded, so the grids always reflect the
                // data handle's current state.
                materialCategory.RefreshAfterCommit();
            }
            return saved;
        }
        #endregion //Save

        #region Application List
        /// <summary>
        /// Load up the list of application categories and associated consider list to display on the application list pane.
        /// </summary>
        private void BuildApplicationListTree()
        {
            // This maps each child application category to its parent. Categories whose Parent is
            // Guid.Empty are roots and are left out, so a failed lookup means the id is itself a
            // root.
            Dictionary<Guid, Guid> applicationLookup = Data.ApplicationCategoryCollection
                .Where(appCat => appCat.Parent != Guid.Empty)
                .ToDictionary(appCat => appCat.Id, appCat => appCat.Parent);

            // One node is built per root category. Consider lists under deeper categories only
            // attach if their direct parent is a root.
            Dictionary<Guid, ApplicationListNode> applicationNodes = Data.ApplicationCategoryCollection
                .Where(appCat => appCat.Parent == Guid.Empty)
                .ToDictionary(appCat => appCat.Id, appCat => new ApplicationListNode(this, appCat));
            
            foreach (ConsiderGroupHandle list in _block.ConsiderGroupCollection)
            {
                Guid applicationParent;
                // Consider lists that belong directly to a top-level application category
                if (!applicationLookup.TryGetValue(list.ApplicationCategoryID, out applicationParent))
                {
                    applicationParent = list.ApplicationCategoryID;
                    ApplicationListNode applicationNode;
                    if (applicationNodes.TryGetValue(applicationParent, out applicationNode))
                    {
                        applicationNode.AddConsiderList(list);
                    }
                }
            }

            // Second pass: this attaches lists whose category is a child of a root, grouped under
            // that child's category beneath the root node.
            foreach (ConsiderGroupHandle list in _block.ConsiderGroupCollection)
            {
                Guid applicationParent;
                ApplicationListNode applicationNode;

                if (applicationLookup.TryGetValue(list.ApplicationCategoryID, out applicationParent)
                    && applicationNodes.TryGetValue(applicationParent, out applicationNode))
                {
                    ApplicationCategoryHandle applicationCategory = Data.ApplicationCategoryCollection
                        .Find(list.ApplicationCategoryID);

                    applicationNode.AddConsiderList(applicationCategory, list);
                }
            }

            _applicationListTree = applicationNodes.Values.ToList();

            // Roots are ordered by Title with the culture-sensitive String.Compare. Children are
            // sorted by each node.
            _applicationListTree.Sort(
                (a, b) =>
                    {
                        return String.Compare(a.Title, b.Title);
                    });

            foreach (ApplicationListNode applicationList in _applicationListTree)
            {
                applicationList.SortChildren();
            }
        }
        
        /// <summary>
        /// Saves the new state of <paramref name="selectedMaterialItem"/>.<see cref="MaterialSelectorItem.ConsiderLists"/>
        /// </summary>
        /// <param name="selectedMaterialItem">The item to save the consider lists for</param>
        /// <remarks>Uses information from <see cref="_applicationListTree"/> to update the list</remarks>
        internal void SaveSelectedConsiderLists(MaterialSelectorItem selectedMaterialItem)
        {
            List<ConsiderGroupHandle> consideredConsiderLists = new List<ConsiderGroupHandle>();

            foreach (ApplicationListNode categoryGroup in _applicationListTree)
            {
                foreach (ApplicationListNode applicationCategory in categoryGroup.Children)
                {
                    // A category node with children holds its consider lists on those children. A
                    // leaf category node holds a consider list itself.
                    if (applicationCategory.Children.Any())
                    {
                        foreach (ApplicationListNode engineeringMaterialIdentifier in applicationCategory.Children)
                        {
                            // Only enabled, explicitly checked nodes with a list are recorded.
                            // Disabled nodes that show as checked because the material is already
                            // in the list are skipped. IsSelected is compared with true because it
                            // may be null.
                            if (engineeringMaterialIdentifier.IsEnabled && engineeringMaterialIdentifier.ConsiderList != null
                                && engineeringMaterialIdentifier.IsSelected == true)
                            {
                                consideredConsiderLists.Add(engineeringMaterialIdentifier.ConsiderList);
                            }
                        }
                    }
                    else
                    {
                        if (applicationCategory.IsEnabled && applicationCategory.ConsiderList != null
                            && applicationCategory.IsSelected == true)
                        {
                            consideredConsiderLists.Add(applicationCategory.ConsiderList);
                        }
                    }
                }
            }

            // If any consider list is selected, mark for saving
            if (consideredConsiderLists.Any())
                HasChanges = true;

            // The material's lists are fully replaced. If nothing is ticked, the result is an
            // empty list.
            selectedMaterialItem.ConsiderLists = consideredConsiderLists;
        }
        
        /// <summary>
        /// Update the <see cref="ApplicationListNode.IsEnabled"/> and <see cref="ApplicationListNode.IsSelected"/> properties for the list of all items in <see cref="_applicationListTree"/>
        /// </summary>
        /// <param name="selectedMaterialItem">The selected material</param>
        internal void SetSelectedConsiderLists(MaterialSelectorItem selectedMaterialItem)
        {
            HashSet<Guid> consideredConsiderLists = selectedMaterialItem == null
                ? new HashSet<Guid>()
                : new HashSet<Guid>(selectedMaterialItem.ConsiderLists.Select(cl => cl.Id));

            // A modifiable material is checked against its parent category's applicability by id.
            // Otherwise the application category tests the material handle itself.
            bool isModifiable = selectedMaterialItem?.IsModifiable ?? false;
            MaterialHandle selectedMaterialHandle = selectedMaterialItem?.Handle;
            // With no material, MaterialKey.Empty is used for the membership checks below.
            MaterialKey selectedMaterialKey = selectedMaterialHandle != null ? selectedMaterialHandle.Key : MaterialKey.Empty;
            foreach(ApplicationListNode applicationGroup in _applicationListTree)
            {
                foreach (ApplicationListNode applicationCategory in applicationGroup.Children)
                {
                    if (applicationCategory.Children.Any())
                    {
                        foreach (ApplicationListNode engineeringMaterialIdentifier in applicationCategory.Children)
                        {
                            bool isSelected = false;
                            bool isEnabled;
                            if (isModifiable)
                            {
                                isEnabled = selectedMaterialItem.Parent.IsApplicable(engineeringMaterialIdentifier.ApplicationCategory.Id);
                            }
                            else
                            {
                                // Can only be enabled if the material can be used for this application.
                                isEnabled = selectedMaterialHandle != null && engineeringMaterialIdentifier.ApplicationCategory.IsApplicable(selectedMaterialHandle);
                            }

                            if (engineeringMaterialIdentifier.ConsiderList != null && isEnabled)
                            {
                                // Lists that already contain the material are shown ticked and
                                // locked. They are not user selections, so
                                // SaveSelectedConsiderLists skips them.
                                if (engineeringMaterialIdentifier.ConsiderList.MaterialList.Contains(selectedMaterialKey))
                                {
                                    // show consider lists containing the selected material as checked/selected & disabled
                                    isSelected = true;
                                    isEnabled = false;
                                }
                                else
                                {
                                    isSelected = consideredConsiderLists.Contains(engineeringMaterialIdentifier.ConsiderList.Id);
                                }
                            }

                            engineeringMaterialIdentifier.UpdateIsSelected(isSelected);
                            engineeringMaterialIdentifier.IsEnabled = isEnabled && _hasMaterialListPrivilege;
                        }

                        // if none of the children are enabled then disable the parent as well
                        applicationCategory.IsEnabled = applicationCategory.Children.Any(c => c.IsEnabled);
                    }
                    else
                    {
                        bool isSelected = false;
                        bool isEnabled;
                        if (isModifiable)
                        {
                            isEnabled = selectedMaterialItem.Parent.IsApplicable(applicationCategory.ApplicationCategory.Id);
                        }
                        else
                        {
                            // Can only be enabled if the material can be used for this application.
                            isEnabled = selectedMaterialHandle != null && applicationCategory.ApplicationCategory.IsApplicable(selectedMaterialHandle);
                        }

                        if (applicationCategory.ConsiderList != null && isEnabled)
                        {
                            if (applicationCategory.ConsiderList.MaterialList.Contains(selectedMaterialKey))
                            {
                                // show consider lists containing the selected material as checked/selected & disabled
                                isSelected = true;
                                isEnabled = false;
                            }
                            else
                            {
                                isSelected = consideredConsiderLists.Contains(applicationCategory.ConsiderList.Id);
                                isEnabled = true;
                            }
                        }

                        applicationCategory.UpdateIsSelected(isSelected);
                        // Leaf nodes also need list privilege to be enabled, as do child nodes in
                        // the branch above.
                        applicationCategory.IsEnabled = isEnabled && _hasMaterialListPrivilege;
                    }
                }

                // if none of the children are enabled then disable the parent as well
                applicationGroup.IsEnabled = applicationGroup.Children.Any(c => c.IsEnabled);
            }
        }
        #endregion
        
    }
}
