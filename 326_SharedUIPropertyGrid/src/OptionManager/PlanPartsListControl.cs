using Daldaren.Shared.DisplayProperties.Options;
using LormeNix.DevEx.Structure;
using LormeNix.DevEx.Structure.EventArgs;
using Shared.UI.PropertyGrid.OptionManager.DataBinding;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Shared.UI.PropertyGrid.OptionManager
{
    /// <summary>
    /// TreeList of the option container, its elevations and their plan parts (combos are in
    /// <see cref="CombosListControl"/>). A click focuses an option, a double click activates it.
    /// </summary>
    public class PlanPartsListControl : UserControl
    {
        private OptionManagerControl _optionManagerControl;
        private LormeNixDevExTreeView _treeView;
        private Font _boldFont;
        private OptionDisplayData _activeRow;

        public PlanPartsListControl(OptionManagerControl optionManager)
        {
            _optionManagerControl = optionManager;
            _optionManagerControl.OptionsJobDataSet += SetTreeDataFromJobData;

            _treeView = new LormeNixDevExTreeView();
            _treeView.Control.Dock = DockStyle.Fill;
            _treeView.OptionsBehavior.Editable = false;
            _treeView.OptionsMenu.EnableColumnMenu = false;
            _treeView.OptionsView.ShowIndicator = false;
            _treeView.RowCellClick += TreeListRowCellClick;
            _treeView.DoubleClick += TreeListDoubleClick;
            _treeView.Control.KeyDown += _optionManagerControl.HandleKeyDown;
            _treeView.CustomDrawNodeCell += TreeList_CustomDrawNodeCell;
            _boldFont = new Font(_treeView.Font, FontStyle.Bold);
            Controls.Add(_treeView.Control);

            Name = typeof(PlanPartsListControl).ToString();
            Dock = DockStyle.Fill;
        }

        public void SetNoActiveRow()
        {
            _activeRow = null;
            _treeView.Refresh();
        }

        /// <summary>
        /// Binds the container, then each option that is not a combo under its parent.
        /// </summary>
        public void SetTreeDataFromJobData()
        {
            if (!_optionManagerControl.DataBound)
                return;

            DisplayOptionContainerProperties container = _optionManagerControl.OptionsJobData.OptionContainerProperties;
            List<OptionDisplayData> optionData = new List<OptionDisplayData> { new OptionDisplayData(container) };

            void AddOptions(IEnumerable<DisplayOptionProperties> options, Guid parentId)
            {
                foreach (DisplayOptionProperties option in options.Where(o => !o.IsOptionCombo))
                {
                    optionData.Add(new OptionDisplayData(option, parentId));
                    AddOptions(option.OfType<DisplayOptionProperties>(), option.ID);
                }
            }

            AddOptions(_optionManagerControl.OptionsJobData.OfType<DisplayOptionProperties>(), container.ID);

            _treeView.DataSource = optionData;
            _treeView.KeyFieldName = "OptionId";
            _treeView.ParentFieldName = "ParentId";

            foreach (LormeNixDevExTreeListColumn column in _treeView.Columns)
            {
                column.SetReadOnly(true);
                column.Visible = column.FieldName == "Name" || column.FieldName == "State";
            }

            Guid activeRowId = _optionManagerControl.OptionsJobData.ActiveOptionID;
            _activeRow = _optionManagerControl.ListeningToActivations ? optionData.FirstOrDefault(o => o.OptionId == activeRowId) : null;

            LormeNixDevExTreeListNode focusedNode = _treeView.FindNodeByKeyID(_optionManagerControl.FocusedOptionID);
            _treeView.OptionSelection.EnableAppearanceFocusedRow = focusedNode != null;
            if (focusedNode != null)
            {
                _treeView.SelectNode(focusedNode);
                _treeView.SetFocusedNode(focusedNode);
            }

            _treeView.ExpandAll();
            _treeView.BestFitColumns();
            _treeView.Refresh();
        }

        private void TreeList_CustomDrawNodeCell(object sender, LormeNixDevExCustomDrawNodeCellEventArgs e)
        {
            if (e.Node == null)
                return;

            if (e.Column.FieldName == "State")
            {
                if (e.CellData is Daldaren.Shared.Enums.OptionState state &&
                    _optionManagerControl.StateImages.TryGetValue(state, out Image image))
                {
                    e.Graphics.DrawImage(image, new Rectangle(e.Bounds.X + ((e.Bounds.Width - 16) / 2), e.Bounds.Y + ((e.Bounds.Height - 16) / 2), 16, 16));
                }

                e.Handled = true;
            }
            else if (e.Column.FieldName == "Name" && e.CellData is string name && _activeRow != null &&
                _treeView.GetDataRecordByNode(e.Node) == _activeRow)
            {
                using (StringFormat format = new StringFormat { LineAlignment = StringAlignment.Center, FormatFlags = StringFormatFlags.NoWrap })
                using (SolidBrush brush = new SolidBrush(Color.Black))
                {
                    e.Graphics.DrawString(name, _boldFont, brush, e.Bounds, format);
                }

                e.Handled = true;
            }
        }

        private void TreeListRowCellClick(object sender, LormeNixDevExpressRowCellClickEventArgs e)
        {
            if (e.Node != null && _treeView.GetDataRecordByNode(e.Node) is OptionDisplayData row)
            {
                _optionManagerControl.FocusCausesTreeBinding = false;
                _optionManagerControl.FocusedOptionID = row.OptionId;
                _optionManagerControl.FocusCausesTreeBinding = true;
                _treeView.OptionSelection.EnableAppearanceFocusedRow = true;
                _treeView.Refresh();
            }
        }

        private void TreeListDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && _optionManagerControl.ListeningToActivations &&
                _treeView.GetFocusedRow() is OptionDisplayData row &&
                _optionManagerControl.ActivateOption(row.OptionId, true))
            {
                _activeRow = row;
                _optionManagerControl.SetOtherTreesAsInactive(this);
                _treeView.Refresh();
            }
        }
    }
}
