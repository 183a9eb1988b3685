/*
 * Lets the user build hybrid materials from timber materials of the same size and stage them for
 * saving into the hybrid category. The constructor picks a timber category, builds an Id-to-timber
 * lookup and wires the grid commands. InitModel must then call LoadAvailables, which rebuilds the
 * available grid's columns and rows. The filter setters only rebuild the filtered rows. Selection
 * commands fill _selectedAvailables and _selectedHybrids, and the New and Auto commands turn the
 * selection into pending hybrids in _hybridMaterials after duplicate and obsolete checks. Apply
 * calls Save, which writes the pending hybrids into the hybrid category, its application
 * categories and the inventory, then empties the pending list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Xpf.Grid;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.Resources;
using Prism.Commands;

namespace LormeNix.Materials.View.UserDefined
{
    public class HybridMaterialViewModel : ValidatableViewModel
    {
        #region Fields

        /// <summary>
        /// LoadAvailables never removes the columns below this index, and it inserts property
        /// columns right after them.
        /// </summary>
        private const int NumberOfColumnsToKeepOnLeftSource = 1;
        /// <summary>
        /// Same rule as NumberOfColumnsToKeepOnLeftSource, applied to the hybrid grid in
        /// LoadHybrids.
        /// </summary>
        private const int NumberOfColumnsToKeepOnLeftHybrid = 1;

        /// <summary>
        /// LoadAvailables and LoadHybrids reach the grids' column collections through this field
        /// and do nothing while it is null.
        /// </summary>
        private HybridMaterialWindow _view;
        private UserDefinedViewModel _parentViewModel;

        // Application Categories
        private List<ApplicationCategoryHandle> _appCats;

        // Timber
        private Dictionary<Guid, TimberHandle> _timberLookup;

        // Hybrid Lumber
        private HybridCategoryHandle _hybridMaterialCategory;

        // Material Categories
        private TimberCategoryHandle[] _materialCategories;
        /// <summary>
        /// Drives the licensed materials listed, the inventory lookup in BuildFilteredList and the
        /// application categories that Save marks.
        /// </summary>
        private TimberCategoryHandle _selectedMaterialCategory;

        // Inventory Management
        private InventoryFilter _selectedInventoryFilter;

        // Consider By
        private List<ConsiderGroupItem> _considerGroups;
        /// <summary>
        /// The first entry of _considerGroups means no consider filter, because BuildFilteredList
        /// compares against _considerGroups[0] by reference.
        /// </summary>
        private ConsiderGroupItem _selectedConsiderGroup;

        // Available Lumber
        private List<MaterialDisplayHandle> _availableMaterials;
        /// <summary>
        /// Holds the same item objects as _availableMaterials, so renumbering Order in the setter
        /// changes those shared items.
        /// </summary>
        private ObservableCollection<MaterialDisplayHandle> _filteredMaterials;
        /// <summary>
        /// Replaced wholesale on each grid selection change and cleared by LoadAvailables, so it
        /// never refers to rows from an earlier category.
        /// </summary>
        private List<MaterialDisplayHandle> _selectedAvailables;

        // Hybrid Members
        private bool _isTwoMaterialCombination;
        /// <summary>
        /// The two combination flags are independent: both true means pairs and triples are
        /// generated. The public mode properties map the three allowed states onto them.
        /// </summary>
        private bool _isThreeMaterialCombination;
        /// <summary>
        /// Each AllowMixed flag is read by CheckCanAdd. When it is false, that attribute of every
        /// later member must equal the first member's.
        /// </summary>
        private bool _allowMixedSpecies;
        private bool _allowMixedGrade;
        private bool _allowMixedCondition;
        private bool _allowMixedTreatment;

        // Hybrid
        private ObservableCollection<MaterialDisplayHandle> _hybridMaterials;
        /// <summary>
        /// Filled by OnSelectionHybrid from the hybrid grid. OnRemoveHybrid removes these items
        /// from _hybridMaterials.
        /// </summary>
        private List<MaterialDisplayHandle> _selectedHybrids;
        /// <summary>
        /// Set to true whenever the pending list gains or loses items, and set to false after a
        /// successful Save.
        /// </summary>
        private bool _canApply;
        /// <summary>
        /// Becomes true after the first successful Save and is not reset anywhere in this class.
        /// </summary>
        private bool _haveChangesBeenMade;

        #endregion

        #region Types

        /// <summary>
        /// Pairs a hybrid with the width and depth of one parent timber, so hybrids can be compared
        /// by size, member count, name and obsolete flag in IsMatchingHybridLumber.
        /// </summary>
        private class HybridItem
        {
            private readonly HybridHandle _hybrid;
            private readonly float _width;
            private readonly float _depth;

            public HybridHandle Hybrid
            {
                get { return _hybrid; }
            }

            public string Name
            {
                get { return _hybrid.OriginalName; }
            }

            public int MaterialCount
            {
                get { return _hybrid.MaterialCount; }
            }

            public bool IsObsolete
            {
                get { return _hybrid.IsObsolete; }
            }

            public float Width
            {
                get { return _width; }
            }

            public float Depth
            {
                get { return _depth; }
            }

            #region Constructors

            /// <summary>
            /// The constructor is private, so instances come only from the two Create overloads.
            /// </summary>
            private HybridItem(
                HybridHandle hybrid,
                float width,
                float depth)
            {
                _hybrid = hybrid;
                _width = width;
                _depth = depth;
            }

            #endregion

            #region Methods

            /// <summary>
            /// Used when the caller already holds a parent timber. CheckCanAdd guarantees that all
            /// members share one size, so any member gives the same width and depth.
            /// </summary>
            public static HybridItem Create(HybridHandle hybrid, TimberHandle timber)
            {
                return new HybridItem(hybrid, timber.ActualWidth, timber.ActualDepth);
            }

            /// <summary>
            /// Finds the parent size through the first material key's EntityID. It returns null
            /// when the lookup is empty or that Id is not a known timber, and callers building
            /// existingHybrids drop those nulls.
            /// </summary>
            public static HybridItem Create(HybridHandle hybrid, Dictionary<Guid, TimberHandle> timberLookup)
            {
                if (!timberLookup.Any())
                {
                    return null;
                }

                // Retrieve lumber type by first Material Keys
                TimberHandle parentLumber;
                if (!timberLookup.TryGetValue(hybrid.MaterialKeys.FirstOrDefault().EntityID, out parentLumber))
                {
                    return null;
                }

                return new HybridItem(hybrid, parentLumber.ActualWidth, parentLumber.ActualDepth);
            }

            #endregion
        }

        #endregion

        #region Properties

        /// <summary>
        /// The timber categories offered for selection, captured once in the constructor.
        /// </summary>
        public IEnumerable<TimberCategoryHandle> MaterialCategories
        {
            get { return _materialCategories; }
        }

        /// <summary>
        /// Changing the category recomputes _appCats as the constructor does, then reloads columns
        /// and rows through LoadAvailables, which also clears the available selection.
        /// </summary>
        public TimberCategoryHandle SelectedMaterialCategory
        {
            get { return _selectedMaterialCategory; }
            set
            {
                if (value == _selectedMaterialCategory)
                {
                    return;
                }

                _selectedMaterialCategory = value;
                OnPropertyChanged("SelectedMaterialCategory");
                // Find can yield null for an id it does not know, and the next line drops those
                // nulls.
                var tempCats = _selectedMaterialCategory.ApplicationGroup.Applications.Select(appCatId => _parentViewModel.Data.ApplicationCategoryCollection.Find(appCatId));
                // Only application categories that also belong to the hybrid category's
                // application group are kept, because Save marks hybrids in exactly these.
                _appCats = tempCats.Where(appCat => ((appCat != null) && _hybridMaterialCategory.ApplicationGroup.Contains(appCat.Id))).ToList();
                LoadAvailables();
            }
        }

        public IEnumerable<InventoryFilter> InventoryFilters
        {
            get { return InventoryFilter.List; }
        }

        /// <summary>
        /// Changing this only refilters the already loaded _availableMaterials. It neither reloads
        /// them nor rebuilds the columns.
        /// </summary>
        public InventoryFilter SelectedInventoryFilter
        {
            get { return _selectedInventoryFilter; }
            set
            {
                if (value == _selectedInventoryFilter)
                {
                    return;
                }

                _selectedInventoryFilter = value;
                OnPropertyChanged("SelectedInventoryFilter");
                FilteredMaterials = BuildFilteredList();
            }
        }

        #region Consider

        public List<ConsiderGroupItem> ConsiderGroups
        {
            get { return _considerGroups; }
        }

        /// <summary>
        /// Like SelectedInventoryFilter, this only rebuilds the filtered list from the loaded
        /// materials.
        /// </summary>
        public ConsiderGroupItem SelectedConsiderGroup
        {
            get { return _selectedConsiderGroup; }
            set
            {
                if (value == _selectedConsiderGroup)
                {
                    return;
                }

                _selectedConsiderGroup = value;
                OnPropertyChanged("SelectedConsiderGroup");
                FilteredMaterials = BuildFilteredList();
            }
        }

        #endregion

        /// <summary>
        /// Each assigned list is renumbered from 1. For example, a filter leaving three rows gives
        /// them Order 1, 2 and 3, whatever Order they had in an earlier filter.
        /// </summary>
        public ObservableCollection<MaterialDisplayHandle> FilteredMaterials
        {
            get { return _filteredMaterials; }
            set
            {
                if (value == _filteredMaterials)
                {
                    return;
                }

                _filteredMaterials = value;
                int order = 1;
                foreach (var item in _filteredMaterials)
                {
                    item.Order = order++;
                }
                OnPropertyChanged("FilteredMaterials");
            }
        }

        /// <summary>
        /// GetAlternates returns either every selected timber or an empty list, so this is true
        /// only for 2 or 3 distinct, same-sized selections that pass the AllowMixed rules. For
        /// example, two rows differing only in grade with AllowMixedGrade off give an empty list
        /// and disable New.
        /// </summary>
        public bool IsNewEnabled
        {
            get { return GetAlternates(_selectedAvailables.Select(item => (TimberHandle)item.Material)).Count > 1; }
        }

        public bool IsAutoEnabled
        {
            get
            {
                var count = _selectedAvailables.Count;
                // The minimum is 2 in two-only and combined modes and 3 in three-only mode, and
                // the maximum is 50. For example, three-only mode with two rows selected gives
                // false.
                return (count >= (_isTwoMaterialCombination ? 2 : 3)) && (count <= 50);
            }
        }

        /// <summary>
        /// True only in two-only mode. Any assignment that differs from the current state switches
        /// to two-only mode, whatever value is passed, and then notifies all three mode properties
        /// and both enabled flags.
        /// </summary>
        public bool IsTwoMaterialCombination
        {
            get { return _isTwoMaterialCombination && !_isThreeMaterialCombination; }
            set
            {
                if (value == IsTwoMaterialCombination)
                {
                    return;
                }

                _isTwoMaterialCombination = true;
                OnPropertyChanged("IsTwoMaterialCombination");

                _isThreeMaterialCombination = false;
                OnPropertyChanged("IsThreeMaterialCombination");
                OnPropertyChanged("IsTwoAndThreeMaterialCombination");
                OnPropertyChanged("IsNewEnabled");
                OnPropertyChanged("IsAutoEnabled");
            }
        }

        /// <summary>
        /// Mirror of IsTwoMaterialCombination: any differing assignment switches to three-only
        /// mode.
        /// </summary>
        public bool IsThreeMaterialCombination
        {
            get { return _isThreeMaterialCombination && !_isTwoMaterialCombination; }
            set
            {
                if (value == IsThreeMaterialCombination)
                {
                    return;
                }

                _isThreeMaterialCombination = true;
                OnPropertyChanged("IsThreeMaterialCombination");

                _isTwoMaterialCombination = false;
                OnPropertyChanged("IsTwoMaterialCombination");
                OnPropertyChanged("IsTwoAndThreeMaterialCombination");
                OnPropertyChanged("IsNewEnabled");
                OnPropertyChanged("IsAutoEnabled");
            }
        }

        /// <summary>
        /// True only when both flags are set. A differing assignment turns both on, which makes the
        /// other two mode getters return false.
        /// </summary>
        public bool IsTwoAndThreeMaterialCombination
        {
            get { return _isTwoMaterialCombination && _isThreeMaterialCombination; }
            set
            {
                if (value == IsTwoAndThreeMaterialCombination)
                {
                    return;
                }

                _isTwoMaterialCombination = true;
                _isThreeMaterialCombination = true;
                OnPropertyChanged("IsTwoAndThreeMaterialCombination");
                OnPropertyChanged("IsTwoMaterialCombination");
                OnPropertyChanged("IsThreeMaterialCombination");
                OnPropertyChanged("IsNewEnabled");
                OnPropertyChanged("IsAutoEnabled");
            }
        }

        /// <summary>
        /// IsNewEnabled depends on this flag through CheckCanAdd, which is why both enabled flags
        /// are re-raised here and in the other AllowMixed setters.
        /// </summary>
        public bool AllowMixedSpecies
        {
            get { return _allowMixedSpecies; }
            set
            {
                if (value == _allowMixedSpecies)
                {
                    return;
                }

                _allowMixedSpecies = value;
                OnPropertyChanged("AllowMixedSpecies");
                OnPropertyChanged("IsNewEnabled");
                OnPropertyChanged("IsAutoEnabled");
            }
        }

        public bool AllowMixedGrade
        {
            get { return _allowMixedGrade; }
            set
            {
                if (value == _allowMixedGrade)
                {
                    return;
                }

                _allowMixedGrade = value;
                OnPropertyChanged("AllowMixedGrade");
                OnPropertyChanged("IsNewEnabled");
                OnPropertyChanged("IsAutoEnabled");
            }
        }

        public bool AllowMixedCondition
        {
            get { return _allowMixedCondition; }
            set
            {
                if (value == _allowMixedCondition)
                {
                    return;
                }

                _allowMixedCondition = value;
                OnPropertyChanged("AllowMixedCondition");
                OnPropertyChanged("IsNewEnabled");
                OnPropertyChanged("IsAutoEnabled");
            }
        }

        public bool AllowMixedTreatment
        {
            get { return _allowMixedTreatment; }
            set
            {
                if (value == _allowMixedTreatment)
                {
                    return;
                }

                _allowMixedTreatment = value;
                OnPropertyChanged("AllowMixedTreatment");
                OnPropertyChanged("IsNewEnabled");
                OnPropertyChanged("IsAutoEnabled");
            }
        }

        /// <summary>
        /// Pending hybrids shown in the hybrid grid. They reach the hybrid category only when Save
        /// runs, and Save then clears this list.
        /// </summary>
        public ObservableCollection<MaterialDisplayHandle> HybridMaterials
        {
            get { return _hybridMaterials; }
            set
            {
                if (value == _hybridMaterials)
                {
                    return;
                }

                _hybridMaterials = value;
                OnPropertyChanged("HybridMaterials");
            }
        }

        /// <summary>
        /// Enabled while the hybrid grid reports at least one selected row.
        /// </summary>
        public bool IsRemoveEnabled
        {
            get { return _selectedHybrids.Count > 0; }
        }

        /// <summary>
        /// The setter is private. The New, Auto, Remove and Apply handlers are the only writers,
        /// and a notification is raised only on a real change.
        /// </summary>
        public bool CanApply
        {
            get { return _canApply; }
            private set
            {
                if (value == _canApply)
                {
                    return;
                }

                _canApply = value;
                OnPropertyChanged("CanApply");
            }
        }
        /// <summary>
        /// Lets the owner learn whether any Save succeeded during this window's life.
        /// </summary>
        public bool HaveChangesBeenMade
        {
            get { return _haveChangesBeenMade; }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Gets the SelectedAvailableItems command.
        /// </summary>
        public DelegateCommand<object> SelectedAvailableCommand { get; private set; }

        /// <summary>
        /// Gets the AddNewHybrid command.
        /// </summary>
        public DelegateCommand NewHybridCommand { get; private set; }

        /// <summary>
        /// Gets the AutoHybrid command.
        /// </summary>
        public DelegateCommand AutoHybridCommand { get; private set; }

        /// <summary>
        /// Gets the SelectedHybridItems command.
        /// </summary>
        public DelegateCommand<object> SelectedHybridCommand { get; private set; }

        /// <summary>
        /// Gets the RemoveSelectedHybrid command.
        /// </summary>
        public DelegateCommand RemoveHybridCommand { get; private set; }

        /// <summary>
        /// Gets the ApplySelectedItems command.
        /// </summary>
        public DelegateCommand ApplyCommand { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The order matters: the material categories and the selected category must exist before
        /// _appCats and the consider groups are built. At least one timber category is required
        /// because of the [0] fallback, and the consider list must not be empty because of First().
        /// ToDictionary throws if two categories hold the same material Id. The fields are assigned
        /// directly, so no setter runs and the available list stays empty until InitModel.
        /// </summary>
        public HybridMaterialViewModel(HybridMaterialWindow view, UserDefinedViewModel parentViewModel, Guid idSelectedMaterial)
        {
            _view = view;
            _parentViewModel = parentViewModel;
            // The backing field is assigned directly so the setter's filtering does not run before
            // any material is loaded.
            _selectedInventoryFilter = InventoryFilter.All;

            _materialCategories = _parentViewModel.Data.MaterialCategoryCollection.TimberMaterialCategories.ToArray();
            _selectedMaterialCategory = _materialCategories.FirstOrDefault(mc => mc.Id == MaterialCategoryKey.TimberTypeId);

            if (_selectedMaterialCategory == null)
            {
                _selectedMaterialCategory = _materialCategories[0];
            }

            _hybridMaterialCategory = _parentViewModel.Data.MaterialCategoryCollection.HybridCategory;

            var tempCats = _selectedMaterialCategory.ApplicationGroup.Applications.Select(appCatId => _parentViewModel.Data.ApplicationCategoryCollection.Find(appCatId));
            _appCats = tempCats.Where(appCat => ((appCat != null) && _hybridMaterialCategory.ApplicationGroup.Contains(appCat.Id))).ToList();

            _timberLookup = _materialCategories.SelectMany(mc => mc.MaterialCollection)
                                               .ToDictionary(t => t.Id, t => (TimberHandle)t);

            // Available Matrial
            _selectedAvailables = new List<MaterialDisplayHandle>();
            SelectedAvailableCommand = new DelegateCommand<object>(OnSelectionAvailable);
            NewHybridCommand = new DelegateCommand(OnNewHybrid);
            AutoHybridCommand = new DelegateCommand(OnAutoHybrid);

            // Hybrid Members
            _selectedHybrids = new List<MaterialDisplayHandle>();
            SelectedHybridCommand = new DelegateCommand<object>(OnSelectionHybrid);
            RemoveHybridCommand = new DelegateCommand(OnRemoveHybrid);
            ApplyCommand = new DelegateCommand(OnApply);

            _considerGroups = MaterialManagementUIHelpers.GetConsiderListFilterItemValues(_parentViewModel.Block.ConsiderGroupCollection, _parentViewModel.Data.ApplicationCategoryCollection, _selectedMaterialCategory);
            _selectedConsiderGroup = _considerGroups.First();

            _isTwoMaterialCombination = true;
            _isThreeMaterialCombination = false;
            _allowMixedSpecies = true;
            _allowMixedGrade = true;
            _allowMixedCondition = true;
            _allowMixedTreatment = true;

            _availableMaterials = new List<MaterialDisplayHandle>();
            _filteredMaterials = new ObservableCollection<MaterialDisplayHandle>();
            _hybridMaterials = new ObservableCollection<MaterialDisplayHandle>();
            LoadHybrids();

            if (idSelectedMaterial != Guid.Empty && _hybridMaterials.Any(os => os.MaterialId == idSelectedMaterial))
            {
                _selectedHybrids.Add(_hybridMaterials.FirstOrDefault(os => os.MaterialId == idSelectedMaterial));
            }
        }

        #endregion

        #region Methods
        #region Available Lumber
        /// <summary>
        /// The command parameter must be an IList&lt;object&gt; whose items are
        /// MaterialDisplayHandle, otherwise the cast throws. The previous selection is discarded.
        /// </summary>
        private void OnSelectionAvailable(object parameter)
        {
            _selectedAvailables.Clear();
            foreach (MaterialDisplayHandle item in (IList<object>)parameter)
            {
                _selectedAvailables.Add(item);
            }
            OnPropertyChanged("IsNewEnabled");
            OnPropertyChanged("IsAutoEnabled");
        }
        #endregion

        #region Hybrid Lumber

        /// <summary>
        /// Only 2 or 3 selected rows can form one hybrid. CreateNewHybrid returns null for an
        /// invalid set, a duplicate, or an obsolete match the user declines. If the user accepts an
        /// obsolete match, the returned handle is the existing obsolete hybrid rather than a new
        /// one.
        /// </summary>
        private void OnNewHybrid()
        {
            if ((_selectedAvailables.Count < 2) || (_selectedAvailables.Count > 3))
            {
                return;
            }

            // CreateNewHybrid puts the name of a detected duplicate into this set, so a non-empty
            // set after a null result means the warning should be shown.
            var alreadyExists = new HashSet<string>();
            var hybrid = CreateNewHybrid(_selectedAvailables.Select(item => (TimberHandle)item.Material), ref alreadyExists);
            if (hybrid == null)
            {
                if (alreadyExists.Count > 0)
                {
                    MessageBoxEx.ShowWarningMessages(Resource.Material_Already_Exists, null, alreadyExists);
                }
                return;
            }

            _hybridMaterials.Add(_hybridMaterialCategory.CreateMaterialDisplay(hybrid, _parentViewModel.Data, false));
            OnPropertyChanged("HybridMaterials");
            CanApply = true;
        }

        /// <summary>
        /// CreateHybrids shows its own duplicate and obsolete prompts and returns only the accepted
        /// items. Each accepted item is added as a display row, and Apply is then enabled.
        /// </summary>
        private void OnAutoHybrid()
        {
            if ((_selectedAvailables.Count < 2) || (_selectedAvailables.Count > 50))
            {
                return;
            }

            List<HybridItem> hybrids = CreateHybrids(_selectedAvailables);
            foreach (var hybrid in hybrids)
            {
                _hybridMaterials.Add(_hybridMaterialCategory.CreateMaterialDisplay(hybrid.Hybrid, _parentViewModel.Data, false));
            }

            OnPropertyChanged("HybridMaterials");
            CanApply = true;
        }

        /// <summary>
        /// Same replacement pattern as OnSelectionAvailable, for the hybrid grid.
        /// </summary>
        private void OnSelectionHybrid(object parameter)
        {
            _selectedHybrids.Clear();
            foreach (MaterialDisplayHandle item in (IList<object>)parameter)
            {
                _selectedHybrids.Add(item);
            }
            OnPropertyChanged("IsRemoveEnabled");
        }

        /// <summary>
        /// Removes only pending rows; hybrids already saved in the category are untouched.
        /// </summary>
        private void OnRemoveHybrid()
        {
            //Delete hybrid lumber from local collection
            foreach (var hybrid in _selectedHybrids)
            {
                _hybridMaterials.Remove(hybrid);
            }

            _selectedHybrids.Clear();
            OnPropertyChanged("HybridMaterials");

            OnPropertyChanged("IsRemoveEnabled");

            // If Apply was disabled it is enabled now. Otherwise it is disabled once the pending
            // list becomes empty. For example, adding one hybrid and then removing it leaves
            // CanApply false.
            if (!_canApply)
            {
                CanApply = true;
                return;
            }

            if (!_hybridMaterials.Any())
            {
                CanApply = false;
            }
        }

        /// <summary>
        /// When Save fails its error check, CanApply stays true so the user can retry.
        /// </summary>
        private void OnApply()
        {
            if (Save())
                CanApply = false;
        }

        #endregion

        /// <summary>
        /// Sorts the selection by width and then depth, so each same-sized group is contiguous.
        /// Every group with enough members is expanded by AddingCombinations. Each combination is
        /// then classified as a duplicate, an obsolete recall or a valid item. Obsolete recalls are
        /// confirmed once as a batch, duplicates are reported, and only valid items are returned.
        /// </summary>
        private List<HybridItem> CreateHybrids(IEnumerable<MaterialDisplayHandle> availableMaterials)
        {
            var materials = availableMaterials.Select(item => (TimberHandle)item.Material).ToList();
            // Ascending by ActualWidth, with ties broken by ActualDepth. For example, sizes (2,6),
            // (1,4) and (2,4) sort to (1,4), (2,4), (2,6).
            materials.Sort((x, y) =>
                                {
                                    if (x.ActualWidth != y.ActualWidth)
                                    {
                                        return x.ActualWidth > y.ActualWidth ? 1 : -1;
                                    }

                                    if (x.ActualDepth != y.ActualDepth)
                                    {
                                        return x.ActualDepth > y.ActualDepth ? 1 : -1;
                                    }

                                    return 0;
                                });

            int numberOfMembers = _isTwoMaterialCombination ? 2 : 3;
            var combinations = new List<HybridItem>();
            var availableMembers = new List<TimberHandle>();
            // Safe to index because OnAutoHybrid rejects fewer than two selections.
            availableMembers.Add(materials[0]);
            for (int i = 1; i < materials.Count; i++)
            {
                var material = materials[i];
                // Members join the current group only when they exactly equal its first member's
                // size. For example, sorted sizes A(1,4), B(1,4), C(2,4) close the group [A,B]
                // when C arrives, and that group yields one pair in two-member mode.
                if (!Equals(material.ActualWidth, availableMembers[0].ActualWidth) ||
                    !Equals(material.ActualDepth, availableMembers[0].ActualDepth))
                {
                    // Check count
                    if (availableMembers.Count >= numberOfMembers)
                    {
                        AddingCombinations(availableMembers, combinations);
                    }

                    availableMembers.Clear();
                }

                availableMembers.Add(material);
            }

            // Might not have any in list of available members
            if (availableMembers.Count >= numberOfMembers)
            {
                // This flushes the last group, which the loop never closes. In the example above,
                // [C] has one member and yields nothing.
                AddingCombinations(availableMembers, combinations);
            }

            var existingHybrids = _hybridMaterialCategory.MaterialCollection
                                                         .Select(m => HybridItem.Create((HybridHandle)m, _timberLookup))
                                                         .Where(h => h != null)
                                                         .ToList();

            var validItems = new List<HybridItem>();
            var obsoleteItems = new List<HybridItem>();
            var duplicateItems = new List<HybridItem>();

            // This query is lazy, so each duplicate check re-reads the pending list as it
            // currently stands.
            var tempHybrids = _hybridMaterials.Select(m => HybridItem.Create((HybridHandle)m.Material, _timberLookup));

            foreach (var hybrid in combinations)
            {
                // A combination counts as a duplicate if it matches a non-obsolete saved hybrid,
                // any pending hybrid, or, through CheckForDuplicateHybrid, an item already
                // collected in this pass. These checks run before the obsolete lookup.
                if (CheckForDuplicateHybrid(hybrid, existingHybrids) ||
                    CheckForDuplicateAddedHybrid(hybrid, tempHybrids) ||
                    CheckForDuplicateHybrid(hybrid, validItems) ||
                    CheckForDuplicateHybrid(hybrid, obsoleteItems))
                {
                    duplicateItems.Add(hybrid);
                    continue;
                }

                // When the match is an obsolete saved hybrid, that existing item is collected
                // instead of the new combination, so accepting it reuses the saved hybrid's Id.
                var obsoleteItem = FindObsoleteHybridLumber(hybrid, existingHybrids);
                if (obsoleteItem != null)
                {
                    obsoleteItems.Add(obsoleteItem);
                    continue;
                }

                validItems.Add(hybrid);
            }

            // A single Yes/No prompt covers every obsolete match. Declining drops all of them.
            if (obsoleteItems.Count > 0)
            {
                var names = obsoleteItems.Select(item => item.Name);
                var result = MessageBoxEx.ShowWarningMessages(Resource.Recalling_Obsolete_Materials, null, names, MessageBoxEx.MessageBoxExButton.YesNo);
                if (result == MessageBoxEx.ResultValue.Yes)
                {
                    foreach (var item in obsoleteItems)
                    {
                        validItems.Add(item);
                    }
                }
            }

            if (duplicateItems.Count > 0)
            {
                var names = duplicateItems.Select(item => item.Name);
                MessageBoxEx.ShowWarningMessages(Resource.Material_Already_Exists, null, names);
            }

            return validItems;
        }

        /// <summary>
        /// GetAlternates validates the set, and the Id, keys and name are derived from the members.
        /// Any two selections of the same members therefore give the same Id and name. The result
        /// is null when fewer than two members pass, when a non-obsolete saved or pending hybrid
        /// matches, or when the user declines to recall an obsolete match.
        /// </summary>
        private HybridHandle CreateNewHybrid(IEnumerable<TimberHandle> selectedMaterials, ref HashSet<string> dublicateHybrids)
        {
            var alternates = GetAlternates(selectedMaterials);
            if (alternates.Count < 2)
            {
                return null;
            }

            var parentLumberInfo = new List<Tuple<Guid, string>>();

            foreach (var alternates1 in alternates)
            {
                var info = new Tuple<Guid, string>(alternates1.Id, alternates1.OriginalName);
                parentLumberInfo.Add(info);
            }

            // Make sure hybrid does not exist already
            var newHybridId = GenerateHybridId(parentLumberInfo);
            // The key pairs the hybrid type id with the generated Id. Member keys keep the order
            // of alternates, while the Id and name use name order.
            var newHybrid = new HybridHandle(new MaterialKey(MaterialCategoryKey.HybridTypeId, newHybridId));
            newHybrid.MaterialKeys = alternates.Select(mat => mat.Key);

            newHybrid.OriginalName = BuildName(alternates);

            // Width and depth come from the first member, which CheckCanAdd has already required
            // to match the others.
            var newHybridItem = HybridItem.Create(newHybrid, alternates[0]);

            var existingHybrids = _hybridMaterialCategory.MaterialCollection
                                                         .Select(m => HybridItem.Create((HybridHandle)m, _timberLookup))
                                                         .Where(h => h != null)
                                                         .ToList();

            var tempHybrids = _hybridMaterials.Select(m => HybridItem.Create((HybridHandle)m.Material, _timberLookup));

            // On a duplicate, the name is reported through the set and no handle is returned.
            if (CheckForDuplicateHybrid(newHybridItem, existingHybrids) || CheckForDuplicateAddedHybrid(newHybridItem, tempHybrids))
            {
                dublicateHybrids.Add(newHybrid.OriginalName);
                return null;
            }

            // Obsolete materials 
            var obsoletHybrid = FindObsoleteHybridLumber(newHybridItem, existingHybrids);
            if (obsoletHybrid != null)
            {

                var names = new List<string>();
                names.Add(obsoletHybrid.Name);
                var result = MessageBoxEx.ShowWarningMessages(Resource.Recalling_Obsolete_Material, null, names, MessageBoxEx.MessageBoxExButton.YesNo);
                if (result == MessageBoxEx.ResultValue.Yes)
                {
                    return obsoletHybrid.Hybrid;
                }

                return null;
            }


            return newHybrid;
        }

        /// <summary>
        /// All or nothing: a repeated Id or any member rejected by CheckCanAdd empties the result.
        /// For example, selecting four same-sized rows fails on the fourth, because CheckCanAdd
        /// refuses more than three.
        /// </summary>
        private List<TimberHandle> GetAlternates(IEnumerable<TimberHandle> selectedItems)
        {
            var alternatesNewList = new List<TimberHandle>();

            foreach (var alternateNew in selectedItems)
            {
                if (alternatesNewList.Any(mat => mat.Id == alternateNew.Id))
                {
                    return new List<TimberHandle>();
                }

                if (!CheckCanAdd(alternatesNewList, alternateNew))
                {
                    return new List<TimberHandle>();
                }

                alternatesNewList.Add(alternateNew);
            }

            return alternatesNewList;
        }

        /// <summary>
        /// Names are sorted before joining, so the result does not depend on selection order. For
        /// example, members "B" and "A" give "A or B". Duplicate detection relies on this, because
        /// it compares names exactly.
        /// </summary>
        private string BuildName(IEnumerable<TimberHandle> alternates)
        {
            //build hybrid lumber name
            var names = alternates.Select(mat => mat.OriginalName).OrderBy(name => name);
            return string.Join(" or ", names);
        }

        /// <summary>
        /// Every candidate is compared only with the first accepted member. The first member is
        /// always accepted, the second and third are checked, and a fourth is always refused. Size
        /// must match exactly, and each attribute whose AllowMixed flag is off must be equal.
        /// </summary>
        private bool CheckCanAdd(List<TimberHandle> alternates, TimberHandle alternateNew)
        {
            if (alternates.Count == 0)
            {
                return true;
            }

            if (alternates.Count > 2)
            {
                return false;
            }

            var mat = alternates[0];
            if ((alternateNew.ActualWidth != mat.ActualWidth) ||
                (alternateNew.ActualDepth != mat.ActualDepth))
            {
                return false;
            }

            // Conditions
            if (!_allowMixedCondition && alternateNew.Condition != mat.Condition)
            {
                return false;
            }

            // Grade
            if (!_allowMixedGrade && alternateNew.Grade != mat.Grade)
            {
                return false;
            }

            // Species
            if (!_allowMixedSpecies && alternateNew.SpeciesAbbr != mat.SpeciesAbbr)
            {
                return false;
            }

            if (!_allowMixedTreatment && alternateNew.Treatment != mat.Treatment)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Builds a deterministic Id from two or three parents, so the same parent set always
        /// produces the same hybrid Id. A null argument throws ArgumentNullException, and any other
        /// count throws ArgumentException.
        /// </summary>
        public static Guid GenerateHybridId(IEnumerable<Tuple<Guid, string>> parentLumberInfo)
        {
            if (parentLumberInfo == null)
            {
                throw new ArgumentNullException("parentLumberInfo");
            }
            int numLumber = parentLumberInfo.Count();
            if (numLumber < 2 || numLumber > 3)
            {
                throw new ArgumentException("Cannot create hybrid lumber ID, invalid number of hybrid members.", "parentLumberInfo");
            }

            //Sort the lumber ids by the name of the lumber, rather then ID, so hybrids use most prominent (top piece) ID
            //for consistency.

            //The first Guid is used as the base ID; each following Guid replaces the next eight characters of it.
            string hybridIDBase;
            // This placeholder is always replaced on the first loop pass, because at least two
            // parents are required.
            Guid temp = new Guid();
            hybridIDBase = temp.ToString();

            // Max length: 36
            int placementIndex = 0;

            // Max length minus 4 dashes: 32
            // Max sub id length: 8
            int lumberIdSubLength = 8;
            bool firstLumberOnList = true;

            // Parents are taken in name order, and OrderBy keeps the input order for equal names.
            // Each Id is formatted with "N", giving 32 hex digits and no dashes.
            foreach (string idString in parentLumberInfo.OrderBy(item => item.Item2).Select(item => item.Item1.ToString("N", System.Globalization.CultureInfo.InvariantCulture)))
            {
                if (firstLumberOnList)
                {
                    firstLumberOnList = false;
                    hybridIDBase = idString;
                }
                else
                {
                    // The second parent supplies characters 0 to 7 and a third supplies characters
                    // 8 to 15, each copied from the same positions of its own Id. With parents A,
                    // B and C in name order, the result is B[0..7] + C[8..15] + A[16..31] before
                    // the marker is applied.
                    string lumberIdSubstring = idString.Substring(placementIndex, lumberIdSubLength);

                    hybridIDBase = hybridIDBase.Remove(placementIndex, lumberIdSubLength);
                    hybridIDBase = hybridIDBase.Insert(placementIndex, lumberIdSubstring);
                    placementIndex += lumberIdSubLength;
                }
            }

            // Overwrites the thirteenth character with the value two to designate
            // the id as a hybrid lumber ID.
            hybridIDBase = hybridIDBase.Remove(12 /* 3 * 4 */, 1);
            // In the 8-4-4-4-12 grouping, index 12 is the first digit of the third group, so the
            // marker lands inside the segment taken from the third parent when there is one.
            // Guid's string constructor accepts the 32-digit form.
            hybridIDBase = hybridIDBase.Insert(12 /* 3 * 4 */, "2");
            return new Guid(hybridIDBase);
        }

        /// <summary>
        /// Matches only non-obsolete items, since the isObsolete argument is false.
        /// </summary>
        private bool CheckForDuplicateHybrid(HybridItem hybridNew, IEnumerable<HybridItem> existing)
        {
            return existing.Any(hybrid => IsMatchingHybridLumber(hybrid, hybridNew, false));
        }

        /// <summary>
        /// Ignores the obsolete flag and matches on size, member count and name only.
        /// </summary>
        private bool CheckForDuplicateAddedHybrid(HybridItem hybridNew, IEnumerable<HybridItem> existing)
        {
            return existing.Any(hybrid => IsMatchingHybridLumber(hybrid, hybridNew));
        }

        /// <summary>
        /// Returns the first obsolete item with the same size, member count and name, or null if
        /// there is none.
        /// </summary>
        private HybridItem FindObsoleteHybridLumber(HybridItem hybridNew, IEnumerable<HybridItem> existing)
        {
            return existing.FirstOrDefault(hybrid => IsMatchingHybridLumber(hybrid, hybridNew, true));
        }

        /// <summary>
        /// Adds the requirement that the existing item's obsolete flag equals isObsolete.
        /// </summary>
        private bool IsMatchingHybridLumber(HybridItem hybridExisting, HybridItem hybridNew, bool isObsolete)
        {
            return IsMatchingHybridLumber(hybridExisting, hybridNew) &&
                (hybridExisting.IsObsolete == isObsolete);
        }

        /// <summary>
        /// Width and depth are compared within 0.0001 to absorb float rounding. The name comparison
        /// is an exact, case-sensitive string comparison.
        /// </summary>
        private bool IsMatchingHybridLumber(HybridItem hybridExisting, HybridItem hybridNew)
        {
            return (Math.Abs(hybridExisting.Width - hybridNew.Width) < 0.0001f) &&
                (Math.Abs(hybridExisting.Depth - hybridNew.Depth) < 0.0001f) &&
                (hybridExisting.MaterialCount == hybridNew.MaterialCount) &&
                string.Equals(hybridExisting.Name, hybridNew.Name);
        }

        /// <summary>
        /// Expands one same-sized group into every pair when the two-member flag is set, and every
        /// triple when the three-member flag is set. For example, four members give 6 pairs and 4
        /// triples in combined mode. CreateNewHybrid may prompt once per obsolete match, and
        /// duplicate names are gathered into one warning for the group.
        /// </summary>
        private void AddingCombinations(List<TimberHandle> availableMembers, List<HybridItem> hybridCombinations)
        {
            var alreadyExists = new HashSet<string>();

            if (_isTwoMaterialCombination)
            {
                for (int outer = 0; outer < availableMembers.Count; ++outer)
                {
                    for (int inner = outer + 1; inner < availableMembers.Count; ++inner)
                    {
                        var hybridCombination = CreateNewHybrid(new[] { availableMembers[outer], availableMembers[inner] }, ref alreadyExists);
                        if (hybridCombination != null)
                        {
                            hybridCombinations.Add(HybridItem.Create(hybridCombination, availableMembers[outer]));
                        }
                    }
                }
            }

            if (_isThreeMaterialCombination)
            {
                for (int first = 0; first < availableMembers.Count; ++first)
                {
                    for (int second = first + 1; second < availableMembers.Count; ++second)
                    {
                        for (int third = second + 1; third < availableMembers.Count; ++third)
                        {
                            var hybridCombination = CreateNewHybrid(new[] { availableMembers[first], availableMembers[second], availableMembers[third] }, ref alreadyExists);
                            if (hybridCombination != null)
                            {
                                hybridCombinations.Add(HybridItem.Create(hybridCombination, availableMembers[first]));
                            }
                        }
                    }
                }
            }

            if (alreadyExists.Count > 0)
            {
                MessageBoxEx.ShowWarningMessages(Resource.Material_Already_Exists, null, alreadyExists);
            }
        }

        #endregion

        /// <summary>
        /// Must run after construction, because the constructor loads no available materials.
        /// </summary>
        internal void InitModel(HybridMaterialWindow view)
        {
            LoadAvailables();
        }

        #region Private Methods

        /// <summary>
        /// Clears the available selection, drops the tagged property columns, loads the category's
        /// licensed materials as display rows, sorts them, adds a column for each display property
        /// type, and reapplies the filters.
        /// </summary>
        private void LoadAvailables()
        {
            if (_view == null)
            {
                return;
            }

            FilteredMaterials = new ObservableCollection<MaterialDisplayHandle>();

            // Prevent the selected material from remaining in the available materials list.
            _selectedAvailables.Clear();
            OnPropertyChanged("IsNewEnabled");
            OnPropertyChanged("IsAutoEnabled");

            var pty = _parentViewModel.Data.PropertyTypeCollection;
            var columns = _view._availableLumberDataGrid.Columns;

            // The loop walks backwards so RemoveAt does not shift columns that are still to be
            // visited. Untagged columns survive, as do those below the keep index.
            for (int i = columns.Count - 1; i >= NumberOfColumnsToKeepOnLeftSource; i--)
            {
                if (columns[i].Tag != null)
                {
                    columns.RemoveAt(i);
                }
            }

            // Load available materials
            _availableMaterials = _selectedMaterialCategory.LicensedMaterials.Select(mh => _selectedMaterialCategory.CreateMaterialDisplay(mh, _parentViewModel.Data, true)).ToList();
            _availableMaterials.Sort();

            // Counts the surviving columns to the right of the kept ones, so every inserted column
            // goes just before them. For example, one kept column and three others give 3, and
            // inserts land at index 1, then 2, keeping the property order.
            int numberOfSystemColumns = columns.Count - NumberOfColumnsToKeepOnLeftSource;
            foreach (var property in _selectedMaterialCategory.GetDisplayPropertyTypes(pty))
            {
                var column = UnboundGridColumnBuilder.Create(property);
                var position = columns.Count - numberOfSystemColumns;
                columns.Insert(position, column);
            }

            FilteredMaterials = BuildFilteredList();
        }

        /// <summary>
        /// Filters lazily over _availableMaterials and materialises the result into a new
        /// collection. The inventory map for the selected category gives each material's active
        /// flag. Active keeps rows whose flag is true, and any other non-All filter keeps rows
        /// whose flag is false.
        /// </summary>
        private ObservableCollection<MaterialDisplayHandle> BuildFilteredList()
        {
            var materials = (IEnumerable<MaterialDisplayHandle>)_availableMaterials;
            if (_selectedInventoryFilter != InventoryFilter.All)
            {
                var inventory = _parentViewModel.Block.InventoryCollection[_selectedMaterialCategory.Id];
                if (_selectedInventoryFilter == InventoryFilter.Active)
                {
                    materials = materials.Where(m => inventory[m.MaterialId]);
                }
                else
                {
                    materials = materials.Where(m => !inventory[m.MaterialId]);
                }
            }

            if (_selectedConsiderGroup != _considerGroups[0])
            {
                materials = _selectedConsiderGroup.Filter(materials);
            }

            return new ObservableCollection<MaterialDisplayHandle>(materials);
        }

        /// <summary>
        /// Rebuilds the hybrid grid's property columns the same way as LoadAvailables. It does not
        /// fill _hybridMaterials, and it clears the hybrid selection.
        /// </summary>
        private void LoadHybrids()
        {
            if (_view == null)
            {
                return;
            }

            //Prevent the selected material from remaining in the hybrid material list.
            _selectedHybrids.Clear();
            OnPropertyChanged("IsRemoveEnabled");

            var pty = _parentViewModel.Data.PropertyTypeCollection;
            var columns = _view._hybridLumberDataGrid.Columns;

            for (int i = columns.Count - 1; i >= NumberOfColumnsToKeepOnLeftHybrid; i--)
            {
                if (columns[i].Tag != null)
                {
                    columns.RemoveAt(i);
                }
            }

            int numberOfSystemColumns = columns.Count - NumberOfColumnsToKeepOnLeftHybrid;
            foreach (var property in _hybridMaterialCategory.GetDisplayPropertyTypes(pty))
            {
                var column = UnboundGridColumnBuilder.Create(property);
                var position = columns.Count - numberOfSystemColumns;
                columns.Insert(position, column);
            }
        }

        #endregion

        #region Save Methods

        /// <summary>
        /// Returns false without writing when the helper reports errors. Otherwise each pending
        /// hybrid is added to the category if its Id is new, or has its obsolete flag cleared if it
        /// already exists. It is then marked in every _appCats entry and marked true in the hybrid
        /// inventory. Finally the parent is flagged as changed and the pending list is emptied.
        /// </summary>
        public bool Save()
        {
            if (MaterialManagementUIHelpers.HasExitingTimeErrors(this))
            {
                return false;
            }

            //Update and Save.
            var inventory = _parentViewModel.Block.InventoryCollection[_hybridMaterialCategory.Id];
            foreach (var hybrid in _hybridMaterials)
            {
                // Lookup is by Id. A recalled obsolete hybrid therefore finds its saved handle
                // here, because CreateNewHybrid and CreateHybrids pass the existing handle
                // through.
                var existingHybrid = _hybridMaterialCategory.MaterialCollection.FirstOrDefault(m => m.Id == hybrid.Material.Id);
                if (existingHybrid == null)
                {
                    existingHybrid = hybrid.Material;
                    var existingHybridHandle = (HybridHandle)existingHybrid;
                    _hybridMaterialCategory.MaterialCollection.Add(existingHybridHandle);
                }
                else if (existingHybrid.IsObsolete)
                {
                    existingHybrid.IsObsolete = false;
                }

                foreach (var appCat in _appCats)
                {
                    // The first index selects the hybrid category's map inside the application
                    // category, and the second selects this hybrid's entry.
                    appCat.ApplicationMaterials[_hybridMaterialCategory.Id][existingHybrid.Id] = true;
                }

                inventory[hybrid.Material.Id] = true;
            }

            _parentViewModel.HasChanges = true;
            _haveChangesBeenMade = true;

            _hybridMaterials.Clear();
            OnPropertyChanged("HybridMaterials");

            // Resets the inherited change flag, because the pending edits now live in the parent
            // view model, which was flagged just above.
            HasChanges = false;
            return true;
        }

        #endregion
    }
}
