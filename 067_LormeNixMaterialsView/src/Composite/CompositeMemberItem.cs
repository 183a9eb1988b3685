/*
 * Edits one CompositeMemberHandle on behalf of a CompositeElementViewModel: selected category,
 * selected material, quantity, length and their formulas, each written straight back into the
 * handle with a property-change notification. The constructor builds a per-category cache of list
 * items, then resolves the handle's category and material, falling back to the first available
 * ones and writing that fallback into the handle. Material lists are filled lazily the first time
 * MaterialItems is read for a category, sorted by name. A material missing from the category's
 * listing may be inserted first as a not-in-inventory item, and RemoveTemporaryMaterial drops it
 * again when the selection moves. CategoryItem wraps a material category or an application
 * category and gathers its non-obsolete materials, while MemberMaterialItem wraps one material as
 * a list entry.
 */
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.UnitConversions;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace LormeNix.Materials.View.Composite
{
    public class CompositeMemberItem : HandleBase
    {
        private readonly CompositeElementViewModel _parentViewModel;
        private readonly CompositeMemberHandle _handle;

        /// <summary>
        /// Keys are the parent's categories that had materials at construction. Each list starts
        /// empty and is filled by MaterialItems the first time that category is selected.
        /// </summary>
        private readonly Dictionary<CategoryItem, List<MemberMaterialItem>> _materialItemsByCategoryItems;

        private CategoryItem _selectedCategory;
        private MemberMaterialItem _selectedMaterial;
        private Formula _quantityFormula;
        private float _length;
        private Formula _lengthFormula;
        private Visibility _lengthFormulaVisibility;
        private bool _isLengthEnabled;

        public CompositeMemberItem(CompositeElementViewModel parentViewModel, CompositeMemberHandle handle)
        {
            _parentViewModel = parentViewModel;
            _handle = handle;
            _materialItemsByCategoryItems = new Dictionary<CategoryItem, List<MemberMaterialItem>>();
            // Reading category.MaterialItems here triggers GetMaterials for every category, which
            // may return null; null or empty categories get no key and never appear in
            // CategoryItems.
            foreach (var category in _parentViewModel.CompositeMemberCategoryItems)
            {
                if (category.MaterialItems is not null && category.MaterialItems.Any())
                {
                    _materialItemsByCategoryItems.Add(category, new List<MemberMaterialItem>());
                }
            }
            // The handle's category is matched by id. Otherwise the first category is used and its
            // id written back; with no categories the field stays null and the handle is
            // unchanged.
            _selectedCategory = CategoryItems.FirstOrDefault(c => c.Id == handle.CategoryId);
            if (_selectedCategory == null)
            {
                _selectedCategory = CategoryItems.FirstOrDefault();
                if (_selectedCategory != null)
                {
                    handle.CategoryId = _selectedCategory.Id;
                }
            }
            // Reading MaterialItems with a category selected fills that category's cached list.
            // Materials are matched on EntityID only, and the fallback key is written into the
            // handle.
            _selectedMaterial = MaterialItems.FirstOrDefault(m => m.ParentMaterialKey.EntityID == handle.MaterialKey.EntityID);
            if (_selectedMaterial == null)
            {
                _selectedMaterial = MaterialItems.FirstOrDefault();
                if (_selectedMaterial != null)
                {
                    handle.MaterialKey = _selectedMaterial.ParentMaterialKey;
                }
            }
            // The field initializer value of 1 is overwritten here by the handle's stored
            // quantity.
            _quantity = _handle.QuantityValue;
            _quantityFormula = _parentViewModel.FindFormula(_handle.QuantityFormulaId);
            _length = _handle.LengthValue;
            _lengthFormula = _parentViewModel.FindFormula(_handle.LengthFormulaId);
            // Sets length visibility and enabled state from the material just resolved.
            UpdateLengthVisibility();
        }

        public CompositeMemberHandle Handle
        {
            get { return _handle; }
        }

        public bool IsInCurrentConfiguration
        {
            // Membership is kept in the parent view model, keyed by the handle id, not in this
            // item.
            get { return _parentViewModel.IsMemberInConfiguration(_handle.Id); }

            set
            {
                // Assigning the current state does nothing, so the parent is never asked to add or
                // remove twice.
                if (value == IsInCurrentConfiguration)
                {
                    return;
                }
                if (value)
                {
                    _parentViewModel.AddMemberToConfiguration(_handle.Id);
                }
                else
                {
                    _parentViewModel.RemoveMemberFromConfiguration(_handle.Id);
                }
                OnPropertyChanged("IsInCurrentConfiguration");
                // Raised on the handle too, so views bound to the handle rather than this item
                // refresh.
                _handle.ForcePropertyChanged("IsInCurrentConfiguration");
            }
        }

        //
        // Category items
        #region Category Items

        public IEnumerable<CategoryItem> CategoryItems
        {
            get { return _materialItemsByCategoryItems.Keys; }
        }

        public CategoryItem SelectedCategory
        {
            get { return _selectedCategory; }

            set
            {
                if (value == _selectedCategory)
                {
                    return;
                }
                // A temporary item belongs to the old category's list, so it is removed first.
                // This clears _selectedMaterial when that item was selected, and the search below
                // then falls back to the first item.
                RemoveTemporaryMaterial();
                _selectedCategory = value;
                // Guid.Empty is stored when the category is cleared.
                _handle.CategoryId = ((_selectedCategory != null) ? _selectedCategory.Id : Guid.Empty);
                OnPropertyChanged("SelectedCategory");
                OnPropertyChanged("MaterialItems");
                // Keep selected material
                var newSelection = _selectedMaterial == null ? null : MaterialItems.FirstOrDefault(m => m.ParentMaterialKey.EntityID == _selectedMaterial.ParentMaterialKey.EntityID);
                // Example: switching from A to B, where B also lists the selected material's
                // EntityID, finds B's own item for it; otherwise B's first item is chosen.
                if (newSelection == null)
                {
                    newSelection = MaterialItems.ToList().FirstOrDefault();
                }
                // Each category has its own item objects, so a found match is a different
                // reference and goes through SelectedMaterial, which updates the handle's key. The
                // else branch is reached when no material was selected and B has none either.
                if (!ReferenceEquals(_selectedMaterial, newSelection))
                {
                    SelectedMaterial = newSelection;
                }
                else
                {
                    OnPropertyChanged("MemberValue");
                }
            }
        }

        #endregion

        //
        // Material items
        #region Material Items

        public IEnumerable<MemberMaterialItem> MaterialItems
        {
            // Shows the wait cursor while lists may be built, and the finally block resets it even
            // if loading throws.
            get
            {
                if (_selectedCategory != null)
                {
                    try
                    {
                        if (_parentViewModel.View is not null)
                        {
                            _parentViewModel.View.Cursor = Cursors.Wait;
                        }
                        // Get items from cache and load them if necessary
                        if (_materialItemsByCategoryItems.TryGetValue(_selectedCategory, out var materials) && !materials.Any() && _selectedCategory.MaterialItems != null)
                        {
                            // A list is built only while the cached list is still empty and the
                            // category reports materials. Items are ordered with string.Compare on
                            // Name.
                            materials = _selectedCategory.MaterialItems.Select(mh => new MemberMaterialItem(this, mh)).ToList();
                            materials.Sort((x, y) => string.Compare(x.Name, y.Name));
                            // If we are editing from a list of elements category and material may not
                            // be included in the listing. In this case, it must be added, but ideally
                            // it would occur at the top of it's respective category.
                            if ((!_handle.MaterialKey.EntityID.Equals(Guid.Empty)) && !_selectedCategory.MaterialItems.Any(m => m.Key.EntityID == _handle.MaterialKey.EntityID))
                            {
                                // Only done when the handle names a non-empty material absent from
                                // this category. It is found directly in a material category, or
                                // by full key for an application category, and only when the
                                // selected category's id equals the handle's category id.
                                MaterialHandle materialHandle = null;
                                if (_selectedCategory.MaterialCategory != null)
                                {
                                    if (_selectedCategory.MaterialCategory.Id == _handle.CategoryId)
                                    {
                                        materialHandle = _selectedCategory.MaterialCategory.FindMaterial(_handle.MaterialKey.EntityID);
                                    }
                                }
                                else if ((_selectedCategory.ApplicationCategory != null) && (_selectedCategory.ApplicationCategory.Id == _handle.CategoryId))
                                {
                                    var matKey = new MaterialKey(_handle.MaterialKey.MaterialCategoryKey, _handle.MaterialKey.EntityID);
                                    materialHandle = MMSController.DataHandle.MaterialCategoryCollection[matKey];
                                }
                                if (materialHandle is not null)
                                {
                                    // Inserted at the top with inInventory false, which marks it
                                    // as temporary for RemoveTemporaryMaterial.
                                    materials.Insert(0, new MemberMaterialItem(this, materialHandle, false));
                                }
                            }
                            if (materials.Any())
                            {
                                // An empty result is not stored, so the cached list stays empty
                                // and the next read tries to load again.
                                _materialItemsByCategoryItems[_selectedCategory] = materials.ToList();
                            }
                        }
                        if (materials.Any())
                        {
                            // Returns the cached list itself, so every caller sees the same
                            // instance until it is replaced.
                            return materials;
                        }
                    }
                    finally
                    {
                        if (_parentViewModel.View is not null)
                        {
                            _parentViewModel.View.Cursor = null;
                        }
                    }
                }
                // With no category or no items the result is an empty sequence, never null.
                return Enumerable.Empty<MemberMaterialItem>();
            }
        }

        public MemberMaterialItem SelectedMaterial
        {
            get { return _selectedMaterial; }

            set
            {
                // Null assignments are ignored, so this setter can replace a selection but never
                // clear it; only RemoveTemporaryMaterial clears the field.
                if (value == null)
                {
                    return;
                }
                if (value == _selectedMaterial)
                {
                    return;
                }
                // Runs after the equality checks, while _selectedMaterial still refers to the
                // outgoing item, so that item is removed if it was temporary.
                RemoveTemporaryMaterial();
                _selectedMaterial = value;
                _handle.MaterialKey = ((_selectedMaterial != null) ? _selectedMaterial.ParentMaterialKey : MaterialKey.Empty);
                // Length visibility depends on the new material's category, so it is recomputed
                // before notifying.
                UpdateLengthVisibility();
                OnPropertyChanged("SelectedMaterial");
                OnPropertyChanged("MemberValue");
            }
        }
        #endregion

        //
        // Quantity
        #region Quantity

        private short _quantity = 1;

        public short Quantity
        {
            get { return _quantity; }
            set
            {
                if (value == _quantity)
                {
                    return;
                }
                _quantity = value;
                OnPropertyChanged("Quantity");
                // The handle is updated after the notification; the value is limited to the short
                // range.
                _handle.QuantityValue = _quantity;
            }
        }

        public Formula QuantityFormula
        {
            get { return _quantityFormula; }
            set
            {
                if (value == _quantityFormula)
                {
                    return;
                }
                _quantityFormula = value;
                OnPropertyChanged("QuantityFormula");
                // Clearing the formula stores Guid.Empty as the handle's formula id.
                _handle.QuantityFormulaId = (_quantityFormula != null ? _quantityFormula.Id : Guid.Empty);
            }
        }
        #endregion

        //
        // Length
        #region Length

        public float Length
        {
            get { return _length; }
            set
            {
                // Floats are compared exactly, so any change in the value is written to the
                // handle.
                if (value == _length)
                {
                    return;
                }
                _length = value;
                OnPropertyChanged("Length");
                _handle.LengthValue = _length;
            }
        }

        public Formula LengthFormula
        {
            get { return _lengthFormula; }
            set
            {
                if (value == _lengthFormula)
                {
                    return;
                }
                _lengthFormula = value;
                OnPropertyChanged("LengthFormula");
                _handle.LengthFormulaId = (_lengthFormula != null ? _lengthFormula.Id : Guid.Empty);
            }
        }

        /// <summary>
        /// Read-only to bindings; only UpdateLengthVisibility changes it and raises its
        /// notification.
        /// </summary>
        public Visibility LengthFormulaVisibility
        {
            get { return _lengthFormulaVisibility; }
        }

        public bool IsLengthEnabled
        {
            get { return _isLengthEnabled; }
        }

        #endregion

        ///////////////
        // Class
        #region CategoryItem

        public class CategoryItem
        {
            private readonly CompositeElementViewModel _parentViewModel;
            private readonly MaterialCategoryHandle _materialCategory;
            private readonly ApplicationCategoryHandle _applicationCategory;
            private readonly Guid _id;
            private readonly string _name;
            private readonly IEnumerable<MaterialKey> _materialKeys;

            /// <summary>
            /// Materials found by GetMaterials, keyed by entity id. While empty, every read of
            /// MaterialItems runs the lookup again.
            /// </summary>
            private readonly Dictionary<Guid, MaterialHandle> _materialItems = new();

            public MaterialCategoryHandle MaterialCategory
            {
                get { return _materialCategory; }
            }

            public ApplicationCategoryHandle ApplicationCategory
            {
                get { return _applicationCategory; }
            }

            public Guid Id
            {
                get { return _id; }
            }

            public string Name
            {
                get { return _name; }
            }

            public IEnumerable<MaterialHandle> MaterialItems
            {
                get
                {
                    // Loads on first use; GetMaterials returns null when it finds nothing, so
                    // callers must accept null.
                    if (!_materialItems.Any())
                    {
                        return GetMaterials();
                    }
                    return _materialItems.Values;
                }
            }

            private IEnumerable<MaterialHandle> GetMaterials()
            {
                var data = MaterialApi.Instance.DataHandle;
                if (_materialCategory != null)
                {
                    // Only the keys given at creation are looked up in this category and obsolete
                    // materials are skipped; a repeated entity id would make Dictionary.Add throw.
                    if (_materialKeys?.Any() == true)
                    {
                        // using HandleCollection[Guid] has been very slow in select loops
                        foreach (var key in _materialKeys)
                        {
                            var material = _materialCategory.FindMaterial(key.EntityID);
                            if (!material.IsObsolete)
                            {
                                _materialItems.Add(material.Key.EntityID, material);
                            }
                        }
                    }
                }
                else if (_applicationCategory != null)
                {
                    // The application-category branch depends on the parent's MaterialsLookup and
                    // yields null until it exists.
                    if (_parentViewModel.MaterialsLookup is null)
                    {
                        return null;
                    }
                    var materialKeyArrays = _parentViewModel.MaterialsLookup.Select(ml => ml.Value);
                    if (materialKeyArrays != null)
                    {
                        foreach (var materialKeys in materialKeyArrays)
                        {
                            MaterialCategoryHandle materialCategory = null;
                            // The category found from an array's first key is used to look up
                            // every key in that array.
                            var categoryId = materialKeys.FirstOrDefault()?.MaterialCategoryKey;
                            if (categoryId.HasValue)
                            {
                                materialCategory = data.MaterialCategoryCollection.Find(categoryId.Value);
                            }
                            // An array is skipped when its category is unknown or not applicable
                            // here, and each material must also be non-obsolete and applicable to
                            // the application category.
                            if ((materialCategory is not null) && materialCategory.IsApplicable(_applicationCategory))
                            {
                                foreach (var materialKey in materialKeys)
                                {
                                    var material = materialCategory.FindMaterial(materialKey.EntityID);
                                    if (!material.IsObsolete && _applicationCategory.IsApplicable(material))
                                    {
                                        _materialItems.Add(material.Key.EntityID, material);
                                    }
                                }
                            }
                        }
                    }
                }
                // Returns null rather than an empty sequence when nothing qualified.
                if (!_materialItems.Any())
                {
                    return null;
                }
                return _materialItems.Values;
            }

            /// <summary>
            /// Constructors are private, so instances are made through Create; id and name come
            /// from the material category.
            /// </summary>
            private CategoryItem(CompositeElementViewModel parentViewModel, MaterialCategoryHandle materialCategory, MaterialKey[] materialKeys) 
            {
                _parentViewModel = parentViewModel;
                _materialCategory = materialCategory;
                _applicationCategory = null;
                _id = _materialCategory.Id;
                _name = _materialCategory.Name;
                _materialKeys = materialKeys;
            }

            private CategoryItem(CompositeElementViewModel parentViewModel, string fullName, ApplicationCategoryHandle applicationCategory)
            {
                _parentViewModel = parentViewModel;
                _materialCategory = null;
                _applicationCategory = applicationCategory;
                _id = _applicationCategory.Id;
                _name = fullName;
                _materialKeys = null;
            }

            public static CategoryItem Create(DataHandle data, CompositeElementViewModel parentViewModel, MaterialCategoryHandle materialCategory, MaterialKey[] materialKeys)
            {
                return new CategoryItem(parentViewModel, materialCategory, materialKeys);
            }

            public static CategoryItem Create(DataHandle data, CompositeElementViewModel parentViewModel, ApplicationCategoryHandle appCat)
            {
                // The display name is the application category's full name from the collection,
                // not its own name.
                var fullName = data.ApplicationCategoryCollection.FullName(appCat);
                return new CategoryItem(parentViewModel, fullName, appCat);
            }
        }
        #endregion

        ///////////////
        // Class
        #region MemberMaterialItem

        public class MemberMaterialItem
        {
            /// <summary>
            /// A list entry for one material; the key is copied at construction and used for all
            /// matching.
            /// </summary>
            private CompositeMemberItem _parentMember;
            private MaterialHandle _parentMaterial;
            private MaterialKey _parentMaterialKey;
            private bool _inInventory;
            /// <summary>
            /// Guards Select so that a nested call made while the assignment is running does not
            /// assign again.
            /// </summary>
            private bool _lock = false;

            public MaterialKey ParentMaterialKey
            {
                get { return _parentMaterialKey; }
            }

            public string Name
            {
                // Used both for display and for the name sort in MaterialItems.
                get { return _parentMaterial.OriginalName; }
            }

            public bool InInventory
            {
                get { return _inInventory; }
            }

            public MemberMaterialItem(CompositeMemberItem parentMember, MaterialHandle parentMaterial, bool inInventory = true)
            {
                _parentMember = parentMember;
                _parentMaterial = parentMaterial;
                _parentMaterialKey = parentMaterial.Key;
                _inInventory = inInventory;
            }

            public void Select()
            {
                if (_lock)
                {
                    return;
                }
                _lock = true;
                // Goes through the SelectedMaterial setter, so a temporary item is removed and the
                // handle updated as for any selection.
                _parentMember.SelectedMaterial = this;
                _lock = false;
            }
        }
        #endregion

        ///////////////
        // Class
        #region Helpers

        private void UpdateLengthVisibility()
        {
            // With no material, the length formula is hidden and length is disabled.
            if (_selectedMaterial == null)
            {
                _lengthFormulaVisibility = Visibility.Collapsed;
                _isLengthEnabled = false;
            }
            else
            {
                // Length applies only when the material's own category, found by its category key,
                // is a stock-length category.
                var materialCategory = MaterialApi.Instance.DataHandle.MaterialCategoryCollection.Find(_selectedMaterial.ParentMaterialKey.MaterialCategoryKey);
                _lengthFormulaVisibility = materialCategory.IsStockLength ? Visibility.Visible : Visibility.Collapsed;
                _isLengthEnabled = materialCategory.IsStockLength;
            }
            OnPropertyChanged("LengthFormulaVisibility");
            OnPropertyChanged("IsLengthEnabled");
        }

        private void RemoveTemporaryMaterial()
        {
            // Acts only on a selected not-in-inventory item, which is the item inserted by
            // MaterialItems.
            if ((_selectedCategory == null) || (_selectedMaterial == null) || _selectedMaterial.InInventory)
            {
                return;
            }
            if (_materialItemsByCategoryItems.TryGetValue(_selectedCategory, out var materials))
            {
                // Example: item T was inserted at index 0 and selected, and the user picks M. T is
                // removed here and the field cleared, then the setter assigns M and the handle
                // key. T is not re-added because the cached list is non-empty and is never
                // rebuilt.
                materials.Remove(_selectedMaterial);
                _selectedMaterial = null;
                // Stores a fresh copy of the list and raises MaterialItems, so bindings pick up a
                // new instance without the removed item.
                _materialItemsByCategoryItems[_selectedCategory] = materials.ToList();
                OnPropertyChanged("MaterialItems");
            }
        }
        #endregion
    }
}
