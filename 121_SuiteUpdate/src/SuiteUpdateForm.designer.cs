using LormeNix.Utilities.Configuration;

namespace SuiteUpdate
{
    partial class SuiteUpdateForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button ProceedBtn;
        private System.Windows.Forms.Button CloseBtn;
        private System.Windows.Forms.Label versionOfUpdate;
        private System.Windows.Forms.Label formDescription;
        private System.Windows.Forms.PictureBox updateIcon;
        private System.Windows.Forms.Label formLabel;
        private System.Windows.Forms.DataGridView instancesToUpdateGrid;
        private System.Windows.Forms.Label updateLabel;
        private System.Windows.Forms.GroupBox updateDescriptionHeader;
        private System.Windows.Forms.TextBox descriptionOfUpdate;
        private System.Windows.Forms.BindingSource folderInfoBindingSource;
        private System.Windows.Forms.Label updateAvail;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn IsChecked;
        private System.Windows.Forms.DataGridViewTextBoxColumn folderPathDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn VersionInfo;
        private System.Windows.Forms.DataGridViewImageColumn UpdateStatusIcon;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SuiteUpdateForm));
            this.ProceedBtn = new System.Windows.Forms.Button();
            this.CloseBtn = new System.Windows.Forms.Button();
            this.versionOfUpdate = new System.Windows.Forms.Label();
            this.formDescription = new System.Windows.Forms.Label();
            this.updateIcon = new System.Windows.Forms.PictureBox();
            this.formLabel = new System.Windows.Forms.Label();
            this.instancesToUpdateGrid = new System.Windows.Forms.DataGridView();
            this.IsChecked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.VersionInfo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UpdateStatusIcon = new System.Windows.Forms.DataGridViewImageColumn();
            this.updateLabel = new System.Windows.Forms.Label();
            this.updateDescriptionHeader = new System.Windows.Forms.GroupBox();
            this.descriptionOfUpdate = new System.Windows.Forms.TextBox();
            this.updateAvail = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.folderPathDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.folderInfoBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.updateIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.instancesToUpdateGrid)).BeginInit();
            this.updateDescriptionHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.folderInfoBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // ProceedBtn
            // 
            this.ProceedBtn.Enabled = false;
            this.ProceedBtn.Location = new System.Drawing.Point(400, 614);
            this.ProceedBtn.Name = "ProceedBtn";
            this.ProceedBtn.Size = new System.Drawing.Size(87, 27);
            this.ProceedBtn.TabIndex = 7;
            this.ProceedBtn.Text = "Proceed";
            this.ProceedBtn.UseVisualStyleBackColor = true;
            this.ProceedBtn.Click += new System.EventHandler(this.ProceedBtn_Click);
            // 
            // CloseBtn
            // 
            this.CloseBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseBtn.Location = new System.Drawing.Point(495, 614);
            this.CloseBtn.Name = "CloseBtn";
            this.CloseBtn.Size = new System.Drawing.Size(87, 27);
            this.CloseBtn.TabIndex = 6;
            this.CloseBtn.Text = "&Close";
            this.CloseBtn.UseVisualStyleBackColor = true;
            this.CloseBtn.Click += new System.EventHandler(this.CloseBtn_Click);
            // 
            // versionOfUpdate
            // 
            this.versionOfUpdate.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.versionOfUpdate.Location = new System.Drawing.Point(354, 100);
            this.versionOfUpdate.Name = "versionOfUpdate";
            this.versionOfUpdate.Size = new System.Drawing.Size(226, 24);
            this.versionOfUpdate.TabIndex = 18;
            this.versionOfUpdate.Text = "7.x.x.x";
            // 
            // formDescription
            // 
            this.formDescription.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.formDescription.Location = new System.Drawing.Point(233, 40);
            this.formDescription.Name = "formDescription";
            this.formDescription.Size = new System.Drawing.Size(283, 33);
            this.formDescription.TabIndex = 17;
            this.formDescription.Text = "This utility will update any corresponding versions of software to the following " +
    "versions:";
            // 
            // updateIcon
            // 
            this.updateIcon.Location = new System.Drawing.Point(17, 17);
            this.updateIcon.Name = "updateIcon";
            this.updateIcon.Size = new System.Drawing.Size(128, 128);
            this.updateIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.updateIcon.TabIndex = 16;
            this.updateIcon.TabStop = false;
            // 
            // formLabel
            // 
            this.formLabel.AutoSize = true;
            this.formLabel.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.formLabel.Location = new System.Drawing.Point(232, 17);
            this.formLabel.Name = "formLabel";
            this.formLabel.Size = new System.Drawing.Size(190, 21);
            this.formLabel.TabIndex = 15;
            this.formLabel.Text = "Software Update Utility";
            // 
            // instancesToUpdateGrid
            // 
            this.instancesToUpdateGrid.AllowUserToAddRows = false;
            this.instancesToUpdateGrid.AllowUserToDeleteRows = false;
            this.instancesToUpdateGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            this.instancesToUpdateGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.instancesToUpdateGrid.AutoGenerateColumns = false;
            this.instancesToUpdateGrid.BackgroundColor = System.Drawing.SystemColors.Window;
            this.instancesToUpdateGrid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.instancesToUpdateGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.instancesToUpdateGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IsChecked,
            this.folderPathDataGridViewTextBoxColumn,
            this.VersionInfo,
            this.UpdateStatusIcon});
            this.instancesToUpdateGrid.DataSource = this.folderInfoBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.NullValue = null;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.LightSteelBlue;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.instancesToUpdateGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.instancesToUpdateGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.instancesToUpdateGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.instancesToUpdateGrid.Location = new System.Drawing.Point(17, 178);
            this.instancesToUpdateGrid.MultiSelect = false;
            this.instancesToUpdateGrid.Name = "instancesToUpdateGrid";
            this.instancesToUpdateGrid.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.instancesToUpdateGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.instancesToUpdateGrid.RowHeadersVisible = false;
            this.instancesToUpdateGrid.RowTemplate.Height = 30;
            this.instancesToUpdateGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.instancesToUpdateGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.instancesToUpdateGrid.ShowEditingIcon = false;
            this.instancesToUpdateGrid.Size = new System.Drawing.Size(563, 306);
            this.instancesToUpdateGrid.TabIndex = 21;
            this.instancesToUpdateGrid.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.instancesToUpdateGrid_CellContentClick);
            this.instancesToUpdateGrid.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.instancesToUpdateGrid_RowPrePaint);
            this.instancesToUpdateGrid.SelectionChanged += new System.EventHandler(this.instancesToUpdateGrid_SelectionChanged);
            // 
            // IsChecked
            // 
            this.IsChecked.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.IsChecked.DataPropertyName = "IsChecked";
            this.IsChecked.HeaderText = "";
            this.IsChecked.Name = "IsChecked";
            this.IsChecked.Width = 25;
            // 
            // VersionInfo
            // 
            this.VersionInfo.DataPropertyName = "InstalledProductVersion";
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.VersionInfo.DefaultCellStyle = dataGridViewCellStyle4;
            this.VersionInfo.HeaderText = "Version Info";
            this.VersionInfo.Name = "VersionInfo";
            this.VersionInfo.ReadOnly = true;
            this.VersionInfo.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.VersionInfo.Width = 200;
            // 
            // UpdateStatusIcon
            // 
            this.UpdateStatusIcon.DataPropertyName = "UpdateStatusIcon";
            this.UpdateStatusIcon.HeaderText = "Status";
            this.UpdateStatusIcon.Name = "UpdateStatusIcon";
            this.UpdateStatusIcon.ReadOnly = true;
            this.UpdateStatusIcon.Width = 50;
            // 
            // updateLabel
            // 
            this.updateLabel.AutoSize = true;
            this.updateLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.updateLabel.Location = new System.Drawing.Point(14, 148);
            this.updateLabel.Name = "updateLabel";
            this.updateLabel.Size = new System.Drawing.Size(61, 15);
            this.updateLabel.TabIndex = 20;
            this.updateLabel.Text = "Summary:";
            // 
            // updateDescriptionHeader
            // 
            this.updateDescriptionHeader.Controls.Add(this.descriptionOfUpdate);
            this.updateDescriptionHeader.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.updateDescriptionHeader.Location = new System.Drawing.Point(19, 490);
            this.updateDescriptionHeader.Name = "updateDescriptionHeader";
            this.updateDescriptionHeader.Size = new System.Drawing.Size(563, 111);
            this.updateDescriptionHeader.TabIndex = 22;
            this.updateDescriptionHeader.TabStop = false;
            this.updateDescriptionHeader.Text = "Details";
            // 
            // descriptionOfUpdate
            // 
            this.descriptionOfUpdate.AcceptsReturn = true;
            this.descriptionOfUpdate.BackColor = System.Drawing.Color.White;
            this.descriptionOfUpdate.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.descriptionOfUpdate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.descriptionOfUpdate.Location = new System.Drawing.Point(7, 16);
            this.descriptionOfUpdate.Multiline = true;
            this.descriptionOfUpdate.Name = "descriptionOfUpdate";
            this.descriptionOfUpdate.ReadOnly = true;
            this.descriptionOfUpdate.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.descriptionOfUpdate.Size = new System.Drawing.Size(549, 82);
            this.descriptionOfUpdate.TabIndex = 1;
            // 
            // updateAvail
            // 
            this.updateAvail.AutoSize = true;
            this.updateAvail.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.updateAvail.Location = new System.Drawing.Point(77, 148);
            this.updateAvail.MaximumSize = new System.Drawing.Size(500, 30);
            this.updateAvail.Name = "updateAvail";
            this.updateAvail.Size = new System.Drawing.Size(0, 15);
            this.updateAvail.TabIndex = 23;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(236, 100);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(112, 24);
            this.label1.TabIndex = 24;
            this.label1.Text = "Update Version:";
            // 
            // folderPathDataGridViewTextBoxColumn
            // 
            this.folderPathDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.folderPathDataGridViewTextBoxColumn.DataPropertyName = "FolderPath";
            this.folderPathDataGridViewTextBoxColumn.HeaderText = "Location";
            this.folderPathDataGridViewTextBoxColumn.Name = "folderPathDataGridViewTextBoxColumn";
            this.folderPathDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // folderInfoBindingSource
            // 
            this.folderInfoBindingSource.DataSource = typeof(SuiteUpdate.FolderInfo);
            // 
            // SuiteUpdateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(601, 661);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.updateAvail);
            this.Controls.Add(this.updateDescriptionHeader);
            this.Controls.Add(this.instancesToUpdateGrid);
            this.Controls.Add(this.updateLabel);
            this.Controls.Add(this.versionOfUpdate);
            this.Controls.Add(this.formDescription);
            this.Controls.Add(this.updateIcon);
            this.Controls.Add(this.formLabel);
            this.Controls.Add(this.ProceedBtn);
            this.Controls.Add(this.CloseBtn);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SuiteUpdateForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Update Utility ";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.updateIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.instancesToUpdateGrid)).EndInit();
            this.updateDescriptionHeader.ResumeLayout(false);
            this.updateDescriptionHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.folderInfoBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
