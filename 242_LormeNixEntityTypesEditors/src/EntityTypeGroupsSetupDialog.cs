/*
 * Runs a presenter-driven editor for entity type groups. A DevExpress grid lists the group names
 * sorted by name, and a multi-select TreeViewAdv shows the current group's SubGroups, their entity
 * types and the group's direct types. Between BeginInitialization and FinishInitialization the
 * presenter loads data with NumberOfUsageCategories, SetUsageCategoryInfo, NumberOfGroups,
 * SetGroupInfo, SetSubGroupInfo and SetEntityTypesForSubGroup, in that order, because each later
 * call indexes images or nodes built by an earlier one. _groupNames and _groupStructures stay
 * parallel and are indexed by group number, and the tree model is rebuilt from _groupStructures
 * whenever the current group changes. User actions go to the presenter, which answers through the
 * public methods; the _ignore* flags mute event handlers while the dialog changes selections
 * itself, so those changes are not sent back to it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using LormeNix.EntityTypes.UI.Properties;
using NodePosition = Aga.Controls.Tree.NodePosition;

namespace LormeNix.EntityTypes.Editors
{
    /// <summary>Provides a setup dialog for Entity Type Groups</summary>
    public class EntityTypeGroupsSetupDialog : EntityTypeSetupDialogBase, IEntityTypeGroupsSetupView
    {
        #region Private Data

        /// <summary>Whether or not to ignore changes to the list of Groups</summary>
        /// <remarks>Used to prevent excessive calls when swapping between Groups</remarks>
        private bool _ignoreGroupChanges;

        /// <summary>Whether or not to ignore changes to the list of SubGroups</summary>
        /// <remarks>Used to prevent excessive calls when swapping between Groups</remarks>
        private bool _ignoreSubGroupSelectionChanges;

        /// <summary>Whether or not to ignore changes to the default group selection options</summary>
        /// <remarks>Used to prevent excessive calls when swapping between Groups</remarks>
        private bool _ignoreDefaultGroupOptionChanges;

        /// <summary>Describes the text editing currently being performed in the Groups grid</summary>
        private string _editedName = string.Empty;

        /// <summary>Describes whether or not the text editing currently being performed in the Groups grid is valid</summary>
        private bool _editedNameIsValid;

        /// <summary>Describes any error message related to the text editing currently being performed in the Groups grid</summary>
        private string _editedNameErrorText = string.Empty;

        /// <summary>The number of usage categories</summary>
        private int _numUsageCategories;

        /// <summary>The number of Entity Type Groups</summary>
        private int _numGroups;

        /// <summary>The names of the Entity Type Groups</summary>
        private List<string> _groupNames;

        /// <summary>The structures of the Entity Type Groups</summary>
        private GroupStructureCollection _groupStructures;

        /// <summary>The images for each usage category</summary>
        private ImageList _usageCatImages = new ImageList();

        /// <summary>The SubGroup images for each usage category</summary>
        private ImageList _subGroupUsageCatImages = new ImageList();

        /// <summary>The model displayed in the group structure tree</summary>
        private TreeModel _groupStructureModel = new TreeModel();

        /// <summary>The currently selected Group</summary>
        private int _currentGroup = -1;

        /// <summary>The currently selected SubGroup</summary>
        private int _currentSubGroup = -1;

        /// <summary>The currently selected Entity Types</summary>
        private SelectedEntityTypes _currentSelections = new SelectedEntityTypes();

        /// <summary>
        /// Designer container; Dispose releases it together with the components registered in it,
        /// such as the context menu, which is created with this container.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private SplitContainerControl _groupsSplitContainer;
        private SimpleButton _okButton;
        private SimpleButton _cancelButton;
        private GridControl _groupsGridControl;
        /// <summary>
        /// The grid view over _groupNames; its row handles follow the sorted display order, while
        /// GetDataSourceRowIndex maps a row back to a group number.
        /// </summary>
        private GridView _groupNamesGridView;
        private GridColumn _groupNameColumn;
        private RepositoryItemTextEdit _groupNameEditor;
        private ToolStrip _groupsToolStrip;
        private ToolStripButton _newGroupButton;
        private ToolStripButton _copyGroupButton;
        private ToolStripButton _renameGroupButton;
        private ToolStripButton _deleteGroupButton;
        private GroupControl _groupStructureGroupControl;
        private TreeViewAdv _groupStructureTreeView;
        private ToolStrip _subGroupsToolStrip;
        private ToolStripButton _newSubGroupButton;
        private ToolStripButton _renameSubGroupButton;
        private ToolStripButton _deleteSubGroupButton;
        private ToolStripSeparator _toolStripSeparator1;
        private ToolStripButton _moveTypeUpButton;
        private ToolStripButton _moveTypeDownButton;
        private NodeIcon _nodeIcon;
        /// <summary>
        /// In-place text editor for tree node names; besides SubGroup renaming, every handler that
        /// calls ShouldNextCommandBePrevented passes it along with the grid view.
        /// </summary>
        private Aga.Controls.Tree.NodeControls.NodeTextBox _nodeText;
        private ToolStripButton _simpleSubGroupStructureButton;
        private ToolStripSeparator _toolStripSeparator2;
        private ContextMenuStrip _groupStructureContextMenu;
        private GroupControl _groupOptionsGroupControl;
        private CheckEdit _defaultMaterialsGroupOption;
        private CheckEdit _defaultLabelingGroupOption;
        private FlowLayoutPanel _flowLayoutPanel1;
        private CheckEdit _roundingWastageGroupOption;

        #endregion

        #region Constructor

        #region constructors

        public EntityTypeGroupsSetupDialog()
        {
            // Builds the controls and wires the event handlers; the tree has no model until
            // FinishInitialization assigns the sorted wrapper.
            InitializeComponent();
        }

        #endregion

        #endregion

        #region IEntityTypeGroupsSetupView implementation
        /// <summary>
        /// Kept in the base class as BasePresenter and cast back on read; the getter is private, so
        /// only this class and its nested tooltip provider read it.
        /// </summary>
        public IEntityTypeGroupsSetupPresenter Presenter
        {
            private get { return (IEntityTypeGroupsSetupPresenter)BasePresenter; }
            set { BasePresenter = value; }
        }

        /// <summary>The number of usage categories</summary>
        public int NumberOfUsageCategories
        {
            set
            {
                // Only a changed count clears both image lists. BeginInitialization resets the
                // count to 0, so the first set after it counts as a change, and
                // SetUsageCategoryInfo then refills the lists from index 0.
                if (_numUsageCategories != value)
                {
                    _numUsageCategories = value;
                    _usageCatImages.Images.Clear();
                    _subGroupUsageCatImages.Images.Clear();
                }
            }
        }

        /// <summary>
        /// Gets called by the presenter to provide the images associated with a specified usage category
        /// </summary>
        /// <param name="usageCat">Integer index of the usage category for which to provide the image</param>
        /// <param name="imageStream">Byte data of the image</param>
        /// <param name="subGroupImageStream">Byte data of the SubGroup version of the image</param>
        public void SetUsageCategoryInfo(int usageCat, MemoryStream imageStream, MemoryStream subGroupImageStream)
        {
            // Categories outside the announced count are ignored.
            if (usageCat < 0 || usageCat >= _numUsageCategories)
            {
                return;
            }
            // An image is appended only when usageCat equals the current list count, so categories
            // must arrive as 0, 1, 2 and so on. With two images loaded, a repeat for 1 or an early
            // call for 3 is ignored, which keeps list position equal to the category index later
            // used by SetSubGroupInfo and SetEntityTypesForSubGroup.
            if (_usageCatImages.Images.Count == usageCat)
            {
                Image entryImage = Image.FromStream(imageStream);
                _usageCatImages.Images.Add(entryImage);

                // Both lists grow in the same call, so a category's normal image and its SubGroup
                // image share one index.
                Image subGroupImage = Image.FromStream(subGroupImageStream);
                _subGroupUsageCatImages.Images.Add(subGroupImage);
            }
        }

        /// <summary>The number of Entity Type Groups</summary>
        public int NumberOfGroups
        {
            set
            {
                // Only a changed count discards the existing names and structures; with an
                // unchanged count they are kept, and SetGroupInfo updates each group in place.
                // Both lists are created on the first change, with the count as their initial
                // capacity.
                if (_numGroups != value)
                {
                    _numGroups = value;
                    if (_groupNames == null)
                    {
                        _groupNames = new List<string>(_numGroups);
                    }
                    else
                    {
                        _groupNames.Clear();
                    }
                    if (_groupStructures == null)
                    {
                        _groupStructures = new GroupStructureCollection(_numGroups);
                    }
                    else
                    {
                        _groupStructures.Clear();
                    }
                    // The tree model holds nodes from the discarded structures, so the model and
                    // every selection are emptied as well.
                    ClearSubGroupSelections();
                }
            }
        }

        /// <summary>
        /// Gets called by the presenter to provide the basic information for an Entity Type Group
        /// </summary>
        /// <param name="group">The integer Group Number (index) of the group</param>
        /// <param name="name">The string name of the group</param>
        /// <param name="numSubGroups">The number of SubGroups expected in this group</param>
        /// <param name="isDefaultLabelingGroup">Whether or not this group is designated as the Default Labeling Group</param>
        /// <param name="isDefaultMaterialsGroup">Whether or not this group is designated as the Default Materials Group</param>
        /// <param name="isRoundingWastageGroup">Whether or not this group is designated as the Rounding/Wastage Group</param>
        public void SetGroupInfo(int group, string name, int numSubGroups, bool isDefaultLabelingGroup, bool isDefaultMaterialsGroup, bool isRoundingWastageGroup)
        {
            // Group numbers outside 0 to NumberOfGroups - 1 are ignored.
            if (group < 0 || group >= _numGroups)
            {
                return;
            }
            // -1 means no structure node carries this group number yet.
            int index = _groupStructures.FindIndexOfGroupByGroupNumber(group);

            // create a structure node for the group if needed
            if (index == -1)
            {
                // A new group is appended at the same position in both lists. Other methods index
                // _groupNames and _groupStructures directly by group number, so position equals
                // number only when new groups are supplied as 0, 1, 2 and so on.
                _groupNames.Add(name);
                GroupStructureGroupNode groupInfo = new GroupStructureGroupNode(group, name, numSubGroups, 
                    isDefaultLabelingGroup, isDefaultMaterialsGroup, isRoundingWastageGroup);
                _groupStructures.Add(groupInfo);
            }
            // if the structure node already exists, just update the name and number of subgroups, and clear all subgroups and types
            else
            {
                // An existing group keeps its labeling, materials and rounding/wastage flags,
                // because this branch ignores the flags passed in. Only its name and expected
                // SubGroup count change, and its SubGroups and direct types are emptied so the
                // later calls rebuild them.
                _groupNames[index] = name;
                _groupStructures[index].NumSubGroupsExpected = numSubGroups;
                _groupStructures[index].SubGroups.Clear();
                _groupStructures[index].Types.Clear();
                // The tree may still show nodes of the group that was just emptied, so selections
                // and the model are cleared.
                ClearSubGroupSelections();
            }
        }

        /// <summary>
        /// Gets called by the presenter to provide the basic information about a subgroup in an Entity Type Group 
        /// </summary>
        /// <param name="group">The integer Group Number (index) of the group</param>
        /// <param name="subGroup">The integer SubGroup Number (index) of the subgroup</param>
        /// <param name="name">The string name of the group</param>
        /// <param name="usageCat">Integer index of the usage category to which the subgroup belongs</param>
        public void SetSubGroupInfo(int group, int subGroup, string name, int usageCat)
        {
            // Unknown groups, and SubGroup numbers at or beyond the count given to SetGroupInfo,
            // are ignored.
            if (group < 0 || group >= _numGroups)
            {
                return;
            }
            GroupStructureGroupNode structureGroup = _groupStructures[group];
            if (subGroup < 0 || subGroup >= structureGroup.NumSubGroupsExpected)
            {
                return;
            }
            // A SubGroup is added only when its number equals the current SubGroup count, so
            // SubGroups must arrive in order and a repeat is ignored. With SubGroups 0 and 1
            // present, only subGroup 2 is accepted next.
            if (structureGroup.SubGroups.Count == subGroup)
            {
                GroupStructureSubGroupNode groupInfo = new GroupStructureSubGroupNode(usageCat, subGroup, name);
                // Indexes the SubGroup image list by usage category, so that category's images
                // must already have been supplied through SetUsageCategoryInfo.
                groupInfo.Image = _subGroupUsageCatImages.Images[usageCat];
                structureGroup.AddSubGroup(groupInfo);
            }
        }

        /// <summary>
        /// Gets called by the presenter to provide the list of Entity Types belonging to a specified Entity Type Group
        /// </summary>
        /// <param name="group">The integer Group Number (index) of the group</param>
        /// <param name="subGroup">The integer SubGroup Number (index) of the subGroup</param>
        /// <param name="numTypes">The number of entity types to provide</param>
        /// <param name="typeNumbers">The Entity Type Numbers (indices) of the entity types to display</param>
        /// <param name="typeUsages">The Usage Categories (indices) of the entity types to display</param>
        /// <param name="typeNames">The names of the entity types to display</param>
        /// <remarks>The SubGroup must be specified.  If it is -1, the entity types will be set
        /// directly on the group, not on one of its subgroups.</remarks>
        public void SetEntityTypesForSubGroup(int group, int subGroup, int numTypes, List<int> typeNumbers,
            List<int> typeUsages, List<string> typeNames)
        {
            // subGroup -1 appends types to the group itself; any other number appends to a
            // SubGroup that SetSubGroupInfo has already added. A SubGroup that is expected but not
            // yet added falls through to the final else and nothing happens.
            if (group < 0 || group >= _numGroups)
            {
                return;
            }
            GroupStructureGroupNode structureGroup = _groupStructures[group];
            if (subGroup < -1 || subGroup >= structureGroup.NumSubGroupsExpected)
            {
                return;
            }
            if (subGroup == -1)
            {
                // typeUsages, typeNumbers and typeNames are read at positions 0 to numTypes - 1,
                // so each list needs at least numTypes entries.
                structureGroup.NumTypesExpected = numTypes;
                for (int i = 0; i < numTypes; i++)
                {
                    // Direct types get a null parent; the selection handler and the tooltip
                    // provider turn that into SubGroup -1.
                    GroupStructureTypeNode groupInfo = new GroupStructureTypeNode(typeUsages[i], typeNumbers[i], typeNames[i], null);
                    groupInfo.Image = _usageCatImages.Images[typeUsages[i]];
                    structureGroup.AddType(groupInfo);
                }
            }
            else if (subGroup >= 0 && subGroup < structureGroup.SubGroups.Count)
            {
                GroupStructureSubGroupNode structureSubGroup = structureGroup.SubGroups[subGroup];
                structureSubGroup.NumTypesExpected = numTypes;
                for (int i = 0; i < numTypes; i++)
                {
                    GroupStructureTypeNode groupInfo = new GroupStructureTypeNode(typeUsages[i], typeNumbers[i], typeNames[i], structureSubGroup);
                    // The type's icon comes from the usage category image list at the type's usage
                    // index.
                    groupInfo.Image = _usageCatImages.Images[typeUsages[i]];
                    structureSubGroup.AddType(groupInfo);
                }
            }
            else
            {
                return;
            }

            // Marks the last expected call for a group. With NumSubGroupsExpected 3, subGroup 2 is
            // last; with no SubGroups, 0 - 1 = -1, so the direct-types call is last.
            bool lastSubGroup = subGroup == (structureGroup.NumSubGroupsExpected - 1);
            bool lastGroup = group == (_numGroups - 1);

            // now that we've added the types to the last subgroup, and it is the current one, 
            // update the subgroups list
            if (lastSubGroup && group == _currentGroup)
            {
                // The tree for the current group is rebuilt once, after its last SubGroup has its
                // types, not after every call.
                RefreshSubGroupsList(group);
            }

            // if we just set up the last subgroup of the last group, update the groups list
            if (lastSubGroup && lastGroup)
            {
                // The grid is rebound once, after the final call for the last group.
                RefreshGroupsList();
            }
        }

        /// <summary>The currently selected Entity Type Group</summary>
        public int SelectedGroup
        {
            // Group number of the current group, which is also its index in _groupNames, or -1
            // when none is selected.
            get { return _currentGroup; }
        }

        /// <summary>The current displayed index of the selected group</summary>
        public int SelectedGroupDisplayIndex
        {
            // Converts the group number into the grid's row handle, which for this ungrouped grid
            // follows the name-sorted order the user sees.
            get { return _groupNamesGridView.GetRowHandle(SelectedGroup); }
        }

        /// <summary>The currently selected SubGroup</summary>
        public int CurrentSubGroup
        {
            get { return _currentSubGroup; }

            set
            {
                // Setting the current value again does nothing, so the existing type selection is
                // kept.
                if (value != _currentSubGroup)
                {
                    // Muted so that clearing and marking nodes here does not run
                    // GroupStructureTreeView_SelectionChanged and call the presenter back.
                    _ignoreSubGroupSelectionChanges = true;
                    _groupStructureTreeView.ClearSelection();
                    if (_currentGroup >= 0 && _currentGroup < _groupStructures.Count &&
                        value >= 0 && value < _groupStructures[_currentGroup].SubGroups.Count)
                    {
                        // Looks up the tree node by its SubGroup structure node. If none is found,
                        // the tree selection stays cleared and _currentSubGroup keeps its old
                        // value.
                        TreeNodeAdv treeNode = _groupStructureTreeView.FindNodeByTag(_groupStructures[_currentGroup].SubGroups[value]);
                        if (treeNode != null)
                        {
                            // The selection record is reset to this SubGroup with no types before
                            // the node is marked selected.
                            _currentSelections.Clear();
                            _currentSelections.SourceSubGroup = value;
                            treeNode.IsSelected = true;
                            _currentSubGroup = value;
                        }
                    }
                    else
                    {
                        // Any out-of-range value, including -1, leaves no SubGroup current.
                        _currentSubGroup = -1;
                    }
                    _ignoreSubGroupSelectionChanges = false;
                }
            }
        }

        /// <summary>The current displayed index of the selected subgroup</summary>
        public int CurrentSubGroupDisplayIndex
        {
            get
            {
                if (_currentSubGroup == -1)
                {
                    return -1;
                }
                // Counts SubGroup nodes among the root's children, in displayed order, until the
                // current one is reached. For example, with root children SubGroup 2, SubGroup 0
                // and then a type, and SubGroup 0 current, the count is 0 at SubGroup 2 and 1 at
                // SubGroup 0, so 1 is returned.
                int displayedSubGroupIndex = -1;
                foreach (TreeNodeAdv node in _groupStructureTreeView.Root.Children)
                {
                    GroupStructureBaseNode groupItem = node.Tag as GroupStructureBaseNode;
                    // The exact type comparison counts only SubGroup nodes; direct types among the
                    // root's children are skipped.
                    if (groupItem != null && groupItem.GetType() == typeof(GroupStructureSubGroupNode))
                    {
                        displayedSubGroupIndex++;
                        if (_currentSubGroup == groupItem.Number)
                        {
                            break;
                        }
                    }
                }
                return displayedSubGroupIndex;
            }

            set
            {
                int subGroupToSelect = -1;
                if (_currentGroup >= 0 && _currentGroup < _groupStructures.Count &&
                    value >= 0 && value < _groupStructures[_currentGroup].SubGroups.Count)
                {
                    // Takes the root child at the display index. That child maps to a SubGroup
                    // only while SubGroup nodes come first among the root's children; if it is a
                    // type, -1 is selected.
                    TreeNodeAdv node = _groupStructureTreeView.Root.Children[value];
                    if (node != null)
                    {
                        GroupStructureBaseNode groupItem = node.Tag as GroupStructureBaseNode;
                        if (groupItem != null && groupItem.GetType() == typeof(GroupStructureSubGroupNode))
                        {
                            subGroupToSelect = groupItem.Number;
                        }
                    }
                }
                // Routed through CurrentSubGroup so that the tree selection, the muting and the
                // selection record are handled in one place.
                CurrentSubGroup = subGroupToSelect;
            }
        }

        /// <summary>The currently selected Entity Types</summary>
        public SelectedEntityTypes EntityTypeSelection
        {
            // The record filled by GroupStructureTreeView_SelectionChanged and read by the
            // presenter.
            get { return _currentSelections; }
            set
            {
                // Replaces the record and rebuilds the tree selection from it without changing
                // _currentSubGroup. Selection events are muted, and redrawing is batched between
                // BeginUpdate and EndUpdate.
                _currentSelections = value;
                _ignoreSubGroupSelectionChanges = true;
                _groupStructureTreeView.BeginUpdate();
                _groupStructureTreeView.ClearSelection();
                // SourceSubGroup -1 means the numbers refer to the current group's direct types;
                // each number is used as a position in that Types list, and out-of-range numbers
                // are skipped.
                if (_currentSelections.SourceSubGroup == -1)
                {
                    foreach (int entityTypeNumber in _currentSelections.EntityTypeNumbers)
                    {
                        if (entityTypeNumber >= 0 && entityTypeNumber < _groupStructures[_currentGroup].Types.Count)
                        {
                            GroupStructureTypeNode structureNode = _groupStructures[_currentGroup].Types[entityTypeNumber];
                            TreeNodeAdv treeNode = _groupStructureTreeView.FindNodeByTag(structureNode);
                            treeNode.IsSelected = true;
                        }
                    }
                }
                else if (_currentSelections.SourceSubGroup >= 0 &&
                    _currentSelections.SourceSubGroup < _groupStructures[_currentGroup].SubGroups.Count)
                {
                    // A SubGroup with no listed types selects the SubGroup node itself.
                    if (!_currentSelections.EntityTypeNumbers.Any())
                    {
                        GroupStructureSubGroupNode structureNode = _groupStructures[_currentGroup].SubGroups[_currentSelections.SourceSubGroup];
                        TreeNodeAdv treeNode = _groupStructureTreeView.FindNodeByTag(structureNode);
                        treeNode.IsSelected = true;
                    }
                    else
                    {
                        // Otherwise each number is a position in that SubGroup's Types list, and
                        // out-of-range numbers are skipped.
                        foreach (int entityTypeNumber in _currentSelections.EntityTypeNumbers)
                        {
                            if (entityTypeNumber >= 0 && entityTypeNumber < _groupStructures[_currentGroup].SubGroups[_currentSelections.SourceSubGroup].Types.Count)
                            {
                                GroupStructureTypeNode structureNode = _groupStructures[_currentGroup].SubGroups[_currentSelections.SourceSubGroup].Types[entityTypeNumber];
                                TreeNodeAdv treeNode = _groupStructureTreeView.FindNodeByTag(structureNode);
                                treeNode.IsSelected = true;
                            }
                        }
                    }
                }
                // A SourceSubGroup that fits neither case leaves nothing selected.
                _groupStructureTreeView.EndUpdate();
                _ignoreSubGroupSelectionChanges = false;
            }
        }

        public override void BeginInitialization()
        {
            // Mutes the grid, tree and option handlers so the presenter's loading calls do not
            // fire events back into it, and resets the usage categories so their images are
            // reloaded. The group count is not reset, so loading the same number of groups keeps
            // the existing names and structures and updates them in place.
            base.BeginInitialization();
            _ignoreGroupChanges = true;
            _ignoreSubGroupSelectionChanges = true;
            _ignoreDefaultGroupOptionChanges = true;
            _numUsageCategories = 0;
            _usageCatImages.Images.Clear();
            _subGroupUsageCatImages.Images.Clear();
        }

        public override void FinishInitialization()
        {
            // Without a presenter, the method returns early and the handlers stay muted.
            if (!HasPresenterBeenAssigned())
            {
                return;
            }
            base.FinishInitialization();
            _ignoreGroupChanges = false;
            _ignoreSubGroupSelectionChanges = false;
            _ignoreDefaultGroupOptionChanges = false;

            // The tree model is assigned here. It wraps _groupStructureModel in a SortedTreeModel,
            // so the on-screen order comes from GroupStructureItemSorter while
            // RefreshSubGroupsList only fills the unsorted inner model.
            _groupStructureTreeView.DefaultToolTipProvider = new NodeToolTipProvider(this);
            _groupStructureTreeView.Model = new SortedTreeModel(_groupStructureModel);
            ((SortedTreeModel)_groupStructureTreeView.Model).Comparer = new GroupStructureItemSorter();

            // Binds the grid after unmuting; RefreshGroupsList mutes focus changes during the
            // rebinding itself.
            RefreshGroupsList();
        }

        /// <summary>Whether or not to allow the user to create a new group</summary>
        public bool AllowNewGroup
        {
            // The presenter turns each command button on or off through these setters; the click
            // handlers do not check the enabled state again.
            set { _newGroupButton.Enabled = value; }
        }

        /// <summary>Whether or not to allow the user to copy the current group</summary>
        public bool AllowCopyGroup
        {
            set { _copyGroupButton.Enabled = value; }
        }

        /// <summary>Whether or not to allow the user to rename the current Group</summary>
        public bool AllowRenameGroup
        {
            set { _renameGroupButton.Enabled = value; }
        }

        /// <summary>Whether or not to allow the user to delete the current Group</summary>
        public bool AllowDeleteGroup
        {
            set { _deleteGroupButton.Enabled = value; }
        }

        /// <summary>Whether or not to allow the user to create a new SubGroup</summary>
        public bool AllowNewSubGroup
        {
            set { _newSubGroupButton.Enabled = value; }
        }

        /// <summary>Whether or not to allow the user to rename the current SubGroup</summary>
        public bool AllowRenameSubGroup
        {
            set { _renameSubGroupButton.Enabled = value; }
        }

        /// <summary>Whether or not to allow the user to delete the current SubGroup</summary>
        public bool AllowDeleteSubGroup
        {
            set { _deleteSubGroupButton.Enabled = value; }
        }

        /// <summary>Whether or not to allow the user to create a basic SubGroup structure</summary>
        public bool AllowCreateBasicSubGroupStructure
        {
            set { _simpleSubGroupStructureButton.Enabled = value; }
        }

        /// <summary>Whether or not to allow the user to move the current EntityType up 1</summary>
        public bool AllowMoveTypeUp
        {
            set { _moveTypeUpButton.Enabled = value; }
        }

        /// <summary>Whether or not to allow the user to move the current EntityType down</summary>
        public bool AllowMoveTypeDown
        {
            set { _moveTypeDownButton.Enabled = value; }
        }

        /// <summary>Change the selected group by display index (does not clear Type selections, but does clear SubGroup selection)</summary>
        /// <param name="groupIndexToSelect">Integer index of the group to select</param>
        /// <remarks>The display index is what is currently displayed on the screen.  The grid
        /// can be sorted by name, so the display index and actual index in the underlying data
        /// source will not necessarily be the same.</remarks>
        public void ChangeSelectedGroupByDisplayIndex(int groupIndexToSelect)
        {
            // check for invalid group number 
            if (groupIndexToSelect < -1 || groupIndexToSelect >= _numGroups)
            {
                // Valid inputs are -1, meaning no group, up to NumberOfGroups - 1.
                return;
            }

            // if no group is selected, deselect the current group
            if (groupIndexToSelect == -1)
            {
                ChangeSelectedGroup(-1);
                return;
            }

            // get the sorted name for the displayed group 
            int rowHandle = _groupNamesGridView.GetVisibleRowHandle(groupIndexToSelect);
            // Int32.MinValue is the grid's invalid row handle; in that case the first visible row
            // is used.
            if (rowHandle == Int32.MinValue)
            {
                rowHandle = _groupNamesGridView.GetVisibleRowHandle(0);
            }           
            int sorting = _groupNamesGridView.GetDataSourceRowIndex(rowHandle);
            var enLFName = _groupNames[sorting];

            // call the change Group method, passing the group number for the sorted name
            int groupNumberToSelect = _groupStructures.FindIndexOfGroupByGroupName(enLFName);
            // The group is found by name, so the mapping is unambiguous only while group names are
            // distinct.
            ChangeSelectedGroup(groupNumberToSelect);
        }

        /// <summary>Change the selected group (does not clear Type selections, but does clear SubGroup selection)</summary>
        /// <param name="groupNumberToSelect">Integer number of the group to select</param>
        /// <remarks>This one requires the Group Number, not the grid index.  The groups are
        /// sorted by name, and not in alphanumeric order, so a lot of the calls made will
        /// want to use the ChangeSelectedGroupByDisplayIndex call instead.</remarks>
        public void ChangeSelectedGroup(int groupNumberToSelect)
        {
            // check for invalid group number or group name
            if (groupNumberToSelect < -1 || groupNumberToSelect >= _numGroups)
            {
                // -1 is allowed and clears the current group.
                return;
            }

            // set the current group number and grid selection value
            _currentGroup = groupNumberToSelect;

            // set the grid focused row to the one we need (or clear if group is -1)
            _ignoreGroupChanges = true;
            // Muted so that moving the focus does not run GroupNamesGridView_FocusedRowChanged and
            // call Presenter.AfterSelectingGroup a second time. Int32.MinValue leaves no row
            // focused; otherwise the group number is converted to its row handle in the sorted
            // grid.
            _groupNamesGridView.FocusedRowHandle = (_currentGroup == -1 ? Int32.MinValue : _groupNamesGridView.GetRowHandle(_currentGroup));
            _ignoreGroupChanges = false;

            // update the group structure title
            UpdateGroupDefinitionTitleAndOptions(_currentGroup);
            // RefreshSubGroupsList empties _currentSelections, the tree selection and the model
            // before refilling the model for the new group.
            RefreshSubGroupsList(_currentGroup);
        }

        private void UpdateGroupDefinitionTitleAndOptions(int currentGroupIndex)
        {
            // Muted because setting Checked below raises CheckedChanged, which would otherwise
            // send set-default commands to the presenter.
            _ignoreDefaultGroupOptionChanges = true;

            // With no group, or a number past the loaded names, the title is blank and all three
            // options are unchecked and disabled.
            if (currentGroupIndex == -1 || currentGroupIndex >= _groupNames.Count)
            {
                _groupStructureGroupControl.Text = "";
                _defaultLabelingGroupOption.Checked = false;
                _defaultLabelingGroupOption.Enabled = false;
                _defaultMaterialsGroupOption.Checked = false;
                _defaultMaterialsGroupOption.Enabled = false;
                _roundingWastageGroupOption.Checked = false;
                _roundingWastageGroupOption.Enabled = false;
            }
            else
            {
                // The title resource is a format string filled with the group's name.
                string title = string.Format(Resources.ETGroupsSetup_GroupStructureTitle, _groupNames[currentGroupIndex]);
                _groupStructureGroupControl.Text = title;
                _defaultLabelingGroupOption.Checked = _groupStructures[currentGroupIndex].IsDefaultLabelingGroup;
                _defaultLabelingGroupOption.Enabled = true;
                _defaultMaterialsGroupOption.Checked = _groupStructures[currentGroupIndex].IsDefaultMaterialsGroup;
                _defaultMaterialsGroupOption.Enabled = true;
                _roundingWastageGroupOption.Checked = _groupStructures[currentGroupIndex].IsRoundingWastageGroup;
                _roundingWastageGroupOption.Enabled = true;
            }

            _ignoreDefaultGroupOptionChanges = false;
        }

        private void RefreshGroupsList()
        {
            // Muted in case rebinding moves the focused row. The name column is unbound, so cell
            // values come from GroupNamesGridView_CustomUnboundColumnData reading _groupNames, and
            // the grid re-sorts them by name after the refresh.
            _ignoreGroupChanges = true;
            _groupsGridControl.DataSource = _groupNames;
            _groupsGridControl.RefreshDataSource();
            _ignoreGroupChanges = false;
        }

        private void RefreshSubGroupsList(int groupNumber)
        {
            // save the current selection, clear model data
            _groupStructureTreeView.BeginUpdate();
            // Saved before ClearSubGroupSelections resets the record, so the same SubGroup can be
            // scrolled into view afterwards.
            int oldSubGroupNumber = _currentSelections.SourceSubGroup;
            ClearSubGroupSelections();
            if (_groupStructureTreeView.Root != null)
            {
                // Asks the tree to expand the root whenever the model reports a structure change.
                _groupStructureTreeView.Root.AutoExpandOnStructureChanged = true;
            }

            // make the tree nodes for the new list
            if (groupNumber >= 0 && groupNumber < _numGroups)
            {
                GroupStructureGroupNode group = _groupStructures[groupNumber];
                foreach (GroupStructureSubGroupNode subGroup in group.SubGroups)
                {
                    _groupStructureModel.Nodes.Add(subGroup);
                    subGroup.Nodes.Clear();
                    foreach (GroupStructureTypeNode type in subGroup.Types)
                    {
                        subGroup.Nodes.Add(type);
                    }
                }
                foreach (GroupStructureTypeNode type in group.Types)
                {
                    _groupStructureModel.Nodes.Add(type);
                }
            }

            // make sure they are expanded
            _groupStructureTreeView.ExpandAll();

            // end the tree update, structure is updated
            _groupStructureTreeView.EndUpdate();

            // set the current selection again
            EnsureSubGroupIsVisible(oldSubGroupNumber);
        }

        private void ClearSubGroupSelections()
        {
            // Resets the current SubGroup, the selection record and the tree selection with
            // selection events muted, then empties the model. Callers either refill the model
            // through RefreshSubGroupsList or leave the tree empty.
            _currentSubGroup = -1;

            _ignoreSubGroupSelectionChanges = true;
            _currentSelections.Clear();
            _groupStructureTreeView.ClearSelection();
            _ignoreSubGroupSelectionChanges = false;

            _groupStructureModel.Nodes.Clear();
        }

        /// <summary>Ensure that the specified subgroup (or type within the last) is visible</summary>
        /// <param name="subGroupNumberToMakeVisible">the subgroup number (index) to make visible (-1 for none)</param>
        public void EnsureSubGroupIsVisible(int subGroupNumberToMakeVisible)
        {
            // Nothing happens when there is no valid current group or when the number is outside
            // -1 to SubGroups.Count - 1.
            if (_currentGroup >= 0 && _currentGroup < _groupStructures.Count &&
                subGroupNumberToMakeVisible >= -1 && subGroupNumberToMakeVisible < _groupStructures[_currentGroup].SubGroups.Count)
            {
                GroupStructureBaseNode nodeToView;
                // -1 shows the first direct type, or the last subgroup when the group has no
                // direct types. A group with neither has nothing to show.
                if (subGroupNumberToMakeVisible == -1 && !_groupStructures[_currentGroup].Types.Any() &&
                    !_groupStructures[_currentGroup].SubGroups.Any())
                {
                    return;
                }
                if (subGroupNumberToMakeVisible == -1)
                {
                    nodeToView = _groupStructures[_currentGroup].Types.Any()
                        ? _groupStructures[_currentGroup].Types[0]
                        : _groupStructures[_currentGroup].SubGroups[_groupStructures[_currentGroup].SubGroups.Count - 1];
                }
                else if (!_groupStructures[_currentGroup].SubGroups[subGroupNumberToMakeVisible].Types.Any())
                {
                    nodeToView = _groupStructures[_currentGroup].SubGroups[subGroupNumberToMakeVisible];
                }
                else
                {
                    var typesInSubGroup = _groupStructures[_currentGroup].SubGroups[subGroupNumberToMakeVisible].Types.Count;
                    nodeToView = _groupStructures[_currentGroup].SubGroups[subGroupNumberToMakeVisible].Types[typesInSubGroup - 1];
                }
                // The structure node is the tag of its tree node, so the tree node is found by tag
                // before it is scrolled into view.
                TreeNodeAdv treeNodeToView = _groupStructureTreeView.FindNodeByTag(nodeToView);
                _groupStructureTreeView.EnsureVisible(treeNodeToView);
            }
        }

        /// <summary>
        /// Rename the group with the specified group number to the specified name, and refresh the lists
        /// </summary>
        /// <param name="groupNumberToRename">The groupNumber of the Group to rename</param>
        /// <param name="newName">The new name</param>
        public void RenameGroup(int groupNumberToRename, string newName)
        {
            if (groupNumberToRename >= 0 && groupNumberToRename < _numGroups)
            {
                // The name is stored by group number, which is also the index that
                // GroupNamesGridView_CustomUnboundColumnData reads.
                _groupNames[groupNumberToRename] = newName;
                // Clears any pending edit text so that the current row shows the stored name
                // instead of the edited text.
                if (!string.IsNullOrWhiteSpace(_editedName))
                {
                    _editedName = string.Empty;
                    _editedNameIsValid = false;
                }

                // Rebinding re-sorts the grid under the new name.
                RefreshGroupsList();
            }
            // Runs even for an out-of-range number, but it updates the title and options only when
            // that number is the current group.
            if (groupNumberToRename == _currentGroup)
            {
                UpdateGroupDefinitionTitleAndOptions(_currentGroup);
            }
        }

        /// <summary>
        /// Go into Edit mode in the current row, group name cell 
        /// </summary>
        public void EditGroupName(int groupNumberToEdit)
        {
            // Marked valid up front; GroupNamesGridView_ValidatingEditor overwrites this when the
            // editor validates. Editing is switched on for the focused column only for this edit
            // and switched off again in GroupNamesGridView_HiddenEditor. The editor opens on the
            // focused row, so the group's row must already be focused.
            _editedNameIsValid = true;
            _groupNamesGridView.FocusedColumn.OptionsColumn.AllowEdit = true;
            _groupNamesGridView.ShowEditor();
        }

        /// <summary>
        /// Confirm whether or not the user wants to delete the specified group
        /// </summary>
        /// <param name="groupNumberToConfirm">The index of the group to check</param>
        /// <returns>Whether or not the user confirmed that they want to delete the group</returns>
        public bool ConfirmOKToDeleteGroup(int groupNumberToConfirm)
        {
            // No is the starting result, so an out-of-range number returns false without a prompt;
            // Button2, the No button, is the default choice.
            DialogResult result = DialogResult.No;
            if (groupNumberToConfirm >= 0 && groupNumberToConfirm < _numGroups)
            {
                StringBuilder msg = new StringBuilder();
                msg.AppendFormat(Resources.ETGroupsSetup_OKToDeleteGroup_Message, _groupNames[groupNumberToConfirm]);
                result = XtraMessageBox.Show(msg.ToString(), Resources.ETGroupsSetup_OKToDeleteGroup_Caption,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
            return (result == DialogResult.Yes);
        }

        /// <summary>
        /// Rename the subgroup with the specified index, and refresh the lists
        /// </summary>
        /// <param name="subGroupNumberToRename">The subGroupNumber of the SubGroup to rename</param>
        /// <param name="newName">The new name</param>
        public void RenameSubGroup(int subGroupNumberToRename, string newName)
        {
            // The range is checked against the current group's SubGroups, so a current group must
            // be set.
            if (subGroupNumberToRename >= 0 && subGroupNumberToRename < _groupStructures[_currentGroup].SubGroups.Count)
            {
                _groupStructures[_currentGroup].SubGroups[subGroupNumberToRename].Text = newName;
                // An empty TreePath is the root, so the whole tree is told its structure changed
                // and redraws the new text.
                TreePathEventArgs args = new TreePathEventArgs(new TreePath());
                _groupStructureModel.OnStructureChanged(args);
            }
        }

        /// <summary>
        /// Go into Edit mode in the current row, subgroup name cell 
        /// </summary>
        public void EditSubGroupName(int subGroupNumberToEdit)
        {
            _editedNameIsValid = true;
            // Selects the SubGroup first so that its node is the one put into edit mode;
            // NodeText_EditorHided switches editing off again afterwards.
            CurrentSubGroup = subGroupNumberToEdit;
            _nodeText.EditEnabled = true;
            _nodeText.BeginEdit();
        }

        /// <summary>
        /// Confirm whether or not the user wants to delete the specified SubGroup
        /// </summary>
        /// <param name="subGroupNumberToConfirm">The index of the subgroup to check</param>
        /// <returns>Whether or not the user confirmed that they want to delete the SubGroup</returns>
        public bool ConfirmOKToDeleteSubGroup(int subGroupNumberToConfirm)
        {
            DialogResult result = DialogResult.No;
            // Out-of-range numbers return false without a prompt, and No is the default button.
            if (subGroupNumberToConfirm >= 0 && subGroupNumberToConfirm < _groupStructures[_currentGroup].SubGroups.Count)
            {
                StringBuilder msg = new StringBuilder();
                // A SubGroup that still holds types gets a different message from an empty one.
                string formatString = (_groupStructures[_currentGroup].SubGroups[subGroupNumberToConfirm].Types.Any()
                    ? Resources.ETGroupsSetup_OKToDeleteSubGroup_Message : Resources.ETGroupsSetup_OKToDeleteEmptySubGroup_Message);
                msg.AppendFormat(formatString, _groupStructures[_currentGroup].SubGroups[subGroupNumberToConfirm].Text);
                result = XtraMessageBox.Show(msg.ToString(), Resources.ETGroupsSetup_OKToDeleteSubGroup_Caption,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }

            return (result == DialogResult.Yes);
        }

        /// <summary>
        /// Swap the position of two entity types, and refresh the tree view
        /// </summary>
        /// <param name="index1">The index of the first entity type</param>
        /// <param name="index2">The index of the second entity type to swap</param>
        public void SwapEntityTypePositions(int index1, int index2)
        {
            // Swaps within the current SubGroup's Types, or within the group's direct Types when
            // no SubGroup is current, and then calls RenumberTypes on the list's owner. For
            // example, Types A, B, C with swap(0, 1) become B, A, C. Invalid indices swap nothing,
            // but the structure-change notice below is still sent.
            if (_currentSubGroup == -1)
            {
                // swap types
                if (index1 >= 0 && index1 < _groupStructures[_currentGroup].Types.Count &&
                    index2 >= 0 && index2 < _groupStructures[_currentGroup].Types.Count)
                {
                    GroupStructureTypeNode tempNode = _groupStructures[_currentGroup].Types[index1];
                    _groupStructures[_currentGroup].Types[index1] = _groupStructures[_currentGroup].Types[index2];
                    _groupStructures[_currentGroup].Types[index2] = tempNode;
                    _groupStructures[_currentGroup].RenumberTypes();
                }
            }
            else
            {
                if (index1 >= 0 && index1 < _groupStructures[_currentGroup].SubGroups[_currentSubGroup].Types.Count &&
                    index2 >= 0 && index2 < _groupStructures[_currentGroup].SubGroups[_currentSubGroup].Types.Count)
                {
                    GroupStructureTypeNode tempNode = _groupStructures[_currentGroup].SubGroups[_currentSubGroup].Types[index1];
                    _groupStructures[_currentGroup].SubGroups[_currentSubGroup].Types[index1] = _groupStructures[_currentGroup].SubGroups[_currentSubGroup].Types[index2];
                    _groupStructures[_currentGroup].SubGroups[_currentSubGroup].Types[index2] = tempNode;
                    _groupStructures[_currentGroup].SubGroups[_currentSubGroup].RenumberTypes();
                }
            }

            // modify the model itself, and update the display
            TreePathEventArgs args = new TreePathEventArgs(new TreePath());
            // A root path makes the tree reload the whole structure, including the reordered
            // types.
            _groupStructureModel.OnStructureChanged(args);
        }

        /// <summary>
        /// Update the specified group with new group default information, and update the Group Structure title if needed
        /// </summary>
        public void SetGroupDefaultGroupInfo(int groupNumber, bool isDefaultLabelingGroup, bool isDefaultMaterialsGroup, bool isRoundingWastageGroup)
        {
            // Out-of-range numbers leave the flags unchanged; the title and options are refreshed
            // only when the group is the current one.
            if (groupNumber >= 0 && groupNumber < _numGroups)
            {
                _groupStructures[groupNumber].IsDefaultLabelingGroup = isDefaultLabelingGroup;
                _groupStructures[groupNumber].IsDefaultMaterialsGroup = isDefaultMaterialsGroup;
                _groupStructures[groupNumber].IsRoundingWastageGroup = isRoundingWastageGroup;
            }
            if (groupNumber == _currentGroup)
            {
                UpdateGroupDefinitionTitleAndOptions(_currentGroup);
            }
        }

        /// <summary>Gets called by the presenter to indicate that the structure of the current group is invalid</summary>
        public void IndicateGroupStructureIsInvalid()
        {
            // Shown at the presenter's request; the dialog keeps no state about the warning.
            XtraMessageBox.Show(Resources.ETGroupsSetup_GroupStructureInvalid_Message,
                Resources.ETGroupsSetup_GroupStructureInvalid_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>Gets called by the presenter to indicate that there was a problem saving the group data</summary>
        public void IndicateProblemSavingGroups()
        {
            // A warning only; the dialog's data and selection are left unchanged.
            XtraMessageBox.Show(Resources.ETGroupsSetup_ErrorSavingData_Message,
                Resources.ETGroupsSetup_ErrorSavingData_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        #endregion

        /// <summary>
        /// Gets called by the presenter to indicate that there are no groups left
        /// </summary>
        public void IndicateAtLeastOneGroupIsRequired()
        {
            // Shown by the presenter after it refuses to remove the last group.
            XtraMessageBox.Show(Resources.ETGroupsSetup_NeedAtLeastOneGroup_Message,
                Resources.ETGroupsSetup_NeedAtLeastOneGroup_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public void IndicateAllDefaultGroupsMustBeSelected()
        {
            // A warning only; the option boxes are left as they are.
            XtraMessageBox.Show(Resources.ETGroupsSetup_SelectAllDefaultGroups_Message,
                Resources.ETGroupsSetup_SelectAllDefaultGroups_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        #region Event Handlers

        private void EntityTypeGroupsSetupDialog_Load(object sender, EventArgs e)
        {
        }

        private void NewGroupButton_Click(object sender, EventArgs e)
        {
            // ShouldNextCommandBePrevented is inherited and receives the grid view and the node
            // editor; when it returns true, the command is dropped and the presenter is not
            // called. The same guard precedes each toolbar command and the OK and Cancel buttons.
            if (ShouldNextCommandBePrevented(_groupNamesGridView, _nodeText))
            {
                return;
            }
            Presenter.OnNewGroupCommand();
        }

        private void CopyGroupButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_groupNamesGridView, _nodeText))
            {
                return;
            }
            Presenter.OnCopyGroupCommand();
        }

        private void RenameGroupButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_groupNamesGridView, _nodeText))
            {
                return;
            }
            Presenter.OnRenameGroupCommand();
        }

        private void DeleteGroupButton_Click(object sender, EventArgs e)
        {
            // Delete Group and Cancel are the only commands that pass true as the guard's third
            // argument.
            if (ShouldNextCommandBePrevented(_groupNamesGridView, _nodeText, true))
            {
                return;
            }
            Presenter.OnDeleteGroupCommand();
        }

        private void NewSubGroupButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_groupNamesGridView, _nodeText))
            {
                return;
            }
            Presenter.OnNewSubGroupCommand();
        }

        private void RenameSubGroupButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_groupNamesGridView, _nodeText))
            {
                return;
            }
            Presenter.OnRenameSubGroupCommand();
        }

        private void DeleteSubGroupButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_groupNamesGridView, _nodeText))
            {
                return;
            }
            Presenter.OnDeleteSubGroupCommand();
        }

        private void SimpleSubGroupStructureButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_groupNamesGridView, _nodeText))
            {
                return;
            }
            Presenter.OnCreateBasicSubGroupStructureCommand();
        }

        private void MoveTypeUpButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_groupNamesGridView, _nodeText))
            {
                return;
            }
            Presenter.OnMoveTypesUpCommand();
        }

        private void MoveTypeDownButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_groupNamesGridView, _nodeText))
            {
                return;
            }
            Presenter.OnMoveTypesDownCommand();
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_groupNamesGridView, _nodeText))
            {
                return;
            }
            Presenter.OnSaveCommand();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_groupNamesGridView, _nodeText, true))
            {
                return;
            }
            Presenter.OnCancelCommand();
        }

        private void GroupStructureTreeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // A drag starts only when the presenter allows the current selection to move; the
            // selected nodes are offered with the Move effect.
            if (Presenter.CanDragDropSelectedItems())
            {
                _groupStructureTreeView.DoDragDropSelectedNodes(DragDropEffects.Move);
            }
        }

        private void GroupStructureTreeView_DragDrop(object sender, DragEventArgs e)
        {
            // Nothing happens when the payload holds no nodes.
            if (((TreeNodeAdv[])e.Data.GetData(typeof(TreeNodeAdv[]))).GetLength(0) == 0)
            {
                return;
            }

            // determine the subgroup and entity type for the drop location
            int subGroupNumber, entityTypeNumber;
            // The drop position supplies the node and whether the drop is before, after or inside
            // it.
            TreeNodeAdv dropNode = _groupStructureTreeView.DropPosition.Node;
            GroupStructureBaseNode dropTag = dropNode.Tag as GroupStructureBaseNode;
            if (dropTag == null)
            {
                return;
            }

            // Dropping onto a SubGroup node inserts at type position 0 of that SubGroup, whether
            // or not it already holds types.
            if (_groupStructureTreeView.DropPosition.Position == NodePosition.Inside && dropTag.GetType() == typeof(GroupStructureSubGroupNode))
            {
                // dragging to an empty subgroup
                subGroupNumber = dropTag.Number;
                entityTypeNumber = 0;
            }
            else if (_groupStructureTreeView.DropPosition.Position != NodePosition.Inside && dropTag.GetType() == typeof(GroupStructureTypeNode))
            // dragging to before or after a type
            {
                // Dropping before or after a type targets the type's parent SubGroup. For After,
                // the insertion point moves to the next sibling's number, or to the end when no
                // sibling follows. For example, in a SubGroup with types 0, 1 and 2 and
                // NumTypesExpected 3, dropping before type 1 gives 1, after type 1 gives 2, and
                // after type 2 gives 3.
                TreeNodeAdv parentNode = dropNode.Parent;
                TreeNodeAdv lastNode = dropNode;
                bool lastDrop = false;
                if (_groupStructureTreeView.DropPosition.Position == NodePosition.After)
                {
                    if (dropNode.NextNode == null)
                    {
                        lastDrop = true;
                    }
                    else
                    {
                        lastNode = dropNode.NextNode;
                    }
                }
                GroupStructureBaseNode parentTag = parentNode.Tag as GroupStructureBaseNode;
                GroupStructureBaseNode lastTag = lastNode.Tag as GroupStructureBaseNode;
                if (parentTag == null || lastTag == null)
                {
                    return;
                }
                // A drop is ignored unless the parent is a SubGroup and the reference node is a
                // type, so drops beside the group's direct types have no effect.
                if (parentTag.GetType() != typeof(GroupStructureSubGroupNode) || lastTag.GetType() != typeof(GroupStructureTypeNode))
                {
                    return;
                }
                subGroupNumber = parentTag.Number;
                entityTypeNumber = lastTag.Number;
                // for last drop then type number is number of types expected, which is how many valid types there are
                // (one more than it normally could be)
                if (lastDrop)
                {
                    // NumTypesExpected is one past the last valid position, which appends the
                    // types.
                    entityTypeNumber = (parentTag as GroupStructureSubGroupNode).NumTypesExpected;
                }
            }
            else
            {
                // Other cases, such as dropping inside a type or beside a SubGroup, are ignored.
                return;
            }
            // false tells the presenter to use an existing SubGroup rather than create one.
            Presenter.OnMoveTypesToASubGroup(subGroupNumber, false, entityTypeNumber);
        }

        private void GroupStructureTreeView_DragOver(object sender, DragEventArgs e)
        {
            // disallow drop if it's not a tree node
            if (e.Data.GetDataPresent(typeof(TreeNodeAdv[])))
            {
                // Only TreeNodeAdv[] payloads over a node are examined; for any other drag, the
                // effect is left as it was.
                if (_groupStructureTreeView.DropPosition.Node != null)
                {
                    // disallow drop if there are no nodes moved
                    TreeNodeAdv[] nodesMoved = e.Data.GetData(typeof(TreeNodeAdv[])) as TreeNodeAdv[];
                    if (nodesMoved.GetLength(0) == 0)
                    {
                        e.Effect = DragDropEffects.None;
                        return;
                    }

                    // when the mouse drag operation passes onto a treenode, check for drag drop allowance
                    // (the group as a whole must not be dropping)
                    if (Presenter.CanDragDropSelectedItems())
                    {
                        // Before and After positions test the node's parent, matching how
                        // GroupStructureTreeView_DragDrop chooses the target SubGroup.
                        TreeNodeAdv overNode = _groupStructureTreeView.DropPosition.Node;
                        if (_groupStructureTreeView.DropPosition.Position != NodePosition.Inside)
                        {
                            overNode = overNode.Parent;
                        }
                        GroupStructureBaseNode nodeTag = overNode.Tag as GroupStructureBaseNode;
                        if (nodeTag == null)
                        {
                            e.Effect = DragDropEffects.None;
                            return;
                        }

                        // disallow drop if it's not a subgroup
                        if (nodeTag.GetType() != typeof(GroupStructureSubGroupNode))
                        {
                            e.Effect = DragDropEffects.None;
                            return;
                        }

                        // disallow dragging into a subgroup with too many types in it
                        e.Effect = (Presenter.IsSubGroupAValidDropTarget(nodeTag.Number) ? e.AllowedEffect : DragDropEffects.None);
                        return;
                    }
                    // The presenter refused to move the current selection, so no drop is allowed.
                    e.Effect = DragDropEffects.None;
                }
            }
        }

        /// <summary>
        /// Skipped while the dialog moves the focus itself. Otherwise the focused row handle is
        /// converted to its index in _groupNames, which is the group number, before the presenter
        /// is told.
        /// </summary>
        private void GroupNamesGridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // check not ignoring grid group changes, and not shifting between clones with different data
            if (_ignoreGroupChanges || ShouldNextCommandBePrevented(_groupNamesGridView, _nodeText))
            {
                return;
            }

            // handle standard change
            _currentGroup = _groupNamesGridView.GetDataSourceRowIndex(_groupNamesGridView.FocusedRowHandle);
            Presenter.AfterSelectingGroup();
        }

        private void GroupNamesGridView_KeyDown(object sender, KeyEventArgs e)
        {
            // Key handling is passed to the inherited helper together with the grid view.
            HandleKeyDownMessage(_groupNamesGridView, e);
        }

        private void GroupNamesGridView_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            if (e.IsGetData)
            {
                // While a name is being edited, the current group's row returns the edited text.
                // Otherwise the value comes from _groupNames by list index.
                e.Value = (string.IsNullOrWhiteSpace(_editedName) || e.ListSourceRowIndex != _currentGroup)
                    ? _groupNames[e.ListSourceRowIndex] : _editedName;
            }
            else if (e.IsSetData)
            {
                // The posted editor value is only cached here; GroupNamesGridView_HiddenEditor
                // passes it to the presenter once the editor closes.
                _editedName = (string)e.Value;
            }
        }

        private void GroupNamesGridView_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            // The presenter's name check runs only when the grid still considers the value valid;
            // a null value is rejected without asking.
            if (e.Valid)
            {
                string editValue = e.Value as string;
                if (editValue == null)
                {
                    e.Valid = false;
                }
                else
                {
                    e.Valid = Presenter.IsGroupNameValid(editValue);
                    if (!e.Valid)
                    {
                        e.ErrorText = Presenter.InvalidGroupNameReason();
                    }
                }
            }
            // Cached for GroupNamesGridView_HiddenEditor, which runs after validation.
            _editedNameIsValid = e.Valid;
        }

        private void GroupNamesGridView_HiddenEditor(object sender, EventArgs e)
        {
            // Locks the column again, so names can be edited only through EditGroupName.
            _groupNamesGridView.FocusedColumn.OptionsColumn.AllowEdit = false;
            // A name that failed validation, or an edit where no value was posted and _editedName
            // is still blank, is not sent to the presenter.
            if (_editedNameIsValid && !string.IsNullOrWhiteSpace(_editedName))
            {
                Presenter.AfterChangingGroupName(_editedName);
            }
            // The edit state is reset for the next edit of either a group or a SubGroup name,
            // since both share these fields.
            _editedNameIsValid = false;
            _editedName = string.Empty;
        }

        private void EntityTypeGroupsSetupDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The inherited check decides whether to cancel the close.
            CheckIfFormCanClose(e);
        }

        private void GroupStructureTreeView_SelectionChanged(object sender, EventArgs e)
        {
            // check not ignoring grid changes when shifting between clones, and not currently shifting between
            // clones that might cause a prevent on saving data
            if (_ignoreSubGroupSelectionChanges || ShouldNextCommandBePrevented(_groupNamesGridView, _nodeText))
            {
                return;
            }

            // handle standard selection change
            _ignoreSubGroupSelectionChanges = true;
            List<TreeNodeAdv> badNodes = new List<TreeNodeAdv>();

            foreach (TreeNodeAdv node in _groupStructureTreeView.SelectedNodes)
            {
                if (node == null)
                {
                    return;
                }

                // make sure the tag is a GroupStructureBaseNode, then cast it
                GroupStructureBaseNode item = node.Tag as GroupStructureBaseNode;
                if (item != null)
                {
                    // With at most one node selected, the record is cleared so that a click
                    // replaces the selection rather than adding to it; with several nodes
                    // selected, entries accumulate and duplicate numbers are skipped.
                    if (_groupStructureTreeView.SelectedNodes.Count <= 1)
                    {
                        _currentSelections.Clear();
                    }
                    if (item.GetType() == typeof(GroupStructureTypeNode))
                    {
                        // Direct types have no parent item and use SubGroup -1.
                        int sourceSubGroupNumber = (item.ParentGroupItem == null) ? -1 : item.ParentGroupItem.Number;
                        if (node.IsSelected)
                        {
                            // make sure the selection is valid
                            if (Presenter.IsEntityTypeSelectionValid(sourceSubGroupNumber, item.Number))
                            {
                                // Each valid type makes its parent the source SubGroup, so the
                                // last one processed sets it.
                                _currentSelections.SourceSubGroup = sourceSubGroupNumber;
                                if (_currentSelections.EntityTypeNumbers.IndexOf(item.Number) == -1)
                                {
                                    _currentSelections.EntityTypeNumbers.Add(item.Number);
                                    // Numbers and positions are stored in parallel lists, and
                                    // removal below uses the same index k for both. The position
                                    // is the node's index among its tree siblings, which follows
                                    // the sorted display rather than Number.
                                    _currentSelections.EntityTypeIndexes.Add(node.Parent.Children.IndexOf(node));
                                }
                            }
                            else
                            {
                                // Invalid nodes are collected and deselected after the loop, not
                                // while SelectedNodes is being enumerated.
                                badNodes.Add(node);
                            }
                        }
                        else
                        {
                            int k = _currentSelections.EntityTypeNumbers.IndexOf(item.Number);
                            if (k >= 0)
                            {
                                _currentSelections.EntityTypeNumbers.RemoveAt(k);
                                _currentSelections.EntityTypeIndexes.RemoveAt(k);
                                if (!_currentSelections.EntityTypeNumbers.Any())
                                {
                                    // Removing the last selected type leaves no source SubGroup.
                                    _currentSelections.SourceSubGroup = -1;
                                }
                            }
                        }
                        // The current SubGroup follows the source of the type selection, which is
                        // -1 for direct types.
                        _currentSubGroup = _currentSelections.SourceSubGroup;
                    }
                    else if (item.GetType() == typeof(GroupStructureSubGroupNode))
                    {
                        int sourceSubGroupNumber = item.Number;
                        if (node.IsSelected) // user clicked it, or it's already selected
                        {
                            // make sure the selection is valid
                            if (Presenter.IsSubGroupSelectionValid(sourceSubGroupNumber))
                            {
                                // Selecting a valid SubGroup node makes it the source without
                                // adding any type numbers.
                                _currentSelections.SourceSubGroup = sourceSubGroupNumber;
                            }
                            else
                            {
                                badNodes.Add(node);
                            }
                        }
                        else
                        {
                            if (_currentSelections.SourceSubGroup == sourceSubGroupNumber)
                            {
                                _currentSelections.SourceSubGroup = -1;
                            }
                        }
                        // The current SubGroup is set even when the node was rejected and will be
                        // deselected below.
                        _currentSubGroup = sourceSubGroupNumber;
                    }
                }
            }
            foreach (TreeNodeAdv node in badNodes)
            {
                // These deselections run while the handler is still muted, so they do not re-enter
                // it.
                node.IsSelected = false;
            }
            _ignoreSubGroupSelectionChanges = false;

            // The presenter is told once, after the whole selection has been processed.
            Presenter.AfterSelectingSubGroup();
        }

        private void NodeText_Validating(object sender, NodeEditCancelEventArgs e)
        {
            bool valid = true;
            _editedNameErrorText = string.Empty;
            string newText = e.NewLabel;
            if (newText == null)
            {
                valid = false;
            }
            else
            {
                // Validation is left to the presenter; a valid name is cached in _editedName for
                // NodeText_EditorHided, and an invalid one clears it and fetches the reason.
                valid = Presenter.IsSubGroupNameValid(newText);
                if (valid)
                {
                    _editedName = newText;
                    _editedNameErrorText = string.Empty;
                }
                else
                {
                    _editedName = string.Empty;
                    _editedNameErrorText = Presenter.InvalidSubGroupNameReason();
                }
            }
            // An invalid name sets e.Cancel and passes the error text back to the editor.
            _editedNameIsValid = valid; e.Cancel = !valid; e.ErrorText = _editedNameErrorText;
        }

        private void NodeText_EditorHided(object sender, EventArgs e)
        {
            // Editing is switched off again, so the editor opens only through EditSubGroupName. A
            // validated name goes to the presenter and the shared edit state is reset; after a
            // rejected name the state is left as it is.
            _nodeText.EditEnabled = false;
            if (_editedNameIsValid)
            {
                Presenter.AfterChangingSubGroupName(_editedName);
                _editedNameIsValid = false;
                _editedName = string.Empty;
            }
        }

        private void GroupStructureContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The menu is rebuilt on every opening, and only when the presenter allows it. Each
            // SubGroup that the presenter accepts as a target is listed with its image and carries
            // its structure node in Tag.
            if (Presenter.CanShowMoveToSubGroupsContextMenu())
            {
                _groupStructureContextMenu.Items.Clear();
                // list the top-level subgroups that are valid targets
                foreach (GroupStructureSubGroupNode subGroup in _groupStructures[_currentGroup].SubGroups)
                {
                    if (Presenter.IsSubGroupAValidMoveToTarget(subGroup.Number))
                    {
                        string subGroupString = string.Format(Resources.ETGroupsSetup_MoveToContext_MoveToExistingSubgroup, subGroup.Text);
                        ToolStripMenuItem item = _groupStructureContextMenu.Items.Add(subGroupString, subGroup.Image) as ToolStripMenuItem;
                        item.Tag = subGroup;
                    }
                }

                // list "new subgroup" after a minus sign as needed
                if (_groupStructureContextMenu.Items.Count > 0)
                {
                    string minusSign = @"-";
                    // Adding "-" to a ToolStripItemCollection creates a separator, hence the cast.
                    // It is added only when at least one SubGroup item comes before it.
                    ToolStripSeparator item = _groupStructureContextMenu.Items.Add(minusSign) as ToolStripSeparator;
                    item.Tag = null;
                }
                string newSubGroupString = Resources.ETGroupsSetup_MoveToContext_MoveToNewSubgroup;
                ToolStripMenuItem newSubGroupItem =
                    _groupStructureContextMenu.Items.Add(newSubGroupString, Resources.btn_new_16x16) as ToolStripMenuItem;
                // A null Tag marks the new-SubGroup entry for
                // GroupStructureContextMenu_ItemClicked.
                newSubGroupItem.Tag = null;

                // indicate to show the menu
                e.Cancel = false;
            }
            else
            {
                // indicate not to show the menu
                e.Cancel = true;
            }
        }

        private void GroupStructureContextMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // A null Tag means a new SubGroup, with 0 passed for both numbers. Otherwise the types
            // go to the chosen SubGroup at position NumTypesExpected, which appends them; for
            // example, a SubGroup expecting 4 types receives them at position 4.
            GroupStructureSubGroupNode subGroup = e.ClickedItem.Tag as GroupStructureSubGroupNode;
            bool newSubGroup;
            int subGroupNumber;
            int typeNumberToMove;
            if (subGroup == null)
            {
                newSubGroup = true;
                subGroupNumber = 0;
                typeNumberToMove = 0;
            }
            else
            {
                newSubGroup = false;
                subGroupNumber = subGroup.Number;
                typeNumberToMove = subGroup.NumTypesExpected;
            }

            // The menu is closed before the presenter runs, so it is gone before the presenter
            // updates the tree.
            _groupStructureContextMenu.Close(ToolStripDropDownCloseReason.ItemClicked);
            Presenter.OnMoveTypesToASubGroup(subGroupNumber, newSubGroup, typeNumberToMove);
        }

        private void DefaultLabelingGroupOption_CheckedChanged(object sender, EventArgs e)
        {
            // Skipped while UpdateGroupDefinitionTitleAndOptions sets the boxes; otherwise the new
            // checked state is sent for the current group.
            if (_ignoreDefaultGroupOptionChanges || ShouldNextCommandBePrevented(_groupNamesGridView, _nodeText))
            {
                return;
            }

            Presenter.OnSetDefaultLabelingGroupCommand(_defaultLabelingGroupOption.Checked);
        }

        private void DefaultMaterialsGroupOption_CheckedChanged(object sender, EventArgs e)
        {
            // Same muting as the labeling option; the presenter receives the box's new state.
            if (_ignoreDefaultGroupOptionChanges || ShouldNextCommandBePrevented(_groupNamesGridView, _nodeText))
            {
                return;
            }

            Presenter.OnSetDefaultMaterialsGroupCommand(_defaultMaterialsGroupOption.Checked);
        }

        private void RoundingWastageGroupOption_CheckedChanged(object sender, EventArgs e)
        {
            // Same muting as the other options; the presenter receives the box's new state.
            if (_ignoreDefaultGroupOptionChanges || ShouldNextCommandBePrevented(_groupNamesGridView, _nodeText))
            {
                return;
            }

            Presenter.OnSetRoundingWastageGroupCommand(_roundingWastageGroupOption.Checked);
        }        
        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            // Releases the designer container's components before the base form disposes its
            // controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout. The grid has one unbound string column, sorted ascending by
        /// display text and not editable until EditGroupName enables it. The tree allows drops and
        /// multi-selection and starts with no model, while its icon and text node controls read
        /// each node's Image and Text properties. All of the dialog's event handlers are attached
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _groupsSplitContainer = new SplitContainerControl();
            _groupsGridControl = new GridControl();
            _groupNamesGridView = new GridView();
            _groupNameColumn = new GridColumn();
            _groupNameEditor = new RepositoryItemTextEdit();
            _groupsToolStrip = new ToolStrip();
            _newGroupButton = new ToolStripButton();
            _copyGroupButton = new ToolStripButton();
            _renameGroupButton = new ToolStripButton();
            _deleteGroupButton = new ToolStripButton();
            _groupStructureGroupControl = new GroupControl();
            _groupStructureTreeView = new TreeViewAdv();
            _groupStructureContextMenu = new ContextMenuStrip(components);
            _nodeIcon = new NodeIcon();
            _nodeText = new Aga.Controls.Tree.NodeControls.NodeTextBox();
            _subGroupsToolStrip = new ToolStrip();
            _newSubGroupButton = new ToolStripButton();
            _renameSubGroupButton = new ToolStripButton();
            _deleteSubGroupButton = new ToolStripButton();
            _toolStripSeparator2 = new ToolStripSeparator();
            _simpleSubGroupStructureButton = new ToolStripButton();
            _toolStripSeparator1 = new ToolStripSeparator();
            _moveTypeUpButton = new ToolStripButton();
            _moveTypeDownButton = new ToolStripButton();
            _groupOptionsGroupControl = new GroupControl();
            _flowLayoutPanel1 = new FlowLayoutPanel();
            _defaultLabelingGroupOption = new CheckEdit();
            _defaultMaterialsGroupOption = new CheckEdit();
            _roundingWastageGroupOption = new CheckEdit();
            _okButton = new SimpleButton();
            _cancelButton = new SimpleButton();
            ((System.ComponentModel.ISupportInitialize)_groupsSplitContainer).BeginInit();
            _groupsSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_groupsGridControl).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_groupNamesGridView).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_groupNameEditor).BeginInit();
            _groupsToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_groupStructureGroupControl).BeginInit();
            _groupStructureGroupControl.SuspendLayout();
            _subGroupsToolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_groupOptionsGroupControl).BeginInit();
            _groupOptionsGroupControl.SuspendLayout();
            _flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_defaultLabelingGroupOption.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_defaultMaterialsGroupOption.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_roundingWastageGroupOption.Properties).BeginInit();
            SuspendLayout();
            // 
            // groupsSplitContainer
            // 
            _groupsSplitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _groupsSplitContainer.Location = new Point(12, 12);
            _groupsSplitContainer.Name = "groupsSplitContainer";
            _groupsSplitContainer.Panel1.Controls.Add(_groupsGridControl);
            _groupsSplitContainer.Panel1.Controls.Add(_groupsToolStrip);
            _groupsSplitContainer.Panel1.Text = "Panel1";
            _groupsSplitContainer.Panel2.Controls.Add(_groupStructureGroupControl);
            _groupsSplitContainer.Panel2.Controls.Add(_groupOptionsGroupControl);
            _groupsSplitContainer.Panel2.Text = "Panel2";
            _groupsSplitContainer.Size = new Size(585, 509);
            _groupsSplitContainer.SplitterPosition = 245;
            _groupsSplitContainer.TabIndex = 0;
            _groupsSplitContainer.Text = "splitContainerControl1";
            // 
            // groupsGridControl
            // 
            _groupsGridControl.Dock = DockStyle.Fill;
            _groupsGridControl.Location = new Point(0, 0);
            _groupsGridControl.MainView = _groupNamesGridView;
            _groupsGridControl.Name = "groupsGridControl";
            _groupsGridControl.RepositoryItems.AddRange(new RepositoryItem[] { _groupNameEditor });
            _groupsGridControl.Size = new Size(245, 486);
            _groupsGridControl.TabIndex = 4;
            _groupsGridControl.ViewCollection.AddRange(new BaseView[] { _groupNamesGridView });
            // 
            // groupNamesGridView
            // 
            _groupNamesGridView.Appearance.FocusedCell.BackColor = SystemColors.Highlight;
            _groupNamesGridView.Appearance.FocusedCell.ForeColor = SystemColors.HighlightText;
            _groupNamesGridView.Appearance.FocusedCell.Options.UseBackColor = true;
            _groupNamesGridView.Appearance.FocusedCell.Options.UseForeColor = true;
            _groupNamesGridView.Columns.AddRange(new GridColumn[] { _groupNameColumn });
            _groupNamesGridView.GridControl = _groupsGridControl;
            _groupNamesGridView.Name = "groupNamesGridView";
            _groupNamesGridView.OptionsBehavior.AllowAddRows = DefaultBoolean.False;
            _groupNamesGridView.OptionsBehavior.AllowDeleteRows = DefaultBoolean.False;
            _groupNamesGridView.OptionsBehavior.AutoUpdateTotalSummary = false;
            _groupNamesGridView.OptionsBehavior.KeepGroupExpandedOnSorting = false;
            _groupNamesGridView.OptionsCustomization.AllowColumnMoving = false;
            _groupNamesGridView.OptionsCustomization.AllowColumnResizing = false;
            _groupNamesGridView.OptionsCustomization.AllowFilter = false;
            _groupNamesGridView.OptionsCustomization.AllowGroup = false;
            _groupNamesGridView.OptionsCustomization.AllowQuickHideColumns = false;
            _groupNamesGridView.OptionsCustomization.AllowSort = false;
            _groupNamesGridView.OptionsDetail.AllowZoomDetail = false;
            _groupNamesGridView.OptionsDetail.EnableMasterViewMode = false;
            _groupNamesGridView.OptionsDetail.ShowDetailTabs = false;
            _groupNamesGridView.OptionsDetail.SmartDetailExpand = false;
            _groupNamesGridView.OptionsFilter.AllowColumnMRUFilterList = false;
            _groupNamesGridView.OptionsFilter.AllowFilterEditor = false;
            _groupNamesGridView.OptionsFilter.AllowMRUFilterList = false;
            _groupNamesGridView.OptionsHint.ShowFooterHints = false;
            _groupNamesGridView.OptionsLayout.Columns.AddNewColumns = false;
            _groupNamesGridView.OptionsLayout.Columns.RemoveOldColumns = false;
            _groupNamesGridView.OptionsLayout.Columns.StoreLayout = false;
            _groupNamesGridView.OptionsLayout.StoreDataSettings = false;
            _groupNamesGridView.OptionsLayout.StoreVisualOptions = false;
            _groupNamesGridView.OptionsMenu.EnableColumnMenu = false;
            _groupNamesGridView.OptionsMenu.EnableFooterMenu = false;
            _groupNamesGridView.OptionsMenu.EnableGroupPanelMenu = false;
            _groupNamesGridView.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
            _groupNamesGridView.OptionsMenu.ShowGroupSortSummaryItems = false;
            _groupNamesGridView.OptionsNavigation.AutoMoveRowFocus = false;
            _groupNamesGridView.OptionsNavigation.UseOfficePageNavigation = false;
            _groupNamesGridView.OptionsNavigation.UseTabKey = false;
            _groupNamesGridView.OptionsView.RowAutoHeight = true;
            _groupNamesGridView.OptionsView.ShowGroupExpandCollapseButtons = false;
            _groupNamesGridView.OptionsView.ShowGroupPanel = false;
            _groupNamesGridView.OptionsView.ShowHorizontalLines = DefaultBoolean.False;
            _groupNamesGridView.OptionsView.ShowIndicator = false;
            _groupNamesGridView.OptionsView.ShowPreviewRowLines = DefaultBoolean.False;
            _groupNamesGridView.OptionsView.ShowVerticalLines = DefaultBoolean.False;
            _groupNamesGridView.SortInfo.AddRange(new GridColumnSortInfo[] {
                new GridColumnSortInfo(_groupNameColumn, DevExpress.Data.ColumnSortOrder.Ascending)});
            _groupNamesGridView.SynchronizeClones = false;
            _groupNamesGridView.HiddenEditor += new EventHandler(GroupNamesGridView_HiddenEditor);
            _groupNamesGridView.FocusedRowChanged += new FocusedRowChangedEventHandler(GroupNamesGridView_FocusedRowChanged);
            _groupNamesGridView.CustomUnboundColumnData += new CustomColumnDataEventHandler(GroupNamesGridView_CustomUnboundColumnData);
            _groupNamesGridView.KeyDown += new KeyEventHandler(GroupNamesGridView_KeyDown);
            _groupNamesGridView.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(GroupNamesGridView_ValidatingEditor);
            // 
            // groupNameColumn
            // 
            _groupNameColumn.Caption = "Entity Type Groups";
            _groupNameColumn.ColumnEdit = _groupNameEditor;
            _groupNameColumn.FieldName = "Name";
            _groupNameColumn.Name = "groupNameColumn";
            _groupNameColumn.OptionsColumn.AllowEdit = false;
            _groupNameColumn.OptionsColumn.AllowGroup = DefaultBoolean.False;
            _groupNameColumn.OptionsColumn.AllowIncrementalSearch = false;
            _groupNameColumn.OptionsColumn.AllowMerge = DefaultBoolean.False;
            _groupNameColumn.OptionsColumn.AllowMove = false;
            _groupNameColumn.OptionsColumn.AllowShowHide = false;
            _groupNameColumn.OptionsColumn.AllowSize = false;
            _groupNameColumn.OptionsColumn.AllowSort = DefaultBoolean.True;
            _groupNameColumn.OptionsColumn.TabStop = false;
            _groupNameColumn.OptionsFilter.AllowAutoFilter = false;
            _groupNameColumn.OptionsFilter.AllowFilter = false;
            _groupNameColumn.SortMode = ColumnSortMode.DisplayText;
            _groupNameColumn.UnboundType = DevExpress.Data.UnboundColumnType.String;
            _groupNameColumn.Visible = true;
            _groupNameColumn.VisibleIndex = 0;
            // 
            // groupNameEditor
            // 
            _groupNameEditor.AllowNullInput = DefaultBoolean.False;
            _groupNameEditor.Appearance.BackColor = Color.White;
            _groupNameEditor.Appearance.ForeColor = Color.Blue;
            _groupNameEditor.Appearance.Options.UseBackColor = true;
            _groupNameEditor.Appearance.Options.UseForeColor = true;
            _groupNameEditor.Mask.BeepOnError = true;
            _groupNameEditor.Name = "groupNameEditor";
            _groupNameEditor.ValidateOnEnterKey = true;
            // 
            // groupsToolStrip
            // 
            _groupsToolStrip.AllowMerge = false;
            _groupsToolStrip.Dock = DockStyle.Bottom;
            _groupsToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            _groupsToolStrip.Items.AddRange(new ToolStripItem[] {
                _newGroupButton,
                _copyGroupButton,
                _renameGroupButton,
                _deleteGroupButton});
            _groupsToolStrip.LayoutStyle = ToolStripLayoutStyle.Flow;
            _groupsToolStrip.Location = new Point(0, 486);
            _groupsToolStrip.Name = "groupsToolStrip";
            _groupsToolStrip.Size = new Size(245, 23);
            _groupsToolStrip.Stretch = true;
            _groupsToolStrip.TabIndex = 3;
            _groupsToolStrip.Text = "toolStrip1";
            // 
            // newGroupButton
            // 
            _newGroupButton.Image = Resources.btn_new_16x16;
            _newGroupButton.ImageTransparentColor = Color.Magenta;
            _newGroupButton.Name = "newGroupButton";
            _newGroupButton.Size = new Size(51, 20);
            _newGroupButton.Text = "New";
            _newGroupButton.ToolTipText = "Create a new Entity Type Group";
            _newGroupButton.Click += new EventHandler(NewGroupButton_Click);
            // 
            // copyGroupButton
            // 
            _copyGroupButton.Image = Resources.btn_copy_16x16;
            _copyGroupButton.ImageTransparentColor = Color.Magenta;
            _copyGroupButton.Name = "copyGroupButton";
            _copyGroupButton.Size = new Size(55, 20);
            _copyGroupButton.Text = "Copy";
            _copyGroupButton.ToolTipText = "Create a copy of the current Group";
            _copyGroupButton.Click += new EventHandler(CopyGroupButton_Click);
            // 
            // renameGroupButton
            // 
            _renameGroupButton.Image = Resources.btn_edit_16x16;
            _renameGroupButton.ImageTransparentColor = Color.Magenta;
            _renameGroupButton.Name = "renameGroupButton";
            _renameGroupButton.Size = new Size(70, 20);
            _renameGroupButton.Text = "Rename";
            _renameGroupButton.ToolTipText = "Rename the current Group";
            _renameGroupButton.Click += new EventHandler(RenameGroupButton_Click);
            // 
            // deleteGroupButton
            // 
            _deleteGroupButton.Image = Resources.btn_delete_16x16;
            _deleteGroupButton.ImageTransparentColor = Color.Magenta;
            _deleteGroupButton.Name = "deleteGroupButton";
            _deleteGroupButton.Size = new Size(60, 20);
            _deleteGroupButton.Text = "Delete";
            _deleteGroupButton.ToolTipText = "Delete the current Group";
            _deleteGroupButton.Click += new EventHandler(DeleteGroupButton_Click);
            // 
            // groupStructureGroupControl
            // 
            _groupStructureGroupControl.Controls.Add(_groupStructureTreeView);
            _groupStructureGroupControl.Controls.Add(_subGroupsToolStrip);
            _groupStructureGroupControl.Dock = DockStyle.Fill;
            _groupStructureGroupControl.Location = new Point(0, 0);
            _groupStructureGroupControl.Name = "groupStructureGroupControl";
            _groupStructureGroupControl.Size = new Size(334, 435);
            _groupStructureGroupControl.TabIndex = 0;
            _groupStructureGroupControl.Text = "Group Structure";
            // 
            // groupStructureTreeView
            // 
            _groupStructureTreeView.AllowDrop = true;
            _groupStructureTreeView.BackColor = SystemColors.Window;
            _groupStructureTreeView.BorderStyle = BorderStyle.FixedSingle;
            _groupStructureTreeView.ContextMenuStrip = _groupStructureContextMenu;
            _groupStructureTreeView.DefaultToolTipProvider = null;
            _groupStructureTreeView.DisplayDraggingNodes = true;
            _groupStructureTreeView.Dock = DockStyle.Fill;
            _groupStructureTreeView.DragDropMarkColor = Color.Black;
            _groupStructureTreeView.FullRowSelect = true;
            _groupStructureTreeView.LineColor = SystemColors.ControlDark;
            _groupStructureTreeView.Location = new Point(2, 21);
            _groupStructureTreeView.Model = null;
            _groupStructureTreeView.Name = "groupStructureTreeView";
            _groupStructureTreeView.NodeControls.Add(_nodeIcon);
            _groupStructureTreeView.NodeControls.Add(_nodeText);
            _groupStructureTreeView.RowHeight = 20;
            _groupStructureTreeView.SelectedNode = null;
            _groupStructureTreeView.SelectionMode = TreeSelectionMode.Multi;
            _groupStructureTreeView.ShowNodeToolTips = true;
            _groupStructureTreeView.Size = new Size(330, 366);
            _groupStructureTreeView.TabIndex = 7;
            _groupStructureTreeView.Text = "treeViewAdv1";
            _groupStructureTreeView.ItemDrag += new ItemDragEventHandler(GroupStructureTreeView_ItemDrag);
            _groupStructureTreeView.SelectionChanged += new EventHandler(GroupStructureTreeView_SelectionChanged);
            _groupStructureTreeView.DragDrop += new DragEventHandler(GroupStructureTreeView_DragDrop);
            _groupStructureTreeView.DragOver += new DragEventHandler(GroupStructureTreeView_DragOver);
            // 
            // groupStructureContextMenu
            // 
            _groupStructureContextMenu.Name = "groupStructureContextMenu";
            _groupStructureContextMenu.Size = new Size(61, 4);
            _groupStructureContextMenu.Opening += new System.ComponentModel.CancelEventHandler(GroupStructureContextMenu_Opening);
            _groupStructureContextMenu.ItemClicked += new ToolStripItemClickedEventHandler(GroupStructureContextMenu_ItemClicked);
            // 
            // nodeIcon
            // 
            _nodeIcon.DataPropertyName = "Image";
            _nodeIcon.LeftMargin = 1;
            _nodeIcon.ParentColumn = null;
            _nodeIcon.ScaleMode = ImageScaleMode.Fit;
            // 
            // nodeText
            // 
            _nodeText.DataPropertyName = "Text";
            _nodeText.IncrementalSearchEnabled = true;
            _nodeText.LeftMargin = 3;
            _nodeText.ParentColumn = null;
            _nodeText.Validating += new EventHandler<NodeEditCancelEventArgs>(NodeText_Validating);
            _nodeText.EditorHided += new EventHandler(NodeText_EditorHided);
            // 
            // subGroupsToolStrip
            // 
            _subGroupsToolStrip.AllowMerge = false;
            _subGroupsToolStrip.Dock = DockStyle.Bottom;
            _subGroupsToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            _subGroupsToolStrip.Items.AddRange(new ToolStripItem[] {
                _newSubGroupButton,
                _renameSubGroupButton,
                _deleteSubGroupButton,
                _toolStripSeparator2,
                _simpleSubGroupStructureButton,
                _toolStripSeparator1,
                _moveTypeUpButton,
                _moveTypeDownButton});
            _subGroupsToolStrip.LayoutStyle = ToolStripLayoutStyle.Flow;
            _subGroupsToolStrip.Location = new Point(2, 387);
            _subGroupsToolStrip.Name = "subGroupsToolStrip";
            _subGroupsToolStrip.Size = new Size(330, 46);
            _subGroupsToolStrip.Stretch = true;
            _subGroupsToolStrip.TabIndex = 6;
            _subGroupsToolStrip.Text = "toolStrip1";
            // 
            // newSubGroupButton
            // 
            _newSubGroupButton.Image = Resources.btn_new_16x16;
            _newSubGroupButton.ImageTransparentColor = Color.Magenta;
            _newSubGroupButton.Name = "newSubGroupButton";
            _newSubGroupButton.Size = new Size(51, 20);
            _newSubGroupButton.Text = "New";
            _newSubGroupButton.ToolTipText = "Create a new SubGroup";
            _newSubGroupButton.Click += new EventHandler(NewSubGroupButton_Click);
            // 
            // renameSubGroupButton
            // 
            _renameSubGroupButton.Image = Resources.btn_edit_16x16;
            _renameSubGroupButton.ImageTransparentColor = Color.Magenta;
            _renameSubGroupButton.Name = "renameSubGroupButton";
            _renameSubGroupButton.Size = new Size(70, 20);
            _renameSubGroupButton.Text = "Rename";
            _renameSubGroupButton.ToolTipText = "Rename the current SubGroup";
            _renameSubGroupButton.Click += new EventHandler(RenameSubGroupButton_Click);
            // 
            // deleteSubGroupButton
            // 
            _deleteSubGroupButton.Image = Resources.btn_delete_16x16;
            _deleteSubGroupButton.ImageTransparentColor = Color.Magenta;
            _deleteSubGroupButton.Name = "deleteSubGroupButton";
            _deleteSubGroupButton.Size = new Size(60, 20);
            _deleteSubGroupButton.Text = "Delete";
            _deleteSubGroupButton.ToolTipText = "Delete the current SubGroup";
            _deleteSubGroupButton.Click += new EventHandler(DeleteSubGroupButton_Click);
            // 
            // toolStripSeparator2
            // 
            _toolStripSeparator2.Name = "toolStripSeparator2";
            _toolStripSeparator2.Size = new Size(6, 23);
            // 
            // simpleSubGroupStructureButton
            // 
            _simpleSubGroupStructureButton.Image = Resources.btn_basicStructure_16x16;
            _simpleSubGroupStructureButton.ImageTransparentColor = Color.Magenta;
            _simpleSubGroupStructureButton.Name = "simpleSubGroupStructureButton";
            _simpleSubGroupStructureButton.Size = new Size(142, 20);
            _simpleSubGroupStructureButton.Text = "Create Basic Structure";
            _simpleSubGroupStructureButton.ToolTipText = "Create a basic group structure with each Entity Type in its own SubGroup";
            _simpleSubGroupStructureButton.Click += new EventHandler(SimpleSubGroupStructureButton_Click);
            // 
            // toolStripSeparator1
            // 
            _toolStripSeparator1.Name = "toolStripSeparator1";
            _toolStripSeparator1.Size = new Size(6, 23);
            // 
            // moveTypeUpButton
            // 
            _moveTypeUpButton.Alignment = ToolStripItemAlignment.Right;
            _moveTypeUpButton.Image = Resources.btn_moveUp_16x16;
            _moveTypeUpButton.ImageTransparentColor = Color.Magenta;
            _moveTypeUpButton.Name = "moveTypeUpButton";
            _moveTypeUpButton.Size = new Size(42, 20);
            _moveTypeUpButton.Text = "Up";
            _moveTypeUpButton.ToolTipText = "Move the current Entity Type up";
            _moveTypeUpButton.Click += new EventHandler(MoveTypeUpButton_Click);
            // 
            // moveTypeDownButton
            // 
            _moveTypeDownButton.Alignment = ToolStripItemAlignment.Right;
            _moveTypeDownButton.Image = Resources.btn_moveDown_16x16;
            _moveTypeDownButton.ImageTransparentColor = Color.Magenta;
            _moveTypeDownButton.Name = "moveTypeDownButton";
            _moveTypeDownButton.Size = new Size(58, 20);
            _moveTypeDownButton.Text = "Down";
            _moveTypeDownButton.ToolTipText = "Move the current Entity Type down";
            _moveTypeDownButton.Click += new EventHandler(MoveTypeDownButton_Click);
            // 
            // groupOptionsGroupControl
            // 
            _groupOptionsGroupControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _groupOptionsGroupControl.Controls.Add(_flowLayoutPanel1);
            _groupOptionsGroupControl.Dock = DockStyle.Bottom;
            _groupOptionsGroupControl.Location = new Point(0, 435);
            _groupOptionsGroupControl.Name = "groupOptionsGroupControl";
            _groupOptionsGroupControl.Size = new Size(334, 74);
            _groupOptionsGroupControl.TabIndex = 1;
            _groupOptionsGroupControl.Text = "Options";
            // 
            // flowLayoutPanel1
            // 
            _flowLayoutPanel1.AutoScroll = true;
            _flowLayoutPanel1.AutoSize = true;
            _flowLayoutPanel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _flowLayoutPanel1.Controls.Add(_defaultLabelingGroupOption);
            _flowLayoutPanel1.Controls.Add(_defaultMaterialsGroupOption);
            _flowLayoutPanel1.Controls.Add(_roundingWastageGroupOption);
            _flowLayoutPanel1.Dock = DockStyle.Fill;
            _flowLayoutPanel1.Location = new Point(2, 21);
            _flowLayoutPanel1.Name = "flowLayoutPanel1";
            _flowLayoutPanel1.Size = new Size(330, 51);
            _flowLayoutPanel1.TabIndex = 0;
            // 
            // defaultLabelingGroupOption
            // 
            _defaultLabelingGroupOption.Enabled = false;
            _defaultLabelingGroupOption.Location = new Point(3, 3);
            _defaultLabelingGroupOption.Margin = new System.Windows.Forms.Padding(3, 3, 7, 3);
            _defaultLabelingGroupOption.Name = "defaultLabelingGroupOption";
            _defaultLabelingGroupOption.Properties.AutoWidth = true;
            _defaultLabelingGroupOption.Properties.Caption = "Labeling group";
            _defaultLabelingGroupOption.Size = new Size(93, 19);
            _defaultLabelingGroupOption.TabIndex = 0;
            _defaultLabelingGroupOption.CheckedChanged += new EventHandler(DefaultLabelingGroupOption_CheckedChanged);
            // 
            // defaultMaterialsGroupOption
            // 
            _defaultMaterialsGroupOption.Location = new Point(106, 3);
            _defaultMaterialsGroupOption.Name = "defaultMaterialsGroupOption";
            _defaultMaterialsGroupOption.Properties.AutoWidth = true;
            _defaultMaterialsGroupOption.Properties.Caption = "Materials group";
            _defaultMaterialsGroupOption.Size = new Size(97, 19);
            _defaultMaterialsGroupOption.TabIndex = 1;
            _defaultMaterialsGroupOption.CheckedChanged += new EventHandler(DefaultMaterialsGroupOption_CheckedChanged);
            // 
            // roundingWastageGroupOption
            // 
            _roundingWastageGroupOption.Location = new Point(3, 28);
            _roundingWastageGroupOption.Name = "roundingWastageGroupOption";
            _roundingWastageGroupOption.Properties.AutoWidth = true;
            _roundingWastageGroupOption.Properties.Caption = "Rounding/Wastage group";
            _roundingWastageGroupOption.Size = new Size(146, 19);
            _roundingWastageGroupOption.TabIndex = 2;
            _roundingWastageGroupOption.CheckedChanged += new EventHandler(RoundingWastageGroupOption_CheckedChanged);
            // 
            // okButton
            // 
            _okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _okButton.Location = new Point(440, 531);
            _okButton.Name = "okButton";
            _okButton.Size = new Size(73, 23);
            _okButton.TabIndex = 1;
            _okButton.Text = "OK";
            _okButton.Click += new EventHandler(OKButton_Click);
            // 
            // cancelButton
            // 
            _cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _cancelButton.Location = new Point(521, 531);
            _cancelButton.Name = "cancelButton";
            _cancelButton.Size = new Size(75, 23);
            _cancelButton.TabIndex = 2;
            _cancelButton.Text = "Cancel";
            _cancelButton.Click += new EventHandler(CancelButton_Click);
            // 
            // EntityTypeGroupsSetupDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(611, 566);
            Controls.Add(_cancelButton);
            Controls.Add(_okButton);
            Controls.Add(_groupsSplitContainer);
            LookAndFeel.SkinName = "Office 2010 Blue";
            LookAndFeel.UseDefaultLookAndFeel = false;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "EntityTypeGroupsSetupDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Entity Type Group Setup";
            FormClosing += new FormClosingEventHandler(EntityTypeGroupsSetupDialog_FormClosing);
            Load += new EventHandler(EntityTypeGroupsSetupDialog_Load);
            ((System.ComponentModel.ISupportInitialize)_groupsSplitContainer).EndInit();
            _groupsSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)_groupsGridControl).EndInit();
            ((System.ComponentModel.ISupportInitialize)_groupNamesGridView).EndInit();
            ((System.ComponentModel.ISupportInitialize)_groupNameEditor).EndInit();
            _groupsToolStrip.ResumeLayout(false);
            _groupsToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_groupStructureGroupControl).EndInit();
            _groupStructureGroupControl.ResumeLayout(false);
            _groupStructureGroupControl.PerformLayout();
            _subGroupsToolStrip.ResumeLayout(false);
            _subGroupsToolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_groupOptionsGroupControl).EndInit();
            _groupOptionsGroupControl.ResumeLayout(false);
            _groupOptionsGroupControl.PerformLayout();
            _flowLayoutPanel1.ResumeLayout(false);
            _flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_defaultLabelingGroupOption.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_defaultMaterialsGroupOption.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_roundingWastageGroupOption.Properties).EndInit();
            ResumeLayout(false);
        }

        #endregion

        #region Helper Classes

        /// <summary>Provides a tool tip based on node type information</summary>
        private class NodeToolTipProvider : IToolTipProvider
        {
            /// <summary>
            /// Kept so that tooltips can be requested from the dialog's presenter.
            /// </summary>
            private EntityTypeGroupsSetupDialog _groupsDlg;

            public NodeToolTipProvider(EntityTypeGroupsSetupDialog groupsDlg)
            {
                _groupsDlg = groupsDlg;
            }

            /// <summary>
            /// A SubGroup node asks the presenter for its tooltip by number. A type passes its
            /// parent's number, or -1 for a direct type, together with its own number. Any other
            /// tag gets an empty tooltip.
            /// </summary>
            public string GetToolTip(TreeNodeAdv node, NodeControl nodeControl)
            {
                if (node.Tag is GroupStructureSubGroupNode)
                {
                    return _groupsDlg.Presenter.GetSubGroupToolTip(((GroupStructureSubGroupNode)node.Tag).Number);
                }
                if (node.Tag is GroupStructureTypeNode)
                {
                    GroupStructureBaseNode parent = ((GroupStructureTypeNode)node.Tag).ParentGroupItem;
                    int parentNumber = parent == null ? -1 : parent.Number;
                    return _groupsDlg.Presenter.GetEntityTypeToolTip(parentNumber, ((GroupStructureTypeNode)node.Tag).Number);
                }
                return string.Empty;
            }
        }
        #endregion
    }
}
