namespace BCCExternalControls
{
    partial class BCCFileSave
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.listBoxExistingFiles = new System.Windows.Forms.ListBox();
            this.textBoxNewFile = new System.Windows.Forms.TextBox();
            this.labelListKnownFiles = new System.Windows.Forms.Label();
            this.labelNewFile = new System.Windows.Forms.Label();
            this.labelOrg = new System.Windows.Forms.Label();
            this.labelDlr = new System.Windows.Forms.Label();
            this.labelBld = new System.Windows.Forms.Label();
            this.labelPrj = new System.Windows.Forms.Label();
            this.listBoxSubFolders = new System.Windows.Forms.ComboBox();
            this.labelNewFileDirectory = new System.Windows.Forms.Label();
            this.cancelButton = new System.Windows.Forms.Button();
            this.backButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBoxExistingFiles
            // 
            this.listBoxExistingFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxExistingFiles.FormattingEnabled = true;
            this.listBoxExistingFiles.Location = new System.Drawing.Point(10, 38);
            this.listBoxExistingFiles.Name = "listBoxExistingFiles";
            this.listBoxExistingFiles.Size = new System.Drawing.Size(683, 303);
            this.listBoxExistingFiles.TabIndex = 0;
            this.listBoxExistingFiles.SelectedIndexChanged += new System.EventHandler(this.listBoxExistingFiles_SelectedIndexChanged);
            // 
            // textBoxNewFile
            // 
            this.textBoxNewFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxNewFile.Location = new System.Drawing.Point(115, 356);
            this.textBoxNewFile.Name = "textBoxNewFile";
            this.textBoxNewFile.Size = new System.Drawing.Size(578, 20);
            this.textBoxNewFile.TabIndex = 1;
            this.textBoxNewFile.TextChanged += new System.EventHandler(this.textBoxNewFile_TextChanged);
            // 
            // labelListKnownFiles
            // 
            this.labelListKnownFiles.AutoSize = true;
            this.labelListKnownFiles.Location = new System.Drawing.Point(12, 9);
            this.labelListKnownFiles.Name = "labelListKnownFiles";
            this.labelListKnownFiles.Size = new System.Drawing.Size(159, 13);
            this.labelListKnownFiles.TabIndex = 3;
            this.labelListKnownFiles.Text = "List of known files in this project:";
            // 
            // labelNewFile
            // 
            this.labelNewFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelNewFile.AutoSize = true;
            this.labelNewFile.Location = new System.Drawing.Point(27, 356);
            this.labelNewFile.Name = "labelNewFile";
            this.labelNewFile.Size = new System.Drawing.Size(82, 13);
            this.labelNewFile.TabIndex = 4;
            this.labelNewFile.Text = "New File Name:";
            // 
            // labelOrg
            // 
            this.labelOrg.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelOrg.AutoSize = true;
            this.labelOrg.Location = new System.Drawing.Point(35, 431);
            this.labelOrg.Name = "labelOrg";
            this.labelOrg.Size = new System.Drawing.Size(0, 13);
            this.labelOrg.TabIndex = 5;
            // 
            // labelDlr
            // 
            this.labelDlr.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelDlr.AutoSize = true;
            this.labelDlr.Location = new System.Drawing.Point(98, 431);
            this.labelDlr.Name = "labelDlr";
            this.labelDlr.Size = new System.Drawing.Size(0, 13);
            this.labelDlr.TabIndex = 6;
            // 
            // labelBld
            // 
            this.labelBld.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelBld.AutoSize = true;
            this.labelBld.Location = new System.Drawing.Point(153, 431);
            this.labelBld.Name = "labelBld";
            this.labelBld.Size = new System.Drawing.Size(0, 13);
            this.labelBld.TabIndex = 7;
            // 
            // labelPrj
            // 
            this.labelPrj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelPrj.AutoSize = true;
            this.labelPrj.Location = new System.Drawing.Point(222, 431);
            this.labelPrj.Name = "labelPrj";
            this.labelPrj.Size = new System.Drawing.Size(0, 13);
            this.labelPrj.TabIndex = 8;
            // 
            // listBoxSubFolders
            // 
            this.listBoxSubFolders.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxSubFolders.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.listBoxSubFolders.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.listBoxSubFolders.FormattingEnabled = true;
            this.listBoxSubFolders.Location = new System.Drawing.Point(115, 383);
            this.listBoxSubFolders.Name = "listBoxSubFolders";
            this.listBoxSubFolders.Size = new System.Drawing.Size(578, 21);
            this.listBoxSubFolders.TabIndex = 9;
            this.listBoxSubFolders.DropDown += new System.EventHandler(this.listBoxSubFolders_DropDown);
            this.listBoxSubFolders.SelectedIndexChanged += new System.EventHandler(this.listBoxSubFolders_SelectedIndexChanged);
            // 
            // labelNewFileDirectory
            // 
            this.labelNewFileDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelNewFileDirectory.AutoSize = true;
            this.labelNewFileDirectory.Location = new System.Drawing.Point(4, 386);
            this.labelNewFileDirectory.Name = "labelNewFileDirectory";
            this.labelNewFileDirectory.Size = new System.Drawing.Size(105, 13);
            this.labelNewFileDirectory.TabIndex = 10;
            this.labelNewFileDirectory.Text = "Sub-Folder Location:";
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.Location = new System.Drawing.Point(601, 431);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 11;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // backButton
            // 
            this.backButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.backButton.Location = new System.Drawing.Point(417, 431);
            this.backButton.Name = "backButton";
            this.backButton.Size = new System.Drawing.Size(75, 23);
            this.backButton.TabIndex = 12;
            this.backButton.Text = "Back";
            this.backButton.UseVisualStyleBackColor = true;
            this.backButton.Click += new System.EventHandler(this.backButton_Click);
            // 
            // saveButton
            // 
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.saveButton.Location = new System.Drawing.Point(509, 431);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(75, 23);
            this.saveButton.TabIndex = 13;
            this.saveButton.Text = "Save";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // BCCFileSave
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(713, 466);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.backButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.labelNewFileDirectory);
            this.Controls.Add(this.listBoxSubFolders);
            this.Controls.Add(this.labelPrj);
            this.Controls.Add(this.labelDlr);
            this.Controls.Add(this.labelBld);
            this.Controls.Add(this.labelOrg);
            this.Controls.Add(this.labelNewFile);
            this.Controls.Add(this.labelListKnownFiles);
            this.Controls.Add(this.textBoxNewFile);
            this.Controls.Add(this.listBoxExistingFiles);
            this.Name = "BCCFileSave";
            this.Text = "BC CONNECT®";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListBox listBoxExistingFiles;
        private System.Windows.Forms.TextBox textBoxNewFile;
        private System.Windows.Forms.Label labelListKnownFiles;
        private System.Windows.Forms.Label labelNewFile;
        private System.Windows.Forms.Label labelOrg;
        private System.Windows.Forms.Label labelDlr;
        private System.Windows.Forms.Label labelBld;
        private System.Windows.Forms.Label labelPrj;
        private System.Windows.Forms.ComboBox listBoxSubFolders;
        private System.Windows.Forms.Label labelNewFileDirectory;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button backButton;
        private System.Windows.Forms.Button saveButton;
    }
}
