using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LormeNix.Plugin.IFCExporter
{
    internal class CopyrightWarning : Form
    {
        #region Constructors

        internal CopyrightWarning()
        {
            InitializeComponent();
            // Must run after InitializeComponent, since it writes into the controls that method
            // creates.
            SetValues();
        }
        #endregion

        #region Private Functions

        private void SetValues()
        {
            _cancelButton.Text = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.BUTTON_CANCEL);
            _okButton.Text = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.CONTINUE);
            // The localized string is loaded as RTF markup, not as plain text.
            _warning.Rtf = WarningText;
            this.Text = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.COPYRIGHT_WARNING_TITLE);
            // Starting at Cancel means that closing the window any way other than the continue
            // button reports Cancel.
            this.DialogResult = DialogResult.Cancel;
        }

        private string WarningText
        {
            get
            {
                return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.ADVANCED_COPYRIGHT);
            }
        }

        private void OkButtonClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        #endregion

        #region Event Override
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent here never assigns components, so the null check keeps Dispose
            // from failing.
            if (disposing && (components != null))  
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.RichTextBox _warning;

        #region Designer generated code
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._warning = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // _okButton
            // 
            this._okButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this._okButton.DialogResult = DialogResult.Cancel;
            this._okButton.Location = new System.Drawing.Point(489, 172);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(106, 26);
            this._okButton.TabIndex = 1;
            this._okButton.Text = "<OK>";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this.OkButtonClick);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this._cancelButton.Location = new System.Drawing.Point(601, 172);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(106, 26);
            this._cancelButton.TabIndex = 0;
            this._cancelButton.Text = "<Cancel>";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // _warning
            // 
            this._warning.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this._warning.BackColor = System.Drawing.SystemColors.Control;
            this._warning.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._warning.DetectUrls = false;
            this._warning.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._warning.ForeColor = System.Drawing.SystemColors.ControlText;
            this._warning.Location = new System.Drawing.Point(12, 12);
            this._warning.Name = "_warning";
            this._warning.ReadOnly = true;
            this._warning.ScrollBars = RichTextBoxScrollBars.Vertical;
            this._warning.Size = new System.Drawing.Size(684, 154);
            this._warning.TabIndex = 2;
            this._warning.Text = "";
            // 
            // CopyrightWarning
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(719, 207);
            this.Controls.Add(this._warning);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(739, 250);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(739, 199);
            this.Name = "CopyrightWarning";
            this.ShowIcon = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
