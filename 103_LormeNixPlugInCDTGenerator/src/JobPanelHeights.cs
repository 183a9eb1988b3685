/*
 * Lists panel heights with one checkbox each, built on Load from a dictionary that maps display
 * text to a pair of numeric height and selection flag, where a flag of 1 means checked. The grid
 * is in programmatic edit mode, so a checkbox click, a mouse release on a checkbox cell and the
 * space key all go through ChangePanelHeightCheckBox to flip the value. Apply closes with
 * DialogResult OK, while Close closes without setting one. The caller reads the result from the
 * grid through PanelHeights, not from the dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace LormeNix.PlugIn.CDTGenerator
{
    public partial class JobPanelHeights : Form
    {
        public DataGridView PanelHeights => dgvPanelHeight;

        /// <summary>
        /// Replaced by the constructor argument; the dictionary is only read on Load.
        /// </summary>
        Dictionary<string, Tuple<float, int>> _panelHeightDict = new Dictionary<string, Tuple<float, int>>();
        public JobPanelHeights(Dictionary<string, Tuple<float, int>> panelHeights)
        {
            InitializeComponent();
            _panelHeightDict = panelHeights;
            btnApply.DialogResult = DialogResult.OK;
        }

        #region Button Events
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        private void dgvPanelHeight_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (dgvPanelHeight.CurrentCell == null) return;
            // Row -1 is the header row and column 2 is the SelectedHeight checkbox column, so
            // clicks anywhere else do nothing.
            if (e.RowIndex == -1 || (e.ColumnIndex != 2)) return;
            ChangePanelHeightCheckBox(e.RowIndex);
        }

        private void dgvPanelHeight_MouseUp(object sender, MouseEventArgs e)
        {
            if (dgvPanelHeight.CurrentCell == null) return;
            if (dgvPanelHeight.CurrentCell.RowIndex == -1) return;

	        if (!(dgvPanelHeight.CurrentCell is DataGridViewCheckBoxCell)) return;
            ChangePanelHeightCheckBox(dgvPanelHeight.CurrentCell.RowIndex);
        }

        private void dgvPanelHeight_KeyPress(object sender, KeyPressEventArgs e)
        {
			if (dgvPanelHeight.CurrentCell == null) return;
			if (dgvPanelHeight.CurrentCell.RowIndex == -1) return;
            if (!(dgvPanelHeight.CurrentCell is DataGridViewCheckBoxCell)) return;
			if (e.KeyChar.Equals(' '))
			{
            	ChangePanelHeightCheckBox(dgvPanelHeight.CurrentCell.RowIndex);
			}
        }
       
        private void ChangePanelHeightCheckBox(int rowIndex)
        {
            // Clearing the current cell first moves focus off the cell that is about to change,
            // before the new value is written and committed.
            dgvPanelHeight.CurrentCell = null;
            DataGridViewRow selectedRow = dgvPanelHeight.Rows[rowIndex];
            // The cell holds the bool written on Load, so the cast succeeds: true becomes false
            // and false becomes true.
            selectedRow.Cells[SelectedHeight.DataPropertyName].Value = !(bool)selectedRow.Cells[SelectedHeight.DataPropertyName].Value;
            dgvPanelHeight.EndEdit();
        }

        private void JobPanelHeights_Load(object sender, EventArgs e)
        {
            if (_panelHeightDict.Count > 0)
            {
                foreach (KeyValuePair<string, Tuple<float, int>> heightInfo in _panelHeightDict)
                {
                    int rowIndex = dgvPanelHeight.Rows.Add();
                    DataGridViewRow gridViewRow = dgvPanelHeight.Rows[rowIndex];
                    gridViewRow.Cells[DecimalHeight.DataPropertyName].Value = heightInfo.Value.Item1;
                    gridViewRow.Cells[DisplayHeight.DataPropertyName].Value = heightInfo.Key;
                    gridViewRow.Cells[SelectedHeight.DataPropertyName].Value = (heightInfo.Value.Item2 == 1) ? true : false;
                }
                ListSortDirection sortOrder = ListSortDirection.Ascending;
                DataGridViewColumn sortedColumn = dgvPanelHeight.Columns[0];
                // Sorting on column 0, the hidden DecimalHeight column, orders rows by the stored
                // float height rather than by the display text.
                dgvPanelHeight.Sort(sortedColumn, sortOrder);
            }
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
