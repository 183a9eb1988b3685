/*
 * Shows a fixed dialog listing fasteners with one checkbox each, filled from the FastenerInfo list
 * on Load and then sorted by name. Fasteners already marked Selected start checked and their rows
 * are read-only, so Clear All leaves them checked while Select All checks every row. OK and Cancel
 * set DialogResult and close. The choices stay in the grid, which the caller reads through
 * JobFasteners; the FastenerInfo list itself is not changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LormeNix.Production.Output.ProductionItemObjects;

namespace LormeNix.PlugIn.CDTGenerator
{
    public class JobFastenerForm : Form
    {
        private List<FastenerInfo> _fastenerInfos;

        private IContainer components;
        private DataGridView dgvAvaiableFasteners;
        private Button btnSelectAll;
        private Button btnClearAll;
        private Button btnOk;
        private Button btnCancel;
        private DataGridViewTextBoxColumn colFastenerName;
        private DataGridViewCheckBoxColumn colFastenerIsSelected;

        /// <summary>
        /// The list is kept by reference and is read only when the form loads.
        /// </summary>
        public JobFastenerForm(List<FastenerInfo> fastenerInfos)
        {
            _fastenerInfos = fastenerInfos;
            InitializeComponent();
        }

        private void JobFastenerForm_Load(object sender, EventArgs e)
        {
            // An empty list leaves the grid with no rows and skips the sort.
            if (_fastenerInfos.Count > 0)
            {
                foreach (FastenerInfo fastenerInfo in _fastenerInfos)
                {
                    int rowIndex = dgvAvaiableFasteners.Rows.Add();
                    DataGridViewRow gridViewRow = dgvAvaiableFasteners.Rows[rowIndex];
                    gridViewRow.Cells[colFastenerName.Index].Value = fastenerInfo.Name;
                    gridViewRow.Cells[colFastenerIsSelected.Index].Value = fastenerInfo.Selected;
                    if (fastenerInfo.Selected)
                    {
                        gridViewRow.ReadOnly = true;
                    }
                }
                ListSortDirection sortOrder = ListSortDirection.Ascending;
                DataGridViewColumn sortedColumn = dgvAvaiableFasteners.Columns[0];
                // Column 0 is the fastener name, so rows end up in ascending name order whatever
                // order the list had.
                dgvAvaiableFasteners.Sort(sortedColumn, sortOrder);
            }
        }

        public DataGridView JobFasteners => dgvAvaiableFasteners;

        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dgvAvaiableFasteners.Rows)
            {
                // This also sets read-only rows, but those already hold true, so nothing changes
                // for them.
                row.Cells[colFastenerIsSelected.Name].Value = true;
            }
        }

        private void btnClearAll_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dgvAvaiableFasteners.Rows)
            {
                // Read-only rows come from fasteners that were already selected, so Clear All
                // never unchecks them.
                if (!row.ReadOnly)
                {
                    row.Cells[colFastenerIsSelected.Name].Value = false;
                }
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dgvAvaiableFasteners = new DataGridView();
            this.colFastenerName = new DataGridViewTextBoxColumn();
            this.colFastenerIsSelected = new DataGridViewCheckBoxColumn();
            this.btnSelectAll = new Button();
            this.btnClearAll = new Button();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            ((ISupportInitialize)(this.dgvAvaiableFasteners)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvAvaiableFasteners
            // 
            this.dgvAvaiableFasteners.AllowUserToAddRows = false;
            this.dgvAvaiableFasteners.AllowUserToDeleteRows = false;
            this.dgvAvaiableFasteners.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvAvaiableFasteners.Columns.AddRange(new DataGridViewColumn[] {
            this.colFastenerName,
            this.colFastenerIsSelected});
            this.dgvAvaiableFasteners.Location = new Point(12, 12);
            this.dgvAvaiableFasteners.Name = "dgvAvaiableFasteners";
            this.dgvAvaiableFasteners.RowHeadersVisible = false;
            this.dgvAvaiableFasteners.ScrollBars = ScrollBars.Vertical;
            this.dgvAvaiableFasteners.Size = new Size(240, 380);
            this.dgvAvaiableFasteners.TabIndex = 0;
            // 
            // colFastenerName
            // 
            this.colFastenerName.HeaderText = "Fastener";
            this.colFastenerName.Name = "colFastenerName";
            this.colFastenerName.ReadOnly = true;
            this.colFastenerName.Width = 180;
            // 
            // colFastenerIsSelected
            // 
            this.colFastenerIsSelected.HeaderText = "";
            this.colFastenerIsSelected.Name = "colFastenerIsSelected";
            this.colFastenerIsSelected.Width = 50;
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.Location = new Point(267, 12);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new Size(75, 23);
            this.btnSelectAll.TabIndex = 1;
            this.btnSelectAll.Text = "Select All";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new EventHandler(this.btnSelectAll_Click);
            // 
            // btnClearAll
            // 
            this.btnClearAll.Location = new Point(267, 41);
            this.btnClearAll.Name = "btnClearAll";
            this.btnClearAll.Size = new Size(75, 23);
            this.btnClearAll.TabIndex = 2;
            this.btnClearAll.Text = "Clear All";
            this.btnClearAll.UseVisualStyleBackColor = true;
            this.btnClearAll.Click += new EventHandler(this.btnClearAll_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(177, 415);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(267, 415);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // JobFastenerForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(354, 450);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnClearAll);
            this.Controls.Add(this.btnSelectAll);
            this.Controls.Add(this.dgvAvaiableFasteners);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JobFastenerForm";
            this.Text = "Fasteners";
            this.Load += new EventHandler(this.JobFastenerForm_Load);
            ((ISupportInitialize)(this.dgvAvaiableFasteners)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
