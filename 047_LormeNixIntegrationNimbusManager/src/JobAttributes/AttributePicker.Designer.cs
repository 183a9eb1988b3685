using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using LormeNix.Integration.Nimbus.Models;
using LormeNix.Integration.Nimbus.Resources;

namespace LormeNix.Integration.Nimbus.Manager.JobAttributes
{
    public partial class AttributePicker : Form
    {
        public AttributePicker()
        {
            InitializeComponent();
            _listBoxItems.SelectedIndexChanged += ListBox1_SelectedIndexChanged;
            Text = NimbusStrings.NimbusJobAttributesDialog_Text.Text();
        }

        private void ListBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            SelectedItem = _listBoxItems.SelectedItem as JobAttribute;
        }

        public JobAttribute SelectedItem { get; private set; }

        public void AddItems(List<JobAttribute> items)
        {
            _listBoxItems.Items.Clear();
            foreach (var item in items)
            {
                _listBoxItems.Items.Add(item);
            }

            SelectedItem = items.FirstOrDefault();
        }

        #region Windows Form Designer generated code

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
            _listBoxItems = new ListBox();
            _buttonOk = new Button();
            _buttonCancel = new Button();
            SuspendLayout();
            // 
            // _listBoxItems
            // 
            _listBoxItems.Anchor = (AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right);
            _listBoxItems.FormattingEnabled = true;
            _listBoxItems.Location = new System.Drawing.Point(12, 12);
            _listBoxItems.Name = "_listBoxItems";
            _listBoxItems.Size = new System.Drawing.Size(478, 290);
            _listBoxItems.TabIndex = 0;
            // 
            // _buttonOk
            // 
            _buttonOk.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            _buttonOk.DialogResult = DialogResult.OK;
            _buttonOk.Location = new System.Drawing.Point(415, 311);
            _buttonOk.Name = "_buttonOk";
            _buttonOk.Size = new System.Drawing.Size(75, 23);
            _buttonOk.TabIndex = 1;
            _buttonOk.Text = "Ok";
            _buttonOk.UseVisualStyleBackColor = true;
            // 
            // _buttonCancel
            // 
            _buttonCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            _buttonCancel.DialogResult = DialogResult.Cancel;
            _buttonCancel.Location = new System.Drawing.Point(334, 311);
            _buttonCancel.Name = "_buttonCancel";
            _buttonCancel.Size = new System.Drawing.Size(75, 23);
            _buttonCancel.TabIndex = 2;
            _buttonCancel.Text = "Cancel";
            _buttonCancel.UseVisualStyleBackColor = true;
            // 
            // AttributePicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(502, 346);
            this.Controls.Add(_buttonCancel);
            this.Controls.Add(_buttonOk);
            this.Controls.Add(_listBoxItems);
            this.MinimumSize = new System.Drawing.Size(195, 161);
            this.Name = "AttributePicker";
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Job Attributes";
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private ListBox _listBoxItems;
        private Button _buttonOk;
        private Button _buttonCancel;
    }
}
