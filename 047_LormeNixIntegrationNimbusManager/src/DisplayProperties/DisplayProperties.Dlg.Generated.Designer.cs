using LormeNix.DisplayProperties;
using Daldaren.Shared.DesignedDialogs;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LormeNix.Integration.Nimbus.Manager.DisplayProperties
{
    /// <summary>
    /// An automatically generated dialog for the properties of an object.
    /// </summary>
    public class DisplayExportPropertiesDialog : DialogFormBase
    {
        private System.ComponentModel.IContainer components = null;
        private DlgControl_ListBoxItems dlgControl_ListBoxItems_Clients;

        /// <summary>
        /// Parameterless constructor for designer support.
        /// </summary>
        public DisplayExportPropertiesDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Auto-Generated Code
        /// Used for automatic generation of properties dialog.
        /// DO NOT make modifications to this constructor
        /// </summary>
        public DisplayExportPropertiesDialog(DisplayPropertiesBase dispProps) : base(dispProps)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Auto-Generated Code
        /// Used for automatic generation of properties dialog.
        /// DO NOT make modifications to this property
        /// </summary>
        private DisplayExportProperties ContainedProperties
        {
            get
            {
                return AttachedDisplayProperties as DisplayExportProperties;
            }
        }

        /// <summary>
        /// Auto-Generated Code
        /// Used for automatic generation of properties dialog.
        /// DO NOT make modifications to this method
        /// </summary>
        public override void AttachControlsToProperties()
        {
            // Attach DlgControl_ListBoxItems_Clients
            dlgControl_ListBoxItems_Clients.AttachedPropertyName = "DisplayClients";
        }

        /// <summary>
        /// Callback to manually set the focus after layout has been performed.
        /// Called after all other layout and assignment operations have been called.
        /// </summary>
        private void OnDialogLoad(object sender, EventArgs e)
        {
            dlgControl_ListBoxItems_Clients.Focus();
        }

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            dlgControl_ListBoxItems_Clients = new DlgControl_ListBoxItems();
            SuspendLayout();
            // 
            // checkBox_AutoDisplayDialog
            // 
            checkBox_AutoDisplayDialog.Location = new Point(8, 222);
            checkBox_AutoDisplayDialog.TabIndex = 3;
            // 
            // okButton
            // 
            okButton.Location = new Point(215, 223);
            okButton.TabIndex = 1;
            // 
            // cancelButton
            // 
            cancelButton.Location = new Point(309, 223);
            cancelButton.TabIndex = 2;
            // 
            // dlgControl_ListBoxItems_Clients
            // 
            dlgControl_ListBoxItems_Clients.Anchor = (AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right);
            dlgControl_ListBoxItems_Clients.HasLabel = true;
            dlgControl_ListBoxItems_Clients.HighlightColor = Color.Red;
            dlgControl_ListBoxItems_Clients.IntegralHeight = true;
            dlgControl_ListBoxItems_Clients.LabelLeftJustified = true;
            dlgControl_ListBoxItems_Clients.Location = new Point(12, 12);
            dlgControl_ListBoxItems_Clients.Name = "dlgControl_ListBoxItems_Clients";
            dlgControl_ListBoxItems_Clients.PropertyComponent = null;
            dlgControl_ListBoxItems_Clients.Size = new Size(387, 197);
            dlgControl_ListBoxItems_Clients.TabIndex = 4;
            // 
            // DisplayExportPropertiesDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(407, 254);
            Controls.Add(dlgControl_ListBoxItems_Clients);
            FormBorderStyle = FormBorderStyle.Sizable;
            IsResizeable = true;
            Name = "DisplayExportPropertiesDialog";
            SizeGripStyle = SizeGripStyle.Show;
            StartPosition = FormStartPosition.Manual;
            Load += OnDialogLoad;
            Controls.SetChildIndex(checkBox_AutoDisplayDialog, 0);
            Controls.SetChildIndex(okButton, 0);
            Controls.SetChildIndex(cancelButton, 0);
            Controls.SetChildIndex(dlgControl_ListBoxItems_Clients, 0);
            ResumeLayout(false);
        }
    }
}
