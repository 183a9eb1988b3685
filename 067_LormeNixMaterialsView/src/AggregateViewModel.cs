/*
 * Backs the Aggregate tab. It keeps a valid aggregatable material category selected and lists each
 * licensed material with its aggregate products as grid rows. It rebuilds the grid's property
 * columns whenever the category or the obsolete filter changes. Nothing loads until InitModel
 * supplies the view; LoadMaterials then reshapes the columns and BuildItemList fills Aggregates.
 * The add and remove commands edit the category's AggregateProductCollection and the block's
 * aggregate inventory, set HasChanges and reload. Two PropertyChanged handlers keep the
 * InInventory tick in step across selected rows and write it back to inventory, and DoSave commits
 * the shared data handle.
 */
namespace LormeNix.Materials.View
{
    using DevExpress.Xpf.Grid;
    using LormeNix.Common.UI.Navigation;
    using LormeNix.Common.UI.ViewModel;
    using LormeNix.Foundation.UI.Validation.Rules;
    using LormeNix.Foundation.UI.ViewModel;
    using LormeNix.Foundation.Validation;
    using LormeNix.MaterialManagement.BusinessInterfaces.Utilites;
    using LormeNix.MaterialManagement.Resources;
    using LormeNix.Materials.API;
    using LormeNix.Materials.Common;
    using LormeNix.Materials.ModelAccess;
    using LormeNix.Materials.Model;
    using Prism.Commands;
    using Prism.Events;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using Unity;

    /// <summary>
    /// UI model for the Aggregate tab.
    /// </summary>
    public class AggregateViewModel : MaterialSoftLockingAwareViewModel, ILocalValidatable
    {
        /// <summary>
        /// The first six grid columns are fixed and are never removed or displaced when property
        /// columns are rebuilt.
        /// </summary>
        private const int NumberOfColumnsToKeepOnLeft = 6;
        private readonly IUnityContainer _container;
        private readonly MMSController _controller;
        /// <summary>
        /// Null until InitModel runs; LoadMaterials, UpdateAllSelectedFlag, RefreshView and the
        /// AllSelected push do nothing while it is null.
        /// </summary>
        private AggregateView _view;
        /// <summary>
        /// Guid.Empty means no category has been chosen yet; the SelectedMaterialCategory getter
        /// then seeds it from the collection's current selection.
        /// </summary>
        private Guid _selectedMaterialCategoryId;
        private bool _includeObsolete;
        private ObservableCollection<AggregateItemHandle> _aggregates;
        /// <summary>
        /// Only assigned in the constructor, so whatever fills the grid selection must change this
        /// list in place; the add, remove and multi-select code all read it.
        /// </summary>
        private List<AggregateItemHandle> _selectedItems;
        /// <summary>
        /// The setter never stores null, but UpdateAllSelectedFlag stores whatever
        /// GetAllSelectedState reports.
        /// </summary>
        private bool? _allSelected;

        public override MaterialNavigationEnum MaterialNavigationId => MaterialNavigationEnum.ConsumptionRules;

        public IList<Guid> Qualifiers => MMSController.DataHandle.Qualifiers;

        public string ModelDisplayName => Resource.TabItemHeader_Aggregates;

        public override string TelemetryScreenName { get { return "Aggregation"; } }

        internal DataHandle Data => MMSController.DataHandle;

        internal BlockHandle Block => MMSController.DataHandle.SelectedBlockHandle;

        /// <summary>
        /// Gets a list of all non-obsolete material categories.
        /// </summary>
        public IEnumerable<MaterialCategoryHandle> MaterialCategories
        {
            get
            {
                // Evaluated afresh on every read, so it reflects obsolete or aggregatable changes
                // made elsewhere in the collection.
                return Data.MaterialCategoryCollection.Where(mc => !mc.IsObsolete && mc.CanBeAggregated);
            }
        }

        /// <summary>
        /// Keeps track of what Material Category is selected.
        /// Gets the currently selected Material Category.
        /// </summary>
        public MaterialCategoryHandle SelectedMaterialCategory
        {
            get
            {
                // Lazy seeding: the first read after construction adopts the shared collection's
                // Selected category, if it has one.
                if (_selectedMaterialCategoryId == Guid.Empty && Data.MaterialCategoryCollection.Selected != null)
                {
                    _selectedMaterialCategoryId = Data.MaterialCategoryCollection.Selected.Id;
                }

                return Data.MaterialCategoryCollection.Find(_selectedMaterialCategoryId);
            }

            set
            {
                // Null is ignored, and so is the category already selected in the shared
                // collection; this is compared by the collection's Selected, not by the cached id.
                if (value != null && value != Data.MaterialCategoryCollection.Selected)
                {
                    // When CancelChanges returns true the switch is abandoned and the old category
                    // stays selected, so pending edits are not carried into another category.
                    if (this.CancelChanges())
                    {
                        return;
                    }

                    _selectedMaterialCategoryId = value.Id;
                    Data.MaterialCategoryCollection.Selected = value;
                    OnPropertyChanged(nameof(SelectedMaterialCategory));
                    LoadMaterials();
                }
            }
        }

        /// <summary>
        /// PropertyTypes
        /// </summary>
        public PropertyTypeCollection PropertyTypes => Data.PropertyTypeCollection;

        /// <summary>
        /// Flag used to include obsolete inventory items.
        /// </summary>
        public bool IncludeObsolete
        {
            get
            {
                return _includeObsolete;
            }

            set
            {
                // Set reports whether the value actually changed, so re-assigning the same flag
                // does not rebuild the grid.
                if (Set(ref _includeObsolete, value))
                {
                    LoadMaterials();
                }
            }
        }

        /// <summary>
        /// Gets or set the materials.
        /// </summary>
        public ObservableCollection<AggregateItemHandle> Aggregates
        {
            get
            {
                return _aggregates;
            }

            set
            {
                SetObject(ref _aggregates, value);
            }
        }

        /// <summary>
        /// Gets the selected items in the aggregated grid.
        /// </summary>
        public IList<AggregateItemHandle> SelectedItems
        {
            get
            {
                return _selectedItems;
            }
        }

        /// <summary>
        /// AllSelected flag.
        /// </summary>
        public bool? AllSelected
        {
            get
            {
                return _allSelected;
            }

            set
            {
                if (_allSelected == value)
                {
                    return;
                }

                // A null from the binding is stored as false, so a mixed tri-state click clears
                // every visible row.
                _allSelected = value ?? false;

                if (_view != null)
                {
                    bool allIn = _allSelected == true;
                    foreach (AggregateItemHandle handle in _view.GetVisibleMaterials())
                    {
                        // Goes through the multi-select setter so each row change does not fan out
                        // again to the selected rows; the aggregate rows' write-back handler still
                        // records the new flag in inventory.
                        this.SetInInventoryFlagForMultiSelect(handle, allIn);
                    }
                }

                OnPropertyChanged(nameof(AllSelected));
            }
        }

        /// <summary>
        /// Gets the Add command.
        /// </summary>
        public DelegateCommand AddAggregateCommand { get; private set; }

        /// <summary>
        /// Gets the Remove command.
        /// </summary>
        public DelegateCommand RemoveAggregateCommand { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AggregateViewModel"/> class.
        /// </summary>
        public AggregateViewModel(
            IUnityContainer container,
            MMSController controller,
            IEventAggregator eventAggregator,
            BusinessLevelModifierViewModel modifier,
            Guid shellId,
            SavableViewModelDependencies dependencies)
            : base(eventAggregator, dependencies, modifier, shellId)
        {
            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }

            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // The data handle is reached through MMSController rather than the injected
            // controller, so both are checked.
            if (MMSController.DataHandle == null)
            {
                throw new ArgumentNullException("controller.DataHandle");
            }

            this._container = container;
            this._controller = controller;

            _selectedItems = new List<AggregateItemHandle>();
            _allSelected = false;

            // Make sure the default selected category, if any, is valid.
            this.SetValidSelectedMaterialCategory();

            // Setup Commands.
            this.AddAggregateCommand = new DelegateCommand(this.OnAddAggregate);
            this.RemoveAggregateCommand = new DelegateCommand(this.OnRemoveAggregate);

            // Marks this tab as working in the aggregates soft-lock zone.
            LockZone = MaterialSoftLock.LockingZone.Aggregates;
        }

        private void OnAddAggregate()
        {
            // Nothing to do without a selection or a category.
            if (_selectedItems.Count == 0 || SelectedMaterialCategory == null)
            {
                return;
            }

            List<AggregateMaterialKeyAndName> selectedMaterials = new List<AggregateMaterialKeyAndName>();

            // Several selected rows can share a material, for example the material row and its
            // aggregate rows, so entries are de-duplicated by OriginalName to show each material
            // once in the dialog.
            foreach (AggregateItemHandle selectedItem in _selectedItems)
            {
                bool found = false;
                foreach (AggregateMaterialKeyAndName material in selectedMaterials)
                {
                    if (material.OriginalName == selectedItem.Material.OriginalName)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                    selectedMaterials.Add(new AggregateMaterialKeyAndName(selectedItem.MaterialKey, selectedItem.Material.OriginalName, selectedItem.Material.Alias));
            }

            AddAggregateWindow window = new AddAggregateWindow(selectedMaterials);
            // The dialog gets IntPtr.Zero as its parent handle before being shown modally.
            MaterialManagementUIHelpers.SetParentWinHnd(window, IntPtr.Zero);
            bool? result = window.ShowDialog();
            // Only an explicit OK (true) proceeds; Cancel or closing the window (false or null)
            // leaves the data untouched.
            if (result != true)
            {
                return;
            }

            var existingParentAggregates = new Dictionary<MaterialKey, List<AggregateProductHandle>>();
            // Groups the category's existing aggregates by material key, but only for materials
            // chosen in the dialog, so clashes can be checked per material.
            foreach (AggregateProductHandle aggregate in SelectedMaterialCategory.AggregateProductCollection
                .Where(agg => selectedMaterials.Any(mat => mat.Key == agg.MaterialKey)))
            {
                MaterialKey materialKey = aggregate.MaterialKey;
                List<AggregateProductHandle> parentAggregate;

                if (!existingParentAggregates.TryGetValue(materialKey, out parentAggregate))
                {
                    parentAggregate = new List<AggregateProductHandle>();
                    existingParentAggregates.Add(materialKey, parentAggregate);
                }

                parentAggregate.Add(aggregate);
            }

            // Dialog rows with a blank unit of measure are treated as unused and dropped.
            List<AggregateDefinition> chosenAggregates = window.AggregateDefinitionCollection.Where(a => !string.IsNullOrWhiteSpace(a.UnitOfMeasure)).ToList();

            foreach (AggregateMaterialKeyAndName material in selectedMaterials)
            {
                MaterialKey materialKey = material.Key;
                List<AggregateProductHandle> parentAggregate;

                // A chosen material that has no aggregates yet gets an empty list, so the clash
                // test below always has a list to check.
                if (!existingParentAggregates.TryGetValue(materialKey, out parentAggregate))
                {
                    parentAggregate = new List<AggregateProductHandle>();
                    existingParentAggregates.Add(materialKey, parentAggregate);
                }

                foreach (AggregateDefinition newAggregate in chosenAggregates)
                {
                    // A definition is skipped if any existing aggregate of that material shares
                    // its quantity or, ignoring case, its unit. Example: with an existing 12
                    // "Box", a definition of 6 "Pack" is added, while 12 "Case" and 24 "box" are
                    // skipped.
                    if (!parentAggregate.Any(agg => agg.Quantity == newAggregate.Quantity || string.Compare(agg.UnitOfMeasure, newAggregate.UnitOfMeasure, StringComparison.CurrentCultureIgnoreCase) == 0))
                    {
                        AggregateProductHandle aggregate = new AggregateProductHandle()
                        {
                            MaterialName = material.OriginalName,
                            MaterialKey = materialKey,
                            UnitOfMeasure = newAggregate.UnitOfMeasure,
                            Quantity = newAggregate.Quantity,
                            ActivationQuantity = newAggregate.ActivationQuantity,
                            ParentAlias = material.Alias
                        };
                        SelectedMaterialCategory.AggregateProductCollection.Add(aggregate);
                        // A new aggregate starts ticked in the block's aggregate inventory.
                        Block.InventoryCollection[AggregateProduct.TypeId][aggregate.Id] = true;
                        // Adding it to the list makes later definitions in the same batch
                        // clash-check against it, so two new definitions with equal quantity yield
                        // only the first.
                        parentAggregate.Add(aggregate);
                        HasChanges = true;
                    }
                }
            }

            // Rebuilds columns and rows so the grid shows the new aggregates.
            LoadMaterials();
        }

        private void OnRemoveAggregate()
        {
            if (SelectedMaterialCategory == null)
            {
                return;
            }

            MaterialCategoryInventoryHandle inventory = Block.InventoryCollection[AggregateProduct.TypeId];
            // Only editable, non-obsolete selected rows whose aggregate product belongs to this
            // category are removed, and the inventory handle is passed so the removal can also act
            // on the aggregate inventory.
            foreach (AggregateItemHandle handle in _selectedItems.Where(agg => agg.IsEditable && !agg.IsObsolete))
            {
                if (SelectedMaterialCategory.AggregateProductCollection.Contains(handle.AggregateProduct))
                {
                    SelectedMaterialCategory.AggregateProductCollection.Remove(handle.AggregateProduct, inventory);
                    HasChanges = true;
                }
            }

            LoadMaterials();
        }

        /// <summary>
        /// Updates AllSelected flag by examining the state in the view.
        /// </summary>
        public void UpdateAllSelectedFlag()
        {
            if (_view == null)
            {
                return;
            }

            // Writes the backing field directly; going through the AllSelected setter would push
            // the state back onto every visible row.
            _allSelected = _view.GetAllSelectedState();
            OnPropertyChanged(nameof(AllSelected));
        }

        /// <summary>
        /// Initializes the model and view.
        /// </summary>
        /// <param name="view">The AggregateView.</param>
        internal void InitModel(AggregateView view)
        {
            // The view must be stored before loading, because LoadMaterials returns early while it
            // is null.
            _view = view;
            this.LoadMaterials();
        }

        private void LoadMaterials()
        {
            // Also returns early when the category id does not resolve, which leaves the previous
            // rows and columns in place.
            if (_view == null || SelectedMaterialCategory == null)
            {
                return;
            }

            // Cleared first so the grid drops its old rows before the columns change under it.
            this.Aggregates = new ObservableCollection<AggregateItemHandle>();

            PropertyTypeCollection propertyTypes = this.PropertyTypes;

            IList<GridColumn> columns = _view.GridColumns;
            // Walks backwards so RemoveAt does not shift the indices still to be visited; only
            // tagged columns, that is property columns, are removed, and untagged ones past the
            // fixed six stay.
            for (int i = columns.Count - 1; i >= NumberOfColumnsToKeepOnLeft; i--)
            {
                if (columns[i].Tag != null)
                {
                    columns.RemoveAt(i);
                }
            }

            // get the propertyTypes which apply to this materialCategory
            MaterialCategoryHandle category = this.SelectedMaterialCategory;
            // Counts the untagged columns that follow the fixed six, so new property columns can
            // go before them.
            int baseColumnCount = columns.Count - NumberOfColumnsToKeepOnLeft;
            foreach (MaterialPropertyType propType in category.GetDisplayPropertyTypes(propertyTypes))
            {
                // Don't create a column for description.
                if (propType == PredefinedPropertyType.Description)
                {
                    continue;
                }

                GridColumn column = UnboundGridColumnBuilder.Create(propType);
                // Inserts after the fixed six and the columns already added, keeping the trailing
                // untagged columns last. Example: six fixed plus two trailing gives Count 8 and
                // base 2; the first property column goes at index 6, the next at index 7.
                int newColumnIndex = columns.Count - baseColumnCount;
                columns.Insert(newColumnIndex, column);
            }

            this.BuildItemList();
        }

        private void BuildItemList()
        {
            // Create a list of materials and it's inventoryStatus for the selected materialCategory
            List<AggregateItemHandle> materials = this.GetAggregates(_includeObsolete).ToList();
            // Every row, material or aggregate, gets the multi-select handler; aggregate rows
            // already carry the inventory write-back handler from GetAggregates.
            materials.ForEach(a => a.PropertyChanged += this.OnInventoryHandlePropertyChanged);

            // Set the grids ItemSource
            this.Aggregates = new ObservableCollection<AggregateItemHandle>(materials);

            // Recomputes the header tick from the newly shown rows.
            this.UpdateAllSelectedFlag();
        }

        private void OnInventoryHandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes are ignored; only the inventory tick is shared across a
            // multi-selection.
            if (e.PropertyName == "InInventory")
            {
                var selectedAggregate = sender as AggregateItemHandle;
                if (selectedAggregate is not null)
                {
                    bool newInInventoryValue = selectedAggregate.InInventory;
                    // Copies the new value onto every other selected row; the change is usually
                    // made on a row that is itself selected.
                    foreach (AggregateItemHandle theOtherAggregate in _selectedItems)
                    {
                        if (theOtherAggregate != selectedAggregate)
                        {
                            SetInInventoryFlagForMultiSelect(theOtherAggregate, newInInventoryValue);
                        }
                    }
                }

                this.UpdateAllSelectedFlag();
            }
        }

        public void SetInInventoryFlagForMultiSelect(AggregateItemHandle inventoryHandle, bool inInventory)
        {
            // Detaching first stops the change from re-entering the multi-select handler and
            // fanning out again; finally re-attaches it even if the setter throws.
            inventoryHandle.PropertyChanged -= this.OnInventoryHandlePropertyChanged;
            try
            {
                inventoryHandle.InInventory = inInventory;
            }
            finally
            {
                inventoryHandle.PropertyChanged += this.OnInventoryHandlePropertyChanged;
            }
        }

        private void SetValidSelectedMaterialCategory()
        {
            // First runs if nothing is selected or the selection is obsolete or not aggregatable.
            // When no category qualifies, null is passed and the setter ignores it.
            if (SelectedMaterialCategory == null || !MaterialCategories.Any(mc => mc.Id == SelectedMaterialCategory.Id))
            {
                SelectedMaterialCategory = MaterialCategories.FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets a list of all material (licensed and aggregates) for the selected <see cref="MaterialCategoryHandle"/>.
        /// </summary>
        /// <param name="includeObsolete">Flags whether or not to include obsolete materials.</param>
        /// <returns>Returns an <see cref="IEnumerable{T}"/> of <see cref="AggregateItemHandle"/>s.</returns>
        public IEnumerable<AggregateItemHandle> GetAggregates(bool includeObsolete)
        {
            // With no category there are no rows, and the setup below, which reads the category,
            // is never reached.
            if (SelectedMaterialCategory == null)
            {
                return Enumerable.Empty<AggregateItemHandle>();
            }

            BlockHandle block = Block;
            IEnumerable<MaterialHandle> materials = SelectedMaterialCategory.LicensedMaterials;
            MaterialCategoryInventoryHandle materialInventory = block.InventoryCollection[SelectedMaterialCategory.Id];
            MaterialCategoryInventoryHandle aggregateInventory = block.InventoryCollection[AggregateProduct.TypeId];

            // Obsolete aggregates are filtered out unless the caller asks for them; obsolete
            // licensed materials are not filtered here.
            IEnumerable<AggregateProductHandle> aggregates = includeObsolete ?
                SelectedMaterialCategory.AggregateProductCollection :
                SelectedMaterialCategory.AggregateProductCollection.Where(a => !a.IsObsolete);

            // The below saves a major amount of time by grouping the aggregates into the materials, instead
            // Of doing a LINQ search with the Where method when aggregates is len(material) * len(aggregates).
            Dictionary<Guid, List<AggregateProductHandle>> aggregatesDictionary = new Dictionary<Guid, List<AggregateProductHandle>>();
            foreach (AggregateProductHandle aggregateHandle in aggregates)
            {
                Guid materialId = aggregateHandle.MaterialId;
                if (!aggregatesDictionary.TryGetValue(materialId, out List<AggregateProductHandle> materialAggregates))
                {
                    materialAggregates = new List<AggregateProductHandle>();
                    aggregatesDictionary.Add(materialId, materialAggregates);
                }

                materialAggregates.Add(aggregateHandle);
            }

            var list = new List<AggregateItemHandle>();
            // Rows keep licensed-material order, each material row followed by its aggregate rows.
            // A material that is in inventory with two aggregates gives three rows; one that is
            // neither in inventory nor has aggregates gives none.
            foreach (MaterialHandle material in materials)
            {
                bool inInventory = materialInventory[material.Id];
                bool foundAtLeastOneAggregate = aggregatesDictionary.ContainsKey(material.Id);
                if (inInventory || foundAtLeastOneAggregate)
                {
                    // The material's own row has a null aggregate product and uses the category
                    // inventory's flag.
                    list.Add(SelectedMaterialCategory.CreateAggregate(material, Data, null, inInventory));

                    if (foundAtLeastOneAggregate)
                    {
                        List<AggregateProductHandle> aggregatesList = aggregatesDictionary[material.Id];
                        list.AddRange(aggregatesList.Select(a =>
                        {
                            // Aggregate rows take their tick from the aggregate inventory, keyed
                            // by aggregate id, and get a handler that writes the tick back there.
                            var aggregateItemHandle = SelectedMaterialCategory.CreateAggregate(material, Data, a, aggregateInventory[a.Id]);
                            aggregateItemHandle.PropertyChanged += this.OnInventoryHandlePropertyChangedAll;
                            return aggregateItemHandle;
                        }));
                    }
                }
            }

            return list;
        }

        private void OnInventoryHandlePropertyChangedAll(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "InInventory")
            {
                var selectedAggregate = sender as AggregateItemHandle;
                if (selectedAggregate is not null)
                {
                    // Persists the tick straight into the block's aggregate inventory, keyed by
                    // the aggregate product id.
                    Block.InventoryCollection[AggregateProduct.TypeId][selectedAggregate.AggregateProduct.Id] = selectedAggregate.InInventory;
                }
            }
        }

        /// <summary>
        /// Validate the aggregate record.
        /// </summary>
        /// <returns>List of broken validation rules.</returns>
        public override IList<BrokenRule> Validate()
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            // No aggregate-specific rules are added; per-cell checks run through DoLocalValidate.
            brokenRules.AddRange(base.Validate());
            return brokenRules;
        }

        /// <summary>
        /// For when we trigger a local validation.
        /// </summary>
        /// <param name="value">The value in the control.</param>
        /// <param name="rule">The rule that triggered.</param>
        /// <returns></returns>
        public bool DoLocalValidate(object value, RuleBase rule)
        {
            if (rule is LocalValidationRule)
            {
                // Takes the last segment of the binding path, so "Row.Quantity" gives "Quantity";
                // with no dot, LastIndexOfAny returns -1 and the whole path is used.
                string propName = rule.Path.Substring(rule.Path.LastIndexOfAny(new[] { '.' }) + 1);
                AggregateItemHandle aggregate = rule.DataItem as AggregateItemHandle;
                // Cells that are not aggregate rows always pass.
                if (aggregate is null)
                {
                    return true;
                }

                IEnumerable<AggregateItemHandle> otherSimilarAggregates =
                    Aggregates.Where(agg => agg.IsEditable && agg != aggregate && agg.ParentMaterialId == aggregate.ParentMaterialId);

                switch (propName)
                {
                    case "UnitOfMeasure":
                        string testUnitOfMeasure = (string)value;
                        // Fails when a sibling already uses the same unit, compared ignoring case.
                        return !otherSimilarAggregates.Any(agg => string.Equals(testUnitOfMeasure, agg.UnitOfMeasure, StringComparison.CurrentCultureIgnoreCase));
                    case "Quantity":
                        int testQuantity = (int)value;
                        return !otherSimilarAggregates.Any(agg => testQuantity == agg.Quantity);
                    case "ActivationQuantity":
                        // The activation quantity may not exceed the row's own quantity: with
                        // Quantity 12, 12 passes and 13 fails.
                        return (int)value <= aggregate.Quantity;
                    default:
                        // Any other property bound to a local rule throws, so each new rule must
                        // be handled here.
                        throw new NotImplementedException("New Aggregate validation rule added without updating AggregateViewModel.DoLocalValidate.");
                }
            }

            return true;
        }

        /// <summary>
        /// Performs the save.
        /// </summary>
        /// <returns>Broken rules that result from saving.</returns>
        protected override ResultInfo DoSave()
        {
            var brokenRules = new List<BrokenRule>();
            try
            {
                MMSController.CommitChanges();
                // Runs only after a successful commit, so the exporter cache is told about
                // aggregation changes only when they were saved.
                MaterialsExporterCache.AddChangesToCache(this._modifier.OrganizationId, UpdatedMaterialsSectionFlags.Aggregation);
            }
            catch (Exception exp)
            {
                // Any failure is returned as a broken rule carrying the exception message instead
                // of being rethrown.
                brokenRules.Add(new BrokenRule(exp.Message));
            }

            return new ResultInfo(brokenRules);
        }

        /// <summary>
        /// Refresh the view and materials.
        /// </summary>
        public override void RefreshView()
        {
            if (_view is null)
            {
                return;
            }

            // The selection is checked first because the category may have become obsolete or
            // non-aggregatable since the last load; choosing a new one also reloads through the
            // setter.
            this.SetValidSelectedMaterialCategory();
            this.LoadMaterials();
        }

        /// <summary>
        /// Called when [is active changed].
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        protected override void OnIsActiveChanged(EventArgs e)
        {
            base.OnIsActiveChanged(e);
            // Reloads each time the tab becomes active, so edits made on other tabs show here.
            if (this.IsActive)
            {
                this.RefreshView();
            }
        }
    }
}
