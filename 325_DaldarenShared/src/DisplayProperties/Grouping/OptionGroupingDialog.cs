/*
 * Runs a resizable dialog for arranging trusses into option groups: a tree on the left mirrors the
 * DisplayOptionGroupCollectionParent hierarchy, and a list on the right shows the trusses of the
 * selected node. Tree selection flows one way, from TreeView1_BeforeSelect into the parent's
 * Selected property and PropertyValueChanged, after which the list is refilled. List order and
 * selection flow back through UpdatePropertyOrderAndSelection into the bound
 * DisplayPropertiesList. The isRefreshing and dontRefreshTree flags are shared by these paths so a
 * programmatic selection or tree rebuild does not re-enter them. Context menu items forward to
 * action buttons with PerformClick, and EnableChildControls copies each button's enabled state
 * onto its menu item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Comparers;
using Daldaren.Common.Units;
using Daldaren.Controls;
using Daldaren.Controls.UI.DragAndDropListView;
using Daldaren.ImageLibrary;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.DesignedDialogs;
using Daldaren.Shared.DisplayProperties.Options;

namespace Daldaren.Shared.DisplayProperties.Grouping
{
    /// <summary>
    /// This dialog displays the different option groups.
    /// </summary>
    public class OptionGroupingDialog : DialogFormBase
    {
        /// <summary>Default constructor.</summary>
        public OptionGroupingDialog()
            : this(new DisplayOptionGroupCollectionParent())
        {
        }

        /// <summary>Additional quantity highlight color for the rows.</summary>
        private static readonly Color AdditionalQuantityHighlightColor = ColorTranslator.FromHtml("#FEEBC0");

        /// <summary>
        /// True while the tree is being rebuilt or a selection is being pushed into the display
        /// properties. TreeView1_BeforeSelect, ListView_SelectedIndexChanged and UpdateTreeView
        /// return early while it is set, so setting SelectedNode from code does not start a second
        /// round of updates.
        /// </summary>
        private bool isRefreshing;
        /// <summary>
        /// Set by TreeView1_BeforeSelect so that the next UpdateTreeView call skips one rebuild.
        /// UpdateTreeView clears it on that skipped call, so it suppresses exactly one rebuild.
        /// </summary>
        private bool dontRefreshTree;
        /// <summary>
        /// The truss list, bound by AttachControlsToProperties to the property named
        /// "DialogTrussListView". Each item's Tag holds the position of its entry in the bound
        /// list.
        /// </summary>
        private DlgControl_ListView dlgControl_ListView;
        /// <summary>
        /// Text of the node as it was before a rename began, captured in MenuItem_RenameNode_Click.
        /// TreeView1_AfterLabelEdit puts it back when the new name is empty or not unique, then
        /// resets it to empty.
        /// </summary>
        private string _editedNodeText = string.Empty;
        /// <summary>
        /// Fill color of the status bar panel while remove mode is checked, used by
        /// CustomStatusBar.
        /// </summary>
        private readonly Color courageousRed = Color.FromArgb(255, 161, 31, 35);
        /// <summary>
        /// Created directly rather than through the components container, so Dispose releases it
        /// separately.
        /// </summary>
        private ToolTip toolTips = new ToolTip();
        /// <summary>
        /// Copy of the list's selected indices, taken each time the list loses focus. Focus re-adds
        /// these indices when a button click has left the list with no selection.
        /// </summary>
        private int[] _temporaryIndexList;
        private CheckBox dlgControl_BoolValue_RetainSelectedOrder;
        private CheckBox dlgControl_BoolValue_SelectOnlyUngrouped;
        private CheckBox dlgControl_BoolValue_RemoveMode;
        private DlgControl_ActionButton dlgControl_ActionButton_DuplicateOptionGroup;
        private DlgControl_ActionButton dlgControl_ActionButton_ClearGroup;
        private ContextMenu contextMenu_TreeView;
        private Splitter splitter1;
        private Panel panel_ListView;
        private Panel panel_ListBox;
        private Panel panel_Main;
        private TreeView treeView1;
        private StatusBar statusBar1;
        private StatusBarPanel statusBarPanel1;
        private ContextMenu contextMenu_ListView;
        private MenuItem menuItem_AddGroup;
        private MenuItem menuItem_DeleteGroup;
        private MenuItem menuItem_DuplicateOptionGroup;
        private MenuItem menuItem_ClearGroup;
        private MenuItem menuItem_RenameNode;
        private DlgControl_ActionButton dlgControl_ActionButton_Save;
        private DlgControl_ActionButton dlgControl_ActionButton_AddGroup;
        private DlgControl_ActionButton dlgControl_ActionButton_DeleteGroup;
        private DlgControl_ActionButton dlgControl_ActionButton_EditQuantity;
        private System.ComponentModel.IContainer components;
        private DlgControl_ActionButton dlgControl_ActionButton_RemoveQuantity;
        private DlgControl_ActionButton dlgControl_ActionButton_AddQuantity;
        private DlgControl_ActionButton dlgControl_ActionButton_RemoveTruss;
        private MenuItem menuItem_RemoveTruss;
        private MenuItem menuItem_CloneToOtherGroupType;
        private MenuItem menuItem_ImportPCL;
        private DlgControl_ActionButton dlgControl_ActionButton_Import;
        private DlgControl_ActionButton dlgControl_ActionButton_CloneToOtherGroupType;
        private MenuItem menuItem_EditQuantity;
        private DlgControl_ActionButton dlgControl_ActionButton_Consolidate;
        private MenuItem menuItem_Consolidate;
        private DlgControl_ActionButton dlgControl_ActionButton_Output;
        private ImageList actionButtonsImageList;
        private DlgControl_ActionButton dlgControl_ActionButton_LevelUp;
        private DlgControl_ActionButton dlgControl_ActionButton_LevelDown;
        private DlgControl_ActionButton dlgControl_ActionButton_AutoGroup;
        private DlgControl_ActionButton dlgControl_ActionButton_ActivateOption;

        /// <summary>
        /// This dialog displays the different option groups.
        /// </summary>
        public OptionGroupingDialog(DisplayOptionGroupCollectionParent displayProps)
            : base(displayProps)
        {
            // The designer-built controls must exist before any of the following lines touch them.
            InitializeComponent();
            // Runs before the CheckedChanged handlers are attached further down, so loading the
            // stored values into the checkboxes does not write those same values back to the
            // display properties.
            LoadManuallyAttachedProperties();
            AttachControlsToProperties();
            // Sets the comparer the contained list view uses when it compares strings.
            dlgControl_ListView.ContainedListView.SetComparer(new IntelligentStringComparer());

            if (!DesignMode)
            {
                // Reloads the image stream from this form's resources and renames the first eight
                // keys. The ImageIndex values set below select images by position in this list,
                // not by key name.
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionGroupingDialog));
                actionButtonsImageList.ImageStream = (ImageListStreamer)resources.GetObject("actionButtonsImageList.ImageStream");
                actionButtonsImageList.Images.SetKeyName(0, "Output.ico");
                actionButtonsImageList.Images.SetKeyName(1, "standard.copy.ico");
                actionButtonsImageList.Images.SetKeyName(2, "standard.newfile.ico");
                actionButtonsImageList.Images.SetKeyName(3, "general.emptyTrash.ico");
                actionButtonsImageList.Images.SetKeyName(4, "general.delete.ico");
                actionButtonsImageList.Images.SetKeyName(5, "general.plus.large.ico");
                actionButtonsImageList.Images.SetKeyName(6, "general.minus.large.ico");
                actionButtonsImageList.Images.SetKeyName(7, "TextBlock.EditCell.ico");
                dlgControl_ListView.EditBoxMask = EditMask.Text;
                // SelectedIndexChanged is the route by which list order and selection are written
                // back into the display properties, through UpdatePropertyOrderAndSelection.
                dlgControl_ListView.ContainedListView.SelectedIndexChanged += ListView_SelectedIndexChanged;
                dlgControl_ListView.ContainedListView.ColumnClick += ListView_ColumnClickEventHandler;
                dlgControl_ListView.ContainedListView.ItemDrag += ListView_ItemDragged;
                dlgControl_ListView.ContainedListView.DragOver += ListView_DragOver;
                // Snapshots the selection whenever the list loses focus, which happens when an
                // action button is clicked. Focus relies on this snapshot to restore the selection
                // afterwards.
                dlgControl_ListView.ContainedListView.LostFocus += SaveSelectedIndices;
                dlgControl_ListView.ContainedListView.DoubleClick += ListView_DoubleClick;
                // ActionName and Text are overwritten here with localized strings, replacing the
                // literal values set by InitializeComponent.
                dlgControl_ActionButton_Output.ActionName = Strings.Text(Strings.ID.optcmdOutput);
                dlgControl_ActionButton_Output.Text = "Output";
                dlgControl_ActionButton_AddGroup.ActionName = Strings.Text(Strings.ID.optcmdAddGroup);
                dlgControl_ActionButton_AddGroup.Text = string.Empty;
                dlgControl_ActionButton_AddGroup.ImageIndex = 4;
                dlgControl_ActionButton_AddGroup.ImageList = actionButtonsImageList;
                dlgControl_ActionButton_DuplicateOptionGroup.ActionName = Strings.Text(Strings.ID.optcmdDuplicateGroup);
                dlgControl_ActionButton_DuplicateOptionGroup.Text = string.Empty;
                dlgControl_ActionButton_DuplicateOptionGroup.ImageIndex = 2;
                dlgControl_ActionButton_DuplicateOptionGroup.ImageList = actionButtonsImageList;
                dlgControl_ActionButton_DeleteGroup.ActionName = Strings.Text(Strings.ID.optcmdDeleteGroup);
                dlgControl_ActionButton_DeleteGroup.Text = string.Empty;
                // Adds a second Click handler to the delete button, which reselects the first root
                // node after a delete.
                dlgControl_ActionButton_DeleteGroup.Click += TreeView1_Delete;
                dlgControl_ActionButton_DeleteGroup.ImageIndex = 3;
                dlgControl_ActionButton_DeleteGroup.ImageList = actionButtonsImageList;
                dlgControl_ActionButton_ClearGroup.ActionName = Strings.Text(Strings.ID.optcmdClearGroup);
                dlgControl_ActionButton_ClearGroup.Text = string.Empty;
                dlgControl_ActionButton_ClearGroup.Click += TreeView1_Clear;
                dlgControl_ActionButton_ClearGroup.ImageIndex = 8;
                dlgControl_ActionButton_ClearGroup.ImageList = actionButtonsImageList;
                dlgControl_ActionButton_RemoveTruss.ActionName = Strings.Text(Strings.ID.optcmdRemoveTruss);
                dlgControl_ActionButton_RemoveTruss.Text = string.Empty;
                dlgControl_ActionButton_RemoveTruss.ImageIndex = 3;
                dlgControl_ActionButton_RemoveTruss.ImageList = actionButtonsImageList;
                dlgControl_ActionButton_Save.ActionName = Strings.Text(Strings.ID.optcmdSave);
                dlgControl_ActionButton_Save.Text = Strings.Text(Strings.ID.optcmdSave);
                dlgControl_ActionButton_Import.ActionName = Strings.Text(Strings.ID.optcmdImportPCL);
                dlgControl_ActionButton_Import.Text = string.Empty;
                dlgControl_ActionButton_Import.ImageIndex = 4;
                dlgControl_ActionButton_Import.ImageList = actionButtonsImageList;
                // This ActionName is later used as a composite format string in
                // EnableChildControls, where the name of the other grouping type is substituted
                // into it to build the menu and tooltip text.
                dlgControl_ActionButton_CloneToOtherGroupType.ActionName = Strings.Text(Strings.ID.optcmdCloneToOtherGroupType);
                dlgControl_ActionButton_CloneToOtherGroupType.Text = string.Empty;
                dlgControl_ActionButton_CloneToOtherGroupType.ImageIndex = 5;
                dlgControl_ActionButton_CloneToOtherGroupType.ImageList = actionButtonsImageList;
                dlgControl_ActionButton_Consolidate.ActionName = Strings.Text(Strings.ID.optcmdConsolidateGroups);
                dlgControl_ActionButton_Consolidate.Text = string.Empty;
                dlgControl_ActionButton_Consolidate.ImageIndex = 6;
                dlgControl_ActionButton_Consolidate.ImageList = actionButtonsImageList;
                dlgControl_ActionButton_AddQuantity.ActionName = Strings.Text(Strings.ID.optcmdAddQuantity);
                dlgControl_ActionButton_AddQuantity.Text = string.Empty;
                // Clicking add quantity, and remove quantity below, also runs Focus, which returns
                // focus to the list and restores its last selection if the click cleared it.
                dlgControl_ActionButton_AddQuantity.Click += Focus;
                dlgControl_ActionButton_AddQuantity.ImageIndex = 1;
                dlgControl_ActionButton_AddQuantity.ImageList = actionButtonsImageList;
                dlgControl_ActionButton_RemoveQuantity.ActionName = Strings.Text(Strings.ID.optcmdRemoveQuantity);
                dlgControl_ActionButton_RemoveQuantity.Text = string.Empty;
                dlgControl_ActionButton_RemoveQuantity.Click += Focus;
                dlgControl_ActionButton_RemoveQuantity.ImageIndex = 0;
                dlgControl_ActionButton_RemoveQuantity.ImageList = actionButtonsImageList;
                dlgControl_ActionButton_LevelUp.ActionName = Strings.Text(Strings.ID.LEV_LevelUp);
                dlgControl_ActionButton_LevelUp.Text = string.Empty;
                dlgControl_ActionButton_LevelUp.ImageIndex = 10;
                dlgControl_ActionButton_LevelUp.ImageList = actionButtonsImageList;
                dlgControl_ActionButton_LevelDown.ActionName = Strings.Text(Strings.ID.LEV_LevelDown);
                dlgControl_ActionButton_LevelDown.Text = string.Empty;
                dlgControl_ActionButton_LevelDown.ImageIndex = 9;
                dlgControl_ActionButton_LevelDown.ImageList = actionButtonsImageList;
                dlgControl_ActionButton_AutoGroup.ActionName = Strings.Text(Strings.ID.KEY_AUTO_GROUP);
                dlgControl_ActionButton_AutoGroup.Text = Strings.Text(Strings.ID.optcmdAutoGroup);
                // AutoGroup stays hidden unless ModifyVisibilityForOptions shows it.
                // ActivateOption is shown only for the moment TreeView_DoubleClick clicks it.
                dlgControl_ActionButton_AutoGroup.Visible = false;
                dlgControl_ActionButton_ActivateOption.ActionName = Strings.Text(Strings.ID.ACT_ACTIVATE_OPTION);
                dlgControl_ActionButton_ActivateOption.Text = Strings.Text(Strings.ID.ACT_ACTIVATE_OPTION);
                dlgControl_ActionButton_ActivateOption.Visible = false;
                dlgControl_ActionButton_EditQuantity.ActionName = Strings.Text(Strings.ID.optcmdEditQuantity);
                dlgControl_ActionButton_EditQuantity.Text = string.Empty;
                // BeforeSelect, not AfterSelect, carries the selection into the display
                // properties, so the tag is known before the tree finishes changing its selection.
                treeView1.BeforeSelect += TreeView1_BeforeSelect;
                treeView1.AfterLabelEdit += TreeView1_AfterLabelEdit;
                treeView1.DragEnter += TreeView1_DragEnter;
                treeView1.ItemDrag += TreeView1_ItemDrag;
                treeView1.DragOver += TreeView1_DragOver;
                treeView1.DragDrop += TreeView1_DragDrop;
                treeView1.MouseDown += TreeView1_MouseDown;
                treeView1.DoubleClick += TreeView_DoubleClick;
                // The collapse and expand handlers record ShouldExpand on the selected option,
                // which UpdateTreeView uses to keep root nodes open across rebuilds.
                treeView1.BeforeCollapse += treeView1_BeforeCollapse;
                treeView1.BeforeExpand += treeView1_BeforeExpand;
                menuItem_AddGroup.Text = Strings.Text(Strings.ID.mnuAddGroup);
                menuItem_AddGroup.Click += MenuItem_AddOptionGroup_Click;
                menuItem_DuplicateOptionGroup.Text = Strings.Text(Strings.ID.optcmdDuplicateGroup);
                menuItem_DuplicateOptionGroup.Click += MenuItem_DuplicateOptionGroup_Click;
                menuItem_ClearGroup.Text = Strings.Text(Strings.ID.optcmdClearGroup);
                menuItem_ClearGroup.Click += MenuItem_ClearOptionGroup_Click;
                menuItem_DeleteGroup.Text = Strings.Text(Strings.ID.mnuDeleteGroup);
                menuItem_DeleteGroup.Click += MenuItem_DeleteOptionGroup_Click;
                menuItem_RenameNode.Text = Strings.Text(Strings.ID.optcmdRename);
                menuItem_RenameNode.Click += MenuItem_RenameNode_Click;
                menuItem_CloneToOtherGroupType.Text = Strings.Text(Strings.ID.optcmdCloneToOtherGroupType);
                menuItem_CloneToOtherGroupType.Click += MenuItem_CloneToOtherGroupType_Click;
                menuItem_Consolidate.Text = Strings.Text(Strings.ID.optcmdConsolidateGroups);
                menuItem_Consolidate.Click += MenuItem_Consolidate_Click;
                menuItem_ImportPCL.Text = Strings.Text(Strings.ID.optcmdImportPCL);
                menuItem_ImportPCL.Click += MenuItem_Import_Click;
                menuItem_RemoveTruss.Text = Strings.Text(Strings.ID.optcmdRemoveTruss);
                menuItem_RemoveTruss.Click += MenuItem_RemoveTruss_Click;
                menuItem_EditQuantity.Text = Strings.Text(Strings.ID.optcmdEditQuantity);
                menuItem_EditQuantity.Click += MenuItem_EditQuantity_Click;
                dlgControl_BoolValue_RetainSelectedOrder.Text = Strings.Text(Strings.ID.optcmdRetainSelectedOrder);
                dlgControl_BoolValue_SelectOnlyUngrouped.Text = Strings.Text(Strings.ID.optcmdSelectOnlyUngrouped);
                dlgControl_BoolValue_RemoveMode.Text = Strings.Text(Strings.ID.optcmdRemoveMode);
                // These handlers are attached only after LoadManuallyAttachedProperties has set
                // the initial values, so from here on each user change writes a new YesNo value to
                // the display properties.
                dlgControl_BoolValue_RetainSelectedOrder.CheckedChanged += DlgControl_BoolValue_RetainSelectedOrder_CheckedChanged;
                dlgControl_BoolValue_SelectOnlyUngrouped.CheckedChanged += DlgControl_BoolValue_SelectOnlyUngrouped_CheckedChanged;
                dlgControl_BoolValue_RemoveMode.CheckedChanged += DlgControl_BoolValue_RemoveMode_CheckedChanged;
                toolTips.SetToolTip(dlgControl_BoolValue_RetainSelectedOrder, Strings.Text(Strings.ID.TP_OPTIONGROUPING_RETAINSELECTEDORDER));
                toolTips.SetToolTip(dlgControl_BoolValue_SelectOnlyUngrouped, Strings.Text(Strings.ID.TP_OPTIONGROUPING_SELECTONLYUNGROUPED));
                toolTips.SetToolTip(dlgControl_BoolValue_RemoveMode, Strings.Text(Strings.ID.TP_OPTIONGROUPING_REMOVEMODE));
                toolTips.SetToolTip(dlgControl_ActionButton_AddGroup, Strings.Text(Strings.ID.mnuAddGroup));
                toolTips.SetToolTip(dlgControl_ActionButton_DeleteGroup, Strings.Text(Strings.ID.mnuDeleteGroup));
                toolTips.SetToolTip(dlgControl_ActionButton_ClearGroup, Strings.Text(Strings.ID.optcmdClearGroup));
                toolTips.SetToolTip(dlgControl_ActionButton_DuplicateOptionGroup, Strings.Text(Strings.ID.optcmdDuplicateGroup));
                toolTips.SetToolTip(dlgControl_ActionButton_Output, Strings.Text(Strings.ID.optcmdOutput));
                toolTips.SetToolTip(dlgControl_ActionButton_AddQuantity, Strings.Text(Strings.ID.optcmdAddQuantity));
                toolTips.SetToolTip(dlgControl_ActionButton_RemoveQuantity, Strings.Text(Strings.ID.optcmdRemoveQuantity));
                toolTips.SetToolTip(dlgControl_ActionButton_EditQuantity, Strings.Text(Strings.ID.optcmdEditQuantity));
                toolTips.SetToolTip(dlgControl_ActionButton_RemoveTruss, Strings.Text(Strings.ID.optcmdRemoveTruss));
                toolTips.SetToolTip(dlgControl_ActionButton_Consolidate, Strings.Text(Strings.ID.optcmdConsolidateGroups));
                toolTips.SetToolTip(dlgControl_ActionButton_LevelUp, Strings.Text(Strings.ID.LEV_LevelUp));
                toolTips.SetToolTip(dlgControl_ActionButton_LevelDown, Strings.Text(Strings.ID.LEV_LevelDown));
                toolTips.SetToolTip(dlgControl_ActionButton_AutoGroup, Strings.Text(Strings.ID.optcmdAutoGroup));
                // With owner draw, the panel's text is painted by CustomStatusBar, which colors it
                // according to remove mode.
                statusBarPanel1.Style = StatusBarPanelStyle.OwnerDraw;
                statusBar1.DrawItem += CustomStatusBar;
                Controls.Add(statusBar1);
                // Option mode rearranges the top row of buttons and swaps the places of the
                // AutoGroup and Output buttons.
                if (displayProps.HasOptions)
                {
                    ModifyVisibilityForOptions();
                }

                // Outside legacy grid mode the quantity buttons and Output are hidden, and
                // RemoveTruss takes the place of AddQuantity.
                if (!displayProps.InLegacyGridMode)
                {
                    ModifyVisibilityForNonTract();
                }
            }

            // Builds the tree before the list so that list highlighting runs against the current
            // selection.
            UpdateTreeView();
            UpdateListView();
            // When the stored Selected object matches no node, the first root is selected. At run
            // time this goes through TreeView1_BeforeSelect, which makes that root's tag the
            // Selected object.
            if (treeView1.SelectedNode == null)
            {
                treeView1.SelectedNode = treeView1.Nodes[0];
            }
        }

        /// <summary>
        /// Modifies visibility for option-specific controls.
        /// </summary>
        private void ModifyVisibilityForOptions()
        {
            // Each button takes the location of the next one before that one moves, which closes
            // the gap left by the hidden duplicate button. With the designer positions, ClearGroup
            // moves from x=128 to x=98, Consolidate from 98 to 68, and CloneToOtherGroupType from
            // 68 to 38.
            dlgControl_ActionButton_DuplicateOptionGroup.Visible = false;
            dlgControl_ActionButton_AutoGroup.Visible = true;
            dlgControl_ActionButton_ClearGroup.Location = dlgControl_ActionButton_Consolidate.Location;
            dlgControl_ActionButton_Consolidate.Location = dlgControl_ActionButton_CloneToOtherGroupType.Location;
            dlgControl_ActionButton_CloneToOtherGroupType.Location = dlgControl_ActionButton_DuplicateOptionGroup.Location;
            // Swaps the AutoGroup and Output buttons using a temporary value. With the designer
            // positions, AutoGroup moves to (585,467) and Output moves to (489,467).
            Point location = dlgControl_ActionButton_AutoGroup.Location;
            dlgControl_ActionButton_AutoGroup.Location = dlgControl_ActionButton_Output.Location;
            dlgControl_ActionButton_Output.Location = location;
        }

        /// <summary>
        /// Modifies visibility for components that should not appear when not in compact tract.
        /// </summary>
        private void ModifyVisibilityForNonTract()
        {
            // The quantity and output buttons are hidden. RemoveTruss then moves to AddQuantity's
            // slot at (6,3) in the list panel, so it sits first in that row.
            dlgControl_ActionButton_AddQuantity.Visible = false;
            dlgControl_ActionButton_EditQuantity.Visible = false;
            dlgControl_ActionButton_RemoveQuantity.Visible = false;
            dlgControl_ActionButton_Output.Visible = false;
            dlgControl_ActionButton_RemoveTruss.Location = dlgControl_ActionButton_AddQuantity.Location;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed resources are released only on an explicit dispose; a finalizer call goes
            // straight to the base class.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // The tooltip component was created outside the container, so disposing the
                // container would not release it.
                toolTips?.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionGroupingDialog));
            this.dlgControl_ListView = new Daldaren.Shared.DesignedDialogs.DlgControl_ListView();
            this.contextMenu_ListView = new System.Windows.Forms.ContextMenu();
            this.menuItem_RemoveTruss = new System.Windows.Forms.MenuItem();
            this.menuItem_EditQuantity = new System.Windows.Forms.MenuItem();
            this.menuItem_CloneToOtherGroupType = new System.Windows.Forms.MenuItem();
            this.menuItem_Consolidate = new System.Windows.Forms.MenuItem();
            this.menuItem_ImportPCL = new System.Windows.Forms.MenuItem();
            this.dlgControl_BoolValue_RetainSelectedOrder = new System.Windows.Forms.CheckBox();
            this.panel_ListView = new System.Windows.Forms.Panel();
            this.dlgControl_ActionButton_AddQuantity = new Daldaren.Shared.DesignedDialogs.DlgControl_ActionButton();
            this.actionButtonsImageList = new System.Windows.Forms.ImageList(this.components);
            this.dlgControl_ActionButton_RemoveTruss = new Daldaren.Shared.DesignedDialogs.DlgControl_ActionButton();
            this.dlgControl_ActionButton_RemoveQuantity = new Daldaren.Shared.DesignedDialogs.DlgControl_ActionButton();
            this.dlgControl_ActionButton_EditQuantity = new Daldaren.Shared.DesignedDialogs.DlgControl_ActionButton();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel_ListBox = new System.Windows.Forms.Panel();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.contextMenu_TreeView = new System.Windows.Forms.ContextMenu();
            this.menuItem_AddGroup = new System.Windows.Forms.MenuItem();
            this.menuItem_DeleteGroup = new System.Windows.Forms.MenuItem();
            this.menuItem_DuplicateOptionGroup = new System.Windows.Forms.MenuItem();
            this.menuItem_ClearGroup = new System.Windows.Forms.MenuItem();
            this.menuItem_RenameNode = new System.Windows.Forms.MenuItem();
            this.panel_Main = new System.Windows.Forms.Panel();
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
            this.dlgControl_BoolValue_SelectOnlyUngrouped = new System.Windows.Forms.CheckBox();
            this.dlgControl_ActionButton_DuplicateOptionGroup = new Daldaren.Shared.DesignedDialogs.DlgControl_ActionButton();
            this.dlgControl_ActionButton_ClearGroup = new Daldaren.Shared.DesignedDialogs.DlgControl_ActionButton();
            this.dlgControl_ActionButton_Save = new Daldaren.Shared.DesignedDialogs.DlgControl_ActionButton();
            this.dlgControl_BoolValue_RemoveMode = new System.Windows.Forms.CheckBox();
            this.dlgControl_ActionButton_AddGroup = new Daldaren.Shared.DesignedDialogs.DlgControl_ActionButton();
            this.dlgControl_ActionButton_DeleteGroup = new Daldaren.Shared.DesignedDialogs.DlgControl_ActionButton();
            this.dlgControl_ActionButton_Import = new Daldaren.Shared.DesignedDialogs.DlgControl_ActionButton();
            this.dlgControl_ActionButton_CloneToOtherGroupType = new Daldaren.Shared.DesignedDialogs.DlgControl_ActionButton();
            this.dlgControl_ActionButton_Consolidate = new Daldaren.Shared.DesignedDialogs.DlgControl_ActionButton();
            this.dlgControl_ActionButton_Output = new Daldaren.Shared.DesignedDialogs.DlgControl_ActionButton();
            this.dlgControl_ActionButton_LevelUp = new Daldaren.Shared.DesignedDialogs.DlgControl_ActionButton();
            this.dlgControl_ActionButton_LevelDown = new Daldaren.Shared.DesignedDialogs.DlgControl_ActionButton();
            this.dlgControl_ActionButton_AutoGroup = new Daldaren.Shared.DesignedDialogs.DlgControl_ActionButton();
            this.dlgControl_ActionButton_ActivateOption = new Daldaren.Shared.DesignedDialogs.DlgControl_ActionButton();
            this.panel_ListView.SuspendLayout();
            this.panel_ListBox.SuspendLayout();
            this.panel_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBox_AutoDisplayDialog
            // 
            this.checkBox_AutoDisplayDialog.Location = new System.Drawing.Point(394, 509);
            this.checkBox_AutoDisplayDialog.Margin = new System.Windows.Forms.Padding(8);
            this.checkBox_AutoDisplayDialog.Size = new System.Drawing.Size(8, 8);
            this.checkBox_AutoDisplayDialog.TabIndex = 14;
            this.checkBox_AutoDisplayDialog.TabStop = false;
            this.checkBox_AutoDisplayDialog.Visible = false;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(392, 506);
            this.okButton.Margin = new System.Windows.Forms.Padding(8);
            this.okButton.TabIndex = 29;
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(585, 506);
            this.cancelButton.Margin = new System.Windows.Forms.Padding(8);
            this.cancelButton.TabIndex = 31;
            // 
            // dlgControl_ListView
            // 
            this.dlgControl_ListView.AutoScroll = true;
            this.dlgControl_ListView.AutoSize = true;
            this.dlgControl_ListView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dlgControl_ListView.ColumnAssociatedWithRowVisibility = "";
            this.dlgControl_ListView.ColumnForComboBoxEdit = "";
            this.dlgControl_ListView.ColumnToCombineLikeValues = "";
            this.dlgControl_ListView.ColumnToEdit = "";
            this.dlgControl_ListView.ColumnValuesAssociatedWithRowVisibility = ((System.Collections.ArrayList)(resources.GetObject("dlgControl_ListView.ColumnValuesAssociatedWithRowVisibility")));
            this.dlgControl_ListView.ContextMenu = this.contextMenu_ListView;
            this.dlgControl_ListView.Cursor = System.Windows.Forms.Cursors.Default;
            this.dlgControl_ListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dlgControl_ListView.EditBoxMask = Daldaren.Controls.UI.DragAndDropListView.EditMask.Text;
            this.dlgControl_ListView.FullRowSelect = true;
            this.dlgControl_ListView.GridLines = true;
            this.dlgControl_ListView.HasLabel = true;
            this.dlgControl_ListView.Location = new System.Drawing.Point(0, 0);
            this.dlgControl_ListView.Name = "dlgControl_ListView";
            this.dlgControl_ListView.Padding = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.dlgControl_ListView.PropertyComponent = this;
            this.dlgControl_ListView.ShowRowsWithSpecifiedColumnValue = false;
            this.dlgControl_ListView.Size = new System.Drawing.Size(416, 437);
            this.dlgControl_ListView.SuppressRightClick = false;
            this.dlgControl_ListView.TabIndex = 2;
            this.dlgControl_ListView.UseParentDialogFormBase = true;
            this.dlgControl_ListView.View = System.Windows.Forms.View.Details;
            // 
            // contextMenu_ListView
            // 
            this.contextMenu_ListView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem_RemoveTruss,
            this.menuItem_EditQuantity});
            // 
            // menuItem_RemoveTruss
            // 
            this.menuItem_RemoveTruss.Index = 0;
            this.menuItem_RemoveTruss.Text = "Remove Truss";
            // 
            // menuItem_EditQuantity
            // 
            this.menuItem_EditQuantity.Index = 1;
            this.menuItem_EditQuantity.Text = "Edit Additional Quantity";
            // 
            // menuItem_CloneToOtherGroupType
            // 
            this.menuItem_CloneToOtherGroupType.Index = 5;
            this.menuItem_CloneToOtherGroupType.Text = "";
            // 
            // menuItem_Consolidate
            // 
            this.menuItem_Consolidate.Index = 6;
            this.menuItem_Consolidate.Text = "Consolidate Groups";
            // 
            // menuItem_ImportPCL
            // 
            this.menuItem_ImportPCL.Index = 0;
            this.menuItem_ImportPCL.Text = "Import PCL Files";
            // 
            // dlgControl_BoolValue_RetainSelectedOrder
            // 
            this.dlgControl_BoolValue_RetainSelectedOrder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.dlgControl_BoolValue_RetainSelectedOrder.Location = new System.Drawing.Point(8, 450);
            this.dlgControl_BoolValue_RetainSelectedOrder.Name = "dlgControl_BoolValue_RetainSelectedOrder";
            this.dlgControl_BoolValue_RetainSelectedOrder.Size = new System.Drawing.Size(168, 24);
            this.dlgControl_BoolValue_RetainSelectedOrder.TabIndex = 16;
            // 
            // panel_ListView
            // 
            this.panel_ListView.Controls.Add(this.dlgControl_ActionButton_AddQuantity);
            this.panel_ListView.Controls.Add(this.dlgControl_ActionButton_RemoveTruss);
            this.panel_ListView.Controls.Add(this.dlgControl_ActionButton_RemoveQuantity);
            this.panel_ListView.Controls.Add(this.dlgControl_ActionButton_EditQuantity);
            this.panel_ListView.Controls.Add(this.dlgControl_ListView);
            this.panel_ListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_ListView.Location = new System.Drawing.Point(251, 0);
            this.panel_ListView.Name = "panel_ListView";
            this.panel_ListView.Size = new System.Drawing.Size(416, 437);
            this.panel_ListView.TabIndex = 2;
            // 
            // dlgControl_ActionButton_AddQuantity
            // 
            this.dlgControl_ActionButton_AddQuantity.ActionName = "Add Quantity";
            this.dlgControl_ActionButton_AddQuantity.FlatAppearance.BorderSize = 0;
            this.dlgControl_ActionButton_AddQuantity.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.dlgControl_ActionButton_AddQuantity.ImageIndex = 1;
            this.dlgControl_ActionButton_AddQuantity.ImageList = this.actionButtonsImageList;
            this.dlgControl_ActionButton_AddQuantity.Location = new System.Drawing.Point(6, 3);
            this.dlgControl_ActionButton_AddQuantity.Name = "dlgControl_ActionButton_AddQuantity";
            this.dlgControl_ActionButton_AddQuantity.Size = new System.Drawing.Size(24, 24);
            this.dlgControl_ActionButton_AddQuantity.TabIndex = 33;
            this.dlgControl_ActionButton_AddQuantity.Text = "Add Quantity";
            // 
            // actionButtonsImageList
            // 
            this.actionButtonsImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("actionButtonsImageList.ImageStream")));
            this.actionButtonsImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.actionButtonsImageList.Images.SetKeyName(0, "option.MoveDown.ico");
            this.actionButtonsImageList.Images.SetKeyName(1, "option.MoveUp.ico");
            this.actionButtonsImageList.Images.SetKeyName(2, "ico_copy_32x32.png");
            this.actionButtonsImageList.Images.SetKeyName(3, "general.delete.ico");
            this.actionButtonsImageList.Images.SetKeyName(4, "standard.newJob.ico");
            this.actionButtonsImageList.Images.SetKeyName(5, "general.next.double.large.ico");
            this.actionButtonsImageList.Images.SetKeyName(6, "labels.ConsolidateLabels.ico");
            this.actionButtonsImageList.Images.SetKeyName(7, "general.edit.ico");
            this.actionButtonsImageList.Images.SetKeyName(8, "general.clear.ico");
            this.actionButtonsImageList.Images.SetKeyName(9, "levels.levelDown.ico");
            this.actionButtonsImageList.Images.SetKeyName(10, "levels.levelUp.ico");
            this.actionButtonsImageList.Images.SetKeyName(11, "autoframe.importRoofscapeTemplate.ico");
            // 
            // dlgControl_ActionButton_RemoveTruss
            // 
            this.dlgControl_ActionButton_RemoveTruss.ActionName = "Remove Truss";
            this.dlgControl_ActionButton_RemoveTruss.FlatAppearance.BorderSize = 0;
            this.dlgControl_ActionButton_RemoveTruss.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.dlgControl_ActionButton_RemoveTruss.ImageIndex = 3;
            this.dlgControl_ActionButton_RemoveTruss.ImageList = this.actionButtonsImageList;
            this.dlgControl_ActionButton_RemoveTruss.Location = new System.Drawing.Point(92, 3);
            this.dlgControl_ActionButton_RemoveTruss.Name = "dlgControl_ActionButton_RemoveTruss";
            this.dlgControl_ActionButton_RemoveTruss.Size = new System.Drawing.Size(24, 24);
            this.dlgControl_ActionButton_RemoveTruss.TabIndex = 35;
            this.dlgControl_ActionButton_RemoveTruss.Text = " ";
            // 
            // dlgControl_ActionButton_RemoveQuantity
            // 
            this.dlgControl_ActionButton_RemoveQuantity.ActionName = "Remove Quantity";
            this.dlgControl_ActionButton_RemoveQuantity.FlatAppearance.BorderSize = 0;
            this.dlgControl_ActionButton_RemoveQuantity.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.dlgControl_ActionButton_RemoveQuantity.ImageIndex = 0;
            this.dlgControl_ActionButton_RemoveQuantity.ImageList = this.actionButtonsImageList;
            this.dlgControl_ActionButton_RemoveQuantity.Location = new System.Drawing.Point(36, 3);
            this.dlgControl_ActionButton_RemoveQuantity.Name = "dlgControl_ActionButton_RemoveQuantity";
            this.dlgControl_ActionButton_RemoveQuantity.Size = new System.Drawing.Size(24, 24);
            this.dlgControl_ActionButton_RemoveQuantity.TabIndex = 34;
            this.dlgControl_ActionButton_RemoveQuantity.Text = "Remove Quantity";
            // 
            // dlgControl_ActionButton_EditQuantity
            // 
            this.dlgControl_ActionButton_EditQuantity.ActionName = "Edit Quantity";
            this.dlgControl_ActionButton_EditQuantity.Enabled = false;
            this.dlgControl_ActionButton_EditQuantity.FlatAppearance.BorderSize = 0;
            this.dlgControl_ActionButton_EditQuantity.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.dlgControl_ActionButton_EditQuantity.ImageIndex = 7;
            this.dlgControl_ActionButton_EditQuantity.ImageList = this.actionButtonsImageList;
            this.dlgControl_ActionButton_EditQuantity.Location = new System.Drawing.Point(66, 3);
            this.dlgControl_ActionButton_EditQuantity.Name = "dlgControl_ActionButton_EditQuantity";
            this.dlgControl_ActionButton_EditQuantity.Size = new System.Drawing.Size(24, 24);
            this.dlgControl_ActionButton_EditQuantity.TabIndex = 32;
            this.dlgControl_ActionButton_EditQuantity.Text = "Edit Quantity";
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(244, 0);
            this.splitter1.MinExtra = 150;
            this.splitter1.MinSize = 15;
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(7, 437);
            this.splitter1.TabIndex = 1;
            this.splitter1.TabStop = false;
            // 
            // panel_ListBox
            // 
            this.panel_ListBox.Controls.Add(this.treeView1);
            this.panel_ListBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_ListBox.Location = new System.Drawing.Point(0, 0);
            this.panel_ListBox.Name = "panel_ListBox";
            this.panel_ListBox.Padding = new System.Windows.Forms.Padding(0, 30, 0, 0);
            this.panel_ListBox.Size = new System.Drawing.Size(244, 437);
            this.panel_ListBox.TabIndex = 0;
            // 
            // treeView1
            // 
            this.treeView1.AllowDrop = true;
            this.treeView1.ContextMenu = this.contextMenu_TreeView;
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.HideSelection = false;
            this.treeView1.Location = new System.Drawing.Point(0, 30);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(244, 407);
            this.treeView1.TabIndex = 1;
            // 
            // contextMenu_TreeView
            // 
            this.contextMenu_TreeView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem_ImportPCL,
            this.menuItem_AddGroup,
            this.menuItem_DeleteGroup,
            this.menuItem_DuplicateOptionGroup,
            this.menuItem_ClearGroup,
            this.menuItem_CloneToOtherGroupType,
            this.menuItem_Consolidate,
            this.menuItem_RenameNode});
            // 
            // menuItem_AddGroup
            // 
            this.menuItem_AddGroup.Index = 1;
            this.menuItem_AddGroup.Text = "Add Option Group";
            // 
            // menuItem_DeleteGroup
            // 
            this.menuItem_DeleteGroup.Index = 2;
            this.menuItem_DeleteGroup.Text = "Delete Option Group";
            // 
            // menuItem_DuplicateOptionGroup
            // 
            this.menuItem_DuplicateOptionGroup.Index = 3;
            this.menuItem_DuplicateOptionGroup.Text = "Duplicate Option Group";
            // 
            // menuItem_ClearGroup
            // 
            this.menuItem_ClearGroup.Index = 4;
            this.menuItem_ClearGroup.Text = "Clear Option Group";
            // 
            // menuItem_RenameNode
            // 
            this.menuItem_RenameNode.Index = 7;
            this.menuItem_RenameNode.Text = "Rename";
            // 
            // panel_Main
            // 
            this.panel_Main.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_Main.Controls.Add(this.panel_ListView);
            this.panel_Main.Controls.Add(this.splitter1);
            this.panel_Main.Controls.Add(this.panel_ListBox);
            this.panel_Main.Location = new System.Drawing.Point(8, 10);
            this.panel_Main.Name = "panel_Main";
            this.panel_Main.Size = new System.Drawing.Size(667, 437);
            this.panel_Main.TabIndex = 2;
            // 
            // statusBar1
            // 
            this.statusBar1.Location = new System.Drawing.Point(0, 539);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanel1});
            this.statusBar1.ShowPanels = true;
            this.statusBar1.Size = new System.Drawing.Size(684, 22);
            this.statusBar1.TabIndex = 16;
            this.statusBar1.Text = "statusBar1";
            // 
            // statusBarPanel1
            // 
            this.statusBarPanel1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.statusBarPanel1.Name = "statusBarPanel1";
            this.statusBarPanel1.Text = "statusBarPanel1";
            this.statusBarPanel1.Width = 667;
            // 
            // dlgControl_BoolValue_SelectOnlyUngrouped
            // 
            this.dlgControl_BoolValue_SelectOnlyUngrouped.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.dlgControl_BoolValue_SelectOnlyUngrouped.Location = new System.Drawing.Point(8, 480);
            this.dlgControl_BoolValue_SelectOnlyUngrouped.Name = "dlgControl_BoolValue_SelectOnlyUngrouped";
            this.dlgControl_BoolValue_SelectOnlyUngrouped.Size = new System.Drawing.Size(168, 23);
            this.dlgControl_BoolValue_SelectOnlyUngrouped.TabIndex = 17;
            // 
            // dlgControl_ActionButton_DuplicateOptionGroup
            // 
            this.dlgControl_ActionButton_DuplicateOptionGroup.ActionName = "Duplicate Option Group";
            this.dlgControl_ActionButton_DuplicateOptionGroup.FlatAppearance.BorderSize = 0;
            this.dlgControl_ActionButton_DuplicateOptionGroup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.dlgControl_ActionButton_DuplicateOptionGroup.ImageIndex = 2;
            this.dlgControl_ActionButton_DuplicateOptionGroup.ImageList = this.actionButtonsImageList;
            this.dlgControl_ActionButton_DuplicateOptionGroup.Location = new System.Drawing.Point(38, 10);
            this.dlgControl_ActionButton_DuplicateOptionGroup.Name = "dlgControl_ActionButton_DuplicateOptionGroup";
            this.dlgControl_ActionButton_DuplicateOptionGroup.Size = new System.Drawing.Size(24, 24);
            this.dlgControl_ActionButton_DuplicateOptionGroup.TabIndex = 23;
            this.dlgControl_ActionButton_DuplicateOptionGroup.Text = " ";
            // 
            // dlgControl_ActionButton_ClearGroup
            // 
            this.dlgControl_ActionButton_ClearGroup.ActionName = "Clear Group";
            this.dlgControl_ActionButton_ClearGroup.FlatAppearance.BorderSize = 0;
            this.dlgControl_ActionButton_ClearGroup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.dlgControl_ActionButton_ClearGroup.ImageIndex = 8;
            this.dlgControl_ActionButton_ClearGroup.ImageList = this.actionButtonsImageList;
            this.dlgControl_ActionButton_ClearGroup.Location = new System.Drawing.Point(128, 10);
            this.dlgControl_ActionButton_ClearGroup.Name = "dlgControl_ActionButton_ClearGroup";
            this.dlgControl_ActionButton_ClearGroup.Size = new System.Drawing.Size(24, 24);
            this.dlgControl_ActionButton_ClearGroup.TabIndex = 25;
            this.dlgControl_ActionButton_ClearGroup.Text = " ";
            // 
            // dlgControl_ActionButton_Save
            // 
            this.dlgControl_ActionButton_Save.ActionName = "Save";
            this.dlgControl_ActionButton_Save.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.dlgControl_ActionButton_Save.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.dlgControl_ActionButton_Save.Location = new System.Drawing.Point(488, 506);
            this.dlgControl_ActionButton_Save.Name = "dlgControl_ActionButton_Save";
            this.dlgControl_ActionButton_Save.Size = new System.Drawing.Size(90, 27);
            this.dlgControl_ActionButton_Save.TabIndex = 30;
            this.dlgControl_ActionButton_Save.Text = "Save";
            // 
            // dlgControl_BoolValue_RemoveMode
            // 
            this.dlgControl_BoolValue_RemoveMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.dlgControl_BoolValue_RemoveMode.Location = new System.Drawing.Point(8, 509);
            this.dlgControl_BoolValue_RemoveMode.Name = "dlgControl_BoolValue_RemoveMode";
            this.dlgControl_BoolValue_RemoveMode.Size = new System.Drawing.Size(168, 23);
            this.dlgControl_BoolValue_RemoveMode.TabIndex = 18;
            // 
            // dlgControl_ActionButton_AddGroup
            // 
            this.dlgControl_ActionButton_AddGroup.ActionName = "Add Group";
            this.dlgControl_ActionButton_AddGroup.FlatAppearance.BorderSize = 0;
            this.dlgControl_ActionButton_AddGroup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.dlgControl_ActionButton_AddGroup.ImageIndex = 4;
            this.dlgControl_ActionButton_AddGroup.ImageList = this.actionButtonsImageList;
            this.dlgControl_ActionButton_AddGroup.Location = new System.Drawing.Point(8, 10);
            this.dlgControl_ActionButton_AddGroup.Name = "dlgControl_ActionButton_AddGroup";
            this.dlgControl_ActionButton_AddGroup.Size = new System.Drawing.Size(24, 24);
            this.dlgControl_ActionButton_AddGroup.TabIndex = 22;
            this.dlgControl_ActionButton_AddGroup.Text = " ";
            // 
            // dlgControl_ActionButton_DeleteGroup
            // 
            this.dlgControl_ActionButton_DeleteGroup.ActionName = "Delete Group";
            this.dlgControl_ActionButton_DeleteGroup.FlatAppearance.BorderSize = 0;
            this.dlgControl_ActionButton_DeleteGroup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.dlgControl_ActionButton_DeleteGroup.ImageIndex = 3;
            this.dlgControl_ActionButton_DeleteGroup.ImageList = this.actionButtonsImageList;
            this.dlgControl_ActionButton_DeleteGroup.Location = new System.Drawing.Point(172, 10);
            this.dlgControl_ActionButton_DeleteGroup.Name = "dlgControl_ActionButton_DeleteGroup";
            this.dlgControl_ActionButton_DeleteGroup.Size = new System.Drawing.Size(24, 24);
            this.dlgControl_ActionButton_DeleteGroup.TabIndex = 24;
            this.dlgControl_ActionButton_DeleteGroup.Text = " ";
            this.dlgControl_ActionButton_DeleteGroup.Visible = false;
            // 
            // dlgControl_ActionButton_Import
            // 
            this.dlgControl_ActionButton_Import.ActionName = "Output";
            this.dlgControl_ActionButton_Import.FlatAppearance.BorderSize = 0;
            this.dlgControl_ActionButton_Import.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.dlgControl_ActionButton_Import.ImageIndex = 4;
            this.dlgControl_ActionButton_Import.ImageList = this.actionButtonsImageList;
            this.dlgControl_ActionButton_Import.Location = new System.Drawing.Point(202, 10);
            this.dlgControl_ActionButton_Import.Name = "dlgControl_ActionButton_Import";
            this.dlgControl_ActionButton_Import.Size = new System.Drawing.Size(24, 24);
            this.dlgControl_ActionButton_Import.TabIndex = 36;
            this.dlgControl_ActionButton_Import.Text = " ";
            this.dlgControl_ActionButton_Import.Visible = false;
            // 
            // dlgControl_ActionButton_CloneToOtherGroupType
            // 
            this.dlgControl_ActionButton_CloneToOtherGroupType.ActionName = "Copy To";
            this.dlgControl_ActionButton_CloneToOtherGroupType.FlatAppearance.BorderSize = 0;
            this.dlgControl_ActionButton_CloneToOtherGroupType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.dlgControl_ActionButton_CloneToOtherGroupType.ImageIndex = 5;
            this.dlgControl_ActionButton_CloneToOtherGroupType.ImageList = this.actionButtonsImageList;
            this.dlgControl_ActionButton_CloneToOtherGroupType.Location = new System.Drawing.Point(68, 10);
            this.dlgControl_ActionButton_CloneToOtherGroupType.Name = "dlgControl_ActionButton_CloneToOtherGroupType";
            this.dlgControl_ActionButton_CloneToOtherGroupType.Size = new System.Drawing.Size(24, 24);
            this.dlgControl_ActionButton_CloneToOtherGroupType.TabIndex = 37;
            this.dlgControl_ActionButton_CloneToOtherGroupType.Text = "Copy To";
            // 
            // dlgControl_ActionButton_Consolidate
            // 
            this.dlgControl_ActionButton_Consolidate.ActionName = "Consolidate Groups";
            this.dlgControl_ActionButton_Consolidate.FlatAppearance.BorderSize = 0;
            this.dlgControl_ActionButton_Consolidate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.dlgControl_ActionButton_Consolidate.ImageIndex = 6;
            this.dlgControl_ActionButton_Consolidate.ImageList = this.actionButtonsImageList;
            this.dlgControl_ActionButton_Consolidate.Location = new System.Drawing.Point(98, 10);
            this.dlgControl_ActionButton_Consolidate.Name = "dlgControl_ActionButton_Consolidate";
            this.dlgControl_ActionButton_Consolidate.Size = new System.Drawing.Size(24, 24);
            this.dlgControl_ActionButton_Consolidate.TabIndex = 38;
            this.dlgControl_ActionButton_Consolidate.Text = "Consolidate Groups";
            // 
            // dlgControl_ActionButton_Output
            // 
            this.dlgControl_ActionButton_Output.ActionName = "Output";
            this.dlgControl_ActionButton_Output.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.dlgControl_ActionButton_Output.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.dlgControl_ActionButton_Output.Location = new System.Drawing.Point(585, 467);
            this.dlgControl_ActionButton_Output.Name = "dlgControl_ActionButton_Output";
            this.dlgControl_ActionButton_Output.Size = new System.Drawing.Size(90, 27);
            this.dlgControl_ActionButton_Output.TabIndex = 39;
            this.dlgControl_ActionButton_Output.Text = "Output";
            // 
            // dlgControl_ActionButton_LevelUp
            // 
            this.dlgControl_ActionButton_LevelUp.ActionName = "<replace with ObjectAction.Name>";
            this.dlgControl_ActionButton_LevelUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dlgControl_ActionButton_LevelUp.FlatAppearance.BorderSize = 0;
            this.dlgControl_ActionButton_LevelUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.dlgControl_ActionButton_LevelUp.ImageIndex = 10;
            this.dlgControl_ActionButton_LevelUp.ImageList = this.actionButtonsImageList;
            this.dlgControl_ActionButton_LevelUp.Location = new System.Drawing.Point(618, 10);
            this.dlgControl_ActionButton_LevelUp.Name = "dlgControl_ActionButton_LevelUp";
            this.dlgControl_ActionButton_LevelUp.Size = new System.Drawing.Size(24, 24);
            this.dlgControl_ActionButton_LevelUp.TabIndex = 40;
            this.dlgControl_ActionButton_LevelUp.Text = " ";
            // 
            // dlgControl_ActionButton_LevelDown
            // 
            this.dlgControl_ActionButton_LevelDown.ActionName = "<replace with ObjectAction.Name>";
            this.dlgControl_ActionButton_LevelDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dlgControl_ActionButton_LevelDown.FlatAppearance.BorderSize = 0;
            this.dlgControl_ActionButton_LevelDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.dlgControl_ActionButton_LevelDown.ImageIndex = 9;
            this.dlgControl_ActionButton_LevelDown.ImageList = this.actionButtonsImageList;
            this.dlgControl_ActionButton_LevelDown.Location = new System.Drawing.Point(648, 10);
            this.dlgControl_ActionButton_LevelDown.Name = "dlgControl_ActionButton_LevelDown";
            this.dlgControl_ActionButton_LevelDown.Size = new System.Drawing.Size(24, 24);
            this.dlgControl_ActionButton_LevelDown.TabIndex = 41;
            this.dlgControl_ActionButton_LevelDown.Text = " ";
            // 
            // dlgControl_ActionButton_AutoGroup
            // 
            this.dlgControl_ActionButton_AutoGroup.ActionName = "Auto Group";
            this.dlgControl_ActionButton_AutoGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.dlgControl_ActionButton_AutoGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.dlgControl_ActionButton_AutoGroup.Location = new System.Drawing.Point(489, 467);
            this.dlgControl_ActionButton_AutoGroup.Name = "dlgControl_ActionButton_AutoGroup";
            this.dlgControl_ActionButton_AutoGroup.Size = new System.Drawing.Size(90, 27);
            this.dlgControl_ActionButton_AutoGroup.TabIndex = 42;
            this.dlgControl_ActionButton_AutoGroup.Text = "Auto Group";
            this.dlgControl_ActionButton_AutoGroup.Visible = false;
            // 
            // dlgControl_ActionButton_ActivateOption
            // 
            this.dlgControl_ActionButton_ActivateOption.ActionName = "Activate Option";
            this.dlgControl_ActionButton_ActivateOption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.dlgControl_ActionButton_ActivateOption.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.dlgControl_ActionButton_ActivateOption.Location = new System.Drawing.Point(392, 509);
            this.dlgControl_ActionButton_ActivateOption.Name = "dlgControl_ActionButton_ActivateOption";
            this.dlgControl_ActionButton_ActivateOption.Size = new System.Drawing.Size(10, 10);
            this.dlgControl_ActionButton_ActivateOption.TabIndex = 43;
            this.dlgControl_ActionButton_ActivateOption.Text = "Activate Option";
            this.dlgControl_ActionButton_ActivateOption.Visible = false;
            // 
            // OptionGroupingDialog
            // 
            this.AcceptButton = null;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.CancelButton = null;
            this.ClientSize = new System.Drawing.Size(684, 561);
            this.Controls.Add(this.dlgControl_ActionButton_ActivateOption);
            this.Controls.Add(this.dlgControl_ActionButton_AutoGroup);
            this.Controls.Add(this.dlgControl_ActionButton_LevelUp);
            this.Controls.Add(this.dlgControl_ActionButton_LevelDown);
            this.Controls.Add(this.dlgControl_ActionButton_Output);
            this.Controls.Add(this.dlgControl_ActionButton_Consolidate);
            this.Controls.Add(this.dlgControl_ActionButton_CloneToOtherGroupType);
            this.Controls.Add(this.dlgControl_ActionButton_Import);
            this.Controls.Add(this.dlgControl_ActionButton_AddGroup);
            this.Controls.Add(this.dlgControl_ActionButton_DeleteGroup);
            this.Controls.Add(this.dlgControl_ActionButton_DuplicateOptionGroup);
            this.Controls.Add(this.dlgControl_BoolValue_RemoveMode);
            this.Controls.Add(this.dlgControl_ActionButton_Save);
            this.Controls.Add(this.dlgControl_ActionButton_ClearGroup);
            this.Controls.Add(this.dlgControl_BoolValue_SelectOnlyUngrouped);
            this.Controls.Add(this.statusBar1);
            this.Controls.Add(this.panel_Main);
            this.Controls.Add(this.dlgControl_BoolValue_RetainSelectedOrder);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsResizeable = true;
            this.Margin = new System.Windows.Forms.Padding(8);
            this.MinimumSize = new System.Drawing.Size(490, 352);
            this.Name = "OptionGroupingDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Controls.SetChildIndex(this.dlgControl_BoolValue_RetainSelectedOrder, 0);
            this.Controls.SetChildIndex(this.panel_Main, 0);
            this.Controls.SetChildIndex(this.statusBar1, 0);
            this.Controls.SetChildIndex(this.dlgControl_BoolValue_SelectOnlyUngrouped, 0);
            this.Controls.SetChildIndex(this.dlgControl_ActionButton_ClearGroup, 0);
            this.Controls.SetChildIndex(this.dlgControl_ActionButton_Save, 0);
            this.Controls.SetChildIndex(this.dlgControl_BoolValue_RemoveMode, 0);
            this.Controls.SetChildIndex(this.dlgControl_ActionButton_DuplicateOptionGroup, 0);
            this.Controls.SetChildIndex(this.dlgControl_ActionButton_DeleteGroup, 0);
            this.Controls.SetChildIndex(this.dlgControl_ActionButton_AddGroup, 0);
            this.Controls.SetChildIndex(this.dlgControl_ActionButton_Import, 0);
            this.Controls.SetChildIndex(this.dlgControl_ActionButton_CloneToOtherGroupType, 0);
            this.Controls.SetChildIndex(this.dlgControl_ActionButton_Consolidate, 0);
            this.Controls.SetChildIndex(this.dlgControl_ActionButton_Output, 0);
            this.Controls.SetChildIndex(this.dlgControl_ActionButton_LevelDown, 0);
            this.Controls.SetChildIndex(this.dlgControl_ActionButton_LevelUp, 0);
            this.Controls.SetChildIndex(this.okButton, 0);
            this.Controls.SetChildIndex(this.cancelButton, 0);
            this.Controls.SetChildIndex(this.checkBox_AutoDisplayDialog, 0);
            this.Controls.SetChildIndex(this.dlgControl_ActionButton_AutoGroup, 0);
            this.Controls.SetChildIndex(this.dlgControl_ActionButton_ActivateOption, 0);
            this.panel_ListView.ResumeLayout(false);
            this.panel_ListView.PerformLayout();
            this.panel_ListBox.ResumeLayout(false);
            this.panel_Main.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        
        #region Overridden Methods

        /// <summary>
        /// Attaches the dialog controls to their display properties.
        /// </summary>
        public override void AttachControlsToProperties()
        {
            // Binds the list to the display property named "DialogTrussListView". AllowedToRefresh
            // starts as true so the first refresh fills the list.
            dlgControl_ListView.AllowedToRefresh = true;
            dlgControl_ListView.AttachedPropertyName = "DialogTrussListView";
        }

        /// <summary>
        /// Refreshes all the child controls.
        /// </summary>
        /// <param name="coll">The coll.</param>
        /// <param name="dlgCtrl">dialog control.</param>
        protected override void RefreshChildControls(IEnumerable coll, Control dlgCtrl)
        {
            // The base refresh runs first. The tree, the list highlighting and the enabled states
            // are then rebuilt from the refreshed display properties.
            base.RefreshChildControls(coll, dlgCtrl);
            UpdateTreeView();
            UpdateListView();
            EnableChildControls();
            if (dlgControl_ListView != null)
            {
                // ListView_SelectedIndexChanged turns this flag off while a selection is being
                // written back, so it is switched on again here after every full refresh.
                dlgControl_ListView.AllowedToRefresh = true;
            }
        }

        /// <summary>
        /// Handles a custom key command.
        /// </summary>
        /// <param name="msg">The keyboard message object (ref).</param>
        /// <param name="keyData">The key data enumeration for the key.</param>
        /// <returns>True / false value on whether the key event was processed.</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Returning false while a node label is being edited leaves Backspace unprocessed as a
            // command key, so the key reaches the edit box.
            if (keyData.Equals(Keys.Back) && treeView1.LabelEdit)
            {
                return false;
            }

            // menuItem_RemoveTruss.Enabled mirrors the RemoveTruss button, as set in
            // EnableChildControls. Delete therefore removes trusses only when that action is
            // available and no rename is in progress; returning true marks the key as handled.
            if (keyData.Equals(Keys.Delete) && menuItem_RemoveTruss.Enabled && !treeView1.LabelEdit)
            {
                dlgControl_ActionButton_RemoveTruss.PerformClick();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion Overridden Methods

        /// <summary>
        /// Loads properties that are not a part of the Attach definition
        /// </summary>
        protected void LoadManuallyAttachedProperties()
        {
            // Reads three stored YesNo flags into the checkboxes. The method dereferences the cast
            // result without a check, so the attached properties must be a
            // DisplayOptionGroupCollectionParent.
            DisplayOptionGroupCollectionParent display = AttachedDisplayProperties as DisplayOptionGroupCollectionParent;
            dlgControl_BoolValue_SelectOnlyUngrouped.Checked = display.SelectOnlyUngrouped.Value;
            dlgControl_BoolValue_RetainSelectedOrder.Checked = display.DisplayRetainSelectedOrder.Value;
            dlgControl_BoolValue_RemoveMode.Checked = display.RemoveMode.Value;
        }

        /// <summary>
        /// Enables the child controls.
        /// </summary>
        /// <param name="parent">The parent.</param>
        private void EnableChildControls(Control parent)
        {
            // Walks every nested control depth first. Each action button that has an Action takes
            // that action's Enabled value, and buttons without an Action keep their current state.
            // The recursion reaches buttons inside panel_ListView as well as those on the form.
            foreach (Control ctrl in parent.Controls)
            {
                DlgControl_ActionButton actBtn = ctrl as DlgControl_ActionButton;
                if (actBtn?.Action != null)
                {
                    actBtn.Enabled = actBtn.Action.Enabled;
                }

                EnableChildControls(ctrl);
            }
        }

        /// <summary>
        /// Enables the child controls.
        /// </summary>
        private void EnableChildControls()
        {
            // EnableActions runs before the walk so each Action's Enabled value reflects the
            // current selection and mode before the buttons copy it.
            DisplayOptionGroupCollectionParent displayProps = AttachedDisplayProperties as DisplayOptionGroupCollectionParent;
            if (displayProps != null)
            {
                displayProps.EnableActions();
            }

            EnableChildControls(this);
            if (contextMenu_TreeView != null)
            {
                // Each tree menu item is both enabled and made visible only when its button is
                // enabled, so an unavailable command is hidden from the context menu instead of
                // shown grayed.
                menuItem_AddGroup.Enabled = menuItem_AddGroup.Visible = dlgControl_ActionButton_AddGroup.Enabled;
                menuItem_DeleteGroup.Enabled = menuItem_DeleteGroup.Visible = dlgControl_ActionButton_DeleteGroup.Enabled;
                menuItem_DuplicateOptionGroup.Enabled = menuItem_DuplicateOptionGroup.Visible = dlgControl_ActionButton_DuplicateOptionGroup.Enabled;
                menuItem_CloneToOtherGroupType.Enabled = menuItem_CloneToOtherGroupType.Visible = dlgControl_ActionButton_CloneToOtherGroupType.Enabled;
                menuItem_Consolidate.Enabled = menuItem_Consolidate.Visible = dlgControl_ActionButton_Consolidate.Enabled;
                menuItem_ImportPCL.Enabled = menuItem_ImportPCL.Visible = dlgControl_ActionButton_Import.Enabled;
                menuItem_ClearGroup.Enabled = menuItem_ClearGroup.Visible = dlgControl_ActionButton_ClearGroup.Enabled;

                DisplayOptionGroupCollectionParent input = displayProps as DisplayOptionGroupCollectionParent;
                if (input != null)
                {
                    // Rename is offered for an option group only when the parent has no options,
                    // and for a truss group at any time.
                    menuItem_RenameNode.Visible = 
                        menuItem_RenameNode.Enabled = 
                        (input.Selected is DisplayOptionGroup && !input.HasOptions) || input.Selected is DisplayOptionTrussGroup;

                    if (input.Selected is DisplayOptionTrussGroupCollection trussGroupCollection)
                    {
                        // Takes the first SystemTrussGroupingType value that differs from the
                        // selected collection's type. For example, with a two-value enum and the
                        // first value selected, the second value's name is substituted into the
                        // clone button's format string.
                        var type = Enum.GetValues(typeof(SystemTrussGroupingType))
                            .Cast<SystemTrussGroupingType>()
                            .First(x => x != trussGroupCollection.GroupType);
                        string buttonText = string.Format(dlgControl_ActionButton_CloneToOtherGroupType.ActionName, type.ToString());
                        menuItem_CloneToOtherGroupType.Text = buttonText;
                        toolTips.SetToolTip(dlgControl_ActionButton_CloneToOtherGroupType, buttonText);
                    }
                }

                // The list menu items follow the same rule: shown and enabled only when their
                // buttons are enabled.
                if (contextMenu_ListView != null)
                {
                    menuItem_RemoveTruss.Enabled = menuItem_RemoveTruss.Visible = dlgControl_ActionButton_RemoveTruss.Enabled;
                    menuItem_EditQuantity.Enabled = menuItem_EditQuantity.Visible = dlgControl_ActionButton_EditQuantity.Enabled;
                }

                var optionGroupCollectionParent = AttachedDisplayProperties as DisplayOptionGroupCollectionParent;
                // When the display properties or either checkbox is missing, the status text and
                // checkbox states below are left unchanged.
                if (optionGroupCollectionParent == null || dlgControl_BoolValue_SelectOnlyUngrouped == null ||
                    dlgControl_BoolValue_RetainSelectedOrder == null)
                {
                    return;
                }

                statusBarPanel1.Text = optionGroupCollectionParent.StatusBarText;
                // In remove mode the "select only ungrouped" choice is disabled and grayed.
                if (optionGroupCollectionParent.RemoveMode)
                {
                    dlgControl_BoolValue_SelectOnlyUngrouped.Enabled = false;
                    dlgControl_BoolValue_SelectOnlyUngrouped.ForeColor = SystemColors.GrayText;

                    // Have to refresh statusBar1 otherwise silver border appears after selecting item in list
                    statusBar1.Refresh();
                }
                else
                {
                    dlgControl_BoolValue_SelectOnlyUngrouped.Enabled = true;
                    dlgControl_BoolValue_SelectOnlyUngrouped.ForeColor = ForeColor;

                    // Have to refresh statusBar1 otherwise silver border appears after selecting item in list
                    statusBar1.Refresh();
                }

                // Retaining the selected order is available only while a single truss group is
                // selected in the tree.
                if (!(optionGroupCollectionParent.Selected is DisplayOptionTrussGroup))
                {
                    dlgControl_BoolValue_RetainSelectedOrder.Enabled = false;
                    dlgControl_BoolValue_RetainSelectedOrder.ForeColor = SystemColors.GrayText;
                }
                else
                {
                    dlgControl_BoolValue_RetainSelectedOrder.Enabled = true;
                    dlgControl_BoolValue_RetainSelectedOrder.ForeColor = ForeColor;
                }
            }
        }

        /// <summary>
        /// Updates the tree view.
        /// </summary>
        private void UpdateTreeView()
        {
            // A pending dontRefreshTree is cleared even when the skip is caused by isRefreshing.
            // For example, BeforeSelect sets the flag, the next call returns and clears it, and
            // the call after that rebuilds.
            if (isRefreshing || dontRefreshTree)
            {
                dontRefreshTree = false;
                return;
            }

            // Marks the rebuild so that the SelectedNode assignment below does not run
            // TreeView1_BeforeSelect's update logic.
            isRefreshing = true;
            if (treeView1 != null)
            {
                DisplayOptionGroupCollectionParent displayProps = AttachedDisplayProperties as DisplayOptionGroupCollectionParent;

                if (displayProps != null)
                {
                    treeView1.BeginUpdate();
                    // Keeps a copy of the old nodes so that expansion state can be restored by
                    // matching tags with FindTreeNodeByTag after the tree is cleared.
                    TreeView oldTree = CloneTreeView(treeView1);
                    treeView1.Nodes.Clear();

                    // In option mode each option detail becomes a root node. Inactive child
                    // options become plain nodes, and an active child is replaced by the group
                    // subtree of the first DisplayOptionGroup in that collection.
                    if (displayProps.HasOptions)
                    {
                        foreach (DisplayOptionGroupCollection opt in displayProps)
                        {
                            foreach (OptionDetailListItem detailListItem in opt.OptionDetails)
                            {
                                TreeNode parentNode = new TreeNode(detailListItem.Name)
                                {
                                    Tag = detailListItem
                                };

                                treeView1.Nodes.Add(parentNode);

                                foreach (OptionDetailListItem childOption in detailListItem.Children)
                                {
                                    if (!childOption.IsActiveOption)
                                    {
                                        TreeNode childNode = new TreeNode(childOption.Name)
                                        {
                                            Tag = childOption
                                        };

                                        parentNode.Nodes.Add(childNode);
                                    }
                                    else
                                    {
                                        // Every active child in the same collection receives a
                                        // subtree built from this same first DisplayOptionGroup.
                                        // When the collection has no DisplayOptionGroup, nothing
                                        // is added for that child.
                                        DisplayOptionGroup group = (DisplayOptionGroup)opt.FirstOrDefault(item => item is DisplayOptionGroup);

                                        if (group != null)
                                        {
                                            TreeNode groupNode = AddGroupNode(group, oldTree);
                                            parentNode.Nodes.Add(groupNode);
                                            // Group nodes in option mode are always expanded.
                                            // Their parent option node opens only when that group
                                            // is the current selection.
                                            groupNode.Expand();

                                            if (displayProps.Selected == group)
                                            {
                                                parentNode.Expand();
                                            }
                                        }
                                    }
                                }

                                // A root stays open after a rebuild if the node with the same tag
                                // was open before, or if ShouldExpand was set by the expand and
                                // collapse handlers.
                                TreeNode prevNode = FindTreeNodeByTag(oldTree.Nodes, parentNode.Tag);

                                if ((prevNode?.IsExpanded ?? false) || ((OptionDetailListItem)parentNode.Tag).ShouldExpand)
                                {
                                    parentNode.Expand();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without options, each group collection gets one root labeled with the
                        // job name, and its groups are added through AddGroupNode. These roots are
                        // always expanded.
                        foreach (DisplayOptionGroupCollection optionGroupCollection in displayProps)
                        {
                            TreeNode optionCollectionNode = new TreeNode(displayProps.JobName);
                            treeView1.Nodes.Add(optionCollectionNode);
                            optionCollectionNode.Tag = optionGroupCollection;
                            foreach (DisplayOptionGroup dispOptGroup in optionGroupCollection)
                            {
                                optionCollectionNode.Nodes.Add(AddGroupNode(dispOptGroup, oldTree));
                            }

                            optionCollectionNode?.Expand();
                        }
                    }

                    object selectedObj = displayProps.Selected;
                    // Reselects the node whose tag is the current Selected object, or clears the
                    // selection when no node has it. BeforeSelect returns early here because
                    // isRefreshing is still set.
                    treeView1.SelectedNode = FindTreeNodeByTag(treeView1.Nodes, selectedObj);
                    statusBarPanel1.Text = displayProps.StatusBarText;
                    // Moves the stored sort column and order onto the list's sorter only when they
                    // differ. The two enum types are compared through their short values, so their
                    // numeric values are treated as matching.
                    if (displayProps.SortColumn != dlgControl_ListView.ContainedListView.ListViewSorter.SortColumn ||
                        displayProps.SortOrder != (SortTrussOrder)(short)dlgControl_ListView.ContainedListView.ListViewSorter.Order)
                    {
                        dlgControl_ListView.ContainedListView.ListViewSorter.Order = (SortOrder)displayProps.SortOrder;
                        dlgControl_ListView.ContainedListView.ListViewSorter.SortColumn =
                            displayProps.SortColumn;
                    }

                    treeView1.EndUpdate();
                }
            }

            // Cleared only at the end, so selection events raised during the rebuild are ignored.
            isRefreshing = false;
        }

        /// <summary>
        /// Updates the list view.
        /// </summary>
        private void UpdateListView()
        {
            // Returns without change when the list or its items do not exist yet.
            ListView.ListViewItemCollection items = dlgControl_ListView?.ContainedListView?.Items;
            if (items == null)
            {
                return;
            }

            var optionGroupCollectionParent = AttachedDisplayProperties as DisplayOptionGroupCollectionParent;
            // Only in legacy grid mode, each row whose second column text is not "0" gets the
            // additional quantity highlight. For example, a row showing "2" is highlighted, and a
            // row showing "0" keeps its current color.
            if (optionGroupCollectionParent != null && optionGroupCollectionParent.InLegacyGridMode)
            {
                foreach (ListViewItem lstItem in items)
                {
                    if (lstItem.SubItems[1].Text != "0")
                    {
                        lstItem.BackColor = AdditionalQuantityHighlightColor;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the tree node by tag.
        /// </summary>
        /// <param name="nodes">The nodes.</param>
        /// <param name="tagObject">The tag object.</param>
        /// <returns>TreeNode that contains tagObject, or null if not found.</returns>
        private TreeNode FindTreeNodeByTag(TreeNodeCollection nodes, object tagObject)
        {
            // A null collection yields null, which lets callers pass the nodes of an empty tree.
            if (nodes == null)
            {
                return null;
            }

            TreeNode foundNode = null;
            // Searches depth first in node order and compares tags by reference, returning the
            // first match. A match deep under the first root is therefore found before a match on
            // the second root.
            foreach (TreeNode node in nodes)
            {
                if (node.Tag == tagObject)
                {
                    foundNode = node;
                }
                else if (node.Nodes.Count > 0)
                {
                    foundNode = FindTreeNodeByTag(node.Nodes, tagObject);
                }

                if (foundNode != null)
                {
                    break;
                }
            }

            return foundNode;
        }

        /// <summary>
        /// Creates a copy of the tree view, keeping the expanded state of its nodes.
        /// </summary>
        /// <param name="tv">The tv.</param>
        /// <returns>A TreeView object that contains the copy.</returns>
        private TreeView CloneTreeView(TreeView tv)
        {
            // Each root is cloned together with its subtree. Expansion is copied for children and
            // grandchildren by index, so the clone's structure must match the source. The copy is
            // used only for tag lookups of expansion state.
            TreeView newTreeView = new TreeView();
            foreach (TreeNode sourceNode in tv.Nodes)
            {
                TreeNode destinationNode = sourceNode.Clone() as TreeNode;
                for (int i = 0; i < sourceNode.Nodes.Count; i++)
                {
                    TreeNode sourceChildNode = sourceNode.Nodes[i];
                    if (sourceChildNode.IsExpanded)
                    {
                        destinationNode.Nodes[i].Expand();
                    }

                    for (int t = 0; t < sourceChildNode.Nodes.Count; t++)
                    {
                        if (sourceChildNode.Nodes[t].IsExpanded)
                        {
                            destinationNode.Nodes[i].Nodes[t].Expand();
                        }
                    }
                }

                newTreeView.Nodes.Add(destinationNode);
            }

            return newTreeView;
        }

        /// <summary>
        /// Saves the indices that were previously selected..
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The arguments associated with sender.</param>
        private void SaveSelectedIndices(object sender, EventArgs e)
        {
            // Replaces the previous snapshot with an array sized to the current selection, which
            // is empty when nothing is selected.
            _temporaryIndexList = new int[dlgControl_ListView.ContainedListView.SelectedIndices.Count];
            dlgControl_ListView.ContainedListView.SelectedIndices.CopyTo(_temporaryIndexList, 0);
        }

        /// <summary>
        /// Focus on the control (used to stop deselection of last index selection in ListView after clicking an action button).
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The arguments associated with sender.</param>
        private void Focus(object sender, EventArgs e)
        {
            // The list regains focus before the check, because a click on an action button can
            // leave it with no selected item.
            dlgControl_ListView.Focus();

            // On click, the mouse can automatically select an item at an unclicked position.
            // This handles the loss of selection on the most recent item.
            if (dlgControl_ListView.ContainedListView.SelectedIndices.Count == 0)
            {
                // Restores the snapshot only when the selection is empty; any selection that is
                // still present is kept.
                foreach (int i in _temporaryIndexList)
                {
                    dlgControl_ListView.ContainedListView.SelectedIndices.Add(i);
                }
            }

            // Re-syncs the buttons and menus with the restored selection.
            EnableChildControls();
        }

        #region ListView Event Handlers

        /// <summary>
        /// Handles when a column is clicked.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The arguments associated with sender.</param>
        private void ListView_ColumnClickEventHandler(object sender, ColumnClickEventArgs e)
        {
            // Copies the sorter's current order and column into the display properties.
            // UpdateTreeView compares these same values with the sorter and finds them equal on
            // the next rebuild.
            DisplayOptionGroupCollectionParent displayProps = AttachedDisplayProperties as DisplayOptionGroupCollectionParent;
            if (displayProps != null)
            {
                displayProps.SortOrder = (SortTrussOrder)(short)dlgControl_ListView.ContainedListView.ListViewSorter.Order;
                displayProps.SortColumn = dlgControl_ListView.ContainedListView.ListViewSorter.SortColumn;
            }
        }

        /// <summary>
        /// Handles when an item is moved in the ListView.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The arguments associated with sender.</param>
        private void ListView_ItemDragged(object sender, ItemDragEventArgs e)
        {
            DisplayOptionGroupCollectionParent displayProps = AttachedDisplayProperties as DisplayOptionGroupCollectionParent;
            if (displayProps != null)
            {
                // A manual drag reorders rows by hand, so the stored sort order is reset and the
                // dragged order is no longer replaced by a column sort.
                displayProps.SortOrder = SortTrussOrder.None;
            }
        }

        #endregion ListView Event Handlers

        /// <summary>
        /// Handles when the ListView is double-clicked.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The arguments associated with sender.</param>
        private void ListView_DoubleClick(object sender, EventArgs e)
        {
            // PerformClick raises Click only when the button can be selected, so a double-click
            // edits the quantity only while that button is visible and enabled.
            dlgControl_ActionButton_EditQuantity.PerformClick();
        }

        #region TreeView Event Handlers

        /// <summary>
        /// Handles the double-click of the TreeView.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The arguments associated with sender.</param>
        private void TreeView_DoubleClick(object sender, EventArgs e)
        {
            // Only a Combo option reacts to a double-click. The hidden activate button is shown
            // for the moment of the click, because PerformClick does nothing on an invisible
            // button.
            DisplayOptionGroupCollectionParent displayProps = containedDisplayProperties as DisplayOptionGroupCollectionParent;

            if (displayProps != null)
            {
                OptionDetailListItem selectedItem = displayProps.Selected as OptionDetailListItem;

                if (selectedItem != null)
                {
                    if (selectedItem.OptionType == OptionType.Combo)
                    {
                        dlgControl_ActionButton_ActivateOption.Visible = true;
                        dlgControl_ActionButton_ActivateOption.PerformClick();
                        dlgControl_ActionButton_ActivateOption.Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the BeforeExpand event of the treeView1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.TreeViewCancelEventArgs"/> instance containing the event data.</param>
        private void treeView1_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // The flag is set on the currently selected option, not on e.Node, and only for
            // Elevation options. UpdateTreeView reads ShouldExpand to reopen root nodes after a
            // rebuild.
            DisplayOptionGroupCollectionParent displayProps = containedDisplayProperties as DisplayOptionGroupCollectionParent;

            if (displayProps != null)
            {
                OptionDetailListItem selectedItem = displayProps.Selected as OptionDetailListItem;

                if (selectedItem != null)
                {
                    if (selectedItem.OptionType == OptionType.Elevation)
                    {
                        selectedItem.ShouldExpand = true;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the BeforeCollapse event of the treeView1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.TreeViewCancelEventArgs"/> instance containing the event data.</param>
        private void treeView1_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // Mirrors the expand handler: collapsing clears ShouldExpand on the selected Elevation
            // option, so the next rebuild leaves its root closed unless it was open in the old
            // tree.
            DisplayOptionGroupCollectionParent displayProps = containedDisplayProperties as DisplayOptionGroupCollectionParent;

            if (displayProps != null)
            {
                OptionDetailListItem selectedItem = displayProps.Selected as OptionDetailListItem;

                if (selectedItem != null)
                {
                    if (selectedItem.OptionType == OptionType.Elevation)
                    {
                        selectedItem.ShouldExpand = false;
                    }
                }
            }
        }

        #endregion TreeView Event Handlers

        #region OptionGroupingDialog Event Handlers

        /// <summary>
        /// Handles when an object is being dragged over the ListView.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="drgevent">The argument associated with sender.</param>
        private void ListView_DragOver(object sender, DragEventArgs drgevent)
        {
            // Dropping onto the list is refused unless a single truss group is selected in the
            // tree; only that case allows a move.
            SuspendLayout();

            drgevent.Effect = DragDropEffects.None;

            DisplayOptionGroupCollectionParent seldspprops = containedDisplayProperties as DisplayOptionGroupCollectionParent;
            if (seldspprops != null && seldspprops.Selected is DisplayOptionTrussGroup)
            {
                drgevent.Effect = DragDropEffects.Move;
            }

            ResumeLayout();
        }

        /// <summary>
        /// Handles the ListView_SelectedIndexChanged event.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="eventArgs">The argument associated with sender.</param>
        private void ListView_SelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            // Ignores selection changes raised while the tree or list is being refreshed from
            // code.
            if (isRefreshing)
            {
                return;
            }

            // If ListView_SelectedIndexChanged is raised because the tree, the allow refresh of the listview can cause the
            // the listview contents not to be refreshed at the correct time.
            dlgControl_ListView.AllowedToRefresh = false;
            // AllowedToRefresh is switched off before the write back so the list is not refilled
            // in the middle of it. RefreshChildControls switches it on again.
            UpdatePropertyOrderAndSelection();
        }

        /// <summary>
        /// Updates the property order and selection.
        /// </summary>
        private void UpdatePropertyOrderAndSelection()
        {
            object propContext = containedDisplayProperties;
            if (propContext != null)
            {
                // Reads the bound DisplayPropertiesList through the list's property descriptor.
                // When any link in that chain is missing, the method does nothing.
                DisplayPropertiesList list = dlgControl_ListView?.CompatibleTypeDescriptorContext?.PropertyDescriptor?.GetValue(propContext) as DisplayPropertiesList;
                if (list != null)
                {
                    // Items are read from listClone after list is cleared, so listClone must keep
                    // its own references to the entries.
                    DisplayPropertiesList listClone = new DisplayPropertiesList(list);
                    list.Clear();
                    // Rebuilds list in the order the rows are displayed, using each row's Tag as
                    // an index into the clone and then renumbering the Tag. For example, with
                    // [A,B,C] shown as tags 2,0,1, the list becomes [C,A,B] and the tags become
                    // 0,1,2. Rows whose tag is out of range are dropped.
                    foreach (ListViewItem lvItem in dlgControl_ListView.ContainedListView.Items)
                    {
                        // Index holds the mapped index of its true list position
                        int index = (int)lvItem.Tag;

                        // Because items can be selected out of Index bounds, we have to check they're in range
                        // Also, for some reason, index does not have to match list index position, so it's perfectly legal
                        // to select an item above already selected ones.
                        if (lvItem.Index != -1 && index >= 0 && index < listClone.Count)
                        {
                            DisplayPropertiesBase display = (DisplayPropertiesBase)listClone[index];
                            lvItem.Tag = list.Count;
                            list.Add(display);
                        }
                    }

                    // Selected indices are copied only when no row was dropped. In that case the
                    // renumbered tags equal the row positions, so the list view's indices point at
                    // the right entries.
                    if (list.Count == dlgControl_ListView.ContainedListView.Items.Count)
                    {
                        // When list counts match, we can use SelectedIndices from CollectionEditor.
                        // Otherwise, the CollectionEditor will automatically populate the SelectedIndices based solely on list index
                        // This is why the sorting method differed for the CollectionEditor view and the Attached one until this workaround.
                        int[] selectedIndices = new int[dlgControl_ListView.ContainedListView.SelectedIndices.Count];
                        dlgControl_ListView.ContainedListView.SelectedIndices.CopyTo(selectedIndices, 0);
                        list.SelectedIndices = selectedIndices;
                    }

                    // The reordered list is written back through the descriptor and change
                    // listeners are notified before the enabled states are refreshed.
                    dlgControl_ListView.CompatibleTypeDescriptorContext.PropertyDescriptor.SetValue(propContext, list);
                    if (AttachedDisplayProperties.PropertyValueChanged != null)
                    {
                        AttachedDisplayProperties.PropertyValueChanged(AttachedDisplayProperties);
                    }

                    EnableChildControls();
                }
            }
        }

        /// <summary>
        /// Begins a drag operation on a TreeNode.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The argument associated with sender.</param>
        private void TreeView1_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Only nodes with a parent can be dragged; root nodes are ignored.
            if (!(e.Item is TreeNode nodeBeingDragged && nodeBeingDragged.Parent != null))
            {
                return;
            }

            // Selects and grays the dragged node while it moves. TreeView1_DragDrop restores the
            // text color of the selected node after the drop.
            treeView1.SelectedNode = nodeBeingDragged;
            nodeBeingDragged.BackColor = treeView1.BackColor;
            nodeBeingDragged.ForeColor = SystemColors.GrayText;
            treeView1.DoDragDrop(nodeBeingDragged, DragDropEffects.Move);
        }

        /// <summary>
        /// Determines whether the data object can be dropped...
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The argument associated with sender.</param>
        private void TreeView1_DragEnter(object sender, DragEventArgs e)
        {
            // Only a TreeNode payload whose node has a parent is accepted here. Other payloads
            // leave the effect unchanged and are judged in TreeView1_DragOver.
            TreeNode treeNode = (TreeNode)e.Data.GetData(typeof(TreeNode));
            if (null == treeNode || null == treeNode.Parent)
            {
                return;
            }

            if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
            {
                e.Effect = DragDropEffects.Move;
            }
        }

        /// <summary>
        /// Handles when an object is being dragged over the TreeView.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="drgevent">The argument associated with sender.</param>
        private void TreeView1_DragOver(object sender, DragEventArgs drgevent)
        {
            SuspendLayout();

            // Starts from no effect, so any case not matched below refuses the drop.
            drgevent.Effect = DragDropEffects.None;

            Point localPoint = treeView1.PointToClient(new Point(drgevent.X, drgevent.Y));
            TreeNode currentNode = treeView1.GetNodeAt(localPoint);
            if (currentNode != null)
            {
                string[] availableFormats = drgevent.Data.GetFormats();
                // The payload is taken from the first data format offered. A TreeNode means a node
                // is being moved inside the tree, and anything else is treated as trusses dragged
                // from the list.
                object dataObj = availableFormats.Length > 0 ? drgevent.Data.GetData(availableFormats[0]) : null;

                if (dataObj != null)
                {
                    bool dragAvailable = false;
                    bool dataIsTruss = false;

                    if (!(dataObj is TreeNode))
                    {
                        dataIsTruss = true;
                        // Trusses may drop onto a truss group that shares a parent with the
                        // selected truss group, or onto a truss group inside the selected truss
                        // group collection.
                        if (currentNode.Tag is DisplayOptionTrussGroup curGroup)
                        {
                            var seldspprops = AttachedDisplayProperties as DisplayOptionGroupCollectionParent;
                            if (seldspprops.Selected is DisplayOptionTrussGroup selectedGroup
                                && (object)selectedGroup.Parent == (object)curGroup.Parent)
                            {
                                dragAvailable = true;
                            }
                            else if (seldspprops.Selected is DisplayOptionTrussGroupCollection selectedCollection
                                && (object)curGroup.Parent == (object)selectedCollection)
                            {
                                dragAvailable = true;
                            }
                        }
                    }

                    if (!dataIsTruss)
                    {
                        // A dragged node may drop only onto a sibling of the same kind: a truss
                        // group onto a truss group, or an option group onto an option group, both
                        // under the same parent node.
                        var dragTrussNode = dataObj as TreeNode;
                        if (currentNode.Tag is DisplayOptionTrussGroup
                            && dragTrussNode.Tag is DisplayOptionTrussGroup
                            && currentNode.Parent == dragTrussNode.Parent)
                        {
                            dragAvailable = true;
                        }
                        else if (currentNode.Tag is DisplayOptionGroup
                            && dragTrussNode.Tag is DisplayOptionGroup
                            && currentNode.Parent == dragTrussNode.Parent)
                        {
                            dragAvailable = true;
                        }
                    }

                    if (dragAvailable)
                    {
                        // The target is highlighted by selecting it while isRefreshing is set, so
                        // BeforeSelect does not change the Selected object during the drag.
                        isRefreshing = true;
                        treeView1.SelectedNode = currentNode;
                        isRefreshing = false;
                        drgevent.Effect = DragDropEffects.Move;
                    }
                }
            }

            ResumeLayout();
        }

        /// <summary>
        /// Handles when the user drops an object on the TreeView.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="drgevent">The argument associated with sender.</param>
        private void TreeView1_DragDrop(object sender, DragEventArgs drgevent)
        {
            SuspendLayout();

            drgevent.Effect = DragDropEffects.None;
            Point localPoint = treeView1.PointToClient(new Point(drgevent.X, drgevent.Y));
            TreeNode currentNode = treeView1.GetNodeAt(localPoint);
            if (currentNode != null)
            {
                string[] availableFormats = drgevent.Data.GetFormats();
                object dataObj = availableFormats.Length > 0 ? drgevent.Data.GetData(availableFormats[0]) : null;

                if (dataObj != null)
                {
                    // The display properties perform the move using the payload and the target
                    // node. RefreshAllControls then rebuilds the dialog from the result.
                    DisplayOptionGroupCollectionParent displayProperties = (DisplayOptionGroupCollectionParent)AttachedDisplayProperties;
                    displayProperties.TreeView_DragDrop(dataObj, currentNode);

                    RefreshAllControls();
                    drgevent.Effect = DragDropEffects.Move;
                }
            }

            // Resets the gray text set in TreeView1_ItemDrag on whichever node is selected after
            // the refresh.
            treeView1.SelectedNode.ForeColor = SystemColors.MenuText;
            ResumeLayout();
        }

        /// <summary>
        /// Handles when the TreeView_Delete event is raised.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The argument associated with sender.</param>
        private void TreeView1_Delete(object sender, EventArgs e)
        {
            // Selecting the first root goes through TreeView1_BeforeSelect, which makes that
            // root's tag the Selected object before the enabled states are updated.
            treeView1.SelectedNode = treeView1.Nodes[0]; // this is done to force RefreshDialogControls to set the "checkedIndex" properly.
            EnableChildControls();
        }

        /// <summary>
        /// Handles when the TreeView_Clear event is raised.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The argument associated with sender.</param>
        private void TreeView1_Clear(object sender, EventArgs e)
        {
            // Only re-syncs the enabled states after the clear button's own action has run.
            EnableChildControls();
        }

        /// <summary>
        /// Handles when the mouse button is pressed on the TreeView.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The argument associated with sender.</param>
        private void TreeView1_MouseDown(object sender, MouseEventArgs e)
        {
            // Any mouse button selects the node under the pointer, including a right-click, so the
            // context menu acts on that node. A press on empty space keeps the current selection.
            TreeNode currentNode = treeView1.GetNodeAt(e.X, e.Y);
            if (currentNode == null)
            {
                return;
            }

            treeView1.SelectedNode = currentNode;

            // Enable or disable the buttons
            EnableChildControls();
        }

        /// <summary>
        /// Handles the BeforeSelect event for the TreeView.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The argument associated with sender.</param>
        private void TreeView1_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if (isRefreshing)
            {
                return;
            }

            // Set for the whole update so the list refill below does not trigger
            // ListView_SelectedIndexChanged's write back, and programmatic tree changes return
            // early.
            isRefreshing = true;

            DisplayOptionGroupCollectionParent displayProperties = AttachedDisplayProperties as DisplayOptionGroupCollectionParent;
            if (displayProperties != null)
            {
                // Only tags of these display types become the Selected object, and selecting one
                // also ends any rename mode. Nodes with other tags leave Selected unchanged.
                if (e.Node.Tag is DisplayOptionTrussGroup || e.Node.Tag is DisplayOptionTrussGroupCollection ||
                    e.Node.Tag is DisplayOptionGroup || e.Node.Tag is DisplayOptionGroupCollection ||
                    e.Node.Tag is DisplayOptionGroupCollectionParent || e.Node.Tag is OptionDetailListItem)
                {
                    displayProperties.Selected = e.Node.Tag;
                    treeView1.LabelEdit = false;
                }

                // Skips the next tree rebuild. Rebuilding while BeforeSelect is still running
                // would replace the node that is being selected.
                dontRefreshTree = true;
                if (displayProperties.PropertyValueChanged != null)
                {
                    displayProperties.PropertyValueChanged(displayProperties);
                }

                EnableChildControls();
                // Refills the list for the new selection, then sorts it again when a stored sort
                // order is in effect.
                dlgControl_ListView.RefreshControls();
                if (IsSorting)
                {
                    dlgControl_ListView.ContainedListView.ListViewItemSorter = dlgControl_ListView.ContainedListView.ListViewSorter;
                    dlgControl_ListView.ContainedListView.Sort();
                }

                // Highlighting runs after the refill because the refill replaces the rows.
                UpdateListView();
                statusBarPanel1.Text = displayProperties.StatusBarText;
            }

            isRefreshing = false;
        }

        /// <summary>
        /// Handles the after label edit.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The argument associated with sender.</param>
        private void TreeView1_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // A null label, as when the edit ends without a change, or a blank label restores the
            // saved text and cancels the edit.
            if (string.IsNullOrEmpty(e.Label?.Trim()))
            {
                e.Node.Text = _editedNodeText;
                e.CancelEdit = true;
                treeView1.LabelEdit = false;
                return;
            }

            string currentEdit = e.Label.Trim();
            bool valid = false;

            DisplayOptionGroupCollectionParent displayOptParent = (DisplayOptionGroupCollectionParent)AttachedDisplayProperties;
            DisplayOptionTrussGroup editedTruss = e.Node.Tag as DisplayOptionTrussGroup;

            // A truss group's new name is checked only against its sibling truss groups in the
            // collection that contains it. If no collection contains it, valid stays false and the
            // edit is rejected.
            if (editedTruss != null)
            {
                foreach (DisplayOptionGroupCollection parentItem in displayOptParent)
                {
                    foreach (DisplayOptionGroup groupItem in parentItem)
                    {
                        foreach (DisplayOptionTrussGroupCollection trussItem in groupItem)
                        {
                            if (((DisplayPropertiesCollection)trussItem).Contains(editedTruss))
                            {
                                valid = displayOptParent.ChildNameIsUnique(trussItem, currentEdit);
                                // The break leaves only the innermost loop; the loops over groups
                                // and collections go on.
                                break;
                            }
                        }
                    }
                }

                if (valid)
                {
                    editedTruss.Name = currentEdit;
                }
                else
                {
                    e.Node.Text = _editedNodeText;
                    e.CancelEdit = true;
                }
            }
            else
            {
                // An option group's new name must be unique within the option group collection
                // that holds it; otherwise the old text is restored.
                DisplayOptionGroup editedOptionGroup = e.Node.Tag as DisplayOptionGroup;
                if (editedOptionGroup != null)
                {
                    foreach (DisplayOptionGroupCollection item in displayOptParent)
                    {
                        if (((DisplayPropertiesCollection)item).Contains(editedOptionGroup))
                        {
                            valid = displayOptParent.ChildNameIsUnique(item, currentEdit);
                            break;
                        }
                    }

                    if (valid)
                    {
                        editedOptionGroup.Name = currentEdit;
                    }
                    else
                    {
                        e.Node.Text = _editedNodeText;
                        e.CancelEdit = true;
                    }
                }
            }

            // Rename mode ends and the saved text is cleared whether or not the new name was
            // accepted.
            treeView1.LabelEdit = false;
            _editedNodeText = string.Empty;
        }

        #endregion OptionGroupingDialog Event Handlers

        #region Context Menus Event Handlers

        /// <summary>
        /// Handles the Add Option Group menu item of the TreeView context menu.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The argument associated with sender.</param>
        private void MenuItem_AddOptionGroup_Click(object sender, EventArgs e)
        {
            // Menu commands forward to the matching action button so both run the same bound
            // action.
            dlgControl_ActionButton_AddGroup.PerformClick();
        }

        /// <summary>
        /// Handles the DuplicateOptionGroup event for the dlgControl_ActionButton_DuplicateOptionGroup button.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The argument associated with sender.</param>
        private void MenuItem_DuplicateOptionGroup_Click(object sender, EventArgs e)
        {
            dlgControl_ActionButton_DuplicateOptionGroup.PerformClick();
        }

        /// <summary>
        /// Handles the ClearOptionGroup event for the dlgControl_ActionButton_ClearGroup button.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The argument associated with sender.</param>
        private void MenuItem_ClearOptionGroup_Click(object sender, EventArgs e)
        {
            dlgControl_ActionButton_ClearGroup.PerformClick();
        }

        /// <summary>
        /// Handles the DeleteOptionGroup event for the dlgControl_ActionButton_DeleteGroup button.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The argument associated with sender.</param>
        private void MenuItem_DeleteOptionGroup_Click(object sender, EventArgs e)
        {
            // The delete button is hidden by the designer. It is shown for the moment of
            // PerformClick, which ignores invisible buttons, then hidden again.
            dlgControl_ActionButton_DeleteGroup.Visible = true;
            dlgControl_ActionButton_DeleteGroup.PerformClick();
            dlgControl_ActionButton_DeleteGroup.Visible = false;
        }

        /// <summary>
        /// Handles the ConsolidateGroups event for the dlgControl_ActionButton_Consolidate button.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The argument associated with sender.</param>
        private void MenuItem_Consolidate_Click(object sender, EventArgs e)
        {
            dlgControl_ActionButton_Consolidate.PerformClick();
        }

        /// <summary>
        /// Handles the Import event for the dlgControl_ActionButton_Import button.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The argument associated with sender.</param>
        private void MenuItem_Import_Click(object sender, EventArgs e)
        {
            // Same pattern as delete: the hidden import button is shown only while it is clicked.
            dlgControl_ActionButton_Import.Visible = true;
            dlgControl_ActionButton_Import.PerformClick();
            dlgControl_ActionButton_Import.Visible = false;
        }

        /// <summary>
        /// Handles the CloneToOtherGroupType event for the dlgControl_ActionButton_CloneToOtherGroupType button.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The argument associated with sender.</param>
        private void MenuItem_CloneToOtherGroupType_Click(object sender, EventArgs e)
        {
            dlgControl_ActionButton_CloneToOtherGroupType.PerformClick();
        }

        /// <summary>
        /// Handles the MenuItem_RenameNode event for the TreeView context menu and renames the selected tree node.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The argument associated with sender.</param>
        private void MenuItem_RenameNode_Click(object sender, EventArgs e)
        {
            // Saves the current text so a rejected rename can restore it. LabelEdit must be on
            // before BeginEdit is called on the node.
            _editedNodeText = treeView1.SelectedNode.Text;
            treeView1.Update();
            treeView1.LabelEdit = true;
            treeView1.SelectedNode.BeginEdit();
            DisplayOptionGroupCollectionParent display = AttachedDisplayProperties as DisplayOptionGroupCollectionParent;
            if (display != null)
            {
                // Marks the properties changed as soon as a rename starts, even if the rename is
                // later cancelled.
                display.Dirty = true;
            }
        }

        /// <summary>
        /// Method that handles the Remove Truss context menu item event.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The argument associated with sender.</param>
        private void MenuItem_RemoveTruss_Click(object sender, EventArgs e)
        {
            dlgControl_ActionButton_RemoveTruss.PerformClick();
        }

        /// <summary>
        /// Method that handles the Edit Quantity context menu item event.
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The argument associated with sender.</param>
        private void MenuItem_EditQuantity_Click(object sender, EventArgs e)
        {
            // Shows the button just long enough for PerformClick to raise Click, then hides it.
            dlgControl_ActionButton_EditQuantity.Visible = true;
            dlgControl_ActionButton_EditQuantity.PerformClick();
            dlgControl_ActionButton_EditQuantity.Visible = false;
        }

        #endregion Context Menus Event Handlers

        #region Additional Controls Event Handlers

        /// <summary>
        /// Event handler that sets new value on Checked Changed event for dlgControl_BoolValue_RetainSelectedOrder CheckBox
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The argument associated with sender.</param>
        private void DlgControl_BoolValue_RetainSelectedOrder_CheckedChanged(object sender, EventArgs e)
        {
            ((DisplayOptionGroupCollectionParent)AttachedDisplayProperties).DisplayRetainSelectedOrder = new YesNo(dlgControl_BoolValue_RetainSelectedOrder.Checked);
            // Refills the list after the retain order flag changes.
            dlgControl_ListView.RefreshControls();
        }

        /// <summary>
        /// Event handler that sets new value on Checked Changed event for dlgControl_BoolValue_SelectOnlyUngrouped CheckBox
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The argument associated with sender.</param>
        private void DlgControl_BoolValue_SelectOnlyUngrouped_CheckedChanged(object sender, EventArgs e)
        {
            ((DisplayOptionGroupCollectionParent)AttachedDisplayProperties).SelectOnlyUngrouped = new YesNo(dlgControl_BoolValue_SelectOnlyUngrouped.Checked);
        }

        /// <summary>
        /// Event handler that sets the remove mode on Checked Changed event for dlgControl_BoolValue_RemoveMode CheckBox
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The argument associated with sender.</param>
        private void DlgControl_BoolValue_RemoveMode_CheckedChanged(object sender, EventArgs e)
        {
            ((DisplayOptionGroupCollectionParent)AttachedDisplayProperties).RemoveMode = new YesNo(dlgControl_BoolValue_RemoveMode.Checked);
            // EnableChildControls updates the status text and enables or grays the "select only
            // ungrouped" box. Its statusBar1.Refresh call repaints the panel through
            // CustomStatusBar in the new colors.
            EnableChildControls();
        }

        /// <summary>
        /// Event handler responsible for drawing the custom status bar
        /// </summary>
        /// <param name="sender">The event responsible for method execution.</param>
        /// <param name="e">The argument associated with sender.</param>
        private void CustomStatusBar(object sender, StatusBarDrawItemEventArgs e)
        {
            // In remove mode the panel is filled with courageousRed and drawn with white text;
            // otherwise it is cleared to the form's back color and drawn with black text. Only the
            // brush created here is disposed; the shared system brushes are not.
            Brush brush;
            if (dlgControl_BoolValue_RemoveMode != null && dlgControl_BoolValue_RemoveMode.Checked)
            {
                using (SolidBrush redBrush = new SolidBrush(courageousRed))
                {
                    e.Graphics.FillRectangle(redBrush, e.Bounds);
                }

                brush = Brushes.White;
            }
            else
            {
                e.Graphics.Clear(BackColor);
                brush = Brushes.Black;
            }

            using (StringFormat format = new StringFormat())
            {
                format.LineAlignment = StringAlignment.Center;
                format.Alignment = StringAlignment.Near;

                // Text is drawn in the panel bounds, left aligned and vertically centered.
                e.Graphics.DrawString(e.Panel.Text, statusBar1.Font, brush, new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height), format);
            }
        }

        #endregion Additional Controls Event Handlers
        #region Properties

        /// <summary>
        /// Gets whether a sort order is currently in effect for the truss list.
        /// </summary>
        [Browsable(false)]
        private bool IsSorting
        {
            // True when the stored sort order has any value other than zero.
            // TreeView1_BeforeSelect checks it to decide whether to sort the list again after a
            // refill.
            get
            {
                DisplayOptionGroupCollectionParent displayProps = AttachedDisplayProperties as DisplayOptionGroupCollectionParent;
                return displayProps != null && displayProps.SortOrder != 0;
            }
        }
        #endregion Properties

        /// <summary>
        /// Builds one group node with its truss group collections and their truss groups as
        /// children. Expansion is taken from matching nodes in oldTree.
        /// </summary>
        private System.Windows.Forms.TreeNode AddGroupNode(DisplayOptionGroup displayOptionGroup, System.Windows.Forms.TreeView oldTree)
        {
            // Each node's Tag holds its display object, which is what FindTreeNodeByTag and
            // TreeView1_BeforeSelect rely on.
            TreeNode newNode = new TreeNode(displayOptionGroup.DisplayPropertyName);
            newNode.Tag = displayOptionGroup;

            foreach (DisplayOptionTrussGroupCollection groupColl in displayOptionGroup)
            {
                TreeNode groupCollectionNode = new TreeNode(groupColl.DisplayPropertyName);
                newNode.Nodes.Add(groupCollectionNode);

                groupCollectionNode.Tag = groupColl;
                foreach (DisplayOptionTrussGroup groupItem in groupColl)
                {
                    TreeNode truss = new TreeNode(groupItem.DisplayPropertyName);
                    groupCollectionNode.Nodes.Add(truss);
                    truss.Tag = groupItem;
                }

                // A collection opens if its old node was open, or if its old node had no children
                // and the new one has some. For example, old 0 and new 2 means it opens. A
                // collection missing from the old tree stays collapsed.
                TreeNode prevCollectionNode = FindTreeNodeByTag(oldTree.Nodes, groupCollectionNode.Tag);

                if (!(prevCollectionNode?.IsExpanded == true)
                    && !(prevCollectionNode?.Nodes?.Count == 0 && groupCollectionNode.Nodes.Count > 0))
                {
                    continue;
                }

                groupCollectionNode.Expand();
            }

            // The group node follows the same rule as its collections, matched by its own tag in
            // the old tree.
            TreeNode prevGroupNode = FindTreeNodeByTag(oldTree.Nodes, newNode.Tag);

            if (!(prevGroupNode?.IsExpanded == true) 
                && !(prevGroupNode?.Nodes?.Count == 0 && newNode.Nodes.Count > 0))
            {
                return newNode;
            }

            newNode.Expand();
            return newNode;
        }
    }
}
