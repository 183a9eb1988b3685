/*
 * Edits the material default schemes of the selected block for trusses in a WPF view. It lists the
 * schemes sorted by name, builds a usage, subgroup and member-type tree for the chosen scheme, and
 * groups the lumber settings of the checked member types into MemberSettingViewModel items. The
 * constructor wires the view and commands. Initialize must run next: it loads the schemes, picks
 * one and calls SetSelectedScheme, which substitutes materials, picks the scheme to edit, rebuilds
 * the tree and reloads members. When CanSaveToDatabase is true, edits go straight into the block's
 * schemes and Save commits the data handle. Otherwise edits go to a copy that becomes a custom
 * scheme, and Save writes it back into the original truss defaults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using LormeNix.Common;
using LormeNix.EntityTypes;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Foundation.Utilities;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.API;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.View;
using LormeNix.Materials.View.Rules;
using LormeNix.Materials.Substitution;
using Prism.Commands;
using System.Collections.ObjectModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.UI.ViewModel;
using Entities = LormeNix.MaterialManagement.Resources.Resource;

namespace LormeNix.Materials.TrussMaterial
{
    public class TrussMaterialViewModel : Foundation.UI.ViewModel.ValidatableViewModel, IViewAware<TrussMaterialUserControl>, IDisposable, ILocalValidatable
    {
        #region Members

        /// <summary>
        /// Dictionary key for LoadMembers. Equality and hash come from the Tuple over both the
        /// member type and the type name, so checked options with the same pair in different
        /// subgroups merge into one group.
        /// </summary>
        private class PropertyGroupKey : Tuple<EntityTypeMember, string>
        {
            public PropertyGroupKey(EntityTypeMember type, string typeName) : base(type, typeName)
            {
            }

            public EntityTypeMember TypeMember { get { return Item1; } }

            public string TypeName { get { return Item2; } }
        }

        /// <summary>
        /// One group of settings. The compatibility code comes from the option that first created
        /// the group, and Settings gathers lumber settings from every subgroup that shares the key.
        /// </summary>
        private class PropertyGroupValue : Tuple<MaterialCompatibilityCodes, List<MemberLumberSettingHandle>>
        {
            public PropertyGroupValue(MaterialCompatibilityCodes matCompatibility) : base(matCompatibility, new List<MemberLumberSettingHandle>())
            {
            }

            public MaterialCompatibilityCodes MatCompatibility { get { return Item1; } }
            public List<MemberLumberSettingHandle> Settings { get { return Item2; } }
        }

        // ReSharper disable once InconsistentNaming
        private static readonly Dictionary<string, Object> _nodeImages =
            new Dictionary<string, Object>{
                {EntityTypeUsageCategory.Roof.ToString(), Application.Current.FindResource("Roof16")},
                {EntityTypeUsageCategory.Floor.ToString(), Application.Current.FindResource("Floor16")},
                {EntityTypeUsageCategory.Unknown.ToString(), Application.Current.FindResource("icoGenericMemberTypes16Image")}
            };


        /// <summary>
        /// Holds the block's schemes, plus a custom scheme that exists only in this list when
        /// editing a job's truss defaults.
        /// </summary>
        private readonly ObservableCollection<MaterialDefaultSchemeHandle> _schemes = new ObservableCollection<MaterialDefaultSchemeHandle>();
        /// <summary>
        /// Cleared and refilled by every LoadMembers call.
        /// </summary>
        private readonly List<MemberSettingViewModel> _memberSettingViewModels = new List<MemberSettingViewModel>();

        /// <summary>
        /// Copied from the parameters; when true, every scheme selection runs material substitution
        /// first.
        /// </summary>
        private bool _performSubstitution;
        private readonly TrussMaterialUserControl _view;
        /// <summary>
        /// Window handle from the parameters, passed to MemberTypeRelationships.Validate.
        /// </summary>
        private IntPtr _owner;
        /// <summary>
        /// Set when Initialize's validation or substitution changed data. While true it keeps
        /// HasChanges true and makes its setter ignore writes, until Save clears it.
        /// </summary>
        private bool _hasInitializationChanges;
        private Guid _idFacility; //this is the database ID for the facility
        private IOrganization _facility; //this is the actual Organization object for the facility, will contin have manufacturer setting         

        private bool _isMaterialsConfigurationView;
        private bool _isManufacturerLevel;

        private readonly ListCollectionView _sortedSchemesView;

        /// <summary>
        /// _selectedScheme is what the scheme selector shows. _activeScheme is the object edits go
        /// to: the same object in database mode or for a custom scheme, otherwise a copy.
        /// </summary>
        private MaterialDefaultSchemeHandle _selectedScheme;
        private MaterialDefaultSchemeHandle _activeScheme;
        private List<MemberSettingNode> _memberSettingNodes;
        /// <summary>
        /// Left null in the configuration view; whether it is null decides CanSaveToDatabase.
        /// </summary>
        private TrussLumberDefaultsWrapper _originalTrussDefaults;
        /// <summary>
        /// Second fallback source, after _initialEntityTypeId, when LoadMembers unifies the
        /// settings of a custom scheme.
        /// </summary>
        private static readonly Guid _floorCommonTrussTypeId = new Guid("0639fd59-031f-8d71-7b1c-d4fae7846272");
        private Guid _initialEntityTypeId;
        /// <summary>
        /// Set when substitution temporarily added materials, so that Dispose removes them again.
        /// </summary>
        private bool _haveTemporaryMaterialsBeenAdded;
        /// <summary>
        /// Cache built from the current tree by ValidateMembers; InitializeTree resets it to null.
        /// </summary>
        private MemberTypeRelationships _memberTypeRelationships;

        #endregion Members

        #region Properties

        public TrussMaterialUserControl View { get { return _view; } }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has changes.
        /// </summary> 
        public override bool HasChanges
        {
            get { return _hasInitializationChanges || base.HasChanges; }
            set
            {
                // Writes are dropped while initialization changes are pending, so Save must clear
                // _hasInitializationChanges before it sets HasChanges to false.
                if (_hasInitializationChanges) return;
                base.HasChanges = value;
                OnPropertyChanged("HasChanges");
            }
        }

        public bool HasInitializationChanges
        {
            get { return _hasInitializationChanges; }
            set { _hasInitializationChanges = value; }
        }

        //This is the facility ID, however this is not the full Facility that will contain Mamufacturer setting
        public Guid FacilityID
        {
            get { return _idFacility; }
            set { Set(ref _idFacility, value); }
        }
        public IOrganization Facility
        {
            get { return _facility; }
            set { SetObject(ref _facility, value); }
        }

        public bool IsEditable { get { return !_isMaterialsConfigurationView; } }
        public bool IsMaterialsConfigurationView { get { return _isMaterialsConfigurationView; } }
        public bool IsManufacturerLevel { get { return _isManufacturerLevel; } }

        internal DataHandle Data { get { return MaterialApi.Instance.DataHandle; } }

        internal BlockHandle Block { get { return Data.SelectedBlockHandle; } }

        public ObservableCollection<MaterialDefaultSchemeHandle> Schemes { get { return _schemes; }}

        public ListCollectionView SortedSchemesView { get { return _sortedSchemesView; } }

        public MaterialDefaultSchemeHandle SelectedScheme
        {
            get
            {
                return _selectedScheme;
            }
            set
            {
                // Reselecting the same object is a no-op, so validation and the tree rebuild do
                // not run again.
                if (ReferenceEquals(value, _selectedScheme))
                {
                    return;
                }
                // Clearing the selection also clears the active scheme, and skips validation and
                // tree building.
                if (value == null)
                {
                    _selectedScheme = null;
                    _activeScheme = null;
                    OnPropertyChanged("SelectedScheme");
                    return;
                }
                // If the relationships need a manual fix, the new selection is refused. The revert
                // is posted at ContextIdle so the binding that pushed the value finishes first;
                // after that the old scheme is shown again.
                if (!ValidateMembers())
                {
                    Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() => RevertSelectedScheme(_selectedScheme)));
                    return;
                }
                // When leaving the custom scheme in job mode, it is dropped from the list and its
                // edits are discarded. It was never in the block collection, so nothing else
                // refers to it.
                if (!CanSaveToDatabase && IsCustomScheme(_selectedScheme))
                {
                    var customScheme = _selectedScheme;
                    _selectedScheme = null;
                    _schemes.Remove(customScheme);
                }

                SetSelectedScheme(value, EntityTypeUsageCategory.Unknown, Guid.Empty, false);
            }
        }

        public MaterialDefaultSchemeHandle ActiveScheme
        {
            // Falls back to the selected scheme when no active scheme has been set yet.
            get { return _activeScheme ?? _selectedScheme; }            
        }

        public IEnumerable<MemberSettingNode> MemberSettingNodes { get { return _memberSettingNodes; } }

        internal TrussLumberDefaultsWrapper OriginalTrussDefaults { get { return _originalTrussDefaults; } }

        /// <summary>
        /// True in the configuration view, where no truss defaults were given, or at manufacturer
        /// level. False means a job's truss defaults are being edited.
        /// </summary>
        private bool CanSaveToDatabase { get { return _originalTrussDefaults == null || _isManufacturerLevel; } }

        public IEnumerable<MemberSettingViewModel> EntityTypeMemberSettings
        {
            // Returns a snapshot, so a binding reading it never sees the list while LoadMembers
            // clears and refills it.
            get { return _memberSettingViewModels.ToList(); }
        }

        #endregion Properties

        #region Commands

        public DelegateCommand<object> SaveCommand { get; private set; }
        public DelegateCommand<object> SaveAsCommand { get; private set; }
        public DelegateCommand<object> DeleteCommand { get; private set; }
        public DelegateCommand<object> CollapsedCommand { get; private set; }
        public DelegateCommand<object> ExpandedCommand { get; private set; }
        public DelegateCommand<object> IsDefaultCommand { get; private set; }
        public DelegateCommand<object> ModifySelectedMembersCommand { get; private set; }

        #endregion Commands
 
        public TrussMaterialViewModel(TrussMaterialUserControl view)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            _view = view;
            // The view gets its back reference before anything else, because later calls such as
            // ListenForMemberSelectionChange and the scheme name focus go through it.
            _view.ViewModel = this;
            SaveCommand = new DelegateCommand<object>(OnSave);
            SaveAsCommand = new DelegateCommand<object>(OnSaveAsScheme);
            DeleteCommand = new DelegateCommand<object>(OnDeleteScheme);
            ExpandedCommand = new DelegateCommand<object>(OnExpand);
            CollapsedCommand = new DelegateCommand<object>(OnCollapse);
            IsDefaultCommand = new DelegateCommand<object>(OnDefaultSelected);
            ModifySelectedMembersCommand = new DelegateCommand<object>(OnModifySelectedMembers);

            // Live sorting by Name lets a renamed scheme move to its new place without rebuilding
            // the view.
            _sortedSchemesView = new ListCollectionView(_schemes);
            _sortedSchemesView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            _sortedSchemesView.IsLiveSorting = true;
        }

        public void Initialize(TrussMaterialViewParams parameters)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }

            // The validation result becomes the initial pending-change flag, so the editor reports
            // changes even before the user touches anything.
            _hasInitializationChanges = DataModel.ValidateMaterialDefaultSchemes(Block.MaterialDefaultSchemeCollection, Guid.Empty, Guid.Empty);
            _schemes.Clear();

            _isMaterialsConfigurationView = false;

            MaterialDefaultSchemeHandle selectedScheme;
            // Schemes are added in name order, so FirstOrDefault below yields the alphabetically
            // first scheme.
            foreach (var mds in Block.MaterialDefaultSchemeCollection.OrderBy(mds => mds.Name))
            {
                _schemes.Add(mds);
            }

            _owner = parameters.Owner;
            _initialEntityTypeId = parameters.InitialEntityTypeId;
            _isManufacturerLevel = parameters.IsManufacturerLevel;
            _facility = parameters.Facility;
            _performSubstitution = parameters.PerformSubstitution;

            if (_performSubstitution)
            {
                ManualSubstitutePrompt.Activate();
            }
           
            // The returned list is not used here; only the call on the manager before the tree is
            // built matters.
            EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetDefinedEntityTypes();

            //Check if we have not empty Truss defaults i.e. Not Configuration View
            if (!parameters.TrussLumberDefaults.IsEmpty)
            {
                _originalTrussDefaults = parameters.TrussLumberDefaults;
                
                //map the Block ConsiderGroupHandles by their id
                var originalTrussConsiderGroupsHandles = Data.SelectedBlockHandle.ConsiderGroupCollection.ToDictionary(cl => cl.Id, cl => cl);

                selectedScheme = _originalTrussDefaults.FindScheme(_schemes, originalTrussConsiderGroupsHandles);
                
                // No existing scheme matches the job's defaults. At manufacturer level the first
                // scheme is taken, which is null if there are none. Otherwise a custom scheme is
                // built from the defaults and added to the list only, not to the block collection.
                if (selectedScheme == null)
                {                  
                    if (_isManufacturerLevel)
                    {                        
                        selectedScheme = _schemes.FirstOrDefault();
                    }
                    else
                    {
                        selectedScheme = _originalTrussDefaults.CreateScheme(Entities.MaterialDefaults_CustomSchemeName, originalTrussConsiderGroupsHandles);
                        _schemes.Add(selectedScheme);
                    }
                }
            }
            else
            {
                //This should be the configuration view, the instance parameters.TrussLumberDefaults will be Empty since the ctor was passed Guid.Empty 
                _isMaterialsConfigurationView = true;
                // In the configuration view with no schemes this is null, and SetSelectedScheme
                // then returns before any tree is built.
                selectedScheme = _schemes.FirstOrDefault();                
            }
           
            OnPropertyChanged("Schemes");
            OnPropertyChanged("SortedSchemesView");

            // isInitializing is true so that substitution changes made now mark initialization
            // changes, not HasChanges.
            SetSelectedScheme(selectedScheme, parameters.DefaultUsage, parameters.InitialEntityTypeId, true);

            // Selection changes are listened for only after the first tree and member list exist.
            _view.ListenForMemberSelectionChange();
        }

        private void UpdateAvailableDefaultTree(EntityTypeUsageCategory defaultUsage, Guid initialEntityTypeId)
        {
            EntityTypeGroup materialGroup = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetMaterialsGroup();

            List<TrussLumberDefaultHandle> allTrussLumberDefaults;

            // In the else branch, one empty default handle is made for each distinct entity type
            // id across the material subgroups; the HashSet drops ids that appear in several
            // subgroups.
            if (SelectedScheme != null)
            {
                allTrussLumberDefaults = _selectedScheme.TrussLumberDefaultCollection.ToList();
            }
            else
            {
                var trussTypes = new HashSet<Guid>();
                foreach (var subGrp in materialGroup.SubGroups)
                {                    
                    foreach (Guid et in subGrp.EntityTypeIDs)                    
                        trussTypes.Add(et);                    
                }
                allTrussLumberDefaults = new List<TrussLumberDefaultHandle>();
                foreach (Guid mt in trussTypes)
                {
                    var truss = new TrussLumberDefaultHandle();
                    truss.TrussTypeID = mt;
                    allTrussLumberDefaults.Add(truss);
                }                
            }

            // Truss types to show come from the scheme in the configuration view and from the
            // job's own truss defaults otherwise. A subgroup is kept if any of its entity types is
            // in that set. For example, job defaults holding only roof truss type ids leave only
            // the subgroups that contain those ids.
            var setTrussTypes = _originalTrussDefaults == null ? new HashSet<Guid>(allTrussLumberDefaults.Select(truss => truss.TrussTypeID)) : new HashSet<Guid>(_originalTrussDefaults.TrussTypeIds);
            var subGroups = from subGroup in materialGroup.SubGroups where subGroup.EntityTypes.Any(trussType => setTrussTypes.Contains(trussType.ID)) select subGroup;            

            InitializeTree(subGroups);
            ExpandTree(defaultUsage, initialEntityTypeId);
        }

        private bool IsCustomScheme(MaterialDefaultSchemeHandle scheme)
        {
            // A scheme counts as custom purely by its name, so any scheme named like the custom
            // resource string is treated as one; a null scheme is not custom.
            return scheme?.Name == Entities.MaterialDefaults_CustomSchemeName;
        }

        private void RevertSelectedScheme(MaterialDefaultSchemeHandle selectedScheme)
        {
            // The value is set to null and then back, with a notification each time, so the bound
            // selector sees two real changes and shows the old scheme again.
            _selectedScheme = null;
            OnPropertyChanged("SelectedScheme");
            _selectedScheme = selectedScheme;
            OnPropertyChanged("SelectedScheme");
        }


        public bool ValidateMembers()
        {
            // With no scheme selected there is nothing to check, so validation passes.
            if (_selectedScheme == null)
            {
                return true;
            }
            // Built from the current tree and reused until the tree is rebuilt.
            if (_memberTypeRelationships == null)
            {
                _memberTypeRelationships = new MemberTypeRelationships(Block, _memberSettingNodes);
            }
            // AutomaticallyFix marks changes and reloads the member settings to show the fix; only
            // ManuallyFix makes validation fail.
            var resultType = _memberTypeRelationships.Validate(_owner, _selectedScheme);
            if (resultType == ActionMode.AutomaticallyFix)
            {
                HasChanges = true;
                LoadMembers();
            }
            return (resultType != ActionMode.ManuallyFix);
        }

        public bool Save()
        {
            // Nothing is written when validation needs a manual fix.
            if (!ValidateMembers())
            {
                return false;
            }
            if (CanSaveToDatabase)
            {
                // Commits the whole data handle, including added, deleted and renamed schemes.
                Data.Commit();
            }
            else
            {
                //create a dictionary<HandleId>, ConsiderGroupHandle> variable and populate that as the truss defaults does not contain consider lists.
                //this is required as we also want to save which considerlist is selected for it material selected. this information will not be stored in the
                //response file.
                Dictionary<Guid, ConsiderGroupHandle> blockConListHandles = Data.SelectedBlockHandle.ConsiderGroupCollection.ToDictionary(cl => cl.Id, cl => cl);

                // Consider groups known to the job's defaults but missing from the block are
                // merged in, so Update can resolve every consider list id the active scheme uses;
                // block entries win on duplicate ids.
                foreach(KeyValuePair<Guid, ConsiderGroupHandle> cs in _originalTrussDefaults.ConsiderListsStructureJob)
                {
                    if(!blockConListHandles.ContainsKey(cs.Key))
                    {
                        blockConListHandles.Add(cs.Key, cs.Value);
                    }
                }

                // Writes the active scheme, which is a copy or the custom scheme here, back into
                // the job's truss defaults.
                _originalTrussDefaults.Update(_activeScheme, blockConListHandles);
            }
            // The initialization flag must be cleared first, because the HasChanges setter ignores
            // writes while it is set.
            _hasInitializationChanges = false;
            HasChanges = false;
            return true;
        }

        /// <summary>
        /// Builds three levels. There is one usage node per distinct usage string, created by the
        /// first subgroup with that usage, then one node per subgroup, then one per visible member
        /// type option. Nodes below the usage level are not stored here; later code reaches them
        /// only through Children.
        /// </summary>
        private void InitializeTree(IEnumerable<EntityTypeSubGroup> entityTypeSubGroups)
        {
            var nodes = new List<MemberSettingNode>();
            foreach (EntityTypeSubGroup subGroup in entityTypeSubGroups)
            {
                string subGroupUsageDisplay = subGroup.Usage.ToString();
                // Linear search by name, so subgroups with the same usage share one usage node.
                MemberSettingNode usageNode = nodes.FirstOrDefault(usageNode1 => usageNode1.Name.CompareTo(subGroupUsageDisplay) == 0);
                if (usageNode == null)
                {
                    object image;
                    _nodeImages.TryGetValue(subGroupUsageDisplay, out image);

                    usageNode = new MemberSettingNode(subGroupUsageDisplay, subGroup.Usage, null, image);
                    nodes.Add(usageNode);
                }

                var node = new MemberSettingNode(subGroup.Name, subGroup, usageNode, null);

                var types = subGroup.GetUniqueVisibleMemberTypes();
                foreach (EntityTypeMemberOption mo in types)
                {
                    new MemberSettingNode(mo.TypeName, mo, node, null);
                }
            }
            _memberSettingNodes = nodes;
            // A new tree invalidates the cached relationships, so the next ValidateMembers builds
            // them again.
            _memberTypeRelationships = null;
        }

        /// <summary>
        /// Picks the node to select. It starts with the first subgroup under the requested usage,
        /// or under any usage when Unknown. Then any subgroup under that usage containing
        /// initialEntityTypeId overrides it, and the last such match wins. For example, with Floor
        /// and an id found in the second floor subgroup, the first floor subgroup is chosen and
        /// then replaced by the second.
        /// </summary>
        private void ExpandTree(EntityTypeUsageCategory defaultUsage, Guid initialEntityTypeId)
        {
            MemberSettingNode nodeToSelect = null;
            foreach (MemberSettingNode usage in _memberSettingNodes)
            {
                foreach (MemberSettingNode subGroup in usage.Children)
                {
                    if (nodeToSelect == null)
                    {
                        if (defaultUsage == EntityTypeUsageCategory.Unknown || defaultUsage == (EntityTypeUsageCategory)usage.Source)
                        {
                            nodeToSelect = subGroup;
                        }
                    }
                    var entityTypeSubGroup = subGroup.Source as EntityTypeSubGroup;
                    if (initialEntityTypeId != Guid.Empty && defaultUsage == (EntityTypeUsageCategory)usage.Source)
                    {
                        if (entityTypeSubGroup.EntityTypeIDs.Contains(initialEntityTypeId))
                        {
                            nodeToSelect = subGroup;
                        }
                    }
                }
            }

            // Expands the chosen node and every ancestor up to its usage node.
            for (MemberSettingNode parent = nodeToSelect; parent != null; parent = parent.Parent)
            {
                parent.IsExpanded = true;
            }
            if (nodeToSelect != null)
            {
                nodeToSelect.IsSelected = true;

                //Make sure selected entity is checked
                if (initialEntityTypeId != Guid.Empty)
                {
                    nodeToSelect.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// For each subgroup it takes the active scheme's truss defaults whose type is in that
        /// subgroup. For each checked member option it adds the settings of that member type into
        /// the group for the option's key. Finally it rebuilds the member view models.
        /// _activeScheme must be set whenever a tree exists.
        /// </summary>
        public void LoadMembers()
        {
            if (_memberSettingNodes == null)
            {
                return;
            }
            var allGroupedProperties = new Dictionary<PropertyGroupKey, PropertyGroupValue>();

            foreach (MemberSettingNode subgroupNode in _memberSettingNodes.SelectMany(node => node.Children))
            {
                var subGroup = (EntityTypeSubGroup)subgroupNode.Source;

                var idEntityTypes = new HashSet<Guid>(subGroup.EntityTypeIDs);

                // Materialized once per subgroup, because it is read once for every checked
                // option.
                var trussLumberDefaults = _activeScheme.TrussLumberDefaultCollection.Where(t => idEntityTypes.Contains(t.TrussTypeID)).ToList();

                foreach (var memberOptionNode in subgroupNode.Children.Where(n => n.IsChecked))
                {
                    var option = (EntityTypeMemberOption) memberOptionNode.Source;
                    var key = new PropertyGroupKey(option.Type, option.TypeName);
                    PropertyGroupValue group;
                    if (!allGroupedProperties.TryGetValue(key, out group))
                    {
                        group = new PropertyGroupValue(option.MaterialCompatibilityCode);
                        allGroupedProperties.Add(key, group);
                    }

                    // This query is lazy and runs again on each use: in the Distinct checks, in
                    // SyncSettings and CopySettings, and in AddRange. After a sync the later reads
                    // already see the copied values.
                    var selectedMemberLumberSettings = trussLumberDefaults.SelectMany(t => t.MemberLumberSettingCollection.Where(s => s.EntityTypeMember == (int) option.Type));

                    // In a custom scheme, a member type whose consider list or material differs
                    // between truss types is unified. The values come from that member's setting
                    // in the _initialEntityTypeId truss, else from the _floorCommonTrussTypeId
                    // truss, else from the first setting. For example, three top chord settings
                    // using two materials all take the consider list, material, fixity and
                    // orientation of the source setting.
                    if (IsCustomScheme(_activeScheme))
                    {
                        bool individualConsiderListOrMaterial = selectedMemberLumberSettings.Select(s => s.ConsiderListID).Distinct().Count() > 1 || selectedMemberLumberSettings.Select(s => s.DefaultMaterialID).Distinct().Count() > 1;
                        if (individualConsiderListOrMaterial)
                        {
                            bool hasSettingBeenFixed = false;
                            SyncSettings(ref hasSettingBeenFixed, trussLumberDefaults, _initialEntityTypeId, option, selectedMemberLumberSettings);
                            SyncSettings(ref hasSettingBeenFixed, trussLumberDefaults, _floorCommonTrussTypeId, option, selectedMemberLumberSettings);
                            if (!hasSettingBeenFixed)
                            {
                                CopySettings(selectedMemberLumberSettings, null);
                            }
                        }
                    }
                    group.Settings.AddRange(selectedMemberLumberSettings);
                }
            }
            _memberSettingViewModels.Clear();

            foreach (var propertyGroupItem in allGroupedProperties)
            {
                _memberSettingViewModels.Add(new MemberSettingViewModel(true, this, propertyGroupItem.Value.MatCompatibility, propertyGroupItem.Key.TypeName, propertyGroupItem.Value.Settings));

            }
            OnPropertyChanged("EntityTypeMemberSettings");
        }

        /// <summary>
        /// Acts only while the flag is false, so a chain of calls stops at the first truss type
        /// that has a setting for the option's member type.
        /// </summary>
        private void SyncSettings(ref bool hasSettingBeenFixed, IEnumerable<TrussLumberDefaultHandle> defaults, Guid trussTypeId, EntityTypeMemberOption option, IEnumerable<MemberLumberSettingHandle> settings)
        {
            if (!hasSettingBeenFixed)
            {
                var defaultForCurrentTruss = defaults.FirstOrDefault(t => t.TrussTypeID == trussTypeId);
                if (defaultForCurrentTruss != null)
                {
                    var currentTrussSetting = defaultForCurrentTruss.MemberLumberSettingCollection.FirstOrDefault(s => s.EntityTypeMember == (int) option.Type);
                    if (currentTrussSetting != null)
                    {
                        hasSettingBeenFixed = true;
                        CopySettings(settings, currentTrussSetting);
                    }
                }
            }
        }

        /// <summary>
        /// With a null master, the first setting becomes the master and is left as is. The master
        /// itself is skipped by reference, and each other setting gets its consider list, material,
        /// fixity and orientation.
        /// </summary>
        private void CopySettings(IEnumerable<MemberLumberSettingHandle> settings, MemberLumberSettingHandle master)
        {
            foreach (var setting in settings)
            {
                if (master == null)
                {
                    master = setting;
                }
                else if (!ReferenceEquals(master, setting))
                {
                    setting.ConsiderListID = master.ConsiderListID;
                    setting.DefaultMaterialID = master.DefaultMaterialID;
                    setting.Fixity = master.Fixity;
                    setting.Orientation = master.Orientation;
                }
            }
        }

        
        private string GetNewSchemeName()
        {
            // Existing names are passed along with the new-scheme resource name to produce an
            // incremental name.
            var names = _schemes.Select(x => x.Name);

            return StringHelper.GenerateIncrementalName(Entities.MaterialDefaultsSchemeName_New, names, false);
        }

        /// <summary>
        /// Substitution runs on every member setting of every truss default in the scheme. A
        /// replacement marks changes, pending-initialization changes while initializing. A
        /// temporary addition only sets the flag Dispose uses.
        /// </summary>
        private void CheckDefaultMaterialAvailability(MaterialDefaultSchemeHandle scheme, bool isInitializing)
        {
            bool readOnlyMaterialReplaced = false;
            
            foreach (TrussLumberDefaultHandle tld in scheme.TrussLumberDefaultCollection)
            {
                foreach (MemberLumberSettingHandle s in tld.MemberLumberSettingCollection)
                {
                    var substResult = CheckDefaultMaterialAvailability(tld.TrussTypeID, s);

                    if (SubstitutionResultsEnum.SubstitutionPerformed == substResult)
                        readOnlyMaterialReplaced = true;
                    else if (SubstitutionResultsEnum.TemporarilyAdded == substResult)
                        _haveTemporaryMaterialsBeenAdded = true;
                }
            }

            if (readOnlyMaterialReplaced)
            {
                if (isInitializing)
                {
                    _hasInitializationChanges = true;
                }
                else
                {
                    HasChanges = true;
                }
            }
        }

        /// <summary>
        /// Looks for a replacement when member.DefaultMaterialID is not in its consider list and returns the substitution result.
        /// </summary>
        public static SubstitutionResultsEnum CheckDefaultMaterialAvailability(Guid idTrussType, MemberLumberSettingHandle member)
        {
            SubstitutionResultsEnum substitutionResult = SubstitutionResultsEnum.NoSubstitutionRequired;
            DataHandle dataHandle = MaterialApi.Instance.DataHandle;

            //Cl handle will not exist if passed CL is from other citadel DB in some edge cases
            var idConsiderList = dataHandle.SelectedBlockHandle.ConsiderGroupCollection.FirstOrDefault(cl => cl.Id == member.ConsiderListID);
            // Returns without changes when the consider list exists in the block and already holds
            // the default material.
            if (idConsiderList != null && idConsiderList.MaterialList.Any(mk => mk.EntityID == member.DefaultMaterialID))
                return substitutionResult;

            MaterialKey currentKey = MaterialApi.Instance.DataHandle.FindMaterialKey(member.DefaultMaterialID);

            // The current material is null when its key cannot be found; FindReplacement then
            // receives it by reference.
            MaterialHandle currentMaterial = currentKey.IsValid ? MaterialApi.Definitions.FindMaterial(currentKey) : null;

            var considerList = dataHandle.SelectedBlockHandle.ConsiderGroupCollection.FirstOrDefault(cl => cl.Id == member.ConsiderListID);

            // Without a consider list in the block, the application category is derived from the
            // truss type's usage instead.
            var appCategory = idConsiderList == null ? GetDefaultApplicationCategory(idTrussType) : dataHandle.ApplicationCategoryCollection.Find(idConsiderList.ApplicationCategoryID);

            var currentName = idConsiderList == null ? string.Empty : idConsiderList.Name; // to be used for messaging

            substitutionResult = MaterialApi.Substitutions.FindReplacement(appCategory, ref currentMaterial, ref considerList, dataHandle.SelectedBlockHandle, false, string.Empty, currentName);

            // Only a performed substitution or a temporary addition writes the replacement
            // consider list and material back into the member setting.
            if (SubstitutionResultsEnum.SubstitutionPerformed == substitutionResult || SubstitutionResultsEnum.TemporarilyAdded == substitutionResult)
            {                
                member.ConsiderListID = considerList.Id;
                member.DefaultMaterialID = currentMaterial.Id;
            }

            return substitutionResult;
        }

        private static ApplicationCategoryHandle GetDefaultApplicationCategory(Guid idTrussType)
        {
            DataHandle dataHandle = MaterialApi.Instance.DataHandle;

            LormeNix.EntityTypes.EntityType et = EntityTypeManager.GetInstance(DataContextBuilder.DefaultContext).GetEntityType(idTrussType);

            // An unknown truss type, or Roof, Floor or any usage other than Wall, maps to the
            // truss members category; Wall maps to the wall members category.
            if (et == null)
            {
                return dataHandle.ApplicationCategoryCollection.Find(ApplicationCategoryIds.TrussMembers);
            }

            switch (et.Usage)
            {
                case EntityTypeUsageCategory.Roof:
                case EntityTypeUsageCategory.Floor:
                    return dataHandle.ApplicationCategoryCollection.Find(ApplicationCategoryIds.TrussMembers);
                case EntityTypeUsageCategory.Wall:
                    return dataHandle.ApplicationCategoryCollection.Find(ApplicationCategoryIds.WallMembers);
            }
            return dataHandle.ApplicationCategoryCollection.Find(ApplicationCategoryIds.TrussMembers);
        }

        /// <summary>
        /// The order matters. Substitution runs before the copy is made, so the copy carries
        /// replaced materials. The tree must be rebuilt before LoadMembers, which walks it, and the
        /// rebuild also resets the relationships cache.
        /// </summary>
        private void SetSelectedScheme(MaterialDefaultSchemeHandle value, EntityTypeUsageCategory defaultUsage, Guid initialEntityTypeId, bool isInitializing)
        {
            _selectedScheme = value;

            OnPropertyChanged("SelectedScheme");
            if (_selectedScheme == null)
            {
                return;
            }
            if (_performSubstitution)
            {
                CheckDefaultMaterialAvailability(value, isInitializing);
            }
            // In job mode a non-custom scheme is copied, so edits never change the block's scheme;
            // the custom scheme is already owned here and is edited directly.
            _activeScheme = (CanSaveToDatabase || IsCustomScheme(_selectedScheme))
                                ? _selectedScheme
                                : new MaterialDefaultSchemeHandle(_selectedScheme);
            UpdateAvailableDefaultTree(defaultUsage, initialEntityTypeId);
            LoadMembers();
            OnPropertyChanged("MemberSettingNodes");
            OnPropertyChanged("DataHandle");
        }

        /// <summary>
        /// In job mode, the first edit to a copied scheme renames the copy to the custom name, adds
        /// it to the list and selects it. It bypasses the SelectedScheme setter, which would run
        /// validation and discard edits. Later edits find it custom and only mark changes.
        /// </summary>
        public void OnMemberSettingChanged()
        {
            HasChanges = true;
            if(!CanSaveToDatabase && !IsCustomScheme(_activeScheme))
            {
                _activeScheme.Name = Entities.MaterialDefaults_CustomSchemeName;
                _schemes.Add(_activeScheme);
                _selectedScheme = _activeScheme;
                OnPropertyChanged("SelectedScheme");
            }
        }

        private void OnSave(object parameter)
        {
           Save();
        }

        private void OnSaveAsScheme(object parameter)
        {
            // Save As works only in database mode with a selected scheme, and stops when
            // MaterialManagementUIHelpers.HasExitingTimeErrors reports errors.
            if (_schemes == null || _schemes.Count == 0 || _selectedScheme == null || !CanSaveToDatabase)
            {
                return;
            }

            if(MaterialManagementUIHelpers.HasExitingTimeErrors(this))
            {
                return;
            }
           
            MaterialDefaultSchemeHandle mds = new MaterialDefaultSchemeHandle(_selectedScheme);
            mds.Name = GetNewSchemeName();
            mds.IsDefault = false;
            Block.MaterialDefaultSchemeCollection.Add(mds);
            _schemes.Add(mds);

            // Selecting through the property runs validation. If that fails, the copy stays in
            // both collections while the selection reverts.
            SelectedScheme = mds;

            HasChanges = true;

            RefreshSchemes();

            // The name box is focused with its text selected so the generated name can be typed
            // over at once.
            _view._schemeNameTextBox.Focus();
            _view._schemeNameTextBox.SelectAll();
        }

        private void RefreshSchemes()
        {
            OnPropertyChanged("Schemes");
            OnPropertyChanged("SortedSchemesView");
            OnPropertyChanged("SelectedScheme");
        }

        private void OnDeleteScheme(object parameter)
        {
            if (_schemes == null || _selectedScheme == null || !CanSaveToDatabase)
            {
                return;
            }

            // The last scheme cannot be deleted; an information message is shown instead.
            if (_schemes.Count == 1)
            {
                MessageBoxEx.ShowInformationMessage(Entities.MaterialDefaults_DeleteLastSchemeMessage,
                                                    MessageBoxEx.MessageBoxExButton.OK, null);
                return;
            }

            bool deletingDefaultScheme = _selectedScheme.IsDefault;
            MaterialDefaultSchemeHandle current = _selectedScheme;
            Block.MaterialDefaultSchemeCollection.Remove(current);
            _schemes.Remove(current);

            OnPropertyChanged("Schemes");
            OnPropertyChanged("SortedSchemesView");

            // At least one scheme remains, because the count was checked above. The alphabetically
            // first is selected and, if the deleted scheme was the default, it becomes the
            // default.
            current = _schemes.OrderBy(mds => mds.Name).First();

            if (deletingDefaultScheme)
            {
                current.IsDefault = true;
            }
            SetSelectedScheme(current, EntityTypeUsageCategory.Unknown, Guid.Empty, false);

            HasChanges = true;
        }

        private void OnDefaultSelected(object parameter)
        {
            // Marking a default needs at least two schemes. Every other default flag is cleared,
            // so the selected scheme is the only default in the list.
            if (_schemes == null || _schemes.Count < 2)
            {
                return;
            }
            MaterialDefaultSchemeHandle current = _selectedScheme;
            if (current == null)
            {
                return;
            }
            if (current.IsDefault)
            {
                return;
            }
            foreach (MaterialDefaultSchemeHandle mds in _schemes.Where(s => s.IsDefault))
            {
                mds.IsDefault = false;
            }
            current.IsDefault = true;

            HasChanges = true;
        }

        private void OnCollapse(object parameter)
        {
        }

        private void OnExpand(object parameter)
        {
        }

        private void OnModifySelectedMembers(object parameter)
        {
            // Every setting from every group goes into one combined view model with no
            // compatibility code and an empty name. When the dialog is accepted, the changes are
            // applied and the groups are rebuilt.
            var allChildren = new List<MemberLumberSettingHandle>();
            foreach (MemberSettingViewModel current in _memberSettingViewModels)
            {
                allChildren.AddRange(current.Settings);
            }

            var dialog = new MemberSettingWindow(new MemberSettingViewModel(false, this, MaterialCompatibilityCodes.None, string.Empty, allChildren));
            if (dialog.ShowDialog() == true)
            {
                dialog.ViewModel.ApplyChanges();
                LoadMembers();
            }
        }
        #region ILocalValidatable Members

        public bool DoLocalValidate(object value, RuleBase rule)
        {
            // Scheme names must be unique ignoring case under the current culture, and the
            // selected scheme is excluded by Id. For example, renaming to "roof a" fails when
            // another scheme is named "Roof A". Any other rule or value passes.
            if (rule is NameUniqueValidationRule && value is string && SelectedScheme != null)
            {
                var name = (string)value;
                return !Schemes.Any(scheme => scheme.Id != SelectedScheme.Id && scheme.Name.Equals(name, StringComparison.CurrentCultureIgnoreCase));
            }
            return true;
        }
        #endregion

        #region IDisposable

        public void Dispose()
        {
            // Temporary materials are cleared from all consider groups of the selected block, but
            // only when substitution added some.
            if (_haveTemporaryMaterialsBeenAdded)
            {
                foreach (var cg in Data.SelectedBlockHandle.ConsiderGroupCollection)
                {
                    cg.MaterialList.ClearTemporary();
                }
            }
        }

        #endregion

    }
}
