/*
 * View model for a dialog that edits consider groups' add-from-costing material lists for one
 * material category. The groups are shown as a tree whose roots are application categories.
 * Initialize stores the category, adds grid columns, builds the tree and may preselect a node.
 * Each selection change resolves the node's application category and reloads two grids: active
 * rows (keys already on the node's working list) and available rows (licensed materials not yet on
 * it). Add, remove and move commands edit the working lists and mirror adds and removes into the
 * related parent or child lists, then reload. `_newMaterialKeys` records the keys added in this
 * session. SaveChanges copies altered working lists into the real lists, refreshes sibling
 * auto-managed assembly lists, and flags and auto-manages the new keys.
 */
namespace LormeNix.Materials.View
{
    using DevExpress.Xpf.Grid;
    using LormeNix.Materials.ModelAccess;
    using LormeNix.MaterialManagement.Resources;
    using LormeNix.Foundation.Units;
    using LormeNix.MaterialManagement.BusinessEntities;
    using LormeNix.MaterialManagement.BusinessManagers;
    using LormeNix.MaterialManagement.BusinessManagers.MaterialsInventoryPurchasing;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using Prism.Commands;
    using LormeNix.Materials.Common;
    using LormeNix.Materials.API;
    using LormeNix.Materials.Substitution;
    using LormeNix.EntityType.BusinessManagers;
    using LormeNix.Common.BusinessManagers;
    using LormeNix.EngineeringProperties;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Infrastructure.ManagerBC;
    using LormeNix.Foundation.Utilities;
    using LormeNix.Foundation.UI.ViewModel;
    using LormeNix.EngineeringInterfaces;
    using LormeNix.Infrastructure.Resources;
    using LormeNix.Foundation.UI.Controls;

    public class AddMaterialFromCostingViewModel : ValidatableViewModel
    {
        /// <summary>
        /// One row of the active grid. It pairs a non-null material with whether that material was
        /// added in this session. IsNew is fixed at construction, so UpdateActiveMaterials builds
        /// fresh items whenever the session keys change.
        /// </summary>
        public class MaterialListItem
        {
            private MaterialHandle _material;
            private bool _isNew;

            public MaterialHandle Material
            {
                get { return _material; }
            }

            public bool IsNew
            {
                get { return _isNew; }
            }

            public MaterialListItem(MaterialHandle mat, bool isNew)
            {
                if (mat == null)
                {
                    throw new ArgumentNullException("mat");
                }

                _material = mat;
                _isNew = isNew;
            }
        }
        #region Fields

        /// <summary>
        /// Category the dialog was opened for. Initialize sets it once, and the title, columns,
        /// tree visibility, candidate materials and their sort order all depend on it.
        /// </summary>
        private MaterialCategoryHandle _selectedMaterialCategory;
        private ObservableCollection<ConsiderGroupNode> _considerGroupTree;
        private ConsiderGroupNode _selectedConsiderNode;
        private bool _isConsiderGroupTreeEnabled;
        /// <summary>
        /// Application category of the selected node, resolved in OnSelectedConsiderGroupChanged.
        /// It keeps its previous value when a lookup finds nothing.
        /// </summary>
        private ApplicationCategoryHandle _selectedApplicationCategory;
        /// <summary>
        /// Unfiltered candidates from BuildAvailableMaterials. They become visible only after
        /// FilterMaterials drops the keys already on the consider list.
        /// </summary>
        private List<MaterialHandle> _availableMaterials;
        /// <summary>
        /// Grid source for available materials. FilterMaterials replaces the instance, so the
        /// binding depends on the property-changed notification raised afterward.
        /// </summary>
        private ObservableCollection<MaterialDisplayHandle> _filteredAvailableMaterials;
        /// <summary>
        /// Filled by the grid selection. Its CollectionChanged handler refreshes CanAdd on every
        /// add, remove or clear.
        /// </summary>
        private ObservableCollection<MaterialDisplayHandle> _selectedAvailableRows;
        private ObservableCollection<MaterialListItem> _activeRows;
        /// <summary>
        /// Filled by the grid selection. Every change reruns UpdateActiveMaterialCommandState,
        /// including each removal and re-add while UpdateActiveMaterials rebuilds it.
        /// </summary>
        private ObservableCollection<MaterialListItem> _selectedActiveRows;
        /// <summary>
        /// Keys added during this session, plus composite keys derived from them in
        /// GetAutoManagedAssemblyList. They drive IsNew, CanRemove and the inventory flags set in
        /// SaveChanges.
        /// </summary>
        private HashSet<MaterialKey> _newMaterialKeys;

        private bool _canMoveUp;
        private bool _canMoveDown;

        #endregion Fields

        #region Properties

        public string WindowTitle
        {
            get
            {
                // Inserts the selected category's string form into the resource format, so the
                // title is only meaningful after Initialize has run.
                return string.Format(LormeNix.MaterialManagement.Resources.Resource.AddMaterialFromCostingWindow_Title, _selectedMaterialCategory);
            }
        }

        internal DataHandle Data
        {
            get { return MMSController.DataHandle; }
        }

        internal BlockHandle Block
        {
            get { return MMSController.DataHandle.SelectedBlockHandle; }
        }

        public ObservableCollection<ConsiderGroupNode> ConsiderGroupTree
        {
            get { return _considerGroupTree; }
            private set { this.Set(ref _considerGroupTree, value, "ConsiderGroupTree"); }
        }

        public ConsiderGroupNode SelectedConsiderGroup
        {
            get { return _selectedConsiderNode; }

            // Null values are ignored and so is reselecting the current node. When another node is
            // already selected, Validate must pass before the selection can move. On errors the
            // messages are shown and the previous node is put back.
            set
            {
                if (value == null)
                {
                    //TFS519597 - Tree issue with nulls being passed
                    return;
                }

                if (value == _selectedConsiderNode)
                {
                    return;
                }

                if (_selectedConsiderNode != null)
                {
                    var errors = Validate();
                    if (errors != null && errors.Count > 0)
                    {
                        MessageBoxEx.ShowErrorMessages(LormeNix.Infrastructure.Resources.Resource.System_Error_ValidatingData, errors);

                        // Unmarks the node the user clicked, so it does not stay highlighted after
                        // the rejection.
                        value.SetIsSelected(false);
                        var selectedNode = _selectedConsiderNode;
                        // Assigning a new collection that holds the same nodes, then raising
                        // ConsiderGroupTree, makes the bound tree rebind.
                        _considerGroupTree = new ObservableCollection<LormeNix.Materials.View.ConsiderGroupNode>(_considerGroupTree);
                        // Clears the selected flag on the first root node before the previous node
                        // is restored into the field and marked selected again.
                        _selectedConsiderNode = _considerGroupTree.First();
                        OnPropertyChanged(() => ConsiderGroupTree);
                        _selectedConsiderNode.SetIsSelected(false);
                        _selectedConsiderNode = selectedNode;
                        _selectedConsiderNode.SetIsSelected(true);

                        // Runs with the restored node. The rejected value is not applied, so the
                        // final selection stays the previous node.
                        OnSelectedConsiderGroupChanged(_selectedConsiderNode);
                        return;
                    }
                }

                // Reached when there was no previous selection or validation succeeded. This is
                // the only path by which a new node becomes selected.
                OnSelectedConsiderGroupChanged(value);
            }
        }

        public bool IsConsiderGroupTreeEnabled
        {
            get { return _isConsiderGroupTreeEnabled; }
            private set { this.Set(ref _isConsiderGroupTreeEnabled, value, "IsConsiderGroupTreeEnabled"); }
        }

        /// <summary>
        /// True for nodes that hold their own list directly: a child node, or a parent node with no
        /// children. Moving rows is allowed only on these nodes.
        /// </summary>
        private bool IsSelectedConsiderNodeBaseNode
        {
            get
            {
                if (_selectedConsiderNode == null)
                {
                    return false;
                }

                // A parent node with two children counts as false, because its active rows are the
                // union of its children's lists.
                return _selectedConsiderNode.IsChildConsiderNode || (_selectedConsiderNode.IsParentConsiderNode && !_selectedConsiderNode.Children.Any());
            }
        }

        public ObservableCollection<MaterialDisplayHandle> FilteredAvailableMaterials
        {
            get { return _filteredAvailableMaterials; }
        }

        public ObservableCollection<MaterialDisplayHandle> SelectedAvailableRows
        {
            get { return _selectedAvailableRows; }
        }

        public ObservableCollection<MaterialListItem> ActiveRows
        {
            get { return _activeRows; }
        }

        public ObservableCollection<MaterialListItem> SelectedActiveRows
        {
            get { return _selectedActiveRows; }
        }

        public HashSet<MaterialKey> NewMaterialKeys
        {
            get { return _newMaterialKeys; }
        }

        public DelegateCommand AddMaterialCommand { get; private set; }
        public DelegateCommand RemoveMaterialCommand { get; private set; }
        public DelegateCommand AddMaterialCommandDoubleClick { get; private set; }
        public DelegateCommand RemoveMaterialCommandDoubleClick { get; private set; }

        public DelegateCommand ActiveMaterialMoveUpCommand { get; private set; }
        public DelegateCommand ActiveMaterialMoveDownCommand { get; private set; }

        /// <summary>
        /// Serves as the can-execute predicate of the double-click add command. The plain add
        /// command returns early on an empty selection instead.
        /// </summary>
        public bool CanAdd
        {
            get
            {
                return _selectedAvailableRows.Any();
            }
        }

        /// <summary>
        /// Only materials added in this session can be removed. For example, selecting one new and
        /// one pre-existing row yields false, because All fails on the pre-existing key.
        /// </summary>
        public bool CanRemove
        {
            get
            {
                return _selectedActiveRows.Any() && _selectedActiveRows.Select(matItem => matItem.Material.Key).All(key => _newMaterialKeys.Contains(key));
            }
        }

        /// <summary>
        /// Computed in UpdateActiveMaterialCommandState from the selected node and which rows are
        /// selected.
        /// </summary>
        public bool CanMoveUp
        {
            get { return _canMoveUp; }
            set
            {
                this.Set(ref _canMoveUp, value, "CanMoveUp");
            }
        }

        public bool CanMoveDown
        {
            get { return _canMoveDown; }
            set
            {
                this.Set(ref _canMoveDown, value, "CanMoveDown");
            }
        }

        #endregion Properties

        #region Constructors

        public AddMaterialFromCostingViewModel()
        {
            // Every data access below goes through MMSController.DataHandle, so construction fails
            // at once without it.
            if (MMSController.DataHandle == null)
            {
                throw new ArgumentNullException("controller.DataHandle");
            }

            AddMaterialCommand = new DelegateCommand(OnAddMaterial);
            RemoveMaterialCommand = new DelegateCommand(OnRemoveMaterial);
            AddMaterialCommandDoubleClick = new DelegateCommand(OnAddMaterialDoubleClick, () => CanAdd);
            RemoveMaterialCommandDoubleClick = new DelegateCommand(OnRemoveMaterialDoubleClick, () => CanRemove);
            ActiveMaterialMoveUpCommand = new DelegateCommand(OnActiveMaterialMoveUp);
            ActiveMaterialMoveDownCommand = new DelegateCommand(OnActiveMaterialMoveDown);

            _availableMaterials = new List<MaterialHandle>();
            _filteredAvailableMaterials = new ObservableCollection<MaterialDisplayHandle>();
            _activeRows = new ObservableCollection<MaterialListItem>();

            _selectedAvailableRows = new ObservableCollection<MaterialDisplayHandle>();
            // Subscribed before any rows exist, so every later selection change in the available
            // grid recomputes CanAdd.
            _selectedAvailableRows.CollectionChanged += OnSelectedAvailableMaterialsChanged;

            _selectedActiveRows = new ObservableCollection<MaterialListItem>();
            _selectedActiveRows.CollectionChanged += OnSelectedActiveMaterialsChanged;

            _newMaterialKeys = new HashSet<MaterialKey>();

            // Enabled initially. AddMaterials disables it, and RemoveMaterials does not turn it
            // back on.
            IsConsiderGroupTreeEnabled = true;
        }

        #endregion Constructors

        #region Initialize

        /// <summary>
        /// The category must be stored before columns are added and the tree is built, because both
        /// read it. Passing Guid.Empty skips preselection, which leaves both grids empty until the
        /// user picks a node.
        /// </summary>
        public void Initialize(AddMaterialFromCosting view, MaterialCategoryHandle selectedMaterialCategory, Guid selectedConsiderGroupId)
        {
            if (selectedMaterialCategory == null)
            {
                throw new ArgumentNullException("selectedMaterialCategory");
            }

            _selectedMaterialCategory = selectedMaterialCategory;
            OnPropertyChanged(() => this.WindowTitle);

            CreateMaterialCategorySpecificAvailableMaterialColumns(view);
            BuildConsiderGroupTree();

            ConsiderGroupNode selectedConsiderNode = null;

            // Only children and grandchildren of the roots are compared with the id, so a root's
            // id never preselects anything. The nested breaks stop the search at the first match.
            if (selectedConsiderGroupId != Guid.Empty)
            {
                foreach (var node in _considerGroupTree)
                {
                    foreach (var childNode in node.Children)
                    {
                        if (childNode.Id == selectedConsiderGroupId)
                        {
                            selectedConsiderNode = childNode;
                            break;
                        }

                        foreach (var grandChildNode in childNode.Children)
                        {
                            if (grandChildNode.Id == selectedConsiderGroupId)
                            {
                                // A grandchild match selects the grandchild itself.
                                selectedConsiderNode = grandChildNode;
                                break;
                            }
                        }

                        if (selectedConsiderNode != null)
                        {
                            break;
                        }
                    }

                    if (selectedConsiderNode != null)
                    {
                        break;
                    }
                }
            }

            // A matched node that BuildConsiderGroupTree made invisible is not selected.
            if (selectedConsiderNode != null && selectedConsiderNode.IsVisible)
            {
                // Ancestors are expanded and the node is flagged before assigning the property.
                // With no previous selection the setter skips validation and loads that node's
                // materials directly.
                ExpandNodeAncestry(_considerGroupTree, selectedConsiderNode);
                selectedConsiderNode.IsSelected = true;
                SelectedConsiderGroup = selectedConsiderNode;
            }
        }

        /// <summary>
        /// Builds the tree, then sets visibility bottom-up. A leaf is visible when it has a handle
        /// that is not auto-managed and whose application category applies to the selected material
        /// category. A node above it is visible if any of its descendants is visible.
        /// </summary>
        private void BuildConsiderGroupTree()
        {
            var hasChanges = HasChanges; //HasChanges isn't automatically set back to false after a commit; if it's true, it was true before.
            var considerGroups = new HashSet<ConsiderGroupHandle>(Block.ConsiderGroupCollection);

            var appCats = new HashSet<ApplicationCategoryHandle>(Data.ApplicationCategoryCollection);
            // Roots are the application categories whose Parent is Guid.Empty, in name order. Each
            // node is constructed with the full category set, the block's consider groups and this
            // view model.
            ConsiderGroupTree = new ObservableCollection<ConsiderGroupNode>(from appCat in appCats
                                                                            where appCat.Parent == Guid.Empty
                                                                            orderby appCat.Name
                                                                            select new ConsiderGroupNode(appCat, appCats, considerGroups, this));

            // fogbugz case 29339 - InventoryAutoManagement.Run set the QtyOnHand to true for all treilis projects,
            // one reason for this is there should have been changes in the ConsiderGroup model subsequent to the construction
            // of the block, but hadn't been committed yet.  So commit them if we haven't before building the tree just in case.
            if (!hasChanges && HasChanges)
            {
                MMSController.CommitChanges();
                // Reset after the commit, so the dialog does not open reporting changes that
                // building the tree produced.
                HasChanges = false;
            }

            // Ids of application categories that the selected material category applies to. Leaf
            // visibility is tested against this set.
            var appCatsApplicableToSelectedMatCat = new HashSet<Guid>(from ac in appCats where _selectedMaterialCategory.IsApplicable(ac) select ac.Id);
            foreach (var node in _considerGroupTree)
            {
                bool nodeIsVisible = false;

                foreach (var childNode in node.Children)
                {
                    var childNodeIsVisible = false;

                    // A child that has its own children takes its visibility only from them; its
                    // own handle is not checked.
                    if (childNode.Children.Any())
                    {
                        foreach (var grandChildNode in childNode.Children)
                        {
                            // For example, a grandchild whose handle is auto-managed stays hidden
                            // even when its category applies. If all its siblings are hidden too,
                            // the parent child and possibly the root are hidden.
                            var grandChildNodeIsVisible = grandChildNode.Handle != null && !grandChildNode.Handle.IsAutoManaged &&
                                appCatsApplicableToSelectedMatCat.Contains(grandChildNode.Handle.ApplicationCategoryID);
                            grandChildNode.IsVisible = grandChildNodeIsVisible;
                            childNodeIsVisible |= grandChildNodeIsVisible;
                        }
                    }
                    else
                    {
                        childNodeIsVisible = childNode.Handle != null && !childNode.Handle.IsAutoManaged &&
                            appCatsApplicableToSelectedMatCat.Contains(childNode.Handle.ApplicationCategoryID);
                    }

                    childNode.IsVisible = childNodeIsVisible;
                    nodeIsVisible |= childNodeIsVisible;
                }

                node.IsVisible = nodeIsVisible;
            }
        }

        /// <summary>
        /// Appends one unbound column per display property type of the selected category, then
        /// renumbers every column. With 3 existing columns and 2 new ones, VisibleIndex runs 0
        /// through 4 and the existing columns keep the first positions.
        /// </summary>
        private void CreateMaterialCategorySpecificAvailableMaterialColumns(AddMaterialFromCosting view)
        {
            var columns = view.AvailableMaterialColumns;

            var displayPropertyTypes = _selectedMaterialCategory.GetDisplayPropertyTypes(this.Data.PropertyTypeCollection);
            foreach (var propertyType in displayPropertyTypes)
            {
                var column = UnboundGridColumnBuilder.Create(propertyType);
                columns.Add(column);
            }

            for (int i = 0; i < columns.Count; i++)
            {
                columns[i].VisibleIndex = i;
            }
        }

        /// <summary>
        /// Expands the root for a child match, and both the root and the child for a grandchild
        /// match. Matching is by Id, stops at the first hit, and does nothing when the node is a
        /// root or is not found.
        /// </summary>
        private static void ExpandNodeAncestry(IEnumerable<ConsiderGroupNode> considerGroupTree, ConsiderGroupNode selectedConsiderNode)
        {
            foreach (var node in considerGroupTree)
            {
                foreach (var childNode in node.Children)
                {
                    if (childNode.Id == selectedConsiderNode.Id)
                    {
                        node.IsExpanded = true;
                        return;
                    }

                    foreach (var grandChildNode in childNode.Children)
                    {
                        if (grandChildNode.Id == selectedConsiderNode.Id)
                        {
                            node.IsExpanded = true;
                            childNode.IsExpanded = true;
                            return;
                        }
                    }
                }
            }
        }
        #endregion Initialize

        #region Load Materials

        /// <summary>
        /// A node without a handle (an application-category node) clears both grids, their
        /// selections and the session keys.
        /// </summary>
        private void LoadMaterials()
        {
            if (_selectedConsiderNode == null || _selectedConsiderNode.Handle == null)
            {
                _selectedAvailableRows.Clear();
                _selectedActiveRows.Clear();

                _availableMaterials.Clear();
                _activeRows.Clear();
                _filteredAvailableMaterials.Clear();

                // Clearing here discards session keys, so a later SaveChanges no longer sets
                // inventory flags for them.
                _newMaterialKeys.Clear();
                return;
            }

            BuildActiveMaterials();

            BuildAvailableMaterials();
            // FilterMaterials needs the candidate list that BuildAvailableMaterials has just
            // rebuilt.
            FilterMaterials();
        }

        private void BuildActiveMaterials()
        {
            if (_selectedConsiderNode == null)
            {
                _selectedActiveRows.Clear();
                _activeRows.Clear();

                _newMaterialKeys.Clear();
                return;
            }

            // Rows are rebuilt before the command state is computed, because the state reads the
            // first and last rows and the current selection.
            UpdateActiveMaterials();
            UpdateActiveMaterialCommandState();
        }

        private void UpdateActiveMaterials()
        {
            // Captured by material Id before clearing, so the same materials can be reselected in
            // the rebuilt rows.
            var selectedMatIds = _selectedActiveRows.Select(m => m.Material.Id).ToList();

            _selectedActiveRows.Clear();
            _activeRows.Clear();

            var considerList = GetConsiderListMaterials();
            foreach (var considerKey in considerList)
            {
                // Keys that resolve to no material handle are skipped, so the row count can be
                // smaller than the list.
                var matHandle = Data.MaterialCategoryCollection[considerKey];
                if (matHandle != null)
                {
                    // IsNew is taken from the session keys at rebuild time.
                    _activeRows.Add(new MaterialListItem(matHandle, _newMaterialKeys.Contains(considerKey)));
                }
            }

            OnPropertyChanged(() => ActiveRows);

            // Ids no longer present, for example just-removed materials, are simply not
            // reselected.
            foreach (var materialId in selectedMatIds)
            {
                var item = _activeRows.FirstOrDefault(m => m.Material.Id == materialId);
                if (item != null)
                {
                    _selectedActiveRows.Add(item);
                }
            }
        }

        private void UpdateActiveMaterialCommandState()
        {
            // Raised here because every change to the active selection can change CanRemove.
            OnPropertyChanged(() => CanRemove);

            // Performing add-from-costing on parent nodes when they have child-nodes will disable the movement of 
            // materials on the parent node.  But we don't care about the parent node view of the material - if a user
            // performs add-from-costing on each child node, the materials will then move on the child-node, and then
            // be aggregated on each load of the parent node.  So for materials displayed on a parent node, 
            // disallow moving materials up or down so that these changes don't get stored due to aggregation.
            if (_selectedConsiderNode == null)
            {
                CanMoveUp = false;
                CanMoveDown = false;
            }
            else if (IsSelectedConsiderNodeBaseNode && _selectedActiveRows.Any() && _activeRows.Any())
            {
                // Materials are compared by Id. For rows A, B, C, selecting B enables both moves;
                // selecting A and C disables both, because each end row blocks one direction.
                var idFirst = _activeRows.First().Material.Id;
                var idLast = _activeRows.Last().Material.Id;

                CanMoveUp = !_selectedActiveRows.Any(matItem => matItem.Material.Id == idFirst);
                CanMoveDown = !_selectedActiveRows.Any(matItem => matItem.Material.Id == idLast);
            }
            else
            {
                CanMoveUp = false;
                CanMoveDown = false;
            }
        }

        private void BuildAvailableMaterials()
        {
            // Assigns a new empty list. The node's application category is needed to judge
            // applicability.
            if (_selectedConsiderNode == null || _selectedConsiderNode.Handle == null || _selectedApplicationCategory == null)
            {
                _availableMaterials = new List<MaterialHandle>();
                return;
            }

            // Gather all valid material.  Requirements:
            // Matches selected MaterialCategoryHandle
            // Not Obsolete
            // Appropriate for the current Application Category selected
            _availableMaterials = _selectedMaterialCategory.LicensedMaterials.Where(m => !m.IsObsolete && _selectedApplicationCategory.IsApplicable(m)).ToList();
            // Ordered by the material category's own comparer, and that order becomes the Order
            // numbers assigned in FilterMaterials.
            _availableMaterials.Sort((a, b) => _selectedMaterialCategory.Compare(a, b));
        }

        private void FilterMaterials()
        {
            // The selection is cleared before the list is rebuilt, so no selection can point at
            // display handles that have been dropped.
            _selectedAvailableRows.Clear();
            _filteredAvailableMaterials.Clear();

            if (_availableMaterials.Count == 0)
            {
                // Notifies even when there are no candidates, so the grid shows the cleared list.
                OnPropertyChanged(() => FilteredAvailableMaterials);
                UpdateAvailableMaterialCommandState();
                return;
            }

            IEnumerable<LormeNix.Materials.ModelAccess.MaterialHandle> currentList = _availableMaterials;
            var considerList = GetConsiderListMaterials();

            if (considerList.Count > 0)
            {
                // The filter is deferred and is evaluated by the loop below against this
                // consider-list snapshot.
                currentList = currentList.Where(mat => !considerList.Contains(mat.Key));
            }

            // Apply order from display columns (typically ColumnId) to the created list
            var order = 1;
            IList<MaterialDisplayHandle> orderedList = new List<MaterialDisplayHandle>();
            foreach (var val in currentList)
            {
                var createdHandle = _selectedMaterialCategory.CreateMaterialDisplay(val, this.Data, false);
                // Order is 1-based over the filtered list. For candidates A, B, C, D with B
                // already on the list, the displayed rows are A=1, C=2, D=3.
                createdHandle.Order = order++;

                orderedList.Add(createdHandle);
            }

            _filteredAvailableMaterials = new ObservableCollection<MaterialDisplayHandle>(orderedList);

            OnPropertyChanged(() => FilteredAvailableMaterials);
            UpdateAvailableMaterialCommandState();
        }

        /// <summary>
        /// Reads working lists, not saved ones, so unsaved edits show in both grids. A parent node
        /// with children unions its children's lists, and a key found in two children appears once.
        /// Callers must have a selected node.
        /// </summary>
        private HashSet<MaterialKey> GetConsiderListMaterials()
        {
            HashSet<MaterialKey> considerList;
            if (_selectedConsiderNode.IsParentConsiderNode && _selectedConsiderNode.Children.Any())
            {
                var combinedList = new List<MaterialKey>();
                foreach (var child in _selectedConsiderNode.Children)
                {
                    combinedList.AddRange(child.AddFromCostingHandle.MaterialList);
                }

                considerList = new HashSet<MaterialKey>(combinedList);
            }
            else
            {
                considerList = new HashSet<MaterialKey>(_selectedConsiderNode.AddFromCostingHandle.MaterialList);
            }

            return considerList;
        }

        #endregion Load Materials

        #region Command State Methods

        /// <summary>
        /// Public so the view can also request a CanAdd refresh.
        /// </summary>
        public void UpdateAvailableMaterialCommandState()
        {
            OnPropertyChanged(() => CanAdd);
        }

        #endregion Command State Methods

        #region Add/Remove methods

        private void AddMaterials(IEnumerable<MaterialHandle> materials)
        {
            // Does nothing without a selected node or a working list, for an auto-managed list, or
            // when no materials are given.
            if (_selectedConsiderNode == null || _selectedConsiderNode.AddFromCostingHandle == null || _selectedConsiderNode.AddFromCostingHandle.IsAutoManaged || !materials.Any())
            {
                return;
            }

            // A lazy query over the caller's sequence, which for the commands is a projection of
            // _selectedAvailableRows. Every use below re-reads that selection, so all of them must
            // happen before LoadMaterials clears it.
            var materialKeys = materials.Select(m => m.Key);

            // The last selected active row is the insertion point, and the new keys go right after
            // it.
            var firstItem = _selectedActiveRows.LastOrDefault();
            var baselineKey = firstItem == null ? Guid.Empty : firstItem.Material.Id;
            // With no selected row and 5 keys, the index is 4, so the keys are appended. With the
            // selected material at index 1, they go in at positions 2 onward.
            var baselineIndex = firstItem == null
                ? _selectedConsiderNode.AddFromCostingHandle.MaterialList.Count() - 1   // Last item in list - parameter to InsertAfter is "index"; last index is count - 1
                : _selectedConsiderNode.AddFromCostingHandle.MaterialList.IndexOf(baselineKey);

            _selectedConsiderNode.AddFromCostingHandle.MaterialList.InsertAfter(baselineIndex, materialKeys);
            _newMaterialKeys.UnionWith(materialKeys);

            // Mirrors the add into visible children of a parent node, or into the parent of a
            // child node. Each mirrored insert uses the same baseline material and skips keys the
            // target list already holds.
            if (_selectedConsiderNode.IsParentConsiderNode)
            {
                foreach (var child in _selectedConsiderNode.Children)
                {
                    if (child.IsVisible && child.AddFromCostingHandle != null)
                    {
                        var childIndex = firstItem == null
                            ? child.AddFromCostingHandle.MaterialList.Count() - 1
                            : child.AddFromCostingHandle.MaterialList.IndexOf(baselineKey);

                        var keysNotInThisChild = materialKeys.Where(k => !child.AddFromCostingHandle.MaterialList.Contains(k));
                        child.AddFromCostingHandle.MaterialList.InsertAfter(childIndex, keysNotInThisChild);
                    }
                }
            }
            else
            {
                // FindParent returns the root for a child and the child for a grandchild. The
                // IsParentConsiderNode test decides whether that list is updated.
                var parent = this.FindParent(_selectedConsiderNode);
                if (parent != null && parent.IsParentConsiderNode)
                {
                    var parentIndex = firstItem == null
                        ? parent.AddFromCostingHandle.MaterialList.Count() - 1
                        : parent.AddFromCostingHandle.MaterialList.IndexOf(baselineKey);

                    var keysNotInParent = materialKeys.Where(k => !parent.AddFromCostingHandle.MaterialList.Contains(k));
                    parent.AddFromCostingHandle.MaterialList.InsertAfter(parentIndex, keysNotInParent);
                }
            }

            // After an add the tree is disabled, so the selection stays on the edited node.
            IsConsiderGroupTreeEnabled = false;
            LoadMaterials();
            this.HasChanges = true;
        }

        /// <summary>
        /// Same guards as AddMaterials. Each key is removed from the node's working list and
        /// mirrored out of visible children that contain it, or out of the parent list.
        /// </summary>
        private void RemoveMaterials(IEnumerable<MaterialHandle> materials)
        {
            if (_selectedConsiderNode == null || _selectedConsiderNode.AddFromCostingHandle == null || _selectedConsiderNode.AddFromCostingHandle.IsAutoManaged || !materials.Any())
            {
                return;
            }

            var materialKeys = materials.Select(m => m.Key);

            // Removed keys are no longer new, so SaveChanges will not flag them in inventory.
            _newMaterialKeys.ExceptWith(materialKeys);

            foreach (var materialKey in materialKeys)
            {
                _selectedConsiderNode.AddFromCostingHandle.MaterialList.Remove(materialKey);
                if (_selectedConsiderNode.IsParentConsiderNode)
                {
                    foreach (var child in _selectedConsiderNode.Children)
                    {
                        if (child.IsVisible && child.AddFromCostingHandle != null && child.AddFromCostingHandle.MaterialList.Contains(materialKey))
                        {
                            child.AddFromCostingHandle.MaterialList.Remove(materialKey);
                        }
                    }
                }
                else
                {
                    var parent = this.FindParent(_selectedConsiderNode);
                    if (parent != null && parent.IsParentConsiderNode && parent.AddFromCostingHandle != null && parent.AddFromCostingHandle.MaterialList.Contains(materialKey))
                    {
                        parent.AddFromCostingHandle.MaterialList.Remove(materialKey);
                    }
                }
            }

            LoadMaterials();
            this.HasChanges = true;
        }

        /// <summary>
        /// Searches only two levels below the roots with ==. It returns the root for a child, the
        /// child for a grandchild, and null for a root or an unknown node.
        /// </summary>
        private ConsiderGroupNode FindParent(ConsiderGroupNode node)
        {
            foreach (var parentNode in _considerGroupTree)
            {
                foreach (var childNode in parentNode.Children)
                {
                    if (childNode == node)
                    {
                        return parentNode;
                    }

                    if (childNode.Children.Any(n => n == node))
                    {
                        return childNode;
                    }
                }
            }

            return null;
        }

        #endregion Add/Remove methods

        #region Commit Changes

        /// <summary>
        /// Requires a selected node with a handle and a working list. Each altered working list is
        /// copied into its real list and then triggers a sibling assembly refresh. This runs for
        /// the node itself and for its visible children or its parent, matching where AddMaterials
        /// mirrored keys.
        /// </summary>
        public void SaveChanges()
        {
            if (_selectedConsiderNode.AddFromCostingHandle.MaterialList.Altered)
            {
                _selectedConsiderNode.Handle.MaterialList.Replace(_selectedConsiderNode.AddFromCostingHandle.MaterialList);
                UpdateSiblingAutoManagedAssemblyConsiderList(_selectedConsiderNode);
            }

            if (_selectedConsiderNode.IsParentConsiderNode)
            {
                foreach (var child in _selectedConsiderNode.Children)
                {
                    if (child.IsVisible && child.AddFromCostingHandle != null && child.AddFromCostingHandle.MaterialList.Altered)
                    {
                        child.Handle.MaterialList.Replace(child.AddFromCostingHandle.MaterialList);
                        UpdateSiblingAutoManagedAssemblyConsiderList(child);
                    }
                }
            }
            else
            {
                var parent = this.FindParent(_selectedConsiderNode);
                if (parent != null && parent.IsParentConsiderNode && parent.AddFromCostingHandle != null && parent.AddFromCostingHandle.MaterialList.Altered)
                {
                    parent.Handle.MaterialList.Replace(parent.AddFromCostingHandle.MaterialList);
                    UpdateSiblingAutoManagedAssemblyConsiderList(parent);
                }
            }

            //Now that the changes to this material are persisted bump the inventory for those materials to true. Usually handled by user interaction
            _newMaterialKeys.ToList().ForEach(mk => Block.InventoryCollection[mk.MaterialCategoryKey][mk.EntityID] = true);

            // added for TFS 953163
            // Run Auto Management when a user adds items in the special job plans library 
            var addedMaterialList = _newMaterialKeys.Select(a => new KeyValuePair<MaterialHandle, bool>(MaterialApi.Definitions.FindMaterial(a), true)).ToList();
            InventoryAutoManagementHelper.RunAutoManagementCheck(addedMaterialList);
        }

        private void OnSelectedConsiderGroupChanged(ConsiderGroupNode value)
        {
            _selectedConsiderNode = value;

            // An application-category node has no handle and is looked up by its own Id; other
            // nodes use their handle's category id.
            if (_selectedConsiderNode.Handle == null)
            {
                var appCat = Data.ApplicationCategoryCollection.Find(_selectedConsiderNode.Id);
                if (appCat != null)
                {
                    _selectedApplicationCategory = appCat;
                }
            }
            else
            {
                var appCat = Data.ApplicationCategoryCollection.Find(_selectedConsiderNode.Handle.ApplicationCategoryID);
                if (appCat != null)
                {
                    _selectedApplicationCategory = appCat;
                }
            }

            // Loads with the category just resolved, because BuildAvailableMaterials filters by
            // it.
            LoadMaterials();

            OnPropertyChanged(() => CanAdd);
            OnPropertyChanged(() => CanRemove);
        }

        private void OnSelectedAvailableMaterialsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateAvailableMaterialCommandState();
        }

        private void OnSelectedActiveMaterialsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateActiveMaterialCommandState();
        }

        private void OnAddMaterial()
        {
            // Empty selections return early, because this command has no can-execute predicate.
            if (_selectedAvailableRows.Count == 0)
            {
                return;
            }

            AddMaterials(_selectedAvailableRows.Select(c => c.Material));
        }

        private void OnRemoveMaterial()
        {
            if (_selectedActiveRows.Count == 0)
            {
                return;
            }

            RemoveMaterials(_selectedActiveRows.Select(matItem => matItem.Material));
        }

        private void OnAddMaterialDoubleClick()
        {
            // No check here: the can-execute predicate and AddMaterials' empty check cover an
            // empty selection.
            AddMaterials(_selectedAvailableRows.Select(c => c.Material));
        }

        private void OnRemoveMaterialDoubleClick()
        {
            RemoveMaterials(_selectedActiveRows.Select(matItem => matItem.Material));
        }

        /// <summary>
        /// Edits only the selected node's working list; nothing is mirrored to related lists.
        /// Ascending order keeps adjacent selections together: with selections at 2 and 3, item 2
        /// moves to 1 and then item 3 moves to 2. Descending order would swap 3 with the
        /// still-selected item at 2 first.
        /// </summary>
        private void OnActiveMaterialMoveUp()
        {
            if (_selectedConsiderNode == null || _selectedActiveRows.Count == 0)
            {
                return;
            }

            var selectedIndices = new List<int>();
            foreach (var materialId in _selectedActiveRows.Select(matItem => matItem.Material.Id))
            {
                selectedIndices.Add(_selectedConsiderNode.AddFromCostingHandle.MaterialList.IndexOf(materialId));
            }

            selectedIndices.Sort();
            foreach (var selectedIdx in selectedIndices)
            {
                _selectedConsiderNode.AddFromCostingHandle.MaterialList.MoveUp(selectedIdx);
            }

            this.HasChanges = true;
            // Rebuilding reselects the moved materials by Id, so repeated moves continue on the
            // same rows.
            BuildActiveMaterials();
        }

        private void OnActiveMaterialMoveDown()
        {
            if (_selectedConsiderNode == null || _selectedActiveRows.Count == 0)
            {
                return;
            }

            var selectedIndices = new List<int>();
            foreach (var materialId in _selectedActiveRows.Select(matItem => matItem.Material.Id))
            {
                selectedIndices.Add(_selectedConsiderNode.AddFromCostingHandle.MaterialList.IndexOf(materialId));
            }

            // Descending order is the mirror of move up: with selections at 2 and 3 in a list of
            // 5, item 3 moves to 4 and then item 2 moves to 3.
            selectedIndices.Sort();
            selectedIndices.Reverse();

            foreach (var selectedIdx in selectedIndices)
            {
                _selectedConsiderNode.AddFromCostingHandle.MaterialList.MoveDown(selectedIdx);
            }

            this.HasChanges = true;
            BuildActiveMaterials();
        }

        /// <summary>
        /// True when any material category tied to the application category, and listing it in
        /// ApplicationGroup, has a composite handle as its first material. Only the first material
        /// of each category is checked.
        /// </summary>
        private bool IsApplicationAutoManageable(Guid appCatId)
        {
            var appCategory = Data.ApplicationCategoryCollection.FirstOrDefault(app => app.Id == appCatId);

            // (A "user-defined" category should never have a child list, so we want to fail out for those here.)
            if (appCategory == null || appCategory.IsUserDefined)
            {
                return false;
            }

            var materialCategories = Data.GetMaterialCategoriesByAppCat(appCategory).Where(matCat => matCat.ApplicationGroup.Contains(appCatId));
            foreach (var materialCat in materialCategories)
            {
                if (materialCat.MaterialCollection.FirstOrDefault() is ILormeNixCompositeHandle)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only an auto-managed assembly sibling is rebuilt. Manually kept lists are left alone.
        /// </summary>
        private void UpdateSiblingAutoManagedAssemblyConsiderList(ConsiderGroupNode connectorList)
        {
            if (connectorList == null)
            {
                return;
            }

            var assemblyList = FindAssemblyConsiderList(connectorList);
            if (assemblyList == null || !(assemblyList.Handle.IsAutoManaged))
            {
                return;
            }

            UpdateSiblingAutoManagedAssemblyConsiderList(assemblyList, connectorList);
        }

        private void UpdateSiblingAutoManagedAssemblyConsiderList(ConsiderGroupNode assemblyList, ConsiderGroupNode connectorList)
        {
            var materialKeys = GetAutoManagedAssemblyList(assemblyList.Handle.ApplicationCategoryID, connectorList);
            // Cleared unconditionally, so an empty result leaves the assembly list empty.
            assemblyList.Handle.MaterialList.Clear();

            if (materialKeys.Any())
            {
                assemblyList.Handle.MaterialList.AddRange(materialKeys);
            }
        }

        /// <summary>
        /// Builds an assembly list from a connector list. For example, if a connector key's
        /// EntityID is X and composite C has members X and Y, C's key is added. If the connector
        /// key is new in this session, C's key is marked new too.
        /// </summary>
        private HashSet<MaterialKey> GetAutoManagedAssemblyList(Guid appCatId, ConsiderGroupNode connectorList)
        {
            var appCategory = Data.ApplicationCategoryCollection.FirstOrDefault(app => app.Id == appCatId);
            if (appCategory == null || appCategory.IsUserDefined)
            {
                return new HashSet<MaterialKey>();
            }

            var allMaterialComposites = new List<ILormeNixCompositeHandle>();
            var materialCategories = Data.GetMaterialCategoriesByAppCat(appCategory).Where(matCat => matCat.ApplicationGroup.Contains(appCatId));
            foreach (var materialCat in materialCategories)
            {
                //Collect all materials within the application category and save the composite
                foreach (var material in materialCat.MaterialCollection.OfType<ILormeNixCompositeHandle>())
                {
                    if (appCategory.IsApplicable((MaterialHandle)material))
                    {
                        allMaterialComposites.Add(material);
                    }
                }
            }

            var autoManagedConsiderList = new HashSet<MaterialKey>();
            // Reads the saved list, which SaveChanges has just replaced with the working copy.
            foreach (var connectorKey in connectorList.Handle.MaterialList)
            {
                foreach (var matCompositeHandle in allMaterialComposites)
                {
                    if (matCompositeHandle.CompositeMemberIDs.Any(memberId => memberId == connectorKey.EntityID))
                    {
                        var matKey = matCompositeHandle.Key;
                        autoManagedConsiderList.Add(matKey);
                        if (_newMaterialKeys.Contains(connectorKey))
                        {
                            _newMaterialKeys.Add(matKey);
                        }
                        // Only the first composite containing a connector is used.
                        break;
                    }
                }
            }

            return autoManagedConsiderList;
        }

        /// <summary>
        /// Only child nodes qualify, and only when their own category is not auto-manageable. The
        /// assembly category id comes from the category manager, and Guid.Empty means there is no
        /// assembly list.
        /// </summary>
        private ConsiderGroupNode FindAssemblyConsiderList(ConsiderGroupNode connectorList)
        {
            if (connectorList == null || !connectorList.IsChildConsiderNode)
            {
                return null;
            }

            // If this list is already auto-managable, there's no need to bother with the assembly list
            if (this.IsApplicationAutoManageable(connectorList.Handle.ApplicationCategoryID))
            {
                return null;
            }

            var assemblyCategoryId = ApplicationCategoryManagerBC.GetAssemblyApplicationCategoryId(connectorList.Handle.ApplicationCategoryID);
            if (assemblyCategoryId == Guid.Empty)
            {
                return null;
            }

            return this.FindSiblingConsiderList(connectorList, assemblyCategoryId);
        }

        /// <summary>
        /// Returns the first child of the same parent whose handle has the given application
        /// category id, or null when the parent is not a parent consider node.
        /// </summary>
        private ConsiderGroupNode FindSiblingConsiderList(ConsiderGroupNode considerList, Guid siblingAppCatId)
        {
            var parent = this.FindParent(considerList);
            if (!parent.IsParentConsiderNode)
            {
                return null;
            }

            return parent.Children.FirstOrDefault(n => n.Handle.ApplicationCategoryID == siblingAppCatId);
        }

        #endregion
    }
}
