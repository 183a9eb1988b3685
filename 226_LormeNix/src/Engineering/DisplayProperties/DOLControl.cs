/*
 * Builds the drop-down editor's layout: three labelled text boxes for dry lumber, plate grip and
 * plate metal, then OK and Cancel buttons. Each text box's TextChanged event writes parsed input
 * into the DOL value, and its Leave event rounds that value to two decimals. OK and Cancel set the
 * accept flag and close the drop-down, so SetOnLeaveFlags can later keep or restore the value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;

using LormeNix.Infrastructure.Helpers;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.BuildingCode.NorthAmerica.Loading;

namespace LormeNix.Engineering.DisplayProperties
{
    partial class DOLControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only managed resources are released, and only when called from Dispose rather than a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call disposes the child controls added to Controls.
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxDryLumber = new System.Windows.Forms.TextBox();
            this.labelDryLumber = new System.Windows.Forms.Label();
            this.labelPlateGrip = new System.Windows.Forms.Label();
            this.textBoxPlateGrip = new System.Windows.Forms.TextBox();
            this.labelPlateMetal = new System.Windows.Forms.Label();
            this.textBoxPlateMetal = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // textBoxDryLumber
            // 
            this.textBoxDryLumber.Location = new System.Drawing.Point(101, 9);
            this.textBoxDryLumber.Name = "textBoxDryLumber";
            this.textBoxDryLumber.Size = new System.Drawing.Size(84, 20);
            this.textBoxDryLumber.TabIndex = 0;
            this.textBoxDryLumber.TextChanged += new System.EventHandler(this.textBoxDryLumber_TextChanged);
            this.textBoxDryLumber.Leave += new System.EventHandler(this.textBoxDryLumber_Leave);
            // 
            // labelDryLumber
            // 
            this.labelDryLumber.AutoSize = true;
            this.labelDryLumber.Location = new System.Drawing.Point(14, 15);
            this.labelDryLumber.Name = "labelDryLumber";
            this.labelDryLumber.Size = new System.Drawing.Size(60, 13);
            this.labelDryLumber.TabIndex = 1;
            this.labelDryLumber.Text = "Dry lumber:";
            // 
            // labelPlateGrip
            // 
            this.labelPlateGrip.AutoSize = true;
            this.labelPlateGrip.Location = new System.Drawing.Point(20, 46);
            this.labelPlateGrip.Name = "labelPlateGrip";
            this.labelPlateGrip.Size = new System.Drawing.Size(54, 13);
            this.labelPlateGrip.TabIndex = 2;
            this.labelPlateGrip.Text = "Plate grip:";
            // 
            // textBoxPlateGrip
            // 
            this.textBoxPlateGrip.Location = new System.Drawing.Point(101, 39);
            this.textBoxPlateGrip.Name = "textBoxPlateGrip";
            this.textBoxPlateGrip.Size = new System.Drawing.Size(84, 20);
            this.textBoxPlateGrip.TabIndex = 3;
            this.textBoxPlateGrip.TextChanged += new System.EventHandler(this.textBoxPlateGrip_TextChanged);
            this.textBoxPlateGrip.Leave += new System.EventHandler(this.textBoxPlateGrip_Leave);
            // 
            // labelPlateMetal
            // 
            this.labelPlateMetal.AutoSize = true;
            this.labelPlateMetal.Location = new System.Drawing.Point(12, 75);
            this.labelPlateMetal.Name = "labelPlateMetal";
            this.labelPlateMetal.Size = new System.Drawing.Size(62, 13);
            this.labelPlateMetal.TabIndex = 4;
            this.labelPlateMetal.Text = "Plate metal:";
            // 
            // textBoxPlateMetal
            // 
            this.textBoxPlateMetal.Location = new System.Drawing.Point(101, 71);
            this.textBoxPlateMetal.Name = "textBoxPlateMetal";
            this.textBoxPlateMetal.Size = new System.Drawing.Size(84, 20);
            this.textBoxPlateMetal.TabIndex = 5;
            this.textBoxPlateMetal.TextChanged += new System.EventHandler(this.textBoxPlateMetal_TextChanged);
            this.textBoxPlateMetal.Leave += new System.EventHandler(this.textBoxPlateMetal_Leave);
            // 
            // btnCancel
            // 
            this.btnCancel.CausesValidation = false;
            this.btnCancel.Location = new System.Drawing.Point(107, 102);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(23, 102);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // DOLControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.textBoxPlateMetal);
            this.Controls.Add(this.labelPlateMetal);
            this.Controls.Add(this.textBoxPlateGrip);
            this.Controls.Add(this.labelPlateGrip);
            this.Controls.Add(this.labelDryLumber);
            this.Controls.Add(this.textBoxDryLumber);
            this.Name = "DOLControl";
            this.Size = new System.Drawing.Size(198, 136);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Text box and label fields shared with the event handlers; Initialize hides the
        /// plate-metal pair for non-expert users.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxDryLumber;
        private System.Windows.Forms.Label labelDryLumber;
        private System.Windows.Forms.Label labelPlateGrip;
        private System.Windows.Forms.TextBox textBoxPlateGrip;
        private System.Windows.Forms.Label labelPlateMetal;
        private System.Windows.Forms.TextBox textBoxPlateMetal;
        /// <summary>
        /// CausesValidation is false, so clicking Cancel does not first validate the focused text
        /// box.
        /// </summary>
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
    }
}
