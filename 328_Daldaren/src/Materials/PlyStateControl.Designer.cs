using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Daldaren.Materials
{
    partial class PlyStateControl
    {
        private IContainer components;
        private Panel _panelName;
        private Panel _panelFlat;
        private CheckBox _checkBoxFlat;
        private Label _labelMaterial;
        private ContextMenu _contextMenu;
        private MenuItem _menuItemSelectMaterial;
        private MenuItem _menuItemShowReport;
        private MenuItem _menuItemDesignSummary;
        private ToolTip _toolTip;
        private Label _labelPlyOne;
        private Label _labelPlyTwo;
        private Label _labelPlyThree;
        private Label _labelPlyFour;
        private Label _labelPlyFive;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new Container();
            this._panelName = new Panel();
            this._labelMaterial = new Label();
            this._panelFlat = new Panel();
            this._checkBoxFlat = new CheckBox();
            this._contextMenu = new ContextMenu();
            this._menuItemSelectMaterial = new MenuItem();
            this._menuItemShowReport = new MenuItem();
            this._menuItemDesignSummary = new MenuItem();
            this._toolTip = new ToolTip(this.components);
            this._labelPlyOne = new Label();
            this._labelPlyTwo = new Label();
            this._labelPlyThree = new Label();
            this._labelPlyFour = new Label();
            this._labelPlyFive = new Label();
            this._panelName.SuspendLayout();
            this._panelFlat.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelName
            // 
            this._panelName.BorderStyle = BorderStyle.FixedSingle;
            this._panelName.Controls.Add(this._labelMaterial);
            this._panelName.Location = new Point(0, 0);
            this._panelName.Margin = new Padding(0);
            this._panelName.Name = "_panelName";
            this._panelName.Size = new Size(148, 18);
            this._panelName.TabIndex = 14;
            // 
            // _labelMaterial
            // 
            this._labelMaterial.FlatStyle = FlatStyle.System;
            this._labelMaterial.Location = new Point(0, 0);
            this._labelMaterial.Margin = new Padding(0);
            this._labelMaterial.Name = "_labelMaterial";
            this._labelMaterial.RightToLeft = RightToLeft.No;
            this._labelMaterial.Size = new Size(555, 18);
            this._labelMaterial.TabIndex = 6;
            this._labelMaterial.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _panelFlat
            // 
            this._panelFlat.BorderStyle = BorderStyle.FixedSingle;
            this._panelFlat.Controls.Add(this._checkBoxFlat);
            this._panelFlat.Location = new Point(147, 0);
            this._panelFlat.Margin = new Padding(0);
            this._panelFlat.Name = "_panelFlat";
            this._panelFlat.Size = new Size(45, 18);
            this._panelFlat.TabIndex = 15;
            // 
            // _checkBoxFlat
            // 
            this._checkBoxFlat.CheckAlign = ContentAlignment.MiddleCenter;
            this._checkBoxFlat.FlatStyle = FlatStyle.Flat;
            this._checkBoxFlat.Location = new Point(0, 0);
            this._checkBoxFlat.Margin = new Padding(0);
            this._checkBoxFlat.Name = "_checkBoxFlat";
            this._checkBoxFlat.Size = new Size(46, 18);
            this._checkBoxFlat.TabIndex = 0;
            this._checkBoxFlat.CheckedChanged += new EventHandler(this.OnFlatCheckedChanged);
            // 
            // _contextMenu
            // 
            this._contextMenu.MenuItems.AddRange(new MenuItem[] {
                this._menuItemSelectMaterial,
                this._menuItemShowReport,
                this._menuItemDesignSummary});
            // 
            // _menuItemSelectMaterial
            // 
            this._menuItemSelectMaterial.Index = 0;
            this._menuItemSelectMaterial.Text = "Select Material";
            this._menuItemSelectMaterial.Click += new EventHandler(this.OnSelectMaterial);
            // 
            // _menuItemShowReport
            // 
            this._menuItemShowReport.Enabled = false;
            this._menuItemShowReport.Index = 1;
            this._menuItemShowReport.Text = "Show Report";
            this._menuItemShowReport.Click += new EventHandler(this.OnShowReport);
            // 
            // _menuItemDesignSummary
            // 
            this._menuItemDesignSummary.Enabled = false;
            this._menuItemDesignSummary.Index = 2;
            this._menuItemDesignSummary.Text = "Show Design Summary";
            this._menuItemDesignSummary.Click += new EventHandler(this.OnShowDesignSummary);
            // 
            // _toolTip
            // 
            this._toolTip.AutomaticDelay = 0;
            // 
            // _labelPlyOne
            // 
            this._labelPlyOne.BorderStyle = BorderStyle.FixedSingle;
            this._labelPlyOne.Location = new Point(192, 0);
            this._labelPlyOne.Margin = new Padding(0);
            this._labelPlyOne.Name = "_labelPlyOne";
            this._labelPlyOne.RightToLeft = RightToLeft.No;
            this._labelPlyOne.Size = new Size(32, 18);
            this._labelPlyOne.TabIndex = 16;
            this._labelPlyOne.TextAlign = ContentAlignment.MiddleLeft;
            this._labelPlyOne.DoubleClick += new EventHandler(this.OnPlyOneDoubleClick);
            this._labelPlyOne.Click += new EventHandler(this.OnPlyOneSingleClick);
            // 
            // _labelPlyTwo
            // 
            this._labelPlyTwo.BorderStyle = BorderStyle.FixedSingle;
            this._labelPlyTwo.Location = new Point(224, 0);
            this._labelPlyTwo.Margin = new Padding(0);
            this._labelPlyTwo.Name = "_labelPlyTwo";
            this._labelPlyTwo.RightToLeft = RightToLeft.No;
            this._labelPlyTwo.Size = new Size(32, 18);
            this._labelPlyTwo.TabIndex = 17;
            this._labelPlyTwo.TextAlign = ContentAlignment.MiddleLeft;
            this._labelPlyTwo.DoubleClick += new EventHandler(this.OnPlyTwoDoubleClick);
            this._labelPlyTwo.Click += new EventHandler(this.OnPlyTwoSingleClick);
            // 
            // _labelPlyThree
            // 
            this._labelPlyThree.BorderStyle = BorderStyle.FixedSingle;
            this._labelPlyThree.Location = new Point(256, 0);
            this._labelPlyThree.Margin = new Padding(0);
            this._labelPlyThree.Name = "_labelPlyThree";
            this._labelPlyThree.RightToLeft = RightToLeft.No;
            this._labelPlyThree.Size = new Size(32, 18);
            this._labelPlyThree.TabIndex = 18;
            this._labelPlyThree.TextAlign = ContentAlignment.MiddleLeft;
            this._labelPlyThree.DoubleClick += new EventHandler(this.OnPlyThreeDoubleClick);
            this._labelPlyThree.Click += new EventHandler(this.OnPlyThreeSingleClick);
            // 
            // _labelPlyFour
            // 
            this._labelPlyFour.BorderStyle = BorderStyle.FixedSingle;
            this._labelPlyFour.Location = new Point(288, 0);
            this._labelPlyFour.Margin = new Padding(0);
            this._labelPlyFour.Name = "_labelPlyFour";
            this._labelPlyFour.RightToLeft = RightToLeft.No;
            this._labelPlyFour.Size = new Size(32, 18);
            this._labelPlyFour.TabIndex = 19;
            this._labelPlyFour.TextAlign = ContentAlignment.MiddleLeft;
            this._labelPlyFour.DoubleClick += new EventHandler(this.OnPlyFourDoubleClick);
            this._labelPlyFour.Click += new EventHandler(this.OnPlyFourSingleClick);
            // 
            // _labelPlyFive
            // 
            this._labelPlyFive.BorderStyle = BorderStyle.FixedSingle;
            this._labelPlyFive.Location = new Point(320, 0);
            this._labelPlyFive.Margin = new Padding(0);
            this._labelPlyFive.Name = "_labelPlyFive";
            this._labelPlyFive.RightToLeft = RightToLeft.No;
            this._labelPlyFive.Size = new Size(32, 18);
            this._labelPlyFive.TabIndex = 20;
            this._labelPlyFive.TextAlign = ContentAlignment.MiddleLeft;
            this._labelPlyFive.DoubleClick += new EventHandler(this.OnPlyFiveDoubleClick);
            this._labelPlyFive.Click += new EventHandler(this.OnPlyFiveSingleClick);
            // 
            // PlyStateControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._labelPlyFive);
            this.Controls.Add(this._labelPlyFour);
            this.Controls.Add(this._labelPlyThree);
            this.Controls.Add(this._labelPlyTwo);
            this.Controls.Add(this._labelPlyOne);
            this.Controls.Add(this._panelFlat);
            this.Controls.Add(this._panelName);
            this.Margin = new Padding(0);
            this.Name = "PlyStateControl";
            this.Size = new Size(352, 18);
            this._panelName.ResumeLayout(false);
            this._panelFlat.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
