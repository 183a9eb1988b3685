/*
 * Wraps one material handle as an editable row of a material selector, holding edits to name,
 * description, part codes, design usage and properties until Apply writes them back. The
 * constructor finds or creates the material's part-code handle. For a stock-length category it
 * merges the cost category's defined lengths into that handle and builds a sorted row list, led by
 * a row that has no part-code item handle. Setters mark the grand-parent as changed and copy edits
 * into the lazily built V4Material when one exists. Design values are cached per standard and
 * stored only during Apply; RefreshAfterCommit then refreshes each part-code row.
 */
namespace LormeNix.Materials.View.UserDefined
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using LormeNix.EngineeringInterfaces;
    using LormeNix.Materials.Common;
    using LormeNix.Materials.Model;
    using LormeNix.Materials.ModelAccess;
    using LormeNix.MaterialManagement.BusinessEntities;
    using UserDefinedMaterial = LormeNix.MaterialManagement.BusinessEntities.UserDefinedMaterial;
    using DesignStandard = LormeNix.Materials.View.DesignStandard;
    using LormeNix.MaterialManagement.BusinessInterfaces;
    using LormeNix.MaterialManagement.BusinessModel;
    using LormeNix.MaterialManagement.Resources;
    using LormeNix.Foundation.Core;
    using Prism.Commands;

    public sealed class MaterialSelectorItem : HandleBase, ICreatesCustomLengths
    {
        /// <summary>
        /// Read once when the type initialises and shared by both comparers, so stock-length
        /// equality and ordering use the same tolerance.
        /// </summary>
        private static readonly float _tolerance = MaterialsGeneralSettings.Instance.SizeTolerance;
        private static readonly StockLength.EqualityComparer _stockLengthEqualityComparer = new StockLength.EqualityComparer(_tolerance);
        private static readonly StockLength.Comparer _stockLengthComparer = new StockLength.Comparer(_tolerance);

        private readonly MaterialCategoryItem _parent;
        private readonly MaterialHandle _material;
        private NameCell _nameCell;

        private readonly PartCodeMaterialHandle _partCodeHandle;
        private readonly bool _isPartCodeReadOnly;
        private readonly PartCodeValueHandle _partCodeValue;
        /// <summary>
        /// Null unless the parent category handle is stock-length based; element 0 is the row
        /// without an item handle, and the rest are kept in stock-length order.
        /// </summary>
        private readonly ObservableCollection<MaterialPartCodeItem> _partCodes;
        private MaterialPartCodeItem _selectedPartCode;

        private readonly bool _showDesignCategory = true;
        private bool _hasTrussDesign;
        private bool _hasEWPDesign;

        /// <summary>
        /// Null until Properties is first read, so Apply pushes property edits only for lists that
        /// were actually built.
        /// </summary>
        private List<PropertyEditHandle> _properties = null;
        /// <summary>
        /// Built on demand by V4Material; while it is null, setters and OnPropertyDataChanged skip
        /// mirroring.
        /// </summary>
        private UserDefinedMaterial _v4material;
        /// <summary>
        /// Pending consider groups; Apply adds the material key to each of them and then clears the
        /// list.
        /// </summary>
        private List<ConsiderGroupHandle> _considerLists = new List<ConsiderGroupHandle>();
        /// <summary>
        /// Filled by GetDesignValues; ApplyDesignValues writes back only the standards cached here,
        /// so standards never requested are left as they are.
        /// </summary>
        private readonly Dictionary<DesignStandard, IDesignValues> _designValuesLookup = new Dictionary<DesignStandard, IDesignValues>();

        public MaterialSelectorItem(MaterialCategoryItem parent, MaterialHandle material, int order)
        {
            if (parent is null)
            {
                throw new ArgumentNullException(nameof(parent));
            }

            if (material is null)
            {
                throw new ArgumentNullException(nameof(material));
            }

            _parent = parent;
            _material = material;
            _nameCell = new NameCell(order, _material.Name);

            _materialType = _material.MaterialType;
            // Builds a resource key from the material type, such as "MaterialClassType_" followed
            // by the enum name; ResourceManager returns null when no such entry exists.
            _materialTypeDisplay = Resource.ResourceManager.GetString(string.Format("MaterialClassType_{0}", _materialType));

            // Handles with usage flags set both checkboxes from their flags; design handles
            // without usage flags count as EWP-designed only, and any other handle leaves both
            // false.
            if (material is IDesignUsageMaterialHandle design)
            {
                _hasEWPDesign = design.DesignUsage.HasFlag(DesignUsageTypes.SingleMember);
                _hasTrussDesign = design.DesignUsage.HasFlag(DesignUsageTypes.Truss);
            }
            else if (_material is IDesignMaterialHandle)
            {
                _hasEWPDesign = true;
            }

            // Reuses the category's handle for this material if one exists. A handle created here
            // is added to the category's collection only by Apply, and only once some part-code
            // value is present.
            _partCodeHandle = _parent.MaterialCategoryPartCodes.FindByMaterialID(_material.Id);

            if (_partCodeHandle is null)
            {
                _partCodeHandle = new PartCodeMaterialHandle(_material.Id, Guid.Empty);
            }

            if (_parent.Handle.IsStockLength)
            {
                // Seeded with the lengths already on the handle, using the tolerance comparer.
                // With a tolerance of 0.01, an existing 12.0 makes a cost-category 12.005 count as
                // a duplicate.
                HashSet<StockLength> current = new HashSet<StockLength>(_partCodeHandle.PartCodeItemCollection.Select(pc => pc.StockLength), _stockLengthEqualityComparer);

                foreach (StockLength length in _parent.Parent.CostCategory.GetMaterialStockLengths(material.Key))
                {
                    // Add both tests and records the length, so duplicates inside the
                    // cost-category list are skipped as well; lengths that are not defined are
                    // ignored.
                    if (length.IsDefinedLength && current.Add(length))
                    {
                        _partCodeHandle.PartCodeItemCollection.Add(new PartCodeItemHandle(length, new PartCodeValueHandle()));
                    }
                }

                _partCodeValue = _partCodeHandle.PartCodeValue;

                _partCodes = new ObservableCollection<MaterialPartCodeItem>();
                _partCodes.Add(new MaterialPartCodeItem(this, _partCodeHandle, null, false));

                foreach (PartCodeItemHandle pcItemHandle in _partCodeHandle.PartCodeItemCollection.OrderBy(pc => pc.StockLength, _stockLengthComparer))
                {
                    // Every handle's length was placed in current above, so each of these rows is
                    // built with true; rows added later by CreateCustomLengths get false.
                    _partCodes.Add(new MaterialPartCodeItem(this, _partCodeHandle, pcItemHandle, current.Contains(pcItemHandle.StockLength)));
                }

                // The leading row, which has no item handle, starts out selected.
                _selectedPartCode = _partCodes.First();
            }
            else
            {
                // Outside stock-length categories the handle's single part-code value is edited
                // directly, and no row list exists.
                _partCodeValue = _partCodeHandle.PartCodeValue;
                _partCodes = null;
            }

            // Fixed at construction: an existing part code on an unaltered handle stays read-only,
            // and later edits do not change this.
            _isPartCodeReadOnly = _partCodeValue.Text.Length > 0 && !_partCodeHandle.Altered;
            AddLengthCommand = new DelegateCommand(OnAddLength);
            DeleteLengthCommand = new DelegateCommand(OnDeleteLength);
        }

        internal MaterialCategoryItem Parent { get { return _parent; } }
        public MaterialHandle Handle { get { return _material; } }
        public Guid Id { get { return _material.Id; } }

        #region Material Properties
        public string Name
        {
            get { return _nameCell.Text; }
            set
            {
                // Null becomes empty and surrounding spaces are trimmed before comparing, so
                // setting "  Oak " on a row named "Oak" changes nothing.
                string name = (value ?? string.Empty).Trim();

                if (name != _nameCell.Text)
                {
                    // A new cell keeps the old order value and only the text changes.
                    NameCell = new NameCell(_nameCell.Order, name);
                    _material.OriginalName = name;

                    OnPropertyChanged(nameof(Name));

                    // The selector's change flag is raised for every real rename so it knows there
                    // are unsaved edits.
                    _parent.Parent.HasChanges = true;

                    if (_v4material != null)
                    {
                        _v4material.OriginalName = _material.OriginalName;
                    }
                }
            }
        }

        public NameCell NameCell
        {
            get { return _nameCell; }
            set
            {
                if (value != _nameCell)
                {
                    _nameCell = value;
                    OnPropertyChanged(nameof(NameCell));
                }
            }
        }

        public string Description
        {
            get { return _material.Description; }
            set
            {
                // Setting the same text again raises no notification and leaves the change flag
                // alone.
                if (value != _material.Description)
                {
                    _material.Description = value;
                    OnPropertyChanged(nameof(Description));

                    _parent.Parent.HasChanges = true;

                    if (_v4material != null)
                    {
                        _v4material.Description = _material.Description;
                    }
                }
            }
        }

        public string PartCode
        {
            get { return _partCodeValue.Text; }
            set
            {
                if (value != _partCodeValue.Text)
                {
                    // _partCodeValue is the handle's own PartCodeValue object, taken in the
                    // constructor, so this writes to the handle at once.
                    _partCodeValue.Text = value;

                    _parent.Parent.HasChanges = true;

                    OnPropertyChanged(nameof(PartCode));
                }
            }
        }

        public bool IsPartCodeReadOnly { get { return _isPartCodeReadOnly; } }

        public PartCodeValueHandle PartCodeValue { get { return _partCodeValue; } }

        public ObservableCollection<MaterialPartCodeItem> PartCodes { get { return _partCodes; } }

        /// <summary>
        /// OnDeleteLength acts on this row.
        /// </summary>
        public MaterialPartCodeItem SelectedPartCode
        {
            get { return _selectedPartCode; }
            set
            {
                if (value != _selectedPartCode)
                {
                    _selectedPartCode = value;
                    OnPropertyChanged(nameof(SelectedPartCode));
                }
            }
        }

        /// <summary>
        /// False for handles that are not user-defined materials.
        /// </summary>
        public bool HasDesignValues { get { return UserDefinedMaterial?.HasDesignValues ?? false; } }

        private UserDefinedMaterialHandle UserDefinedMaterial { get { return _material as UserDefinedMaterialHandle; } }

        public bool HasDesignUsage { get { return UserDefinedMaterial?.HasDesignUsage ?? false; } }

        /// <summary>
        /// Each change is pushed into the handle's flags by SetDesignUsage, which also reloads the
        /// category's design values.
        /// </summary>
        public bool HasTrussDesign
        {
            get { return _hasTrussDesign; }
            set
            {
                if (value != _hasTrussDesign)
                {
                    _hasTrussDesign = value;
                    OnPropertyChanged(nameof(HasTrussDesign));

                    SetDesignUsage(_hasTrussDesign, DesignUsageTypes.Truss);
                }
            }
        }

        public bool HasEWPDesign
        {
            get { return _hasEWPDesign; }
            set
            {
                if (value != _hasEWPDesign)
                {
                    _hasEWPDesign = value;
                    OnPropertyChanged(nameof(HasEWPDesign));

                    SetDesignUsage(_hasEWPDesign, DesignUsageTypes.SingleMember);
                }
            }
        }

        /// <summary>
        /// Needs the design-values licence and at least one design usage, either stored on the
        /// handle or ticked on this row.
        /// </summary>
        public bool AreDesignValuesEnabled
        {
            get
            {
                return 
                    _parent.Parent.IsLicensedDesignValues && 
                    (HasDesignUsage || _hasEWPDesign || _hasTrussDesign);
            }
        }

        public bool IsReadOnlyDesignValues
        {
            get
            {
                // Any one condition is enough. For example, a licensed, modifiable material with
                // design values but with both checkboxes cleared is still read-only.
                return 
                    !_parent.Parent.IsLicensedDesignValues || 
                    !IsModifiable || 
                    !HasDesignValues ||
                    (!_hasEWPDesign && !_hasTrussDesign);
            }
        }

        public bool IsDesignUsageEnabled { get { return _parent.Parent.IsLicensedDesignValues && IsModifiable; } }

        /// <summary>
        /// Follows the handle's Altered flag, which also decides whether Apply writes property and
        /// design values.
        /// </summary>
        public bool IsModifiable { get { return _material.Altered; } }

        internal IEnumerable<PropertyEditHandle> Properties
        {
            get
            {
                // Built once, so each edit handle is subscribed to OnPropertyDataChanged only
                // once; non-user-defined materials get an empty list.
                if (_properties is null)
                {
                    UserDefinedMaterialHandle mat = UserDefinedMaterial;

                    if (mat != null)
                    {
                        _properties = mat.GetEditProperties(_parent.MaterialPropertyTypes, true).ToList();
                        foreach (PropertyEditHandle prop in _properties)
                        {
                            prop.PropertyChanged += OnPropertyDataChanged;
                        }
                    }
                    else
                    {
                        _properties = new List<PropertyEditHandle>();
                    }
                }
                return _properties;
            }
        }

        public UserDefinedMaterial V4Material
        {
            get
            {
                if (_v4material is null)
                {
                    // Created from the handle once and cast; later edits to this row are copied
                    // into it rather than rebuilding it.
                    _v4material = (UserDefinedMaterial)MaterialExchange.CreateMaterial(_material);
                }
                return _v4material;
            }
        }

        private readonly MaterialType _materialType;
        public MaterialType MaterialClassType { get { return _materialType; } }

        private readonly string _materialTypeDisplay;
        public string MaterialClassTypeDisplay { get { return _materialTypeDisplay; } }

        public bool ShowDesignCategory { get { return _showDesignCategory; } }
        public IEnumerable<ConsiderGroupHandle> ConsiderLists
        {
            get { return _considerLists; }
            // Copied into a new list so that Apply clearing it does not affect the caller's
            // sequence.
            set { _considerLists = value.ToList(); }
        }

        public DelegateCommand AddLengthCommand { get; private set; }
        public DelegateCommand DeleteLengthCommand { get; private set; }
        #endregion

        private void OnAddLength()
        {
            AddCustomLength addCustomLengthView = new AddCustomLength(this, false);
            // Gives the dialog the view's window handle as its owner, and passes this item so
            // lengths can be created through ICreatesCustomLengths.
            MaterialManagementUIHelpers.SetParentWinHnd(addCustomLengthView, _parent.Parent.View.Handle);
            addCustomLengthView.ShowDialog();
        }

        private void OnDeleteLength()
        {
            // Only rows that report CanDelete are removed, and the row's own Delete runs before it
            // leaves the visible list.
            if (null != _selectedPartCode && _selectedPartCode.CanDelete)
            {
                _selectedPartCode.Delete();
                _partCodes.Remove(_selectedPartCode);
            }
        }

        private void OnPropertyDataChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_v4material != null)
            {
                PropertyEditHandle property = sender as PropertyEditHandle;

                if (property != null)
                {
                    // Finds the V4Material value whose property id matches the edited property's
                    // type id; if none matches, nothing is copied.
                    IMaterialPropertyValue update = _v4material.MaterialPropertyValues.FirstOrDefault(mpv => mpv.MaterialProperty.Id == property.PropertyTypeID);

                    if (update != null)
                    {
                        update.Value = property.Value;
                    }
                }
            }

            // Raised even when no V4Material exists, so bindings to Properties always refresh.
            OnPropertyChanged("Properties");
        }

        public void CreateCustomLengths(StockLengthUsageTypes usage, IEnumerable<float> lengths)
        {
            if (lengths is null)
            {
                throw new ArgumentNullException("lengths");
            }

            // Either flag is enough; for example, Regular alone passes, while a usage containing
            // neither flag throws.
            if (!usage.HasFlag(StockLengthUsageTypes.Regular) && !usage.HasFlag(StockLengthUsageTypes.Turboweb))
            {
                throw new ArgumentOutOfRangeException("usage", "At a minimum, usage must include at least one of Usage.Regular or Usage.TurboWeb.");
            }

            MaterialPartCodeItem selectNewPartCodeItem = null;

            foreach (float length in lengths)
            {
                // Lengths at or below the tolerance, including zero and negatives, are ignored
                // without error.
                if (length > _tolerance)
                {
                    StockLength stockLength = new StockLength(length, usage);

                    // The search starts at 1 to skip the leading row, which has no stock length.
                    int index = 1;

                    // Linear insertion search. With rows [lead, 10, 14], adding 12 stops at index
                    // 2, because 14 is not less than 12.
                    while (index < _partCodes.Count && _stockLengthComparer.Compare(_partCodes[index].StockLength, stockLength) < 0)
                    {
                        ++index;
                    }

                    // A zero compare means the length already exists within tolerance, so it is
                    // skipped; for example, adding 14 again stops at index 2 and compares equal.
                    if (index >= _partCodes.Count || _stockLengthComparer.Compare(_partCodes[index].StockLength, stockLength) != 0)
                    {
                        PartCodeItemHandle newPartCodeItemHandle = new PartCodeItemHandle(stockLength, new PartCodeValueHandle());
                        _partCodeHandle.PartCodeItemCollection.Add(newPartCodeItemHandle);

                        MaterialPartCodeItem newPartCodeItem = new MaterialPartCodeItem(this, _partCodeHandle, newPartCodeItemHandle, false);

                        // An index equal to Count means the new length is the largest, such as 20
                        // in the example above, so it is appended.
                        if (index < _partCodes.Count)
                        {
                            _partCodes.Insert(index, newPartCodeItem);
                        }
                        else
                        {
                            _partCodes.Add(newPartCodeItem);
                        }

                        // Only the first row added in this call becomes the selection.
                        if (selectNewPartCodeItem is null)
                        {
                            selectNewPartCodeItem = newPartCodeItem;
                        }
                    }
                }
            }

            if (selectNewPartCodeItem != null)
            {
                SelectedPartCode = selectNewPartCodeItem;
            }

            // Set even when every length was skipped.
            _parent.Parent.HasChanges = true;
        }

        private void SetDesignUsage(bool setFlag, DesignUsageTypes designUsageFlag)
        {
            if (_material is IDesignUsageMaterialHandle designUsageMaterial)
            {
                DesignUsageTypes usage = designUsageMaterial.DesignUsage;
                // Sets or clears one bit. For example, Truss|SingleMember with Truss cleared
                // leaves SingleMember.
                designUsageMaterial.DesignUsage = setFlag ? (usage | designUsageFlag) : (usage & ~designUsageFlag);
            }

            if (_v4material is UserDefinedRectangular userDefinedRectangular)
            {
                DesignUsage designUsage = userDefinedRectangular.DesignUsage;
                // Applies the same bit to the rectangular V4Material by casting between the two
                // usage enums, which depends on their numeric values matching.
                userDefinedRectangular.DesignUsage = setFlag ? (designUsage | (DesignUsage)designUsageFlag) : (designUsage & ~(DesignUsage)designUsageFlag);
            }

            OnPropertyChanged(nameof(AreDesignValuesEnabled));
            OnPropertyChanged(nameof(IsReadOnlyDesignValues));

            // The parent reloads design values only after both flags and both notifications are
            // updated.
            _parent.LoadDesignValues();
        }

        public IDesignValues GetDesignValues(DesignStandard designStandard)
        {
            UserDefinedMaterialHandle userDefinedMaterial = UserDefinedMaterial;

            // Returns null for non-user-defined materials, materials without design values, or
            // handles that are not design materials.
            if (userDefinedMaterial is null || !userDefinedMaterial.HasDesignValues || !(_material is IDesignMaterialHandle designMaterial))
            {
                return null;
            }

            // Any earlier result, including a null one, is returned from the cache.
            if (_designValuesLookup.TryGetValue(designStandard, out IDesignValues designValues))
            {
                return designValues;
            }

            byte designCode = designStandard.DesignCode;
            DesignDataHandle designDataHandle = designMaterial.DesignDataCollection.FindByDesignCode(designCode);

            if (designDataHandle is null)
            {
                // Without stored data, defaults come from the provider for this material class
                // type. This may build V4Material, and yields null if the provider is not
                // modifiable.
                MaterialClassType type = V4Material.MaterialClassType;

                designValues = (global::EngineeringProperties.EngineeringPropertiesFactory.Instance
                    .GetPropertiesForDesignCode((LormeNix.EngineeringInterfaces.DesignStandard)designCode)
                    .GetProvider(type) as IBasicModifiableProvider)?
                    .CreateDefaultProperties(V4Material);
            }
            else
            {
                // Stored data is rebuilt from its XML and the type name recorded with it.
                designValues = DesignValuesBase.FromXml(designDataHandle.DesignValuesXml, designDataHandle.DesignValuesTypeName);
            }

            // Safe to Add, because the TryGetValue miss above means the key is absent.
            _designValuesLookup.Add(designStandard, designValues);

            return designValues;
        }

        /// <summary>
        /// Writes each cached standard's values into design data, comparing them against fresh
        /// provider defaults.
        /// </summary>
        private void ApplyDesignValues()
        {
            UserDefinedMaterialHandle userDefinedMaterial = UserDefinedMaterial;

            if (userDefinedMaterial != null && userDefinedMaterial.HasDesignValues && _material is IDesignMaterialHandle designMaterial)
            {
                string typeName = null;

                foreach (KeyValuePair<DesignStandard, IDesignValues> pair in _designValuesLookup)
                {
                    byte designCode = pair.Key.DesignCode;
                    MaterialClassType type = V4Material.MaterialClassType;

                    IBasicModifiableProvider provider = global::EngineeringProperties.EngineeringPropertiesFactory.Instance
                        .GetPropertiesForDesignCode((LormeNix.EngineeringInterfaces.DesignStandard)designCode)
                        .GetProvider(type) as IBasicModifiableProvider;

                    // Standards whose provider is not modifiable are skipped.
                    if (provider != null)
                    {
                        IDesignValues dvalues = provider.CreateDefaultProperties(V4Material);

                        DesignDataHandle designDataHandle = designMaterial.DesignDataCollection.FindByDesignCode(designCode);

                        // Values equal to the provider defaults create no new design-data entry,
                        // but an existing entry is still overwritten with them.
                        if (!dvalues.Equals(pair.Value) || designDataHandle != null)
                        {
                            if (designDataHandle is null)
                            {
                                designDataHandle = new DesignDataHandle(_material.Id, designCode);
                                designMaterial.DesignDataCollection.Add(designDataHandle);
                            }

                            // ToXml returns the type name through typeName, and it is stored next
                            // to the XML so FromXml can rebuild the same type later.
                            designDataHandle.SetDesignValues(pair.Value.ToXml(out typeName), typeName, pair.Value.DesignableTypes);
                        }
                    }
                }
            }
        }

        public void ApplyPartCode(PartCodeValueHandle partCodeValue)
        {
            // Copies only when either side has a value, so copying between two empty values leaves
            // the handle untouched.
            if (_partCodeHandle.PartCodeValue.HasValue || partCodeValue.HasValue)
            {
                _partCodeHandle.PartCodeValue.Text = partCodeValue.Text;
                _partCodeHandle.PartCodeValue.InventoryUnitId = partCodeValue.InventoryUnitId;
                _partCodeHandle.PartCodeValue.IsSpecialOrder = partCodeValue.IsSpecialOrder;
            }
        }

        public void Apply(MaterialSelectorItem selectedMaterial, MaterialCategoryInventoryHandle inventory)
        {
            // The row counts as active when its material was altered or it is the selected
            // material; consider-list membership below also forces it active.
            bool isActive = this.IsModifiable || (this == selectedMaterial);

            // Only property lists that were built are applied, and only for altered materials.
            if (_material.Altered && _properties != null)
            {
                foreach (PropertyEditHandle prop in _properties)
                {
                    prop.Apply();
                }
            }

            if (_material.Altered)
            {
                ApplyDesignValues();
            }

            if (_considerLists.Any())
            {
                foreach (ConsiderGroupHandle group in _considerLists)
                {
                    group.MaterialList.Add(_material.Key);
                }

                isActive = true;

                _considerLists.Clear();
            }

            bool hasPartCodeValue = false;

            if (_partCodes != null)
            {
                // Every row is applied, while hasPartCodeValue records whether any row held a
                // value before the empty ones are cleared out.
                foreach (MaterialPartCodeItem item in _partCodes)
                {
                    if (item.PartCodeValue.HasValue)
                    {
                        hasPartCodeValue = true;
                    }

                    item.Apply();
                }

                // Copied to a list first so the collection can be changed inside the loop.
                List<PartCodeItemHandle> emptyPartCodeItems = _partCodeHandle.PartCodeItemCollection.Where(pc => string.IsNullOrWhiteSpace(pc.PartCodeValue.Text)).ToList();

                if (emptyPartCodeItems.Any())
                {
                    foreach (PartCodeItemHandle partCodeItem in emptyPartCodeItems)
                    {
                        MaterialPartCodeItem item = _partCodes.FirstOrDefault(pc => pc.Id == partCodeItem.Id);

                        // Empty entries stay in place unless their row can be deleted.
                        if (item != null && item.CanDelete)
                        {
                            _partCodeHandle.PartCodeItemCollection.Remove(partCodeItem);
                            _partCodes.Remove(item);
                        }
                    }

                    // If the selected row was removed, the selection falls back to the leading
                    // row, which is never among the removed entries.
                    if (_selectedPartCode is null || !_partCodes.Contains(_selectedPartCode))
                    {
                        SelectedPartCode = _partCodes.First();
                    }
                }
            }
            else
            {
                if (_partCodeValue.HasValue)
                {
                    hasPartCodeValue = true;
                }

                // Copies the three fields onto the handle's own part-code value.
                _partCodeHandle.PartCodeValue.Text = _partCodeValue.Text;
                _partCodeHandle.PartCodeValue.InventoryUnitId = _partCodeValue.InventoryUnitId;
                _partCodeHandle.PartCodeValue.IsSpecialOrder = _partCodeValue.IsSpecialOrder;
            }

            // A handle created by the constructor is registered with the category only once a
            // value exists, and never twice.
            if (hasPartCodeValue && _parent.MaterialCategoryPartCodes.FindByMaterialID(_material.Id) is null)
            {
                _parent.MaterialCategoryPartCodes.Insert(_partCodeHandle);
            }

            // Only ever sets the flag to true; an inactive row leaves any existing inventory entry
            // as it is.
            if (isActive && inventory != null)
            {
                inventory[this.Handle.Id] = true;
            }
        }

        public void RefreshAfterCommit()
        {
            // Rows exist only for stock-length categories, so otherwise there is nothing to
            // refresh.
            if (_partCodes != null)
            {
                foreach (MaterialPartCodeItem item in _partCodes)
                {
                    item.RefreshAfterCommit();
                }
            }
        }
    }
}
