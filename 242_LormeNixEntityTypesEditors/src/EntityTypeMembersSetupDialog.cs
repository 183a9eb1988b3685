/*
 * Provides the dialog view for setting up the member types of entity types: a tree of usage
 * categories and their entity types on the left, and a grid of member types for the chosen entity
 * type on the right. A presenter, reached through the base class, fills the view between
 * BeginInitialization and FinishInitialization using the SetValid..., SetUsageCategoryInfo,
 * SetEntityTypesForUsageCategory and AddMemberType calls, then receives the commands and selection
 * changes that the view forwards. Every grid column is unbound: CustomUnboundColumnData reads and
 * writes _members, while ShowingEditor, ValidatingEditor and HiddenEditor track the column being
 * edited, check names and report the final value to the presenter. The two _ignore... flags
 * swallow selection events raised by the view's own changes, so only the user's changes reach the
 * presenter. Standard view filters to visible rows and hides the extra columns, while advanced
 * view shows everything.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using LormeNix.EntityTypes.UI.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;

namespace LormeNix.EntityTypes.Editors
{
    public class EntityTypeMembersSetupDialog : EntityTypeSetupDialogBase, IEntityTypeMembersSetupView
    {
        #region Class Members

        /// <summary>
        /// Tracks which of the two grid layouts is showing, so the switch button knows which way to
        /// toggle.
        /// </summary>
        private bool _inStandardView = true;
        
        /// <summary>
        /// Holds one image per usage category, in the order the categories were added, so index k
        /// matches the k-th entry of _usageCategoryStructures.
        /// </summary>
        private ImageList _usageCatImages = new ImageList();
        /// <summary>
        /// Upper bound for every usage-category number and index check in this class; changing it
        /// through NumberOfUsageCategories resets the category data.
        /// </summary>
        private int _numUsageCategories = 0;        
        /// <summary>
        /// Model shown by the tree; RefreshEntityTypesList fills it and
        /// ClearUsageCategorySelections empties it.
        /// </summary>
        private TreeModel _usageCatStructureModel = new TreeModel();
        /// <summary>
        /// Each value/name pair below is stored as two parallel lists: position i of the names list
        /// labels position i of the values list, and editor results are turned back into values by
        /// looking up the name's position.
        /// </summary>
        private List<int> _validAddMemberTypeValues;
        private List<string> _validAddMemberTypeNames;
        private List<int> _matCompatMemberTypeValues;
        private List<string> _matCompatMemberTypeNames;
        private List<string> _matCompatOptionNames;
        private List<int> _settingsMemberTypeValues;
        private List<string> _settingsMemberTypeNames;
        /// <summary>
        /// Image streams with their parallel type values and display names, used to build the image
        /// combo in the grid.
        /// </summary>
        private List<MemoryStream> _memberTypeImages;
        private List<int> _memberTypeImageValues;
        private List<string> _memberTypeImageNames;
        private List<int> _defaultMemberTypeValues;
        private List<string> _defaultMemberTypeNames;

        /// <summary>
        /// While true, EntityTypesTreeView_SelectionChanged returns at once; it is raised around
        /// every programmatic tree selection so that only user clicks reach the presenter.
        /// </summary>
        private bool _ignoreEntityTypeSelectionChanges = false;
        /// <summary>
        /// While true, MemberTypesGridView_FocusedRowChanged returns at once; set around rebinding
        /// and programmatic focusing of the grid.
        /// </summary>
        private bool _ignoreMemberTypeSelectionChanges = false;

        /// <summary>
        /// Index of the selected usage category among the tree's top-level nodes, or -1 when none
        /// applies.
        /// </summary>
        private int _currentUsageCategoryIndex = -1;
        /// <summary>
        /// Index of the selected entity type among its category's child nodes, or -1 when a
        /// category or nothing is selected.
        /// </summary>
        private int _currentEntityTypeIndex = -1;
        /// <summary>
        /// Expected number of member types; AddMemberType refreshes the grid only when the
        /// collection reaches this count, and the index checks on member types use it as their
        /// upper bound.
        /// </summary>
        private int _numberOfMemberTypes = 0;

        /// <summary>
        /// Rows behind the grid; unbound column data is read from and written to this collection by
        /// list-source row index.
        /// </summary>
        private MemberSettingsCollection _members;
        /// <summary>
        /// Category nodes with their entity types, indexed in the same order as _usageCatImages and
        /// the tree's top-level nodes.
        /// </summary>
        private UsageCatStructureCollection _usageCategoryStructures;
        /// <summary>
        /// Result of the last name validation; HiddenEditor forwards an edited name only when this
        /// is true.
        /// </summary>
        private bool _editedNameIsValid = false;
        /// <summary>
        /// Column whose editor was opened last, set in ShowingEditor and cleared in HiddenEditor;
        /// null means no edit is being tracked.
        /// </summary>
        private GridColumn _columnBeingEdited;
        /// <summary>
        /// Name typed into the name cell but not yet accepted; shown for the focused row until
        /// HiddenEditor resets it to empty.
        /// </summary>
        private string _editedName = string.Empty;

        #endregion // Class Members

        #region Designer Members

        /// <summary>
        /// Container for components created with it, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private SimpleButton _okButton;
        private SimpleButton _cancelButton;
        private SplitContainerControl _splitContainerControl1;
        private TreeViewAdv _entityTypesTreeView;
        private ToolStrip _toolStrip1;
        private ToolStripButton _moveTypeUpButton;
        private ToolStripButton _moveTypeDownButton;
        private ToolStripSeparator _toolStripSeparator1;
        private ToolStripDropDownButton _newTypeButton;
        private ToolStripButton _renameTypeButton;
        private ToolStripButton _removeTypeButton;
        private ToolStripSeparator _toolStripSeparator2;
        private ToolStripSeparator _toolStripSeparator3;
        private ToolStripButton _switchViewButton;
        private DevExpress.XtraGrid.GridControl _memberTypesGrid;
        private GridView _memberTypesGridView;
        private GridColumn _displayOrderColumn;
        private GridColumn _visibleColumn;
        private GridColumn _memberTypeColumn;
        private GridColumn _nameColumn;
        private GridColumn _settingsTypeColumn;
        private GridColumn _matCompatTypeColumn;
        private GridColumn _matCompatOptionsColumn;
        private RepositoryItemComboBox _settingsMemberTypeComboBox;
        private RepositoryItemComboBox _matCompatMemberTypeComboBox;
        private RepositoryItemCheckedComboBoxEdit _matCompatOptionsComboBox;
        private NodeIcon _nodeIcon;
        private NodeTextBox _nodeText;
        private RepositoryItemTextEdit _memberNameTextEdit;
        private PopupContainerEdit _addNewTypePopupContainerEdit;
        private PopupContainerControl _addNewTypePopupContainerControl;
        private SimpleButton _addNewTypeOKButton;
        private ListBoxControl _addNewTypeListBox;
        private SimpleButton _addNewTypeCancelButton;
        private RepositoryItemCheckEdit _visibilityCheckEdit;
        private GridColumn _imageColumn;
        private RepositoryItemImageComboBox _imageComboBox;
        private ImageCollection _imagesImageCollection;
        private GridColumn _defaultTypeColumn;
        private RepositoryItemComboBox _defaultMemberTypeComboBox;

        #endregion // Designer Members

        #region Lifetime

        /// <summary>
        /// Builds the controls only; the data arrives later from the presenter.
        /// </summary>
        public EntityTypeMembersSetupDialog()
        {
            InitializeComponent();
        }

        private void EntityTypeMembersSetupDialog_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Releases the component container before letting the base form release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #endregion // Lifetime

        #region Event Handling Methods

        #region Command Handlers

        /// <summary>
        /// Opens the add-type popup just above the Add button, unless the base dialog's command
        /// guard stops the command.
        /// </summary>
        private void NewTypeButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_memberTypesGridView, null))
                return;
            
            //
            // Popup.
            //
            int left = _newTypeButton.Bounds.Left;
            // Aligns the popup edit's bottom edge with the button's bottom edge; for a button
            // bottom of 22 and an edit height of 17 the top is 5, in tool strip coordinates.
            int top = _newTypeButton.Bounds.Bottom - _addNewTypePopupContainerEdit.Size.Height;
            // Converts the point from tool strip coordinates to screen coordinates and then to
            // this form's client coordinates, because the popup edit is a direct child of the
            // form.
            _addNewTypePopupContainerEdit.Location = PointToClient( _toolStrip1.PointToScreen( new Point( left, top ) ) );
            
            // The edit is hidden until needed; it must be visible for its popup to show, and the
            // CloseUp handler hides it again.
            _addNewTypePopupContainerEdit.Visible = true;
            _addNewTypePopupContainerEdit.ShowPopup();
        }

        /// <summary>
        /// Double-clicking an item acts like pressing OK in the popup.
        /// </summary>
        private void AddNewTypeListBox_DoubleClick(object sender, EventArgs e)
        {
            AddNewTypeOKButton_Click( sender, e );
        }

        /// <summary>
        /// Closes the popup and asks the presenter to add the member type whose name is selected in
        /// the list.
        /// </summary>
        private void AddNewTypeOKButton_Click(object sender, EventArgs e)
        {
            _addNewTypePopupContainerEdit.ClosePopup();

            // The list box holds the names in the same order as _validAddMemberTypeValues, so the
            // selected position indexes the value list.
            int boundListIndex = _addNewTypeListBox.SelectedIndex;

            // No selection gives -1 and is ignored, as is any index past the list, so closing
            // without a choice adds nothing.
            if (boundListIndex >= 0 && boundListIndex < _validAddMemberTypeNames.Count)
                Presenter.OnNewMemberTypeCommand(_validAddMemberTypeValues[boundListIndex]);
        }

        private void AddNewTypeCancelButton_Click(object sender, EventArgs e)
        {
            //
            // Close the popup.
            //
            _addNewTypePopupContainerEdit.CancelPopup();
        }

        /// <summary>
        /// Runs on every close, whether by OK, Cancel or clicking away, and hides the small edit
        /// that anchors the popup.
        /// </summary>
        private void AddNewTypePopupContainerEdit_CloseUp(object sender, DevExpress.XtraEditors.Controls.CloseUpEventArgs e)
        {
            //
            // Hide the popup control.
            //
            _addNewTypePopupContainerEdit.Visible = false;
        }

        /// <summary>
        /// Rename, remove, move up/down, OK and Cancel each stop when the base dialog's command
        /// guard says so and otherwise hand the command to the presenter without any state of their
        /// own.
        /// </summary>
        private void RenameTypeButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_memberTypesGridView, null))
                return;
            
            Presenter.OnRenameMemberTypeCommand();
        }

        private void RemoveTypeButton_Click(object sender, EventArgs e)
        {
            // Remove, like Cancel, passes an extra true to the guard, unlike the other commands.
            if (ShouldNextCommandBePrevented(_memberTypesGridView, null, true))
                return;

            Presenter.OnDeleteMemberTypeCommand();
        }

        private void MoveTypeUpButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_memberTypesGridView, null))
                return;
            
            Presenter.OnMoveMemberTypeUpCommand();
        }

        private void MoveTypeDownButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_memberTypesGridView, null))
                return;
            
            Presenter.OnMoveMemberTypeDownCommand();
        }

        /// <summary>
        /// Toggles between the standard and advanced grid layouts after the same guard check.
        /// </summary>
        private void SwitchViewButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_memberTypesGridView, null))
                return;

            if (_inStandardView)
                SwitchToAdvancedView();
            else
                SwitchToStandardView();
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_memberTypesGridView, null))
                return;

            Presenter.OnSaveCommand();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            if (ShouldNextCommandBePrevented(_memberTypesGridView, null, true))
                return;

            Presenter.OnCancelCommand();
        }

        #endregion // Command Handlers
        
        #region Entity Types Tree View

        /// <summary>
        /// Turns the tree selection into a usage-category index and an entity-type index, then
        /// tells the presenter; calls made while the ignore flag is set, or that the guard stops,
        /// do nothing.
        /// </summary>
        private void EntityTypesTreeView_SelectionChanged(object sender, EventArgs e)
        {
            if (_ignoreEntityTypeSelectionChanges || ShouldNextCommandBePrevented(_memberTypesGridView, null))
                return;
            
            // Setting the flag here keeps the tree selection changes made by the EntityTypeIndex
            // setter from re-entering this handler.
            _ignoreEntityTypeSelectionChanges = true;
            // Cleared first so the EntityTypeIndex setter starts from no entity type when one of
            // its guards makes it return early.
            _currentEntityTypeIndex = -1;

            TreeNodeAdv selectedNode = _entityTypesTreeView.SelectedNode;

            if (selectedNode == null)
            {
                _currentUsageCategoryIndex = -1;
                EntityTypeIndex = -1;
            }
            else
            {
                // Only nodes whose tag comes from the usage-category model carry index
                // information; anything else leaves both indexes at -1.
                UsageCatStructureBaseNode node = selectedNode.Tag as UsageCatStructureBaseNode;

                //
                // If something is selected in the Tree that didn't originate in the 
                // model, just clear what's selected and return.
                //
                if (node == null)
                {
                    _currentUsageCategoryIndex = -1;
                    EntityTypeIndex = -1;
                }
                else
                {
                    TreeNodeAdv parentNode = selectedNode.Parent;
                    
                    // An entity type node sits under its category node, so the category index is
                    // the parent's position among the root's children and the entity type index is
                    // the node's position under the parent; for example the third type under the
                    // second category gives 1 and 2.
                    if (node.GetType() == typeof(UsageCatStructureTypeNode))
                    {
                        //
                        // Find out which level in the Tree we're at so we can know what commands are 
                        // valid and not valid for the currently-selected node.
                        //
                        if (parentNode == null)
                        {
                            _currentUsageCategoryIndex = -1;
                            EntityTypeIndex = -1;
                        }
                        else
                        {
                            // The category index must be set before EntityTypeIndex, because its
                            // setter finds the category node through _currentUsageCategoryIndex.
                            _currentUsageCategoryIndex = parentNode.Parent.Children.IndexOf(parentNode);
                            EntityTypeIndex = parentNode.Children.IndexOf(selectedNode);
                        }
                    }
                    else if (node.GetType() == typeof(UsageCatStructureUsageCatNode))
                    {
                        // A category node is a top-level node, so its position among its parent's
                        // children is the category index, and no entity type is selected.
                        _currentUsageCategoryIndex = parentNode.Children.IndexOf(selectedNode);
                        EntityTypeIndex = -1;
                    }
                    else
                    {
                        _currentUsageCategoryIndex = -1;
                        EntityTypeIndex = -1;
                    }
                }
            }

            _ignoreEntityTypeSelectionChanges = false;
            
            // Called after the flag is cleared, so any selection the presenter makes in response
            // is handled again.
            Presenter.AfterChangingEntityType();
        }

        #endregion // Entity Types Tree View

        #region Member Types Grid

        private void MemberTypesGrid_KeyPress(object sender, KeyPressEventArgs e)
        {
            // This will prevent the internal grid code from trying to do anything
            // related to the typed character since I want all editing to be done
            // either in a dedicated control in a cell or by the dialog's buttons.
            e.Handled = true;
        }
        
        /// <summary>
        /// Key handling for the grid view is shared with the base dialog.
        /// </summary>
        private void MemberTypesGridView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            HandleKeyDownMessage(_memberTypesGridView, e);
        }

        /// <summary>
        /// Removes the sort arrow from the display order header, whose column is sorted
        /// programmatically, and keeps its caption centred.
        /// </summary>
        private void MemberTypesGridView_CustomDrawColumnHeader(object sender, DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventArgs e)
        {
            if (e.Column == null)
                return;
            
            // Columns are matched by their Name, as set in InitializeComponent, so renaming a
            // column there breaks this and every other name-based check in the class.
            if (e.Column.Name == "displayOrderColumn")
            {
                foreach (DrawElementInfo drawInfoElement in e.Info.InnerElements)
                {
                    if (drawInfoElement.ElementPainter is DevExpress.Utils.Drawing.SortedShapeObjectPainter)
                    {
                        // Removing the element is safe only because the loop ends straight after
                        // with break; continuing to enumerate a modified collection would fail.
                        e.Info.InnerElements.Remove(drawInfoElement);

                        // With centred headers the caption area was shrunk to leave room for the
                        // arrow, so it is shifted right by half the arrow width plus the gap; a
                        // 10-pixel arrow with a 2-pixel gap moves the caption 7 pixels.
                        if (e.Info.Appearance.HAlignment == HorzAlignment.Center)
                        {
                            Rectangle r = e.Info.CaptionRect;
                            r.Offset( ( drawInfoElement.ElementInfo.Bounds.Width / 2 ) + drawInfoElement.ElementInterval, 0 );
                            e.Info.CaptionRect = r;
                        }

                        break;
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Greys out cells that cannot be edited while letting the focused-cell appearance apply
        /// elsewhere.
        /// </summary>
        private void MemberTypesGridView_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            // The member type column is grey by its own appearance; inside the focused row, the
            // focused cell is forced grey so the focused-cell style does not override it, and the
            // other cells drop the forced colour.
            if (e.Column.Name == "memberTypeColumn")
            {
                if (_memberTypesGridView.FocusedRowHandle == e.RowHandle)
                {
                    if (_memberTypesGridView.FocusedColumn == e.Column)
                    {
                        e.Appearance.ForeColor = Color.Gray;
                        e.Appearance.Options.UseForeColor = true;
                    }
                    else
                    {
                        e.Appearance.Options.UseForeColor = false;
                    }
                }
            }
            else if (e.Column.Name == "settingsTypeColumn")
            {
                // Row handles and data-source indexes differ once the grid is sorted or filtered,
                // so the handle is converted before indexing _members, and anything out of range
                // is left unstyled.
                int bsRow = _memberTypesGridView.GetDataSourceRowIndex( e.RowHandle );

                if (bsRow >= 0 && bsRow < _members.Count)
                {
                    // An editable settings cell uses the normal colours; a read-only one is grey
                    // everywhere except the non-focused cells of the focused row.
                    if (_members[bsRow].CanEditSettingsName)
                    {
                        e.Appearance.Options.UseForeColor = false;
                        e.Appearance.Options.UseBackColor = false;
                    }
                    else
                    {
                        //
                        // This column is read-only for this member type so make it 
                        // look as such.
                        //
                        if (_memberTypesGridView.FocusedRowHandle == e.RowHandle)
                        {
                            if (_memberTypesGridView.FocusedColumn == e.Column)
                            {
                                e.Appearance.ForeColor = Color.Gray;
                                e.Appearance.Options.UseForeColor = true;
                            }
                            else
                            {
                                e.Appearance.Options.UseForeColor = false;
                            }
                        }
                        else
                        {
                            e.Appearance.ForeColor = Color.Gray;
                            e.Appearance.Options.UseForeColor = true;
                        }
                    }
                }
            }
            else if (e.Column.Name == "matCompatOptionsColumn")
            {
                int bsRow = _memberTypesGridView.GetDataSourceRowIndex( e.RowHandle );

                if (bsRow >= 0 && bsRow < _members.Count)
                {
                    // The options column follows the same rule as the settings column, keyed on
                    // CanEditMatCompatOptions.
                    if (_members[bsRow].CanEditMatCompatOptions)
                    {
                        e.Appearance.Options.UseForeColor = false;
                        e.Appearance.Options.UseBackColor = false;
                    }
                    else
                    {
                        //
                        // This column is read-only for this member type so make it 
                        // look as such.
                        //
                        if (_memberTypesGridView.FocusedRowHandle == e.RowHandle)
                        {
                            if (_memberTypesGridView.FocusedColumn == e.Column)
                            {
                                e.Appearance.ForeColor = Color.Gray;
                                e.Appearance.Options.UseForeColor = true;
                            }
                            else
                            {
                                e.Appearance.Options.UseForeColor = false;
                            }
                        }
                        else
                        {
                            e.Appearance.ForeColor = Color.Gray;
                            e.Appearance.Options.UseForeColor = true;
                        }
                    }
                }
            }

            return;
        }

        /// <summary>
        /// Supplies and stores the value of every column, since all of them are unbound;
        /// e.ListSourceRowIndex is the index into _members, not the visible row position.
        /// </summary>
        private void MemberTypesGridView_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            if (e.IsGetData)
            {
                //
                // Unbound columns get their data here.
                //
                switch (e.Column.Name)
                {
                    case "displayOrderColumn":
                        // The display order is derived by the collection from the row's index
                        // rather than stored on the row.
                        e.Value = _members.GetDisplayOrderOfMember(e.ListSourceRowIndex);
                        break;
                    case "visibleColumn":
                        e.Value = _members[e.ListSourceRowIndex].Visible;
                        break;
                    case "memberTypeColumn":
                        e.Value = _members[e.ListSourceRowIndex].TypeName;
                        break;
                    case "nameColumn":
                        //
                        // If this member type is the one being edited and it's got an edited name 
                        // already, use that edited name as the value to display. This is what 
                        // should get set in the grid until a new member type is chosen/added/removed/etc.
                        //
                        int bcRow = _memberTypesGridView.GetFocusedDataSourceRowIndex();
                        // Only the focused row shows the pending name, and only while it is not
                        // blank; for example typing "Top" in the focused row shows "Top" there
                        // until HiddenEditor clears _editedName.
                        if (bcRow == e.ListSourceRowIndex && !string.IsNullOrWhiteSpace(_editedName))
                            e.Value = _editedName;
                        else
                            e.Value = _members[e.ListSourceRowIndex].Name;
                        break;
                    case "settingsTypeColumn":
                        e.Value = _members[e.ListSourceRowIndex].SettingsName;
                        break;
                    case "imageColumn":
                        e.Value = _members[e.ListSourceRowIndex].ImageType;
                        break;
                    case "matCompatTypeColumn":
                        e.Value = _members[e.ListSourceRowIndex].MatCompatTypeName;
                        break;
                    case "matCompatOptionsColumn":
                        e.Value = _members[e.ListSourceRowIndex].MatCompatOptions;
                        break;
                    case "defaultTypeColumn":
                        e.Value = _members[e.ListSourceRowIndex].DefaultTypeName;
                        break;
                }
            }
            else if (e.IsSetData)
            {
                // Writes go straight into the member settings, except the name, which waits for
                // validation; the display order and member type columns are read-only and have no
                // case here.
                switch (e.Column.Name)
                {
                    case "visibleColumn":
                        _members[e.ListSourceRowIndex].Visible = (bool)e.Value;
                        break;
                    case "nameColumn":
                        //
                        // NOTE: Don't actually set a new name here. Use the ValidatingEditor event 
                        // to make sure the name is valid.
                        //
                        _editedName = (string)e.Value;
                        break;
                    case "settingsTypeColumn":
                        _members[e.ListSourceRowIndex].SettingsName = (string)e.Value;
                        break;
                    case "imageColumn":
                        // The image combo stores the item's value, so the cell value is converted
                        // to the integer image type.
                        _members[e.ListSourceRowIndex].ImageType = Convert.ToInt32(e.Value);
                        break;
                    case "matCompatTypeColumn":
                        _members[e.ListSourceRowIndex].MatCompatTypeName = (string)e.Value;
                        break;
                    case "matCompatOptionsColumn":
                        _members[e.ListSourceRowIndex].MatCompatOptions = (string)e.Value;
                        break;
                    case "defaultTypeColumn":
                        _members[e.ListSourceRowIndex].DefaultTypeName = (string)e.Value;
                        break;
                }
            }
        }

        /// <summary>
        /// Tells the presenter the focused member type changed, except while the view itself is
        /// moving focus or rebinding, or when the guard stops it.
        /// </summary>
        private void MemberTypesGridView_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            if (_ignoreMemberTypeSelectionChanges || ShouldNextCommandBePrevented(_memberTypesGridView, null))
                return;
            
            Presenter.AfterChangingMemberType();
        }

        /// <summary>
        /// Decides whether the focused cell may open an editor and remembers the column so
        /// ValidatingEditor and HiddenEditor know what was edited.
        /// </summary>
        private void MemberTypesGridView_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Every column other than the two checked below may open its editor, subject to the
            // column's own options.
            e.Cancel = false;

            if (_memberTypesGridView.FocusedColumn.Name == "settingsTypeColumn")
            {
                int bsIndex = _memberTypesGridView.GetFocusedDataSourceRowIndex();
                // The settings and options cells open only when the row's member allows it,
                // matching the grey styling from RowCellStyle.
                e.Cancel = !_members[bsIndex].CanEditSettingsName;
            }
            else if (_memberTypesGridView.FocusedColumn.Name == "matCompatOptionsColumn")
            {
                int bsIndex = _memberTypesGridView.GetFocusedDataSourceRowIndex();
                e.Cancel = !_members[bsIndex].CanEditMatCompatOptions;
            }

            // A cancelled editor leaves _columnBeingEdited as it was, so no edit is tracked for
            // it.
            if (!e.Cancel)
                _columnBeingEdited = _memberTypesGridView.FocusedColumn;
        }

        /// <summary>
        /// Checks a new member name with the presenter and records the result for HiddenEditor;
        /// edits in other columns pass through untouched.
        /// </summary>
        private void MemberTypesGridView_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            if (_columnBeingEdited == null)
                return;
            
            if (_columnBeingEdited.Name != "nameColumn")
                return;

            // A value the editor already rejected stays rejected; a null or non-string value is
            // rejected too.
            if (e.Valid)
            {
                string v = e.Value as string;
                
                if (v == null)
                {
                    e.Valid = false;
                }
                else
                {
                    e.Valid = Presenter.IsMemberNameValid( v );

                    if (!e.Valid)
                        e.ErrorText = Presenter.InvalidMemberNameReason();
                }
            }

            _editedNameIsValid = e.Valid;
        }

        /// <summary>
        /// Runs when the editor closes and reports the final value of the tracked column to the
        /// presenter, then clears the edit state.
        /// </summary>
        private void MemberTypesGridView_HiddenEditor(object sender, EventArgs e)
        {
            if (_columnBeingEdited == null)
                return;

            switch (_columnBeingEdited.Name)
            {
                case "visibleColumn":
                    // The check editor commits on every click, so this reports each visibility
                    // change as it happens.
                    bool v = (bool)_memberTypesGridView.FocusedValue;
                    Presenter.AfterChangingMemberTypeVisibility(v);
                    break;
                case "nameColumn":
                    // A name that failed validation is not reported.
                    if (!_editedNameIsValid)
                        break;

                    string s = _memberTypesGridView.FocusedValue as string;

                    if (s == null)
                        break;

                    Presenter.AfterChangingMemberTypeName(s);
                    
                    break;
                case "settingsTypeColumn":
                    string memberName = _memberTypesGridView.FocusedValue as string;
                    
                    if (memberName == null)
                        break;

                    // The combo shows names, so the name's position in the parallel list gives the
                    // value to report; a name not in the list is ignored, and duplicate names
                    // resolve to the first match.
                    int indexToUse = _settingsMemberTypeNames.IndexOf(memberName);

                    if (indexToUse < 0)
                        break;

                    Presenter.AfterChangingSettingsMemberType(_settingsMemberTypeValues[indexToUse]);
                    break;
                case "imageColumn":
                    // The image combo stores the item value, not the text. The value is converted
                    // to an int here.
                    int index = Convert.ToInt32(_memberTypesGridView.FocusedValue);
                    Presenter.AfterChangingTypeImage(index);
                    break;
                case "matCompatTypeColumn":
                    string matCompatMemberName = _memberTypesGridView.FocusedValue as string;
                    
                    if (matCompatMemberName == null)
                        break;

                    int matCompatIndexToUse = _matCompatMemberTypeNames.IndexOf( matCompatMemberName );

                    if (matCompatIndexToUse < 0)
                        break;

                    Presenter.AfterChangingMaterialCompatibilityMemberType( _matCompatMemberTypeValues[matCompatIndexToUse] );
                    break;
                case "matCompatOptionsColumn":
                    string matCompatOptions = _memberTypesGridView.FocusedValue as string;
                    
                    if (matCompatOptions == null)
                        break;
                    
                    Presenter.AfterChangingMaterialCompatibilityOptions( matCompatOptions );
                    break;
                case "defaultTypeColumn":
                    string defaultMemberName = _memberTypesGridView.FocusedValue as string;
                    
                    if (defaultMemberName == null)
                        break;

                    int defaultIndexToUse = _defaultMemberTypeNames.IndexOf( defaultMemberName );

                    if (defaultIndexToUse < 0)
                        break;

                    Presenter.AfterChangingDefaultMemberType( _defaultMemberTypeValues[defaultIndexToUse] );
                    break;
                // The display order column never opens an editor, so there is nothing to report.
                case "displayOrderColumn":
                default:
                    break;
            }

            // Clearing these ends the edit, so the name column goes back to showing the stored
            // name and a later edit starts fresh.
            _columnBeingEdited = null;
            _editedNameIsValid = false;
            _editedName = string.Empty;
        }

        /// <summary>
        /// Committing and closing the editor right away raises HiddenEditor, so each click on the
        /// check box reaches the presenter immediately.
        /// </summary>
        private void VisibilityCheckEdit_EditValueChanged(object sender, EventArgs e)
        {
            //
            // Only check for and set visibility changes once the user 
            // has decided what they want.
            //
            _memberTypesGridView.CloseEditor();
            _memberTypesGridView.UpdateCurrentRow();
        }

        #endregion // Member Types Grid

        #region Form

        /// <summary>
        /// The base dialog decides whether the form may close.
        /// </summary>
        private void EntityTypeMembersSetupDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            CheckIfFormCanClose(e);
        }

        #endregion // Form

        #endregion // Event Handling Methods

        #region IEntityTypeMembersSetupView Members

        /// <summary>
        /// The presenter is kept by the base dialog; the getter casts it to this view's presenter
        /// interface and is private, so only the setter is public.
        /// </summary>
        public IEntityTypeMembersSetupPresenter Presenter
        {
            private get { return (IEntityTypeMembersSetupPresenter)BasePresenter; }
            set { BasePresenter = value; }
        }

        #region Initialization

        /// <summary>
        /// Setting a different count discards all category structures and their images so they can
        /// be rebuilt; setting the same count keeps them.
        /// </summary>
        public int NumberOfUsageCategories
        {
            set
            {
                if (_numUsageCategories != value)
                {
                    _numUsageCategories = value;

                    if (_usageCategoryStructures == null)
                    {
                        // The collection is created on the first change and only cleared on later
                        // ones.
                        _usageCategoryStructures = new UsageCatStructureCollection( _numUsageCategories );
                    }
                    else
                    {
                        _usageCategoryStructures.Clear();
                    }

                    _usageCatImages.Images.Clear();
                }
            }
        }

        /// <summary>
        /// Adds a usage category with its name and image, or replaces the image of an existing one
        /// and empties its entity types; numbers outside 0 to count-1 are ignored.
        /// </summary>
        public void SetUsageCategoryInfo(int usageCat, string name, MemoryStream imageStream)
        {
            if (usageCat < 0 || usageCat >= _numUsageCategories)
                return;

            // Image.FromStream may keep reading from the stream, so the caller's stream must stay
            // open while the image is in use.
            Image img = Image.FromStream( imageStream );

            //
            // Check to see if this category already exists.  If not, create a new 
            // one.  Otherwise, update the existing one.
            //
            int existingCategoryIndex = _usageCategoryStructures.FindIndexOfUsageCat( usageCat );

            if (existingCategoryIndex == -1)
            {
                // The category number is used as both arguments of the node constructor.
                UsageCatStructureUsageCatNode usageCatNode = new UsageCatStructureUsageCatNode( usageCat, usageCat, name );
                usageCatNode.Image = img;
                // Images are added in the same order as the categories, keeping the two lists
                // index-aligned.
                _usageCatImages.Images.Add( img );
                _usageCategoryStructures.Add( usageCatNode );
            }
            else
            {
                _usageCategoryStructures[existingCategoryIndex].Image = img;
                _usageCatImages.Images[existingCategoryIndex] = img;
                // Emptying the types and the tree's nodes means the caller must resend the types
                // and the tree must be refreshed before the category is usable again.
                _usageCategoryStructures[existingCategoryIndex].Types.Clear();
                ClearUsageCategorySelections();
            }
        }

        /// <summary>
        /// Adds numTypes entity type nodes under an existing category; the three lists must have at
        /// least numTypes entries each, and an unknown or out-of-range category is ignored.
        /// </summary>
        public void SetEntityTypesForUsageCategory(int usageCat, int numTypes, 
            List<int> typeNumbers, List<int> typeUsages, List<string> typeNames)
        {
            if (usageCat < 0 || usageCat >= _numUsageCategories)
                return;

            int existingCategoryIndex = _usageCategoryStructures.FindIndexOfUsageCat( usageCat );

            if (existingCategoryIndex == -1)
                return;
            
            UsageCatStructureUsageCatNode usageCatNode = _usageCategoryStructures[existingCategoryIndex];

            for (int i = 0; i < numTypes; i++)
            {
                UsageCatStructureTypeNode typeNode = new UsageCatStructureTypeNode( typeUsages[i], typeNumbers[i], typeNames[i], usageCatNode );
                // The type's usage value indexes the category image list, so each type shows the
                // image of the usage category at that position.
                typeNode.Image = this._usageCatImages.Images[typeUsages[i]];
                usageCatNode.AddType( typeNode );
            }
        }

        /// <summary>
        /// Replaces the material compatibility member types and rebuilds the combo; lists of
        /// different lengths are ignored and the previous values are kept.
        /// </summary>
        public void SetValidMaterialCompatibilityMemberTypes(List<int> memberTypeValues, List<string> memberTypeNames)
        {
            if (memberTypeValues.Count != memberTypeNames.Count)
                return;
            
            if (this._matCompatMemberTypeValues == null)
                this._matCompatMemberTypeValues = new List<int>();
            else
                _matCompatMemberTypeValues.Clear();

            _matCompatMemberTypeValues.AddRange( memberTypeValues );

            if (this._matCompatMemberTypeNames == null)
                this._matCompatMemberTypeNames = new List<string>();
            else
                _matCompatMemberTypeNames.Clear();

            _matCompatMemberTypeNames.AddRange( memberTypeNames );

            ComboBoxItemCollection comboBoxItems = _matCompatMemberTypeComboBox.Items;
            // BeginUpdate and EndUpdate make the combo redraw once after all items are replaced.
            comboBoxItems.BeginUpdate();
            comboBoxItems.Clear();

            for (int i = 0; i < _matCompatMemberTypeNames.Count; i++)
                comboBoxItems.Add( _matCompatMemberTypeNames[i] );

            comboBoxItems.EndUpdate();
        }

        /// <summary>
        /// Replaces the option names shown in the checked combo used by the options column; there
        /// is no value list, since the options are passed on as text.
        /// </summary>
        public void SetValidMaterialCompatibilityOptionNames(List<string> optionNames)
        {
            if (this._matCompatOptionNames == null)
                this._matCompatOptionNames = new List<string>();
            else
                _matCompatOptionNames.Clear();

            _matCompatOptionNames.AddRange( optionNames );

            var comboBoxItems = _matCompatOptionsComboBox.Items;
            comboBoxItems.BeginUpdate();
            comboBoxItems.Clear();

            for (int i = 0; i < _matCompatOptionNames.Count; i++)
                comboBoxItems.Add( _matCompatOptionNames[i] );

            comboBoxItems.EndUpdate();
        }
        
        /// <summary>
        /// Replaces the member types offered by the Add popup; the list box gets the names in the
        /// same order as the values, which AddNewTypeOKButton_Click relies on.
        /// </summary>
        public void SetValidMemberTypesToAdd(List<int> memberTypeValues, List<string> memberTypeNames)
        {
            if (memberTypeValues.Count != memberTypeNames.Count)
            {
                return;
            }

            if (this._validAddMemberTypeValues == null)
                this._validAddMemberTypeValues = new List<int>();
            else
                _validAddMemberTypeValues.Clear();

            _validAddMemberTypeValues.AddRange( memberTypeValues );

            if (this._validAddMemberTypeNames == null)
                this._validAddMemberTypeNames = new List<string>();
            else
                _validAddMemberTypeNames.Clear();

            _validAddMemberTypeNames.AddRange( memberTypeNames );

            _addNewTypeListBox.Items.Clear();
            _addNewTypeListBox.Items.AddRange( _validAddMemberTypeNames.ToArray() );
        }

        /// <summary>
        /// Replaces the member types offered in the settings column; mismatched lengths are
        /// ignored.
        /// </summary>
        public void SetValidSettingsMemberTypes(List<int> memberTypeValues, List<string> memberTypeNames)
        {
            if (memberTypeValues.Count != memberTypeNames.Count)
            {
                return;
            }

            if (this._settingsMemberTypeValues == null)
                this._settingsMemberTypeValues = new List<int>();
            else
                _settingsMemberTypeValues.Clear();

            _settingsMemberTypeValues.AddRange( memberTypeValues );

            if (this._settingsMemberTypeNames == null)
                this._settingsMemberTypeNames = new List<string>();
            else
                _settingsMemberTypeNames.Clear();

            _settingsMemberTypeNames.AddRange( memberTypeNames );

            var comboBoxItems = _settingsMemberTypeComboBox.Items;
            comboBoxItems.BeginUpdate();
            comboBoxItems.Clear();

            for (int i = 0; i < _settingsMemberTypeNames.Count; i++)
                comboBoxItems.Add( _settingsMemberTypeNames[i] );

            comboBoxItems.EndUpdate();
        }

        /// <summary>
        /// Replaces the image choices; the three lists must have equal lengths or the call is
        /// ignored.
        /// </summary>
        public void SetValidImageTypes(List<MemoryStream> imageStreams, List<int> imageTypes, List<string> imageNames)
        {
            if (imageStreams.Count != imageTypes.Count || imageStreams.Count != imageNames.Count)
            {
                return;
            }

            if (this._memberTypeImages == null)
                this._memberTypeImages = new List<MemoryStream>();
            else
                _memberTypeImages.Clear();

            _memberTypeImages.AddRange( imageStreams );

            if (this._memberTypeImageValues == null)
                this._memberTypeImageValues = new List<int>();
            else
                _memberTypeImageValues.Clear();

            _memberTypeImageValues.AddRange( imageTypes );

            if (this._memberTypeImageNames == null)
                this._memberTypeImageNames = new List<string>();
            else
                _memberTypeImageNames.Clear();

            _memberTypeImageNames.AddRange( imageNames );

            ImageComboBoxItemCollection items = _imageComboBox.Items;
            items.BeginUpdate();
            items.Clear();
            // Clearing the collection discards any images loaded with the form, so only the images
            // passed here are offered.
            _imagesImageCollection.Images.Clear();

            for (int i = 0; i < _memberTypeImages.Count; i++)
            {
                System.Drawing.Image img = System.Drawing.Image.FromStream( _memberTypeImages[i] );
                _imagesImageCollection.Images.Add( img );
                // Each item stores its image type as the value and points at the image just added,
                // so item i uses image i; for three streams the indexes are 0, 1 and 2.
                items.Add( new ImageComboBoxItem( 
                    _memberTypeImageNames[i], _memberTypeImageValues[i], _imagesImageCollection.Images.Count - 1 ) );
            }

            items.EndUpdate();

            _imageComboBox.SmallImages = _imagesImageCollection;
        }

        /// <summary>
        /// Replaces the default member types offered in the default type column; mismatched lengths
        /// are ignored.
        /// </summary>
        public void SetValidDefaultMemberTypes(List<int> memberTypeValues, List<string> memberTypeNames)
        {
            if (memberTypeValues.Count != memberTypeNames.Count)
                return;
            
            if (this._defaultMemberTypeValues == null)
                this._defaultMemberTypeValues = new List<int>();
            else
                _defaultMemberTypeValues.Clear();

            _defaultMemberTypeValues.AddRange( memberTypeValues );

            if (this._defaultMemberTypeNames == null)
                this._defaultMemberTypeNames = new List<string>();
            else
                _defaultMemberTypeNames.Clear();

            _defaultMemberTypeNames.AddRange( memberTypeNames );

            var comboBoxItems = _defaultMemberTypeComboBox.Items;
            comboBoxItems.BeginUpdate();
            comboBoxItems.Clear();

            for (int i = 0; i < _defaultMemberTypeNames.Count; i++)
                comboBoxItems.Add( _defaultMemberTypeNames[i] );

            comboBoxItems.EndUpdate();
        }

        #endregion // Initialization

        #region State Information

        public int UsageCategoryIndex
        {
            get { return _currentUsageCategoryIndex; }
        }

        /// <summary>
        /// Setting selects the entity type at that index under the current category; values outside
        /// -1 to child count-1, no current category, or a category node missing from the tree leave
        /// everything unchanged.
        /// </summary>
        public int EntityTypeIndex
        {
            get { return _currentEntityTypeIndex; }
            set 
            {
                if (_currentUsageCategoryIndex < 0 || _currentUsageCategoryIndex >= _numUsageCategories)
                    return;

                var node = _entityTypesTreeView.FindNodeByTag( _usageCategoryStructures[_currentUsageCategoryIndex] );
                
                if (node == null)
                    return;
                
                if (value < -1 || value >= node.Children.Count)
                    return;
                
                // Suppresses the tree selection event so that selecting the node here does not run
                // the selection handler again.
                _ignoreEntityTypeSelectionChanges = true;

                _currentEntityTypeIndex = value;

                // For -1 the index is stored but the tree selection is left as it is.
                if (value != -1)
                {
                    this._entityTypesTreeView.ClearSelection();
                    node.Children[_currentEntityTypeIndex].IsSelected = true;
                }

                _ignoreEntityTypeSelectionChanges = false;

                // Runs for every accepted value, including -1, which blanks the title.
                UpdateMemberSettingsTitle();
            }
        }

        /// <summary>
        /// Shows the selected entity type's name in the member settings panel caption, or an empty
        /// caption when no entity type is selected; without a current category it leaves the
        /// caption alone.
        /// </summary>
        private void UpdateMemberSettingsTitle()
        {
            if (_currentUsageCategoryIndex < 0 || _currentUsageCategoryIndex >= _numUsageCategories)
                return;

            var node = _entityTypesTreeView.FindNodeByTag( _usageCategoryStructures[_currentUsageCategoryIndex] );

            if (node == null)
                return;

            if (_currentEntityTypeIndex == -1 || _currentEntityTypeIndex >= node.Children.Count)
            {
                _splitContainerControl1.Panel2.Text = "";
                return;
            }

            UsageCatStructureTypeNode typeNode = node.Children[_currentEntityTypeIndex].Tag as UsageCatStructureTypeNode;

            if (typeNode == null)
            {
                _splitContainerControl1.Panel2.Text = "";
                return;
            }

            // The resource string is a format with the type's text as its argument.
            string title = string.Format( Resources.ETMembersSetup_MemberSettingsTitle, typeNode.Text );
            _splitContainerControl1.Panel2.Text = title;
        }

        /// <summary>
        /// Returns the grid's focused row handle, or -1 when the handle is Int32.MinValue, the
        /// value treated here as no focused row.
        /// </summary>
        public int MemberTypeIndex
        {
            get
            {
                int focusedRowHandle = _memberTypesGridView.FocusedRowHandle;
                return focusedRowHandle == Int32.MinValue ? -1 : focusedRowHandle;
            }
        }

        #endregion // State Information

        #region Visual Marshalling

        /// <summary>
        /// Tree selection events are suppressed from here until FinishInitialization, while the
        /// presenter fills the tree data.
        /// </summary>
        public override void BeginInitialization()
        {
            base.BeginInitialization();

            _ignoreEntityTypeSelectionChanges = true;
        }
        
        /// <summary>
        /// Binds the filled data to the controls once the presenter has finished sending it, then
        /// shows the standard layout.
        /// </summary>
        public override void FinishInitialization()
        {
            //
            // To help avoid various problems, make sure the presenter has been assigned.
            //
            if (!HasPresenterBeenAssigned())
                return;
            
            base.FinishInitialization();

            _ignoreEntityTypeSelectionChanges = false;
            
            _entityTypesTreeView.Model = _usageCatStructureModel;

            // The filter hides rows whose visible column is false; it is switched on and off by
            // the two layout methods rather than removed.
            _memberTypesGridView.ActiveFilterString = "[visibleColumn] = true";
            _memberTypesGridView.BeginDataUpdate();
            _memberTypesGridView.ClearSorting();
            // The user cannot sort, so this fixed ascending sort on display order decides the row
            // order; it is set inside Begin/EndDataUpdate so the grid re-sorts once.
            _memberTypesGridView.Columns["displayOrderColumn"].SortOrder = ColumnSortOrder.Ascending;
            _memberTypesGridView.EndDataUpdate();

            //
            // Grid's aren't as flexible as I want them to be pretty easily so I'm using this method 
            // to set the column names instead of the Designer.
            //
            _memberTypesGridView.Columns["displayOrderColumn"].Caption = Resources.ETMembersSetup_ColumnName_DisplayOrder;
            _memberTypesGridView.Columns["visibleColumn"].Caption = Resources.ETMembersSetup_ColumnName_Visible;
            _memberTypesGridView.Columns["memberTypeColumn"].Caption = Resources.ETMembersSetup_ColumnName_MemberType;
            _memberTypesGridView.Columns["nameColumn"].Caption = Resources.ETMembersSetup_ColumnName_Name;
            _memberTypesGridView.Columns["settingsTypeColumn"].Caption = Resources.ETMembersSetup_ColumnName_SettingsType;
            _memberTypesGridView.Columns["matCompatTypeColumn"].Caption = Resources.ETMembersSetup_ColumnName_MatCompatType;
            _memberTypesGridView.Columns["matCompatOptionsColumn"].Caption = Resources.ETMembersSetup_ColumnName_MatCompatOptions;
            _memberTypesGridView.Columns["imageColumn"].Caption = Resources.ETMembersSetup_ColumnName_Image;
            _memberTypesGridView.Columns["defaultTypeColumn"].Caption = Resources.ETMembersSetup_ColumnName_DefaultType;
            
            // The tree must be filled before the layout switch rebinds the grid.
            RefreshEntityTypesList();
            SwitchToStandardView();
        }

        #endregion // Visual Marshalling

        #region Button States

        /// <summary>
        /// Each of these setters enables or disables one tool strip button, as the presenter
        /// decides.
        /// </summary>
        public bool AllowAddType
        {
            set { this._newTypeButton.Enabled = value; }
        }

        public bool AllowRenameType
        {
            set { this._renameTypeButton.Enabled = value; }
        }

        public bool AllowDeleteType
        {
            set { this._removeTypeButton.Enabled = value; }
        }

        public bool AllowMoveTypeUp
        {
            set { this._moveTypeUpButton.Enabled = value; }
        }

        public bool AllowMoveTypeDown
        {
            set { this._moveTypeDownButton.Enabled = value; }
        }

        #endregion // Button States

        #region Changing Selections

        /// <summary>
        /// Selects a usage category and its first entity type, or the category node itself when it
        /// has none; out-of-range indexes are ignored and the presenter is not notified.
        /// </summary>
        public void ChangeUsageCategoryIndex(int newUsageCategoryIndex)
        {
            if (newUsageCategoryIndex < 0 || newUsageCategoryIndex >= _numUsageCategories)
                return;
            
            _ignoreEntityTypeSelectionChanges = true;

            _currentUsageCategoryIndex = newUsageCategoryIndex;
            _entityTypesTreeView.ClearSelection();

            var node = _entityTypesTreeView.FindNodeByTag( _usageCategoryStructures[_currentUsageCategoryIndex] );

            // A category that is not in the tree resets both indexes to -1.
            if (node == null)
            {
                _currentUsageCategoryIndex = -1;
                _currentEntityTypeIndex = -1;
            }
            else
            {
                if (node.Children.Count() == 0)
                {
                    node.IsSelected = true;
                    _currentEntityTypeIndex = -1;
                }
                else
                {
                    node.Children[0].IsSelected = true;
                    _currentEntityTypeIndex = 0;
                }
            }

            _ignoreEntityTypeSelectionChanges = false;
        }

        /// <summary>
        /// Scrolls the tree so the given entity type of the current category is shown; invalid
        /// indexes do nothing.
        /// </summary>
        public void EnsureEntityTypeIsVisible(int indexToMakeVisible)
        {
            if (_currentUsageCategoryIndex < 0 || _currentUsageCategoryIndex >= _numUsageCategories)
                return;
            
            var node = _entityTypesTreeView.FindNodeByTag( _usageCategoryStructures[_currentUsageCategoryIndex] );

            if (node == null)
                return;

            if (indexToMakeVisible < 0 || indexToMakeVisible >= node.Children.Count)
                return;

            _entityTypesTreeView.ScrollTo( node.Children[indexToMakeVisible] );
        }

        /// <summary>
        /// Scrolls the grid to the given row handle when it is within the member type count.
        /// </summary>
        public void EnsureMemberTypeIsVisible(int indexToMakeVisible)
        {
            if (indexToMakeVisible >= 0 && indexToMakeVisible < _numberOfMemberTypes)
                _memberTypesGridView.MakeRowVisible( indexToMakeVisible, false );
        }

        /// <summary>
        /// Focuses the grid row matching a member's display order without notifying the presenter,
        /// since the flag swallows FocusedRowChanged.
        /// </summary>
        public void SelectMemberType(int memberTypeNumberToSelect)
        {
            if (memberTypeNumberToSelect >= 0 && memberTypeNumberToSelect < _numberOfMemberTypes)
            {
                _ignoreMemberTypeSelectionChanges = true;
                _memberTypesGridView.Focus();
                // The member's index is turned into its display order, which is used as the row
                // handle.
                _memberTypesGridView.FocusedRowHandle = _members.GetDisplayOrderOfMember( memberTypeNumberToSelect );
                _ignoreMemberTypeSelectionChanges = false;
            }
        }

        #endregion // Changing Selections

        #region Getting Indexes For Data

        /// <summary>
        /// Returns the number stored on the entity type node at that index under the current
        /// category, or -1 when the category or index is invalid.
        /// </summary>
        public int GetEntityTypeNumber(int indexToFind)
        {
            int entityTypeNumber = -1;

            if (_currentUsageCategoryIndex >= 0 && _currentUsageCategoryIndex < _numUsageCategories)
            {
                var node = _entityTypesTreeView.FindNodeByTag( _usageCategoryStructures[_currentUsageCategoryIndex] );

                if (node != null)
                {
                    if (indexToFind >= 0 && indexToFind < node.Children.Count)
                    {
                        UsageCatStructureBaseNode bsNode = node.Children[indexToFind].Tag as UsageCatStructureBaseNode;
                        entityTypeNumber = bsNode.Number;
                    }
                }
            }

            return entityTypeNumber;
        }

        /// <summary>
        /// Returns the number of the member settings behind that row, or -1 when the index is out
        /// of range or the row is missing.
        /// </summary>
        public int GetMemberTypeNumber(int indexToFind)
        {
            int memberTypeNumber = -1;

            if (indexToFind >= 0 && indexToFind < _numberOfMemberTypes)
            {
                MemberSettings oSettings = (MemberSettings)_memberTypesGridView.GetRow( indexToFind );

                if (oSettings != null)
                    memberTypeNumber = oSettings.Number;
            }

            return memberTypeNumber;
        }

        #endregion // Getting Indexes For Data

        #region Member Type Data Manipulation

        /// <summary>
        /// Empties the member list and refreshes the grid, or creates the list on the first call
        /// without binding it.
        /// </summary>
        public void ClearAllMemberTypeInfo()
        {
            if (_members != null)
            {
                _members.Clear();
                _numberOfMemberTypes = 0;
                RefreshMemberTypesList();
            }
            else
            {
                _members = new MemberSettingsCollection();
            }
        }

        /// <summary>
        /// Must be called before the AddMemberType calls, because it sets the count at which the
        /// grid is refreshed.
        /// </summary>
        public void SetNumberOfMemberTypes(int numMemberTypes)
        {
            _numberOfMemberTypes = numMemberTypes;
        }

        /// <summary>
        /// Appends one member type row; the grid is rebound only when the collection reaches the
        /// expected count, so after SetNumberOfMemberTypes(3) the third call refreshes the grid and
        /// the first two do not.
        /// </summary>
        public void AddMemberType(int memberTypeNumber, string memberTypeName, string memberName, string settingsMemberName, bool canEditSettingsMember,
            bool isVisible, string materialCompatibilityMemberTypeName, string materialCompatibilityOptions, bool canEditMaterialCompatibilityOptions, int imageType, string defaultMemberTypeName)
        {
            if (_members == null)
                _members = new MemberSettingsCollection();

            var memberSettings = new MemberSettings( 
                memberTypeNumber, memberTypeName, memberName, 
                settingsMemberName, canEditSettingsMember, isVisible, 
                materialCompatibilityMemberTypeName, 
                materialCompatibilityOptions, canEditMaterialCompatibilityOptions, imageType,
                defaultMemberTypeName );

            _members.Add( memberSettings );

            if (_members.Count == _numberOfMemberTypes)
                RefreshMemberTypesList();
        }

        /// <summary>
        /// Out-of-range indexes, including -1, are reported as not first; otherwise the collection
        /// decides.
        /// </summary>
        public bool IsMemberTypeIndexFirstInList(int indexToCheck)
        {
            if (indexToCheck <= -1 || indexToCheck >= _numberOfMemberTypes)
                return false;

            return _members.IsMemberTypeIndexFirstInList( indexToCheck );
        }

        /// <summary>
        /// Out-of-range indexes are reported as not last; otherwise the collection decides.
        /// </summary>
        public bool IsMemberTypeIndexLastInList(int indexToCheck)
        {
            if (indexToCheck <= -1 || indexToCheck >= _numberOfMemberTypes)
                return false;            

            return _members.IsMemberTypeIndexLastInList( indexToCheck );
        }

        #endregion // Member Type Data Manipulation
        
        #region Visual State Manipulation

        /// <summary>
        /// Rebuilds the tree model from the category structures and expands it, with selection
        /// events suppressed throughout.
        /// </summary>
        private void RefreshEntityTypesList()
        {
            _ignoreEntityTypeSelectionChanges = true;

            _entityTypesTreeView.BeginUpdate();
            // This also empties the model, so the loop below starts from an empty tree and resets
            // both selection indexes.
            ClearUsageCategorySelections();

            // Expects one structure for each category index from 0 to count-1.
            for (int i = 0; i < _numUsageCategories; i++)
            {
                var n = this._usageCategoryStructures[i];
                this._usageCatStructureModel.Nodes.Add( n );
                
                // Each category's child nodes are rebuilt from its Types list so repeated
                // refreshes do not duplicate them.
                n.Nodes.Clear();

                for (int j = 0; j < n.Types.Count; j++)
                    n.Nodes.Add( n.Types[j] );
            }

            _entityTypesTreeView.ExpandAll();
            _entityTypesTreeView.EndUpdate();

            _ignoreEntityTypeSelectionChanges = false;
        }

        /// <summary>
        /// Rebinds the grid to _members and fits the columns; the flag keeps the focus changes
        /// caused by rebinding from reaching the presenter.
        /// </summary>
        private void RefreshMemberTypesList()
        {
            _ignoreMemberTypeSelectionChanges = true;
            _memberTypesGrid.DataSource = _members;
            _memberTypesGrid.RefreshDataSource();
            BestFitColumns();
            _ignoreMemberTypeSelectionChanges = false;
        }

        /// <summary>
        /// Sizes each resizable column to its content plus 20 pixels of padding, except the display
        /// order column, and never below its minimum; a best width of 83 becomes 103.
        /// </summary>
        private void BestFitColumns()
        {
            foreach (GridColumn column in _memberTypesGridView.Columns)
            {
                if (_memberTypesGridView.CanResizeColumn(column))
                {
                    int extraWidth = 20;

                    if (column.Name == "displayOrderColumn")
                        extraWidth = 0;

                    int newWidth = column.GetBestWidth() + extraWidth;
                    newWidth = Math.Max( newWidth, column.MinWidth );
                    column.Resize( newWidth );
                }
            }
        }

        /// <summary>
        /// Opens the name editor in the focused row; the valid flag starts true so the name is
        /// accepted unless ValidatingEditor rejects it.
        /// </summary>
        public void EditMemberTypeName(int memberTypeNumberToEdit)
        {
            _editedNameIsValid = true;
            _memberTypesGridView.FocusedColumn = _nameColumn;
            // ShowEditor raises ShowingEditor, which records the name column as the one being
            // edited.
            _memberTypesGridView.ShowEditor();
        }

        /// <summary>
        /// Swaps two rows in the collection and rebinds the grid; either index out of range leaves
        /// the list unchanged.
        /// </summary>
        public void SwapMemberTypePositions(int index1, int index2)
        {
            if (index1 >= 0 && index1 < _members.Count && index2 >= 0 && index2 < _members.Count)
            {
                MemberSettings m = _members[index1];
                _members[index1] = _members[index2];
                _members[index2] = m;
                RefreshMemberTypesList();
            }
        }

        #endregion // Visual State Manipulation
        
        #region Error Presentation

        /// <summary>
        /// The error methods below each show a warning box with resource text; the
        /// circular-reference one inserts the given member type names into its message.
        /// </summary>
        public void IndicateProblemSavingMemberTypes()
        {
            XtraMessageBox.Show( Resources.ETMembersSetup_ErrorSavingData_Message, Resources.ETMembersSetup_ErrorSavingData_Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
        }

        public void IndicateDefaultMemberTypesMustHaveSingleSelfReference()
        {
            XtraMessageBox.Show( Resources.ETMembersSetup_ErrorDefaultTypesSingleSelfReference_Message, Resources.ETMembersSetup_ErrorDefaultTypesSingleSelfReference_Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
        }

        public void IndicateDefaultMemberTypesHaveCircularReference(string circularReferenceMemberTypes)
        {
            XtraMessageBox.Show( string.Format( Resources.ETMembersSetup_ErrorDefaultTypesCyclicDependency_Message, circularReferenceMemberTypes), Resources.ETMembersSetup_ErrorDefaultTypesCyclicDependency_Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
        }

        public void IndicateDefaultVisibleMemberTypesHaveDuplicateNames()
        {
            XtraMessageBox.Show( Resources.ETMembersSetup_ErrorDefaultVisibleTypesDuplicateNames_Message, Resources.ETMembersSetup_ErrorDefaultVisibleTypesDuplicateNames_Caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
        }

        #endregion // Error Presentation

        #endregion // IEntityTypeMembersSetupView Members

        #region Other Stuff

        /// <summary>
        /// Clears both indexes, the tree selection and every node in the model, with selection
        /// events suppressed so the presenter is not notified.
        /// </summary>
        private void ClearUsageCategorySelections()
        {
            _ignoreEntityTypeSelectionChanges = true;
            _currentUsageCategoryIndex = -1;
            _currentEntityTypeIndex = -1;
            _entityTypesTreeView.ClearSelection();
            _usageCatStructureModel.Nodes.Clear();
            _ignoreEntityTypeSelectionChanges = false;
        }

        /// <summary>
        /// Shows the Add and Remove buttons and every column, and turns off the visibility filter
        /// so hidden rows can be edited.
        /// </summary>
        private void SwitchToAdvancedView()
        {
            _inStandardView = false;
            _switchViewButton.Text = Resources.ETMembersSetup_SwitchButtonText_Standard;
            _newTypeButton.Visible = true;
            _removeTypeButton.Visible = true;

            _memberTypesGridView.ActiveFilterEnabled = false;
            _visibleColumn.Visible = true;
            _settingsTypeColumn.Visible = true;
            _matCompatTypeColumn.Visible = true;
            _matCompatOptionsColumn.Visible = true;
            _imageColumn.Visible = true;
            _defaultTypeColumn.Visible = true;

            // Each visible column gets its position in the Columns collection as its visible
            // index, keeping the designer order.
            for (int i = 0; i < _memberTypesGridView.Columns.Count; i++)
            {
                if (_memberTypesGridView.Columns[i].Visible)
                    _memberTypesGridView.Columns[i].VisibleIndex = i;
            }

            // The grid is rebound so the filter and column changes show at once.
            RefreshMemberTypesList();
        }

        /// <summary>
        /// Hides the Add and Remove buttons and the extra columns and turns on the visibility
        /// filter, so only the display order, member type and name columns of visible rows remain.
        /// </summary>
        private void SwitchToStandardView()
        {
            _inStandardView = true;
            _switchViewButton.Text = Resources.ETMembersSetup_SwitchButtonText_Advanced;
            _newTypeButton.Visible = false;
            _removeTypeButton.Visible = false;

            _memberTypesGridView.ActiveFilterEnabled = true;
            _visibleColumn.Visible = false;
            _settingsTypeColumn.Visible = false;
            _matCompatTypeColumn.Visible = false;
            _matCompatOptionsColumn.Visible = false;
            _imageColumn.Visible = false;
            _defaultTypeColumn.Visible = false;

            // The remaining visible columns, at positions 0, 2 and 3, get those positions as
            // visible indexes, so their order follows the Columns collection.
            for (int i = 0; i < _memberTypesGridView.Columns.Count; i++)
            {
                if (_memberTypesGridView.Columns[i].Visible)
                    _memberTypesGridView.Columns[i].VisibleIndex = i;
            }

            RefreshMemberTypesList();
        }

        #endregion // Other Stuff

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates the controls, wires each event handler used in this class, and sets the column
        /// names that every name-based check here depends on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EntityTypeMembersSetupDialog));
            this._okButton = new SimpleButton();
            this._cancelButton = new SimpleButton();
            this._splitContainerControl1 = new SplitContainerControl();
            this._entityTypesTreeView = new TreeViewAdv();
            this._nodeIcon = new NodeIcon();
            this._nodeText = new NodeTextBox();
            this._memberTypesGrid = new DevExpress.XtraGrid.GridControl();
            this._memberTypesGridView = new GridView();
            this._displayOrderColumn = new GridColumn();
            this._visibleColumn = new GridColumn();
            this._visibilityCheckEdit = new RepositoryItemCheckEdit();
            this._memberTypeColumn = new GridColumn();
            this._nameColumn = new GridColumn();
            this._memberNameTextEdit = new RepositoryItemTextEdit();
            this._settingsTypeColumn = new GridColumn();
            this._settingsMemberTypeComboBox = new RepositoryItemComboBox();
            this._imageColumn = new GridColumn();
            this._imageComboBox = new RepositoryItemImageComboBox();
            this._matCompatTypeColumn = new GridColumn();
            this._matCompatMemberTypeComboBox = new RepositoryItemComboBox();
            this._matCompatOptionsColumn = new GridColumn();
            this._matCompatOptionsComboBox = new RepositoryItemCheckedComboBoxEdit();
            this._defaultTypeColumn = new GridColumn();
            this._defaultMemberTypeComboBox = new RepositoryItemComboBox();
            this._toolStrip1 = new ToolStrip();
            this._moveTypeUpButton = new ToolStripButton();
            this._moveTypeDownButton = new ToolStripButton();
            this._toolStripSeparator1 = new ToolStripSeparator();
            this._newTypeButton = new ToolStripDropDownButton();
            this._renameTypeButton = new ToolStripButton();
            this._removeTypeButton = new ToolStripButton();
            this._toolStripSeparator2 = new ToolStripSeparator();
            this._switchViewButton = new ToolStripButton();
            this._toolStripSeparator3 = new ToolStripSeparator();
            this._addNewTypePopupContainerEdit = new PopupContainerEdit();
            this._addNewTypePopupContainerControl = new PopupContainerControl();
            this._addNewTypeCancelButton = new SimpleButton();
            this._addNewTypeOKButton = new SimpleButton();
            this._addNewTypeListBox = new ListBoxControl();
            this._imagesImageCollection = new ImageCollection(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainerControl1)).BeginInit();
            this._splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._memberTypesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._memberTypesGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._visibilityCheckEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._memberNameTextEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._settingsMemberTypeComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._imageComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._matCompatMemberTypeComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._matCompatOptionsComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._defaultMemberTypeComboBox)).BeginInit();
            this._toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._addNewTypePopupContainerEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._addNewTypePopupContainerControl)).BeginInit();
            this._addNewTypePopupContainerControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._addNewTypeListBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._imagesImageCollection)).BeginInit();
            this.SuspendLayout();
            // 
            // _okButton
            // 
            this._okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._okButton.Location = new Point(843, 467);
            this._okButton.Name = "OKButton";
            this._okButton.Size = new Size(75, 23);
            this._okButton.TabIndex = 0;
            this._okButton.Text = "OK";
            this._okButton.Click += new EventHandler(this.OKButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._cancelButton.Location = new Point(932, 467);
            this._cancelButton.Name = "cancelButton";
            this._cancelButton.Size = new Size(75, 23);
            this._cancelButton.TabIndex = 1;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.Click += new EventHandler(this.CancelButton_Click);
            // 
            // _splitContainerControl1
            // 
            this._splitContainerControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._splitContainerControl1.Location = new Point(12, 12);
            this._splitContainerControl1.Name = "splitContainerControl1";
            this._splitContainerControl1.Panel1.BorderStyle = BorderStyles.Default;
            this._splitContainerControl1.Panel1.Controls.Add(this._entityTypesTreeView);
            this._splitContainerControl1.Panel1.ShowCaption = true;
            this._splitContainerControl1.Panel1.Text = "Entity Types";
            this._splitContainerControl1.Panel2.BorderStyle = BorderStyles.Default;
            this._splitContainerControl1.Panel2.Controls.Add(this._memberTypesGrid);
            this._splitContainerControl1.Panel2.Controls.Add(this._toolStrip1);
            this._splitContainerControl1.Panel2.ShowCaption = true;
            this._splitContainerControl1.Panel2.Text = "Member Type Settings";
            this._splitContainerControl1.Size = new Size(994, 441);
            this._splitContainerControl1.SplitterPosition = 222;
            this._splitContainerControl1.TabIndex = 2;
            this._splitContainerControl1.Text = "splitContainerControl1";
            // 
            // _entityTypesTreeView
            // 
            this._entityTypesTreeView.BackColor = SystemColors.Window;
            this._entityTypesTreeView.DefaultToolTipProvider = null;
            this._entityTypesTreeView.Dock = DockStyle.Fill;
            this._entityTypesTreeView.DragDropMarkColor = Color.Black;
            this._entityTypesTreeView.FullRowSelect = true;
            this._entityTypesTreeView.HighlightDropPosition = false;
            this._entityTypesTreeView.LineColor = SystemColors.ControlDark;
            this._entityTypesTreeView.Location = new Point(0, 0);
            this._entityTypesTreeView.Model = null;
            this._entityTypesTreeView.Name = "entityTypesTreeView";
            this._entityTypesTreeView.NodeControls.Add(this._nodeIcon);
            this._entityTypesTreeView.NodeControls.Add(this._nodeText);
            this._entityTypesTreeView.SelectedNode = null;
            this._entityTypesTreeView.Size = new Size(218, 417);
            this._entityTypesTreeView.TabIndex = 0;
            this._entityTypesTreeView.Text = "treeViewAdv1";
            this._entityTypesTreeView.SelectionChanged += new EventHandler(this.EntityTypesTreeView_SelectionChanged);
            // 
            // _nodeIcon
            // 
            this._nodeIcon.DataPropertyName = "Image";
            this._nodeIcon.LeftMargin = 1;
            this._nodeIcon.ParentColumn = null;
            this._nodeIcon.ScaleMode = ImageScaleMode.Fit;
            // 
            // _nodeText
            // 
            this._nodeText.DataPropertyName = "Text";
            this._nodeText.IncrementalSearchEnabled = true;
            this._nodeText.LeftMargin = 3;
            this._nodeText.ParentColumn = null;
            // 
            // _memberTypesGrid
            // 
            this._memberTypesGrid.Dock = DockStyle.Fill;
            this._memberTypesGrid.Location = new Point(0, 0);
            this._memberTypesGrid.MainView = this._memberTypesGridView;
            this._memberTypesGrid.Name = "memberTypesGrid";
            this._memberTypesGrid.RepositoryItems.AddRange(new RepositoryItem[] {
                this._settingsMemberTypeComboBox,
                this._matCompatMemberTypeComboBox,
                this._matCompatOptionsComboBox,
                this._memberNameTextEdit,
                this._visibilityCheckEdit,
                this._imageComboBox,
                this._defaultMemberTypeComboBox});
            this._memberTypesGrid.Size = new Size(762, 392);
            this._memberTypesGrid.TabIndex = 1;
            this._memberTypesGrid.ViewCollection.AddRange(new BaseView[] {
                this._memberTypesGridView});
            this._memberTypesGrid.KeyPress += new KeyPressEventHandler(this.MemberTypesGrid_KeyPress);
            // 
            // _memberTypesGridView
            // 
            this._memberTypesGridView.ActiveFilterEnabled = false;
            this._memberTypesGridView.Appearance.FocusedCell.BackColor = Color.Wheat;
            this._memberTypesGridView.Appearance.FocusedCell.BorderColor = Color.Black;
            this._memberTypesGridView.Appearance.FocusedCell.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this._memberTypesGridView.Appearance.FocusedCell.Options.UseBackColor = true;
            this._memberTypesGridView.Appearance.FocusedCell.Options.UseBorderColor = true;
            this._memberTypesGridView.Appearance.HeaderPanel.Options.UseTextOptions = true;
            this._memberTypesGridView.Appearance.HeaderPanel.TextOptions.HAlignment = HorzAlignment.Center;
            this._memberTypesGridView.Appearance.HeaderPanel.TextOptions.WordWrap = WordWrap.NoWrap;
            this._memberTypesGridView.ColumnPanelRowHeight = 35;
            this._memberTypesGridView.Columns.AddRange(new GridColumn[] {
                this._displayOrderColumn,
                this._visibleColumn,
                this._memberTypeColumn,
                this._nameColumn,
                this._settingsTypeColumn,
                this._imageColumn,
                this._matCompatTypeColumn,
                this._matCompatOptionsColumn,
                this._defaultTypeColumn});
            this._memberTypesGridView.FocusRectStyle = DrawFocusRectStyle.CellFocus;
            this._memberTypesGridView.GridControl = this._memberTypesGrid;
            this._memberTypesGridView.Name = "memberTypesGridView";
            this._memberTypesGridView.OptionsBehavior.AllowAddRows = DefaultBoolean.False;
            this._memberTypesGridView.OptionsBehavior.AllowDeleteRows = DefaultBoolean.False;
            this._memberTypesGridView.OptionsBehavior.AutoPopulateColumns = false;
            this._memberTypesGridView.OptionsBehavior.AutoUpdateTotalSummary = false;
            this._memberTypesGridView.OptionsBehavior.EditorShowMode = EditorShowMode.MouseDownFocused;
            this._memberTypesGridView.OptionsBehavior.ImmediateUpdateRowPosition = false;
            this._memberTypesGridView.OptionsCustomization.AllowColumnMoving = false;
            this._memberTypesGridView.OptionsCustomization.AllowFilter = false;
            this._memberTypesGridView.OptionsCustomization.AllowGroup = false;
            this._memberTypesGridView.OptionsCustomization.AllowQuickHideColumns = false;
            this._memberTypesGridView.OptionsCustomization.AllowSort = false;
            this._memberTypesGridView.OptionsDetail.AllowZoomDetail = false;
            this._memberTypesGridView.OptionsDetail.EnableMasterViewMode = false;
            this._memberTypesGridView.OptionsDetail.ShowDetailTabs = false;
            this._memberTypesGridView.OptionsDetail.SmartDetailExpand = false;
            this._memberTypesGridView.OptionsFilter.AllowColumnMRUFilterList = false;
            this._memberTypesGridView.OptionsFilter.AllowFilterEditor = false;
            this._memberTypesGridView.OptionsFilter.AllowMRUFilterList = false;
            this._memberTypesGridView.OptionsMenu.EnableColumnMenu = false;
            this._memberTypesGridView.OptionsMenu.EnableFooterMenu = false;
            this._memberTypesGridView.OptionsMenu.EnableGroupPanelMenu = false;
            this._memberTypesGridView.OptionsMenu.ShowDateTimeGroupIntervalItems = false;
            this._memberTypesGridView.OptionsMenu.ShowGroupSortSummaryItems = false;
            this._memberTypesGridView.OptionsNavigation.AutoMoveRowFocus = false;
            this._memberTypesGridView.OptionsNavigation.UseOfficePageNavigation = false;
            this._memberTypesGridView.OptionsView.ColumnAutoWidth = false;
            this._memberTypesGridView.OptionsView.RowAutoHeight = true;
            this._memberTypesGridView.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            this._memberTypesGridView.OptionsView.ShowGroupExpandCollapseButtons = false;
            this._memberTypesGridView.OptionsView.ShowGroupPanel = false;
            this._memberTypesGridView.OptionsView.ShowIndicator = false;
            this._memberTypesGridView.OptionsView.ShowPreviewRowLines = DefaultBoolean.False;
            this._memberTypesGridView.CustomUnboundColumnData += new CustomColumnDataEventHandler(this.MemberTypesGridView_CustomUnboundColumnData);
            this._memberTypesGridView.FocusedRowChanged += new FocusedRowChangedEventHandler(this.MemberTypesGridView_FocusedRowChanged);
            this._memberTypesGridView.ValidatingEditor += new BaseContainerValidateEditorEventHandler(this.MemberTypesGridView_ValidatingEditor);
            this._memberTypesGridView.KeyDown += new KeyEventHandler(this.MemberTypesGridView_KeyDown);
            this._memberTypesGridView.RowCellStyle += new RowCellStyleEventHandler(this.MemberTypesGridView_RowCellStyle);
            this._memberTypesGridView.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.MemberTypesGridView_ShowingEditor);
            this._memberTypesGridView.HiddenEditor += new EventHandler(this.MemberTypesGridView_HiddenEditor);
            this._memberTypesGridView.CustomDrawColumnHeader += new ColumnHeaderCustomDrawEventHandler(this.MemberTypesGridView_CustomDrawColumnHeader);
            // 
            // _displayOrderColumn
            // 
            this._displayOrderColumn.AppearanceCell.Options.UseTextOptions = true;
            this._displayOrderColumn.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            this._displayOrderColumn.Caption = "Display\nOrder";
            this._displayOrderColumn.FieldName = "displayOrderColumn";
            this._displayOrderColumn.Fixed = FixedStyle.Left;
            this._displayOrderColumn.Name = "displayOrderColumn";
            this._displayOrderColumn.OptionsColumn.AllowEdit = false;
            this._displayOrderColumn.OptionsColumn.AllowFocus = false;
            this._displayOrderColumn.OptionsColumn.AllowGroup = DefaultBoolean.False;
            this._displayOrderColumn.OptionsColumn.AllowIncrementalSearch = false;
            this._displayOrderColumn.OptionsColumn.AllowMerge = DefaultBoolean.False;
            this._displayOrderColumn.OptionsColumn.AllowMove = false;
            this._displayOrderColumn.OptionsColumn.AllowShowHide = false;
            this._displayOrderColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
            this._displayOrderColumn.OptionsColumn.ReadOnly = true;
            this._displayOrderColumn.OptionsColumn.ShowInCustomizationForm = false;
            this._displayOrderColumn.OptionsFilter.AllowAutoFilter = false;
            this._displayOrderColumn.OptionsFilter.AllowFilter = false;
            this._displayOrderColumn.ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor;
            this._displayOrderColumn.UnboundType = UnboundColumnType.Integer;
            this._displayOrderColumn.Visible = true;
            this._displayOrderColumn.VisibleIndex = 0;
            this._displayOrderColumn.Width = 52;
            // 
            // _visibleColumn
            // 
            this._visibleColumn.AppearanceCell.Options.UseTextOptions = true;
            this._visibleColumn.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Center;
            this._visibleColumn.Caption = "Visible";
            this._visibleColumn.ColumnEdit = this._visibilityCheckEdit;
            this._visibleColumn.FieldName = "visibleColumn";
            this._visibleColumn.Name = "visibleColumn";
            this._visibleColumn.OptionsColumn.AllowGroup = DefaultBoolean.False;
            this._visibleColumn.OptionsColumn.AllowIncrementalSearch = false;
            this._visibleColumn.OptionsColumn.AllowMerge = DefaultBoolean.False;
            this._visibleColumn.OptionsColumn.AllowMove = false;
            this._visibleColumn.OptionsColumn.AllowShowHide = false;
            this._visibleColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
            this._visibleColumn.OptionsColumn.ShowInCustomizationForm = false;
            this._visibleColumn.OptionsFilter.AllowAutoFilter = false;
            this._visibleColumn.OptionsFilter.AllowFilter = false;
            this._visibleColumn.UnboundType = UnboundColumnType.Boolean;
            this._visibleColumn.Visible = true;
            this._visibleColumn.VisibleIndex = 1;
            this._visibleColumn.Width = 47;
            // 
            // _visibilityCheckEdit
            // 
            this._visibilityCheckEdit.AutoHeight = false;
            this._visibilityCheckEdit.Name = "visibilityCheckEdit";
            this._visibilityCheckEdit.EditValueChanged += new EventHandler(this.VisibilityCheckEdit_EditValueChanged);
            // 
            // _memberTypeColumn
            // 
            this._memberTypeColumn.AppearanceCell.ForeColor = Color.Gray;
            this._memberTypeColumn.AppearanceCell.Options.UseForeColor = true;
            this._memberTypeColumn.Caption = "Member Type";
            this._memberTypeColumn.FieldName = "memberTypeColumn";
            this._memberTypeColumn.Name = "memberTypeColumn";
            this._memberTypeColumn.OptionsColumn.AllowEdit = false;
            this._memberTypeColumn.OptionsColumn.AllowGroup = DefaultBoolean.False;
            this._memberTypeColumn.OptionsColumn.AllowIncrementalSearch = false;
            this._memberTypeColumn.OptionsColumn.AllowMerge = DefaultBoolean.False;
            this._memberTypeColumn.OptionsColumn.AllowMove = false;
            this._memberTypeColumn.OptionsColumn.AllowShowHide = false;
            this._memberTypeColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
            this._memberTypeColumn.OptionsColumn.ReadOnly = true;
            this._memberTypeColumn.OptionsColumn.ShowInCustomizationForm = false;
            this._memberTypeColumn.OptionsFilter.AllowAutoFilter = false;
            this._memberTypeColumn.OptionsFilter.AllowFilter = false;
            this._memberTypeColumn.UnboundType = UnboundColumnType.String;
            this._memberTypeColumn.Visible = true;
            this._memberTypeColumn.VisibleIndex = 2;
            this._memberTypeColumn.Width = 86;
            // 
            // _nameColumn
            // 
            this._nameColumn.Caption = "Name to use";
            this._nameColumn.ColumnEdit = this._memberNameTextEdit;
            this._nameColumn.FieldName = "nameColumn";
            this._nameColumn.Name = "nameColumn";
            this._nameColumn.OptionsColumn.AllowGroup = DefaultBoolean.False;
            this._nameColumn.OptionsColumn.AllowIncrementalSearch = false;
            this._nameColumn.OptionsColumn.AllowMerge = DefaultBoolean.False;
            this._nameColumn.OptionsColumn.AllowMove = false;
            this._nameColumn.OptionsColumn.AllowShowHide = false;
            this._nameColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
            this._nameColumn.OptionsColumn.ShowInCustomizationForm = false;
            this._nameColumn.OptionsFilter.AllowAutoFilter = false;
            this._nameColumn.OptionsFilter.AllowFilter = false;
            this._nameColumn.ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor;
            this._nameColumn.UnboundType = UnboundColumnType.String;
            this._nameColumn.Visible = true;
            this._nameColumn.VisibleIndex = 3;
            this._nameColumn.Width = 83;
            // 
            // _memberNameTextEdit
            // 
            this._memberNameTextEdit.AllowNullInput = DefaultBoolean.False;
            this._memberNameTextEdit.Appearance.BackColor = Color.White;
            this._memberNameTextEdit.Appearance.ForeColor = Color.Blue;
            this._memberNameTextEdit.Appearance.Options.UseBackColor = true;
            this._memberNameTextEdit.Appearance.Options.UseForeColor = true;
            this._memberNameTextEdit.AutoHeight = false;
            this._memberNameTextEdit.Name = "memberNameTextEdit";
            // 
            // _settingsTypeColumn
            // 
            this._settingsTypeColumn.Caption = "Member to use";
            this._settingsTypeColumn.ColumnEdit = this._settingsMemberTypeComboBox;
            this._settingsTypeColumn.FieldName = "settingsTypeColumn";
            this._settingsTypeColumn.Name = "settingsTypeColumn";
            this._settingsTypeColumn.OptionsColumn.AllowGroup = DefaultBoolean.False;
            this._settingsTypeColumn.OptionsColumn.AllowIncrementalSearch = false;
            this._settingsTypeColumn.OptionsColumn.AllowMerge = DefaultBoolean.False;
            this._settingsTypeColumn.OptionsColumn.AllowMove = false;
            this._settingsTypeColumn.OptionsColumn.AllowShowHide = false;
            this._settingsTypeColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
            this._settingsTypeColumn.OptionsColumn.ShowInCustomizationForm = false;
            this._settingsTypeColumn.OptionsFilter.AllowAutoFilter = false;
            this._settingsTypeColumn.OptionsFilter.AllowFilter = false;
            this._settingsTypeColumn.ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor;
            this._settingsTypeColumn.UnboundType = UnboundColumnType.String;
            this._settingsTypeColumn.Visible = true;
            this._settingsTypeColumn.VisibleIndex = 4;
            this._settingsTypeColumn.Width = 103;
            // 
            // _settingsMemberTypeComboBox
            // 
            this._settingsMemberTypeComboBox.AllowNullInput = DefaultBoolean.False;
            this._settingsMemberTypeComboBox.Appearance.BackColor = Color.White;
            this._settingsMemberTypeComboBox.Appearance.ForeColor = Color.Blue;
            this._settingsMemberTypeComboBox.Appearance.Options.UseBackColor = true;
            this._settingsMemberTypeComboBox.Appearance.Options.UseForeColor = true;
            this._settingsMemberTypeComboBox.AppearanceDisabled.ForeColor = Color.Gray;
            this._settingsMemberTypeComboBox.AppearanceDisabled.Options.UseForeColor = true;
            this._settingsMemberTypeComboBox.AutoHeight = false;
            this._settingsMemberTypeComboBox.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            this._settingsMemberTypeComboBox.CycleOnDblClick = false;
            this._settingsMemberTypeComboBox.ImmediatePopup = true;
            this._settingsMemberTypeComboBox.Name = "settingsMemberTypeComboBox";
            this._settingsMemberTypeComboBox.PopupSizeable = true;
            this._settingsMemberTypeComboBox.TextEditStyle = TextEditStyles.HideTextEditor;
            this._settingsMemberTypeComboBox.UseCtrlScroll = false;
            // 
            // _imageColumn
            // 
            this._imageColumn.Caption = "Image";
            this._imageColumn.ColumnEdit = this._imageComboBox;
            this._imageColumn.FieldName = "imageColumn";
            this._imageColumn.Name = "imageColumn";
            this._imageColumn.OptionsColumn.AllowGroup = DefaultBoolean.False;
            this._imageColumn.OptionsColumn.AllowIncrementalSearch = false;
            this._imageColumn.OptionsColumn.AllowMerge = DefaultBoolean.False;
            this._imageColumn.OptionsColumn.AllowMove = false;
            this._imageColumn.OptionsColumn.AllowShowHide = false;
            this._imageColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
            this._imageColumn.OptionsColumn.ShowInCustomizationForm = false;
            this._imageColumn.OptionsFilter.AllowAutoFilter = false;
            this._imageColumn.OptionsFilter.AllowFilter = false;
            this._imageColumn.ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor;
            this._imageColumn.UnboundType = UnboundColumnType.String;
            this._imageColumn.Visible = true;
            this._imageColumn.VisibleIndex = 5;
            this._imageColumn.Width = 47;
            // 
            // _imageComboBox
            // 
            this._imageComboBox.AllowNullInput = DefaultBoolean.False;
            this._imageComboBox.Appearance.BackColor = Color.White;
            this._imageComboBox.Appearance.ForeColor = Color.Blue;
            this._imageComboBox.Appearance.Options.UseBackColor = true;
            this._imageComboBox.Appearance.Options.UseForeColor = true;
            this._imageComboBox.AutoHeight = false;
            this._imageComboBox.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            this._imageComboBox.CycleOnDblClick = false;
            this._imageComboBox.GlyphAlignment = HorzAlignment.Center;
            this._imageComboBox.ImmediatePopup = true;
            this._imageComboBox.Name = "imageComboBox";
            this._imageComboBox.PopupSizeable = true;
            this._imageComboBox.UseCtrlScroll = false;
            // 
            // _matCompatTypeColumn
            // 
            this._matCompatTypeColumn.Caption = "Material Compatibility\nMember Type";
            this._matCompatTypeColumn.ColumnEdit = this._matCompatMemberTypeComboBox;
            this._matCompatTypeColumn.FieldName = "matCompatTypeColumn";
            this._matCompatTypeColumn.Name = "matCompatTypeColumn";
            this._matCompatTypeColumn.OptionsColumn.AllowGroup = DefaultBoolean.False;
            this._matCompatTypeColumn.OptionsColumn.AllowIncrementalSearch = false;
            this._matCompatTypeColumn.OptionsColumn.AllowMerge = DefaultBoolean.False;
            this._matCompatTypeColumn.OptionsColumn.AllowMove = false;
            this._matCompatTypeColumn.OptionsColumn.AllowShowHide = false;
            this._matCompatTypeColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
            this._matCompatTypeColumn.OptionsColumn.ShowInCustomizationForm = false;
            this._matCompatTypeColumn.OptionsFilter.AllowAutoFilter = false;
            this._matCompatTypeColumn.OptionsFilter.AllowFilter = false;
            this._matCompatTypeColumn.ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor;
            this._matCompatTypeColumn.UnboundType = UnboundColumnType.String;
            this._matCompatTypeColumn.Visible = true;
            this._matCompatTypeColumn.VisibleIndex = 6;
            this._matCompatTypeColumn.Width = 119;
            // 
            // _matCompatMemberTypeComboBox
            // 
            this._matCompatMemberTypeComboBox.AllowNullInput = DefaultBoolean.False;
            this._matCompatMemberTypeComboBox.Appearance.BackColor = Color.White;
            this._matCompatMemberTypeComboBox.Appearance.ForeColor = Color.Blue;
            this._matCompatMemberTypeComboBox.Appearance.Options.UseBackColor = true;
            this._matCompatMemberTypeComboBox.Appearance.Options.UseForeColor = true;
            this._matCompatMemberTypeComboBox.AutoHeight = false;
            this._matCompatMemberTypeComboBox.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            this._matCompatMemberTypeComboBox.CycleOnDblClick = false;
            this._matCompatMemberTypeComboBox.ImmediatePopup = true;
            this._matCompatMemberTypeComboBox.Name = "matCompatMemberTypeComboBox";
            this._matCompatMemberTypeComboBox.PopupSizeable = true;
            this._matCompatMemberTypeComboBox.TextEditStyle = TextEditStyles.HideTextEditor;
            this._matCompatMemberTypeComboBox.UseCtrlScroll = false;
            // 
            // _matCompatOptionsColumn
            // 
            this._matCompatOptionsColumn.Caption = "Material Compatibility\nOptions";
            this._matCompatOptionsColumn.ColumnEdit = this._matCompatOptionsComboBox;
            this._matCompatOptionsColumn.FieldName = "matCompatOptionsColumn";
            this._matCompatOptionsColumn.Name = "matCompatOptionsColumn";
            this._matCompatOptionsColumn.OptionsColumn.AllowGroup = DefaultBoolean.False;
            this._matCompatOptionsColumn.OptionsColumn.AllowIncrementalSearch = false;
            this._matCompatOptionsColumn.OptionsColumn.AllowMerge = DefaultBoolean.False;
            this._matCompatOptionsColumn.OptionsColumn.AllowMove = false;
            this._matCompatOptionsColumn.OptionsColumn.AllowShowHide = false;
            this._matCompatOptionsColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
            this._matCompatOptionsColumn.OptionsColumn.ShowInCustomizationForm = false;
            this._matCompatOptionsColumn.OptionsFilter.AllowAutoFilter = false;
            this._matCompatOptionsColumn.OptionsFilter.AllowFilter = false;
            this._matCompatOptionsColumn.ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor;
            this._matCompatOptionsColumn.UnboundType = UnboundColumnType.String;
            this._matCompatOptionsColumn.Visible = true;
            this._matCompatOptionsColumn.VisibleIndex = 7;
            this._matCompatOptionsColumn.Width = 118;
            // 
            // _matCompatOptionsComboBox
            // 
            this._matCompatOptionsComboBox.AllowNullInput = DefaultBoolean.False;
            this._matCompatOptionsComboBox.Appearance.BackColor = Color.White;
            this._matCompatOptionsComboBox.Appearance.ForeColor = Color.Blue;
            this._matCompatOptionsComboBox.Appearance.Options.UseBackColor = true;
            this._matCompatOptionsComboBox.Appearance.Options.UseForeColor = true;
            this._matCompatOptionsComboBox.AutoHeight = false;
            this._matCompatOptionsComboBox.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            this._matCompatOptionsComboBox.DropDownRows = 8;
            this._matCompatOptionsComboBox.Name = "matCompatOptionsComboBox";
            this._matCompatOptionsComboBox.NullValuePrompt = "None";
            this._matCompatOptionsComboBox.NullValuePromptShowForEmptyValue = true;
            this._matCompatOptionsComboBox.SelectAllItemVisible = false;
            this._matCompatOptionsComboBox.ShowPopupCloseButton = false;
            // 
            // _defaultTypeColumn
            // 
            this._defaultTypeColumn.Caption = "Default Member Type";
            this._defaultTypeColumn.ColumnEdit = this._defaultMemberTypeComboBox;
            this._defaultTypeColumn.FieldName = "defaultTypeColumn";
            this._defaultTypeColumn.Name = "defaultTypeColumn";
            this._defaultTypeColumn.OptionsColumn.AllowGroup = DefaultBoolean.False;
            this._defaultTypeColumn.OptionsColumn.AllowIncrementalSearch = false;
            this._defaultTypeColumn.OptionsColumn.AllowMerge = DefaultBoolean.False;
            this._defaultTypeColumn.OptionsColumn.AllowMove = false;
            this._defaultTypeColumn.OptionsColumn.AllowShowHide = false;
            this._defaultTypeColumn.OptionsColumn.AllowSort = DefaultBoolean.False;
            this._defaultTypeColumn.OptionsColumn.ShowInCustomizationForm = false;
            this._defaultTypeColumn.OptionsFilter.AllowAutoFilter = false;
            this._defaultTypeColumn.OptionsFilter.AllowFilter = false;
            this._defaultTypeColumn.ShowButtonMode = ShowButtonModeEnum.ShowOnlyInEditor;
            this._defaultTypeColumn.UnboundType = UnboundColumnType.String;
            this._defaultTypeColumn.Visible = true;
            this._defaultTypeColumn.VisibleIndex = 8;
            // 
            // _defaultMemberTypeComboBox
            // 
            this._defaultMemberTypeComboBox.AllowNullInput = DefaultBoolean.False;
            this._defaultMemberTypeComboBox.Appearance.BackColor = Color.White;
            this._defaultMemberTypeComboBox.Appearance.ForeColor = Color.Blue;
            this._defaultMemberTypeComboBox.Appearance.Options.UseBackColor = true;
            this._defaultMemberTypeComboBox.Appearance.Options.UseForeColor = true;
            this._defaultMemberTypeComboBox.AutoHeight = false;
            this._defaultMemberTypeComboBox.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            this._defaultMemberTypeComboBox.CycleOnDblClick = false;
            this._defaultMemberTypeComboBox.ImmediatePopup = true;
            this._defaultMemberTypeComboBox.Name = "defaultMemberTypeComboBox";
            this._defaultMemberTypeComboBox.PopupSizeable = true;
            this._defaultMemberTypeComboBox.TextEditStyle = TextEditStyles.HideTextEditor;
            this._defaultMemberTypeComboBox.UseCtrlScroll = false;
            // 
            // _toolStrip1
            // 
            this._toolStrip1.Dock = DockStyle.Bottom;
            this._toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this._toolStrip1.Items.AddRange(new ToolStripItem[] {
                this._moveTypeUpButton,
                this._moveTypeDownButton,
                this._toolStripSeparator1,
                this._newTypeButton,
                this._renameTypeButton,
                this._removeTypeButton,
                this._toolStripSeparator2,
                this._switchViewButton,
                this._toolStripSeparator3});
            this._toolStrip1.Location = new Point(0, 392);
            this._toolStrip1.Name = "toolStrip1";
            this._toolStrip1.Size = new Size(762, 25);
            this._toolStrip1.TabIndex = 0;
            this._toolStrip1.Text = "toolStrip1";
            // 
            // _moveTypeUpButton
            // 
            this._moveTypeUpButton.Image = Resources.btn_moveUp_16x16;
            this._moveTypeUpButton.ImageTransparentColor = Color.Magenta;
            this._moveTypeUpButton.Name = "moveTypeUpButton";
            this._moveTypeUpButton.Size = new Size(42, 22);
            this._moveTypeUpButton.Text = "Up";
            this._moveTypeUpButton.ToolTipText = "Move the current Member Type up";
            this._moveTypeUpButton.Click += new EventHandler(this.MoveTypeUpButton_Click);
            // 
            // _moveTypeDownButton
            // 
            this._moveTypeDownButton.Image = Resources.btn_moveDown_16x16;
            this._moveTypeDownButton.ImageTransparentColor = Color.Magenta;
            this._moveTypeDownButton.Name = "moveTypeDownButton";
            this._moveTypeDownButton.Size = new Size(58, 22);
            this._moveTypeDownButton.Text = "Down";
            this._moveTypeDownButton.ToolTipText = "Move the current Member Type down";
            this._moveTypeDownButton.Click += new EventHandler(this.MoveTypeDownButton_Click);
            // 
            // _toolStripSeparator1
            // 
            this._toolStripSeparator1.Name = "toolStripSeparator1";
            this._toolStripSeparator1.Size = new Size(6, 25);
            // 
            // _newTypeButton
            // 
            this._newTypeButton.Image = Resources.btn_new_16x16;
            this._newTypeButton.ImageTransparentColor = Color.Magenta;
            this._newTypeButton.Name = "newTypeButton";
            this._newTypeButton.Size = new Size(58, 22);
            this._newTypeButton.Text = "Add";
            this._newTypeButton.ToolTipText = "Add a new Member Type";
            this._newTypeButton.Click += new EventHandler(this.NewTypeButton_Click);
            // 
            // _renameTypeButton
            // 
            this._renameTypeButton.Image = Resources.btn_edit_16x16;
            this._renameTypeButton.ImageTransparentColor = Color.Magenta;
            this._renameTypeButton.Name = "renameTypeButton";
            this._renameTypeButton.Size = new Size(70, 22);
            this._renameTypeButton.Text = "Rename";
            this._renameTypeButton.ToolTipText = "Edit the current Member Type's name";
            this._renameTypeButton.Click += new EventHandler(this.RenameTypeButton_Click);
            // 
            // _removeTypeButton
            // 
            this._removeTypeButton.Image = Resources.btn_delete_16x16;
            this._removeTypeButton.ImageTransparentColor = Color.Magenta;
            this._removeTypeButton.Name = "removeTypeButton";
            this._removeTypeButton.Size = new Size(70, 22);
            this._removeTypeButton.Text = "Remove";
            this._removeTypeButton.ToolTipText = "Remove the current Member Type";
            this._removeTypeButton.Click += new EventHandler(this.RemoveTypeButton_Click);
            // 
            // _toolStripSeparator2
            // 
            this._toolStripSeparator2.Name = "toolStripSeparator2";
            this._toolStripSeparator2.Size = new Size(6, 25);
            // 
            // _switchViewButton
            // 
            this._switchViewButton.Alignment = ToolStripItemAlignment.Right;
            this._switchViewButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this._switchViewButton.Image = ((Image)(resources.GetObject("switchViewButton.Image")));
            this._switchViewButton.ImageTransparentColor = Color.Magenta;
            this._switchViewButton.Name = "switchViewButton";
            this._switchViewButton.Size = new Size(144, 22);
            this._switchViewButton.Text = "Switch to Advanced View";
            this._switchViewButton.ToolTipText = "Change how the Member Type information is displayed";
            this._switchViewButton.Click += new EventHandler(this.SwitchViewButton_Click);
            // 
            // _toolStripSeparator3
            // 
            this._toolStripSeparator3.Alignment = ToolStripItemAlignment.Right;
            this._toolStripSeparator3.Name = "toolStripSeparator3";
            this._toolStripSeparator3.Size = new Size(6, 25);
            // 
            // _addNewTypePopupContainerEdit
            // 
            this._addNewTypePopupContainerEdit.Location = new Point(345, 459);
            this._addNewTypePopupContainerEdit.Name = "addNewTypePopupContainerEdit";
            this._addNewTypePopupContainerEdit.Properties.Appearance.BackColor = Color.Transparent;
            this._addNewTypePopupContainerEdit.Properties.Appearance.ForeColor = Color.Transparent;
            this._addNewTypePopupContainerEdit.Properties.Appearance.Options.UseBackColor = true;
            this._addNewTypePopupContainerEdit.Properties.Appearance.Options.UseForeColor = true;
            this._addNewTypePopupContainerEdit.Properties.BorderStyle = BorderStyles.NoBorder;
            this._addNewTypePopupContainerEdit.Properties.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Glyph)});
            this._addNewTypePopupContainerEdit.Properties.PopupControl = this._addNewTypePopupContainerControl;
            this._addNewTypePopupContainerEdit.Properties.ShowPopupCloseButton = false;
            this._addNewTypePopupContainerEdit.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
            this._addNewTypePopupContainerEdit.ShowToolTips = false;
            this._addNewTypePopupContainerEdit.Size = new Size(20, 17);
            this._addNewTypePopupContainerEdit.TabIndex = 1;
            this._addNewTypePopupContainerEdit.Visible = false;
            this._addNewTypePopupContainerEdit.CloseUp += new CloseUpEventHandler(this.AddNewTypePopupContainerEdit_CloseUp);
            // 
            // _addNewTypePopupContainerControl
            // 
            this._addNewTypePopupContainerControl.AutoSize = true;
            this._addNewTypePopupContainerControl.Controls.Add(this._addNewTypeCancelButton);
            this._addNewTypePopupContainerControl.Controls.Add(this._addNewTypeOKButton);
            this._addNewTypePopupContainerControl.Controls.Add(this._addNewTypeListBox);
            this._addNewTypePopupContainerControl.Location = new Point(345, 485);
            this._addNewTypePopupContainerControl.Name = "addNewTypePopupContainerControl";
            this._addNewTypePopupContainerControl.Size = new Size(191, 208);
            this._addNewTypePopupContainerControl.TabIndex = 3;
            // 
            // _addNewTypeCancelButton
            // 
            this._addNewTypeCancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._addNewTypeCancelButton.Location = new Point(128, 185);
            this._addNewTypeCancelButton.Name = "addNewTypeCancelButton";
            this._addNewTypeCancelButton.Size = new Size(60, 20);
            this._addNewTypeCancelButton.TabIndex = 2;
            this._addNewTypeCancelButton.Text = "Cancel";
            this._addNewTypeCancelButton.Click += new EventHandler(this.AddNewTypeCancelButton_Click);
            // 
            // _addNewTypeOKButton
            // 
            this._addNewTypeOKButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._addNewTypeOKButton.Location = new Point(58, 185);
            this._addNewTypeOKButton.Name = "addNewTypeOKButton";
            this._addNewTypeOKButton.Size = new Size(60, 20);
            this._addNewTypeOKButton.TabIndex = 1;
            this._addNewTypeOKButton.Text = "OK";
            this._addNewTypeOKButton.Click += new EventHandler(this.AddNewTypeOKButton_Click);
            // 
            // _addNewTypeListBox
            // 
            this._addNewTypeListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._addNewTypeListBox.HotTrackSelectMode = HotTrackSelectMode.SelectItemOnHotTrackEx;
            this._addNewTypeListBox.Location = new Point(1, 1);
            this._addNewTypeListBox.Name = "addNewTypeListBox";
            this._addNewTypeListBox.Size = new Size(187, 179);
            this._addNewTypeListBox.TabIndex = 0;
            this._addNewTypeListBox.DoubleClick += new EventHandler(this.AddNewTypeListBox_DoubleClick);
            // 
            // _imagesImageCollection
            // 
            this._imagesImageCollection.ImageStream = ((ImageCollectionStreamer)(resources.GetObject("imagesImageCollection.ImageStream")));
            this._imagesImageCollection.TransparentColor = Color.Transparent;
            // 
            // EntityTypeMembersSetupDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1019, 502);
            this.Controls.Add(this._addNewTypePopupContainerControl);
            this.Controls.Add(this._splitContainerControl1);
            this.Controls.Add(this._addNewTypePopupContainerEdit);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.LookAndFeel.SkinName = "Office 2010 Blue";
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Name = "EntityTypeMembersSetupDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Entity Type Member Setup";
            this.Load += new EventHandler(this.EntityTypeMembersSetupDialog_Load);
            this.FormClosing += new FormClosingEventHandler(this.EntityTypeMembersSetupDialog_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this._splitContainerControl1)).EndInit();
            this._splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._memberTypesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._memberTypesGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._visibilityCheckEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._memberNameTextEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._settingsMemberTypeComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._imageComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._matCompatMemberTypeComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._matCompatOptionsComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._defaultMemberTypeComboBox)).EndInit();
            this._toolStrip1.ResumeLayout(false);
            this._toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._addNewTypePopupContainerEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._addNewTypePopupContainerControl)).EndInit();
            this._addNewTypePopupContainerControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._addNewTypeListBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._imagesImageCollection)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion // Windows Form Designer generated code
    }
}
