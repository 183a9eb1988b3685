/*
 * Backs a dialog that edits the settings of one application-category import template node,
 * wrapping a DisplayApplicationCategoryNode and its ImportTemplateNode. The constructor checks the
 * runtime type of ImportTemplateNode, sets the matching kind flag and builds only the state that
 * kind needs. Most properties read and write straight through to that node object, so a change
 * lands on the node when the property is set, not when OK runs. Header categories and material
 * category filters keep a selected-items list in step with the IsChecked flags on the node's own
 * entries. OnOK checks the report group override, rewrites the selected entity type ids for
 * entity-type nodes, then asks the view to close.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.BusinessManagers.Integration;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Foundation.UI;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Management.Common.UI.DisplayModels;
using LormeNix.Management.Common.UI.Helpers;
using Prism.Commands;

namespace LormeNix.Management.Common.UI.UserControls
{
    /// <summary>
    /// Several properties here hold no value of their own: they cast _node.ImportTemplateNode on
    /// each access and fall back to false or Guid.Empty when the cast fails.
    /// </summary>
    public class ApplicationCategoryNodeSettingsViewModel : EmptyViewModel
    {
        private string _title;
        /// <summary>
        /// Stays false for every kind except entity-type nodes, where it is true whenever
        /// ChildrenSelectionType is not All.
        /// </summary>
        private bool _canChangeNodeSelection;
        private readonly DelegateCommand _okCommand;
        /// <summary>
        /// This command and the next one are created only for EntityTypeSettingsNode kinds; for
        /// every other kind they stay null.
        /// </summary>
        private readonly DelegateCommand<bool?> _selectAllCommand;
        private readonly DelegateCommand _applicationCategorySelectionOptionChangedCommand;
        /// <summary>
        /// The constructor's if/else chain sets at most one of the kind flags from here to
        /// _isHolddownsSetting; _hasWallEntitySelections and _isMaterialCategoryFilteringAllowed
        /// are set separately from that chain.
        /// </summary>
        private readonly bool _isEntityTypesSetting;
        private readonly bool _isConnectorsSetting;
        private readonly bool _isFastenersSetting;
        private readonly bool _isFabricationTypesSetting;
        private readonly bool _isFabricationTypeAndLocationsSetting;
        private readonly bool _isWallMemberSettingsNode;
        private readonly bool _hasWallEntitySelections;
        private readonly bool _isMaterialCategoryFilteringAllowed;
        private readonly bool _isHolddownsSetting;
        /// <summary>
        /// Working list behind HeaderSortList: the getter refills it in place and the setter
        /// replaces it with a new list.
        /// </summary>
        private List<WallMemberSettingsNode.WallHeaderCategory> _selectedHeaderCatgories = new List<WallMemberSettingsNode.WallHeaderCategory>();
        private List<MaterialCategoryFilter> _selectedMaterialCategoryFilters = new List<MaterialCategoryFilter>();
        private bool _isSaving;
        /// <summary>
        /// The ChildrenSelectionType seen last, so ApplicationCategorySelectionOptionChanged reacts
        /// only to a real change of option.
        /// </summary>
        private ChildrenSelectionType _previousSelectionType;
        /// <summary>
        /// A new list, but it holds the node's own header category objects, so IsChecked changes
        /// made through either list show in both.
        /// </summary>
        private List<WallMemberSettingsNode.WallHeaderCategory> _headerCategories;
        private readonly bool _isReportGroupsAvailable;
        private readonly ObservableCollection<IdValuePair> _itemSettings;
        private readonly ObservableCollection<IdValuePair> _reportGroups;
        /// <summary>
        /// Holds the node's own filter objects in a new list; it stays null when the node is not an
        /// ApplicationCategoryNode.
        /// </summary>
        private List<MaterialCategoryFilter> _materialCategoryFilters;
        private DisplayApplicationCategoryNode _node;
        /// <summary>
        /// The same object as _node.ImportTemplateNode, cast once; null unless the node is an
        /// EntityTypeSettingsNode.
        /// </summary>
        private EntityTypeSettingsNode _entityTypeSettingsNode;
        private bool _overrideReportGroupSettings;

        public string Title
        {
            get { return _title; }
        }

        public ICommand ApplicationCategorySelectionOptionChangedCommand
        {
            get { return _applicationCategorySelectionOptionChangedCommand; }
        }

        public ICommand SelectAllCommand
        {
            get { return _selectAllCommand; }
        }

        public ICommand OKCommand
        {
            get { return _okCommand; }
        }

        public DisplayApplicationCategoryNode Node
        {
            get { return _node; }
        }

        public bool CanChangeNodeSelection
        {
            get { return _canChangeNodeSelection; ;}
            set { Set(ref _canChangeNodeSelection, value, "CanChangeNodeSelection"); }
        }

        /// <summary>
        /// Becomes true only after OnOK passes validation and is never reset; no change
        /// notification is raised for it.
        /// </summary>
        public bool IsSaving
        {
            get { return _isSaving; }
        }

        // Selection properties
        public bool IsEntityTypesSetting
        {
            get { return _isEntityTypesSetting; }
        }

        public bool IsConnectorsSetting
        {
            get { return _isConnectorsSetting;}
        }

        public bool IsHolddownsSetting
        {
            get { return _isHolddownsSetting; }
        }

        public bool IsFastenersSetting
        {
            get { return _isFastenersSetting; }
        }

        public bool IsFabricationTypesSetting
        {
            get { return _isFabricationTypesSetting; }
        }

        public bool IsFabricationTypeAndLocationsSetting
        {
            get { return _isFabricationTypeAndLocationsSetting; }
        }

        public bool IsWallMemberSettingsNode
        {
            get { return _isWallMemberSettingsNode; }
        }

        public bool HasWallEntitySelections
        {
            get { return _hasWallEntitySelections; }
        }

        /// <summary>
        /// Reads false and stores nothing when the node is not a FastenerSettingsNode, yet the
        /// setter still raises the change notification.
        /// </summary>
        public bool IncludeHangerFasteners
        {
            get
            {
                bool incl = false;
                FastenerSettingsNode fsn = _node.ImportTemplateNode as FastenerSettingsNode;
                if(fsn != null)
                { incl = fsn.IncludeHangerFasteners; }

                return incl;
            }
            set
            {
                FastenerSettingsNode fsn = _node.ImportTemplateNode as FastenerSettingsNode;

                if (fsn != null)
                {
                    fsn.IncludeHangerFasteners = value;
                }
                OnPropertyChanged("IncludeHangerFasteners");
            }
        }

        /// <summary>
        /// Works the same way as IncludeHangerFasteners, but on the multi-ply flag of a fastener
        /// node.
        /// </summary>
        public bool IncludeMultiPlyFasteners
        {
            get
            {
                bool incl = false;
                FastenerSettingsNode fsn = _node.ImportTemplateNode as FastenerSettingsNode;
                if (fsn != null)
                { incl = fsn.IncludeMultiPlyFasteners; }

                return incl;
            }
            set
            {
                FastenerSettingsNode fsn = _node.ImportTemplateNode as FastenerSettingsNode;

                if (fsn != null)
                {
                    fsn.IncludeMultiPlyFasteners = value;
                }
                OnPropertyChanged("IncludeMultiPlyFasteners");
            }
        }

        public List<WallMemberSettingsNode.WallHeaderCategory> HeaderCategories
        {
            get { return _headerCategories; }
            set
            {
                Set(ref _headerCategories, value, "HeaderCategories");
            }
        }

        /// <summary>
        /// The getter rebuilds the selection from the IsChecked items in HeaderCategories on every
        /// read. The setter copies a new selection onto the node's HeaderCategoryCollection,
        /// matching entries by HeaderMaterialID.
        /// </summary>
        public List<object> HeaderSortList
        {
            get
            {
                if (_node.ImportTemplateNode is WallMemberSettingsNode)
                {
                    // Clearing and refilling keeps the same list object in place rather than
                    // allocating a new one.
                    _selectedHeaderCatgories.Clear();
                    foreach (WallMemberSettingsNode.WallHeaderCategory item in HeaderCategories.Where(x => x.IsChecked == true))
                    {
                        _selectedHeaderCatgories.Add(item);
                    }
                }
                // For nodes that are not wall member nodes this returns whatever the list last
                // held, which is empty at first.
                return _selectedHeaderCatgories.OfType<object>().ToList<object>();
            }
            set
            {
                if (value != null)
                {
                    _selectedHeaderCatgories.Clear();
                    // The Clear only empties the old list instance; the field then points to a new
                    // list built from the items in value that are header categories.
                    _selectedHeaderCatgories = value.OfType<WallMemberSettingsNode.WallHeaderCategory>().ToList();                    
                    foreach (WallMemberSettingsNode.WallHeaderCategory selectedMaterial in _selectedHeaderCatgories)
                    {
                        // Both the passed item and the node's entry with the same HeaderMaterialID
                        // are checked. First throws InvalidOperationException when no entry has
                        // that id. Example: selecting the entry with id X sets IsChecked on X and
                        // leaves the others to the loop below.
                        selectedMaterial.IsChecked = true;
                        ((WallMemberSettingsNode)_node.ImportTemplateNode).HeaderCategoryCollection.Where(matcat => matcat.HeaderMaterialID == selectedMaterial.HeaderMaterialID).First().IsChecked = true;
                    }
                    WallMemberSettingsNode wmn = _node.ImportTemplateNode as WallMemberSettingsNode;
                    if(wmn != null)
                    {
                        // Except uses default equality, which is reference equality unless the
                        // type overrides Equals. Every node entry not in the new selection is
                        // therefore unchecked.
                        foreach (WallMemberSettingsNode.WallHeaderCategory nonselectedMaterial in wmn.HeaderCategoryCollection.Except(_selectedHeaderCatgories))
                        {
                            ((WallMemberSettingsNode)_node.ImportTemplateNode).HeaderCategoryCollection.Where(matcat => matcat.HeaderMaterialID == nonselectedMaterial.HeaderMaterialID).First().IsChecked = false;
                        }
                    }
                    
                }
                else
                {
                    // A null selection unchecks every header category; the direct cast here throws
                    // InvalidCastException if the node is not a WallMemberSettingsNode.
                    foreach (WallMemberSettingsNode.WallHeaderCategory nonselectedMaterial in ((WallMemberSettingsNode)_node.ImportTemplateNode).HeaderCategoryCollection)
                    {
                        ((WallMemberSettingsNode)_node.ImportTemplateNode).HeaderCategoryCollection.Where(matcat => matcat.HeaderMaterialID == nonselectedMaterial.HeaderMaterialID).First().IsChecked = false;
                    }
                }
                // Notifies HeaderCategories rather than HeaderSortList, so bindings on the
                // category list pick up the changed IsChecked values.
                OnPropertyChanged("HeaderCategories");
            }
        }

        public bool IsReportGroupsAvailable
        { get { return _isReportGroupsAvailable; } }
        
        public ObservableCollection<IdValuePair> ReportGroups
        { get { return _reportGroups; } }

        public ObservableCollection<IdValuePair> ItemSettings
        { get { return _itemSettings; } }

        /// <summary>
        /// Turning the override off clears both report group ids on the node through their setters,
        /// so bindings on those ids are notified too.
        /// </summary>
        public bool OverrideReportGroupSettings
        {
            get { return _overrideReportGroupSettings; }
            set
            {
                Set(ref _overrideReportGroupSettings, value, "OverrideReportGroupSettings");

                if (!_overrideReportGroupSettings)
                {
                    ReportGroupId = Guid.Empty;
                    ReportGroupItemSettingsId = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Stored on the node itself; reads Guid.Empty and stores nothing when the node is not an
        /// ApplicationCategoryNode.
        /// </summary>
        public Guid ReportGroupId
        {
            get
            {
                Guid rpgGuid = Guid.Empty;
                ApplicationCategoryNode acn = _node.ImportTemplateNode as ApplicationCategoryNode;
                if(acn != null)
                { rpgGuid = acn.ReportGroupId; }
                return rpgGuid;
            }
            set
            {
                ApplicationCategoryNode acn = _node.ImportTemplateNode as ApplicationCategoryNode;

                if (acn != null)
                { acn.ReportGroupId = value; }

                OnPropertyChanged("ReportGroupId");
            }
        }

        /// <summary>
        /// Same pattern as ReportGroupId, for the item settings id that OnOK also requires when the
        /// override is on.
        /// </summary>
        public Guid ReportGroupItemSettingsId
        {
            get
            {
                Guid rpgItmGuid = Guid.Empty;
                ApplicationCategoryNode acn = _node.ImportTemplateNode as ApplicationCategoryNode;
                if(acn != null)
                { rpgItmGuid = acn.ReportGroupItemSettingsId; }
                return rpgItmGuid;
            }
            set
            {
                ApplicationCategoryNode acn = _node.ImportTemplateNode as ApplicationCategoryNode;
                
                if(acn != null)
                { acn.ReportGroupItemSettingsId = value; }

                OnPropertyChanged("ReportGroupItemSettingsId");
            }
        }

        public bool IsMaterialCategoryFilteringAllowed
        { get { return _isMaterialCategoryFilteringAllowed; } }

        public List<MaterialCategoryFilter> MaterialCategoryFilters
        {
            get { return _materialCategoryFilters; }
            set
            {
                Set(ref _materialCategoryFilters, value, "MaterialCategoryFilters");
            }
        }

        /// <summary>
        /// Mirrors HeaderSortList for material category filters: the getter rebuilds the selection
        /// from the checked filters on every read, and the setter pushes a selection onto the
        /// node's filters by CategoryID.
        /// </summary>
        public List<object> MaterialCategoryFiltersSortList
        {
            get
            {
                if (_node.ImportTemplateNode is ApplicationCategoryNode)
                {
                    _selectedMaterialCategoryFilters.Clear();
                    _selectedMaterialCategoryFilters.AddRange(this.MaterialCategoryFilters.Where(x => x.IsChecked == true));
                }
                return _selectedMaterialCategoryFilters.OfType<object>().ToList<object>();
            }
            set
            {
                // The setter raises no change notification and does nothing when the node is not
                // an ApplicationCategoryNode.
                ApplicationCategoryNode acn = _node.ImportTemplateNode as ApplicationCategoryNode;
                if(acn != null)
                {
                    if (value != null)
                    {
                        _selectedMaterialCategoryFilters.Clear();
                        _selectedMaterialCategoryFilters = value.OfType<MaterialCategoryFilter>().ToList();

                        foreach (MaterialCategoryFilter selectedMatCat in _selectedMaterialCategoryFilters)
                        {
                            selectedMatCat.IsChecked = true;
                            // Single throws InvalidOperationException unless exactly one of the
                            // node's filters has this CategoryID.
                            acn.MaterialCategoryFilters.Single(matcat => matcat.CategoryID == selectedMatCat.CategoryID).IsChecked = true;
                        }

                        // Every node filter left out of the new selection is unchecked; Except
                        // compares by default equality.
                        foreach (MaterialCategoryFilter nonSelectedMatCat in acn.MaterialCategoryFilters.Except(_selectedMaterialCategoryFilters))
                        {
                            acn.MaterialCategoryFilters.Single(matcat => matcat.CategoryID == nonSelectedMatCat.CategoryID).IsChecked = false;
                        }
                    }
                    else
                    {
                        // A null selection unchecks all of the node's filters.
                        foreach(MaterialCategoryFilter mcf in acn.MaterialCategoryFilters)
                        {
                            mcf.IsChecked = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// One property serves connector, fastener and holddown nodes. The getter checks the kind
        /// flags in that order and returns the first matching node value, or false when none
        /// matches.
        /// </summary>
        public bool ImportAttachedHHFOnly
        {
            get
            {
                if (_isConnectorsSetting)
                {
                    ConnectorSettingsNode csn = _node.ImportTemplateNode as ConnectorSettingsNode;
                    if (csn != null)
                    { return csn.ImportAttachedHangersOnly; }
                }
                if (_isFastenersSetting)
                {
                    FastenerSettingsNode fsn = _node.ImportTemplateNode as FastenerSettingsNode;
                    if (fsn != null)
                    { return fsn.ImportAttachedFastenersOnly; }
                }
                if ( _isHolddownsSetting)
                {
                    HolddownSettingsNode hsn = _node.ImportTemplateNode as HolddownSettingsNode;
                    if( hsn != null)
                    { return hsn.ImportAttachedHolddownsOnly;}
                }
                return false;
            }
            set
            {
                if (_isConnectorsSetting)
                {
                    ConnectorSettingsNode csn = _node.ImportTemplateNode as ConnectorSettingsNode;
                    if (csn != null)
                    {
                        csn.ImportAttachedHangersOnly = value;
                        // Turning off "attached only" also clears the parent-sets option. Example:
                        // setting false on a connector node sets ImportAttachedHangersOnly false,
                        // sets IncludeAttachedHangersFromParentSets false and raises both
                        // notifications.
                        if (!csn.ImportAttachedHangersOnly)
                        {
                            IncludeAttachedHHFFromParentSets = false;
                        }
                    }
                }
                if (_isFastenersSetting)
                {
                    FastenerSettingsNode fsn = _node.ImportTemplateNode as FastenerSettingsNode;
                    if (fsn != null)
                    {
                        fsn.ImportAttachedFastenersOnly = value;
                        if (!fsn.ImportAttachedFastenersOnly)
                        {
                            IncludeAttachedHHFFromParentSets = false;
                        }
                    }
                }
                if ( _isHolddownsSetting)
                {
                    HolddownSettingsNode hsn = _node.ImportTemplateNode as HolddownSettingsNode;
                    if( hsn != null)
                    {
                        hsn.ImportAttachedHolddownsOnly = value;
                        if (!hsn.ImportAttachedHolddownsOnly)
                        {
                            IncludeAttachedHHFFromParentSets = false;
                        }
                    }
                }
                OnPropertyChanged("ImportAttachedHHFOnly");
            }
        }

        /// <summary>
        /// The getter follows the same kind order as ImportAttachedHHFOnly. The setter writes the
        /// value without checking the "attached only" option; only that option's setter enforces
        /// the pairing.
        /// </summary>
        public bool IncludeAttachedHHFFromParentSets
        {
            get
            {
                if (_isConnectorsSetting)
                {
                    ConnectorSettingsNode csn = _node.ImportTemplateNode as ConnectorSettingsNode;
                    if (csn != null)
                    { return csn.IncludeAttachedHangersFromParentSets; }
                }
                if (_isFastenersSetting)
                {
                    FastenerSettingsNode fsn = _node.ImportTemplateNode as FastenerSettingsNode;
                    if (fsn != null)
                    { return fsn.IncludeAttachedFastenersFromParentSets; }
                }
                if ( _isHolddownsSetting)
                {
                    HolddownSettingsNode hsn = _node.ImportTemplateNode as HolddownSettingsNode;
                    if( hsn != null)
                    { return hsn.IncludeAttachedHolddownsFromParentSets;}
                }
                return false;
            }
            set
            {
                if (_isConnectorsSetting)
                {
                    ConnectorSettingsNode csn = _node.ImportTemplateNode as ConnectorSettingsNode;
                    if (csn != null)
                    { csn.IncludeAttachedHangersFromParentSets = value;}
                }
                if (_isFastenersSetting)
                {
                    FastenerSettingsNode fsn = _node.ImportTemplateNode as FastenerSettingsNode;
                    if (fsn != null)
                    { fsn.IncludeAttachedFastenersFromParentSets = value; }
                }
                if ( _isHolddownsSetting)
                {
                    HolddownSettingsNode hsn = _node.ImportTemplateNode as HolddownSettingsNode;
                    if( hsn != null)
                    { hsn.IncludeAttachedHolddownsFromParentSets = value; }
                }
                OnPropertyChanged("IncludeAttachedHHFFromParentSets");
            }
        }
        
        /// <summary>
        /// Applies to fastener nodes only; every other kind reads false and stores nothing.
        /// </summary>
        public bool ImportAttachedMultiPlyFastenersOnly
        {
            get
            {
                if (_isFastenersSetting)
                {
                    FastenerSettingsNode fsn = _node.ImportTemplateNode as FastenerSettingsNode;
                    if (fsn != null)
                    { return fsn.ImportAttachedMultiPlyFastenersOnly; }
                }
                return false;
            }
            set
            {
                if (_isFastenersSetting)
                {
                    FastenerSettingsNode fsn = _node.ImportTemplateNode as FastenerSettingsNode;
                    if (fsn != null)
                    {
                        fsn.ImportAttachedMultiPlyFastenersOnly = value;
                        // Clearing this option also clears the multi-ply parent-sets option, in
                        // the same way ImportAttachedHHFOnly clears its partner.
                        if (!fsn.ImportAttachedMultiPlyFastenersOnly)
                        {
                            IncludeAttachedMultiPlyFastenersFromParentSets = false;
                        }
                    }
                }
                OnPropertyChanged("ImportAttachedMultiPlyFastenersOnly");
            }
        }

        /// <summary>
        /// Fastener nodes only. Like IncludeAttachedHHFFromParentSets, the setter does not check
        /// the matching "attached only" option.
        /// </summary>
        public bool IncludeAttachedMultiPlyFastenersFromParentSets
        {
            get
            {
                if (_isFastenersSetting)
                {
                    FastenerSettingsNode fsn = _node.ImportTemplateNode as FastenerSettingsNode;
                    if (fsn != null)
                    { return fsn.IncludeAttachedMultiPlyFastenersFromParentSets; }
                }
                return false;
            }
            set
            {
                if (_isFastenersSetting)
                {
                    FastenerSettingsNode fsn = _node.ImportTemplateNode as FastenerSettingsNode;
                    if (fsn != null)
                    { fsn.IncludeAttachedMultiPlyFastenersFromParentSets = value; }
                }
                OnPropertyChanged("IncludeAttachedMultiPlyFastenersFromParentSets");
            }
        }

        /// <summary>
        /// node and its ImportTemplateNode are dereferenced at once, so neither may be null. The
        /// type tests run in order and the first match decides the kind.
        /// </summary>
        public ApplicationCategoryNodeSettingsViewModel(DisplayApplicationCategoryNode node, bool isReportGroupsAvailable)
        {
            _node = node;
            _isReportGroupsAvailable = isReportGroupsAvailable;

            // Node settings. These initial settings are in place.
            if (_node.ImportTemplateNode is ConnectorSettingsNode)
            {
                _isConnectorsSetting = true;
            }
            else if (_node.ImportTemplateNode is HolddownSettingsNode)
            {
                _isHolddownsSetting = true;
            }
            else if (_node.ImportTemplateNode is FastenerSettingsNode)
            {
                _isFastenersSetting = true;
            }
            else if (_node.ImportTemplateNode is FabricationTypeSettingsNode)
            {
                _isFabricationTypesSetting = true;
            }
            else if (_node.ImportTemplateNode is EntityTypeSettingsNode)
            {
                // The wall member test sits inside the EntityTypeSettingsNode branch, so a wall
                // member node is handled as an entity-type node. It gets _isWallMemberSettingsNode
                // instead of _isEntityTypesSetting.
                if (_node.ImportTemplateNode is WallMemberSettingsNode)
                {
                    _isWallMemberSettingsNode = true;
                    _headerCategories = new List<WallMemberSettingsNode.WallHeaderCategory>(((WallMemberSettingsNode)_node.ImportTemplateNode).HeaderCategoryCollection);
                }
                else
                {
                    _isEntityTypesSetting = true;
                }

                _entityTypeSettingsNode = (EntityTypeSettingsNode)_node.ImportTemplateNode;
                // Starting from the node's current option means the first SelectionOptionChanged
                // call does nothing unless the option actually differs.
                _previousSelectionType = _entityTypeSettingsNode.ChildrenSelectionType;

                // This flag comes from NodeTypeId, not from the class tests, so it can be set
                // independently of _isWallMemberSettingsNode.
                if(_node.ImportTemplateNode.NodeTypeId == MgmtSchemeManagerBC.NodeTypeID_WallMemeber)
                {
                    _hasWallEntitySelections = true;
                }

                // Special dynamic entity types node setting.
                this.CanChangeNodeSelection = _entityTypeSettingsNode.ChildrenSelectionType != ChildrenSelectionType.All;

                _applicationCategorySelectionOptionChangedCommand = new DelegateCommand(ApplicationCategorySelectionOptionChanged);
                _selectAllCommand = new DelegateCommand<bool?>(SelectAll);
            }
            else if (_node.ImportTemplateNode is FabricationTypeAndLocationSettingsNode)
            {
                _isFabricationTypeAndLocationsSetting = true;
            }
            else
            {
                // An unexpected kind only trips Debug.Assert in debug builds. Otherwise
                // construction continues with every kind flag false.
                Type type = _node.ImportTemplateNode.GetType();
                Debug.Assert(false, "Encountered a node type not expected :-" + type.FullName);
            }

            ApplicationCategoryNode acn = _node.ImportTemplateNode as ApplicationCategoryNode;
            if(acn != null)
            {
                // This goes through the property setter, so when report groups are unavailable the
                // node's existing ReportGroupId and ReportGroupItemSettingsId are reset to
                // Guid.Empty. Example: isReportGroupsAvailable false and a non-empty ReportGroupId
                // gives override false and both ids empty.
                OverrideReportGroupSettings = _isReportGroupsAvailable && acn.ReportGroupId != Guid.Empty;
                _isMaterialCategoryFilteringAllowed = acn.AllowFilterByMaterialCategory;
                _materialCategoryFilters = new List<MaterialCategoryFilter>(acn.MaterialCategoryFilters); 
            }
            else
            {
                // The setter still runs and raises its notifications, but the id setters store
                // nothing because the node is not an ApplicationCategoryNode.
                OverrideReportGroupSettings = false;
            }

            // The title is the resource format string filled with the template node's name.
            _title = string.Format(Resource.DialogTitle_ImportPatternApplicationCategorySetting, _node.ImportTemplateNode.Name);
            _okCommand = new DelegateCommand(OnOK);

            // Both lists are built once by CollectionWithAdditionalItemHelper from names the
            // manager returns, and are never refreshed afterwards.
            _reportGroups = CollectionWithAdditionalItemHelper.CreateObservableIdValuePairCollectionWithAddtionalItem(
                ManagerBCMapper.Instance.GetManagerBC<LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration.ReportGroupManagerBC,
                LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration.ReportGroup>().GetReportGroupNames());

            _itemSettings = CollectionWithAdditionalItemHelper.CreateObservableIdValuePairCollectionWithAddtionalItem(ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListItemManagerBC,
                ApplicationSelectionListItem>().GetActiveApplicationSelectionListItemNamesByCategory(ApplicationSelectionListCategoryType.CombinedItemSetting));
        }

        /// <summary>
        /// A null argument from the command is ignored. All with a lambda that always returns true
        /// is used only to visit every display child and set IsTicked; it never stops early.
        /// </summary>
        private void SelectAll(bool? isSelectAll)
        {
            if (!isSelectAll.HasValue)
                return;

            _node.Children.All(item =>
            {
                item.IsTicked = isSelectAll.Value;
                return true;
            });
        }

        /// <summary>
        /// This runs only when the entity-type option really changed. It then ticks every child and
        /// recomputes CanChangeNodeSelection. Example: switching from All to another option ticks
        /// all children and makes CanChangeNodeSelection true.
        /// </summary>
        private void ApplicationCategorySelectionOptionChanged()
        {
            if (_entityTypeSettingsNode != null && _previousSelectionType != _entityTypeSettingsNode.ChildrenSelectionType)
            {
                _previousSelectionType = _entityTypeSettingsNode.ChildrenSelectionType;

                // Start of with all selected.
                SelectAll(true);

                CanChangeNodeSelection = _entityTypeSettingsNode.ChildrenSelectionType != ChildrenSelectionType.All;
            }
        }
        
        /// <summary>
        /// With the override on, both report group ids must be set; otherwise an error is shown and
        /// the method returns before IsSaving is set or the dialog is closed.
        /// </summary>
        private void OnOK()
        {
            if (this.OverrideReportGroupSettings)
            {
                ApplicationCategoryNode acn = _node.ImportTemplateNode as ApplicationCategoryNode;
                if (acn != null)
                {
                    if (acn.ReportGroupId == Guid.Empty || acn.ReportGroupItemSettingsId == Guid.Empty)
                    {
                        MessageBoxEx.ShowErrorMessage(Resource.ImportPattern_ApplicationCategorySetting_ReportGroupSettingsNotSet, WindowHelper.GetActiveWindow());
                        return;
                    }
                }
            }

            _isSaving = true;
            if (_isEntityTypesSetting || _isWallMemberSettingsNode)
            {
                // The stored ids are always rebuilt from scratch; with the All option they are
                // left empty.
                _entityTypeSettingsNode.SelectedEntityTypeIds.Clear();

                if (_entityTypeSettingsNode.ChildrenSelectionType != ChildrenSelectionType.All)
                {
                    // Reads ImportTemplateNode.IsSelected on each child, not the display IsTicked
                    // flag, and stores each selected child's NodeTypeId as a string.
                    IEnumerable<string> selections = _node.Children.Where(displayNode => displayNode.ImportTemplateNode.IsSelected).Select(displayNode => displayNode.ImportTemplateNode.NodeTypeId.ToString());
                    _entityTypeSettingsNode.SelectedEntityTypeIds.AddRange(selections);
                }
            }

            // Closing is requested only after validation and the id rewrite have both finished.
            OnRequestClose();
        }
    }
}
