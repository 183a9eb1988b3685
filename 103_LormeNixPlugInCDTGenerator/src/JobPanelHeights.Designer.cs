using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LormeNix.PlugIn.CDTGenerator
{
    partial class JobPanelHeights
    {
        private IContainer components;
        private DataGridView dgvPanelHeight;
        private DataGridViewTextBoxColumn DecimalHeight;
        private DataGridViewTextBoxColumn DisplayHeight;
        private DataGridViewCheckBoxColumn SelectedHeight;
        private Button btnApply;
        private Button btnClose;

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
            this.dgvPanelHeight = new DataGridView();
            this.DecimalHeight = new DataGridViewTextBoxColumn();
            this.DisplayHeight = new DataGridViewTextBoxColumn();
            this.SelectedHeight = new DataGridViewCheckBoxColumn();
            this.btnApply = new Button();
            this.btnClose = new Button();
            ((ISupportInitialize)(this.dgvPanelHeight)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvPanelHeight
            // 
            this.dgvPanelHeight.AllowUserToAddRows = false;
            this.dgvPanelHeight.AllowUserToDeleteRows = false;
            this.dgvPanelHeight.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvPanelHeight.ColumnHeadersVisible = false;
            this.dgvPanelHeight.Columns.AddRange(new DataGridViewColumn[] {
            this.DecimalHeight,
            this.DisplayHeight,
            this.SelectedHeight});
            this.dgvPanelHeight.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.dgvPanelHeight.Location = new Point(2, 2);
            this.dgvPanelHeight.MultiSelect = false;
            this.dgvPanelHeight.Name = "dgvPanelHeight";
            this.dgvPanelHeight.Size = new Size(280, 356);
            this.dgvPanelHeight.TabIndex = 14;
            this.dgvPanelHeight.CellContentClick += new DataGridViewCellEventHandler(this.dgvPanelHeight_CellContentClick);
            this.dgvPanelHeight.KeyPress += new KeyPressEventHandler(this.dgvPanelHeight_KeyPress);
            this.dgvPanelHeight.MouseUp += new MouseEventHandler(this.dgvPanelHeight_MouseUp);
            // 
            // DecimalHeight
            // 
            this.DecimalHeight.DataPropertyName = "DecimalHeight";
            this.DecimalHeight.HeaderText = "DecimalHeight";
            this.DecimalHeight.Name = "DecimalHeight";
            this.DecimalHeight.Visible = false;
            this.DecimalHeight.Width = 10;
            // 
            // DisplayHeight
            // 
            this.DisplayHeight.DataPropertyName = "DisplayHeight";
            this.DisplayHeight.HeaderText = "DisplayHeight";
            this.DisplayHeight.Name = "DisplayHeight";
            this.DisplayHeight.Width = 175;
            // 
            // SelectedHeight
            // 
            this.SelectedHeight.DataPropertyName = "SelectedHeight";
            this.SelectedHeight.FalseValue = "0";
            this.SelectedHeight.HeaderText = string.Empty;
            this.SelectedHeight.Name = "SelectedHeight";
            this.SelectedHeight.Resizable = DataGridViewTriState.True;
            this.SelectedHeight.ThreeState = true;
            this.SelectedHeight.TrueValue = "1";
            this.SelectedHeight.Width = 75;
            // 
            // btnApply
            // 
            this.btnApply.Location = new Point(2, 364);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new Size(84, 22);
            this.btnApply.TabIndex = 15;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new Point(92, 364);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(82, 22);
            this.btnClose.TabIndex = 16;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // JobPanelHeights
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(284, 393);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.dgvPanelHeight);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JobPanelHeights";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Job Panel Heights";
            this.Load += new System.EventHandler(this.JobPanelHeights_Load);
            ((ISupportInitialize)(this.dgvPanelHeight)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
