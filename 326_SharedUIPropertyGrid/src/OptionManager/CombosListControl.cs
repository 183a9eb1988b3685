using Daldaren.Shared.DisplayProperties.Options;
using Daldaren.Shared.Enums;
using Daldaren.LocalizedStrings;
using LormeNix.DevEx.Structure;
using LormeNix.DevEx.Structure.EventArgs;
using Shared.UI.PropertyGrid.OptionManager.DataBinding;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace Shared.UI.PropertyGrid.OptionManager
{
    /// <summary>
    /// TreeList for the lists of combos (Not used for elevations)
    /// </summary>
    public class CombosListControl : UserControl
    {
        private OptionManagerControl _optionManagerControl;
        private LormeNixDevExTreeView _treeView;   // TreeList control
        private Font _boldFont;                 // Used for active row name
        private ComboDisplayData _focusedRow;
        private ComboDisplayData _activeRow;
        private Panel _topBannerPanel;
        protected bool _rowCellActive;
        private const int _bannerSize = 20;
        protected int _autoSizePadding  = 4;

        private int _minWidth = 200;

        ////////// Constructor ////////////
        public CombosListControl(OptionManagerControl optionManager)
        {
            _optionManagerControl = optionManager;
            _optionManagerControl.OptionsJobDataSet += SetTreeDataFromJobData;  // Subscribe to event for when job data is set

            Initialize();
        }

        public void SetNoActiveRow()
        {
            _activeRow = null;
            _treeView.Refresh();  // Only redraws the active row's nodes and removes bold text
        }

        private void Initialize()
        {
            SuspendLayout();

            // Create and configure treelist
            _treeView = new LormeNixDevExTreeView();
            _treeView.Control.Name = "_treeView";

            _treeView.Control.Dock = DockStyle.Fill;

            _treeView.OptionsBehavior.Editable = false;   // Define individual columns as editable or not for control over Name column vs State column

            _treeView.OptionsBehavior.Editable = false;   // Define individual columns as editable or not for control over Name column vs State column

            _treeView.OptionsBehavior.AllowExpandOnDblClick = false;

            _treeView.OptionsCustomization.AllowQuickHideColumns = false;
            _treeView.OptionsCustomization.AllowColumnMoving = false;
            _treeView.OptionsCustomization.AllowBandMoving = false;

            _treeView.RowCellClick += TreeListRowCellClick;     // Handles both focus and activation
            _treeView.Control.Click += TreeListClick;

            _treeView.Control.KeyDown += _optionManagerControl.HandleKeyDown;  // Handles the keyboard keys for copying and pasting

            _treeView.DoubleClick += TreeListDoubleClick;
            _treeView.OptionsBehavior.Editable = false;
            _treeView.OptionSelection.MultiSelectMode = LormeNixDevExTreeListMultiSelectMode.RowSelect;
            _treeView.OptionsMenu.EnableColumnMenu = false;
            _treeView.OptionsView.ShowIndicator = false;
            _treeView.OptionsView.ShowFilterPanel = false;

            _treeView.CustomDrawNodeCell += TreeList_CustomDrawNodeCell;

            _boldFont = new Font(_treeView.Font, FontStyle.Bold);

            Controls.Add(_treeView.Control);

            // This panel is at the top below the navigation panel and above the treelist.
            _topBannerPanel = new Panel
            {
                Dock = DockStyle.Top,
                BackColor = Color.LightGray,
                Height = _bannerSize
            };

            // Label which opens the option navigator when clicked
            var bannerLabel = new Label
            {
                Text = Strings.Text(Strings.ID.Guid_ID_600036),
                Font = _boldFont,
                ForeColor = Color.Black,
                TextAlign = ContentAlignment.MiddleCenter,
                Dock = DockStyle.Fill,
                Height = _bannerSize
            };

            _topBannerPanel.Controls.Add(bannerLabel);

            Controls.Add(_topBannerPanel);

            Name = typeof(CombosListControl).ToString();
            Dock = DockStyle.Fill;
            MinimumSize = new Size(_minWidth, 0);

            AutoScroll = true;

            ResumeLayout(false);
        }

        /// <summary>
        /// This function is called by the OptionManagerControl after the _optionsJobData is done being set
        /// Subscribes to the event from the control
        /// </summary>
        public void SetTreeDataFromJobData()
        {
            if (!_optionManagerControl.DataBound)
                return;

            List<ComboDisplayData> comboData = new List<ComboDisplayData>()
            {
                new ComboDisplayData(_optionManagerControl.OptionsJobData.OptionContainerProperties)     // option root
            };

            foreach (DisplayOptionProperties elevationDop in _optionManagerControl.OptionsJobData.ElevationPropertiesList)
                comboData.Add(new ComboDisplayData(elevationDop, Guid.Empty, true));

            foreach (DisplayOptionProperties dop in _optionManagerControl.OptionsJobData.OptionComboPropertiesList)            
                comboData.Add(new ComboDisplayData(dop, dop.ElevationID, false));

            // Symbolic rows (the option root and elevation headers) are excluded, so neither the
            // active nor the focused id can resolve to a header row.
            var ids = comboData.Where(od => !od.IsSymbolic).Select(od => od.ComboId);

            _treeView.DataSource = comboData;
            _treeView.KeyFieldName = "ComboId";
            _treeView.ParentFieldName = "ParentId";

            SetColumnOptions(_treeView);

            // An id not present in this job's data falls back to Guid.Empty, which SetTreeState
            // treats as no active or focused row.
            Guid activeRowId = ids.Contains(_optionManagerControl.OptionsJobData.ActiveOptionID) ? _optionManagerControl.OptionsJobData.ActiveOptionID : Guid.Empty;
            Guid focusedRowId = ids.Contains(_optionManagerControl.FocusedComboID) ? _optionManagerControl.FocusedComboID : Guid.Empty;

            SetTreeState(_treeView, comboData, activeRowId, focusedRowId);
            _treeView.ExpandAll();      // Expand all nodes so they're not collapsed

            _treeView.BestFitColumns();
            _treeView.Refresh();
        }

        private void SetTreeState(LormeNixDevExTreeView tree, IEnumerable<ComboDisplayData> dataSource, Guid activeRowId, Guid focusedRowId)
        {
            // The active row is only kept while activations are listened to and the node exists in
            // the freshly bound tree; otherwise bold is cleared.
            if (_optionManagerControl.ListeningToActivations && activeRowId != Guid.Empty && tree.FindNodeByKeyID(activeRowId) != null)
            {
                
                // First cannot throw here because activeRowId was taken from the same comboData
                // list and the node lookup succeeded.
                ComboDisplayData activeRow = dataSource.First(e => e.ComboId == activeRowId);
                _activeRow = activeRow;
            }
            else
            {
                _activeRow = null;
            }

            // On a matching focused node the method returns early with focus highlighting on;
            // every other path falls through and turns highlighting off.
            if (focusedRowId != Guid.Empty)
            {
                LormeNixDevExTreeListNode node = tree.FindNodeByKeyID(focusedRowId);

                if (node != null)
                {
                    ComboDisplayData focusedRow = dataSource.First(e => e.ComboId == focusedRowId);
                    tree.OptionSelection.EnableAppearanceFocusedRow = true;
                    _focusedRow = focusedRow;
                    tree.SelectNode(node);
                    tree.SetFocusedNode(node);
                    // Focus is moved to the tree control so keyboard copy and paste reach
                    // HandleKeyDown right after a rebind.
                    tree.Control.Focus();

                    return;
                }
            }

            tree.OptionSelection.EnableAppearanceFocusedRow = false;
        }

        private void SetColumnOptions(LormeNixDevExTreeView tree)
        {
            IEnumerable<LormeNixDevExTreeListColumn> columns = tree.Columns;
            // Columns whose field is not in this list are hidden, so any other bound property
            // stays out of view.
            List<string> columnFields = new List<string> { "Name", "State" };   // Fields of all currently visible columns

            foreach (LormeNixDevExTreeListColumn column in columns)
            {
                column.OptionsColumn.AllowSort = true;  // Allow sorting
                column.OptionsColumn.AllowMove = false; // No dragging columns
                column.SetReadOnly(true);   // Sets the column readonly so that it cannot be edited.

                if (!columnFields.Contains(column.FieldName))
                    column.Visible = false;
                else  // Restore any changed properties
                {
                    _activeRow = null;
                }
            }

            // Wrapping the sort order change in BeginSort/EndSort lets a repeated bind re-apply
            // the Name sort in one pass.
            tree.BeginSort();   // To reset sorting on subsequent binds after the first

            // Sort by name
            columns.First(c => c.FieldName == "Name").SortOrder = SortOrder.Ascending;

            tree.EndSort();

            tree.OptionsView.SetBestFit(true);
            tree.BestFitColumns();
        }

        /// <summary>
        /// Event to paint the user part of the State column.
        /// You don't get to control the cell entirely though unfortunately.
        /// </summary>
        private void TreeList_CustomDrawNodeCell(object sender, LormeNixDevExCustomDrawNodeCellEventArgs e)
        {
            Control treeView = sender as Control;

            if (e.Node == null || treeView == null)
                return;

            bool isSymbolic = false;

            // GetValue may return something other than bool; in that case the row is treated as
            // non-symbolic.
            object o = e.Node.GetValue("IsSymbolic");

            if (o is bool isSymbolicA)
                isSymbolic = isSymbolicA;

            if (e.Column.FieldName == "State")
            {
                // Symbolic rows get no state icon, but the cell is still marked handled so the
                // default painter draws nothing there.
                if (!isSymbolic)
                {
                    // Get the current state
                    o = e.CellData;

                    if (o is OptionState state)
                    {
                        // Determine the image to draw based on the state
                        if (_optionManagerControl.StateImages.TryGetValue(state, out Image image))
                        {
                            // Calculate the center of the cell and draw the image there.
                            Rectangle imageBounds = new Rectangle(e.Bounds.X + ((e.Bounds.Width - 16) / 2), e.Bounds.Y + ((e.Bounds.Height - 16) / 2), 16, 16);
                            e.Graphics.DrawImage(image, imageBounds);
                        }
                    }
                }

                // Setting Handled stops the tree's default text for the State value from being
                // drawn over the icon.
                e.Handled = true;
            }
            else if (e.Column.FieldName == "Name")
            {
                if (e.CellData is string s)
                {
                    StringFormat fmt = new StringFormat
                    {
                        Alignment = StringAlignment.Near,
                        LineAlignment = StringAlignment.Center,
                        FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip
                    };

                    using (StringFormat format = fmt)
                    {
                        using (SolidBrush brush = new SolidBrush(Color.Black))
                        {
                            // Symbolic rows are always bold; an option row is bold only when its
                            // combo id equals the active row's combo id.
                            Font font = !isSymbolic ? (_activeRow != null && e.Node.GetValue("ComboId") is Guid rowId && rowId == _activeRow.ComboId ? _boldFont : _treeView.Font) : _boldFont;

                            e.Graphics.DrawString(s, font, brush, e.Bounds, format);
                        }
                    }

                    e.Handled = true;
                }
            }
        }

        private void TreeListRowCellClick(object sender, LormeNixDevExpressRowCellClickEventArgs e)
        {
            LormeNixDevExTreeView treeView = sender as LormeNixDevExTreeView;

            if (treeView == null || e.Node == null)
                return;

            // Rows are mapped back to ComboDisplayData so symbolic rows can be told apart from
            // selectable options.
            ComboDisplayData clickedNodeRow = treeView.GetDataRecordByNode(e.Node) as ComboDisplayData;

            // The file node is neither focusable nor activatable.
            if (clickedNodeRow != null && !clickedNodeRow.IsSymbolic)
            {
                // The double-click handler only activates when this flag is set, and a plain
                // control click clears it.
                _rowCellActive = true;  // Stops double click events going to the node editor
                _focusedRow = clickedNodeRow;

                _optionManagerControl.FocusCausesTreeBinding = false;       // Key step. This is what makes it so that, when used with an elevation preview, a single click just focuses and doesn't rebind/switch elevations.
                _optionManagerControl.FocusedComboID = _focusedRow.ComboId;
                // The flag is restored immediately so focus changes coming from elsewhere still
                // rebind the tree.
                _optionManagerControl.FocusCausesTreeBinding = true;

                treeView.BeginUpdate();
                treeView.OptionSelection.EnableAppearanceFocusedRow = true;       // Highlight the focused row

                treeView.EndUpdate();
                treeView.Refresh();
                return;
            }

            // Clicking a symbolic row removes the focus highlight without changing the stored
            // focused row.
            treeView.BeginUpdate();

            treeView.OptionSelection.EnableAppearanceFocusedRow = false;       // No higlight when no focused row

            treeView.EndUpdate();
            treeView.Refresh();
        }

        private void TreeListClick(object sender, EventArgs e)
        {
            _rowCellActive = false;
        }

        private void TreeListDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Activation needs a left double click that followed a row-cell click on an option
                // row while activations are being listened to.
                if (!(sender is Control) || !_rowCellActive || !_optionManagerControl.ListeningToActivations)
                    return;

                // It might be a focused elevations double click (which sets the active elevation and binds this tree with a new elevation)
                if (_treeView.GetFocusedRow() == _focusedRow) // This Guids are the same when the elevations combo tree would be focused.
                {
                    // The active row and bold text only change when the option manager accepts the
                    // activation.
                    if(_optionManagerControl.ActivateOption(_focusedRow.ComboId, true))
                    {
                        _activeRow = _focusedRow;
                        // Other trees are told to drop their active row so only one tree shows an
                        // active option.
                        _optionManagerControl.SetOtherTreesAsInactive(this);  // Stop listening to any other trees.  Even if this one picked the active node it hasn't checked for if another tree picked it.
                        _treeView.Refresh();
                        // Bold text is wider, so columns are refitted after the active row
                        // changes.
                        _treeView.BestFitColumns();
                    }
                }
            }
        }
    }
}
