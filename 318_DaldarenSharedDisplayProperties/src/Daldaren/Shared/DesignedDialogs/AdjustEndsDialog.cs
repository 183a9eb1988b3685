/*
 * Builds a dialog for the two ends of a member. A left/first and a right/last group each hold a
 * picture control, two vertical radio lists for the top and bottom cut, and two extension fields.
 * InitializeComponent creates and places these controls. AttachControlsToProperties then links
 * each control, by a string property name, to the display properties the base form holds. On load,
 * focus moves to the OK button.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using LormeNix.DisplayProperties;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Shared.DesignedDialogs
{
	/// <summary>
	/// Summary description for AdjustEndsDialog.
	/// </summary>
	[Serializable]
	public class AdjustEndsDialog : DialogFormBase
	{
		/// <summary>
		/// Designer-created controls. Every control except the group boxes is linked to a display
		/// property by name in AttachControlsToProperties.
		/// </summary>
		private GroupBox groupBox1;
		private DlgControl_BoolValue dlgControl_CheckBox_AdjustBothEnds;
		private DlgControl_BoolValue dlgControl_CheckBox_UseSystemDefault;
		private DlgControl_UITypeEditor_Control dlgControl_UITypeEditor_Control_LeftDisplay;
		private DlgControl_UITypeEditor_Control dlgControl_UITypeEditor_Control_RightDisplay;
		private DlgControl_RadioValues dlgControl_RadioValues_LeftTop;
		private DlgControl_RadioValues dlgControl_RadioValues_LeftBottom;
		private DlgControl_RadioValues dlgControl_RadioValues_RightTop;
		private DlgControl_RadioValues dlgControl_RadioValues_RightBottom;
		private GroupBox rightExtensionGroup;
        private GroupBox leftExtensionGroup;
        private DlgControl_EditValue leftTCExtension;
        private DlgControl_EditValue leftBCExtension;
        private DlgControl_EditValue rightTCExtension;
        private DlgControl_EditValue rightBCExtension;
        private GroupBox groupBox2;
        private DlgControl_BoolValue dlgControl_CheckBox_EditBottomSeperately;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Construction/Destruction

		/// <summary>
		/// Parameterless form: no display properties are handed to the base class.
		/// </summary>
		public AdjustEndsDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Hands dispProps to the base form first, then creates the controls.
		/// </summary>
		public AdjustEndsDialog(DisplayPropertiesBase dispProps)
			: base(dispProps)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// InitializeComponent never assigns components, so it can still be null here.
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.dlgControl_CheckBox_EditBottomSeperately = new Daldaren.Shared.DesignedDialogs.DlgControl_BoolValue();
            this.dlgControl_CheckBox_AdjustBothEnds = new Daldaren.Shared.DesignedDialogs.DlgControl_BoolValue();
            this.leftExtensionGroup = new System.Windows.Forms.GroupBox();
            this.leftBCExtension = new Daldaren.Shared.DesignedDialogs.DlgControl_EditValue();
            this.leftTCExtension = new Daldaren.Shared.DesignedDialogs.DlgControl_EditValue();
            this.dlgControl_RadioValues_LeftTop = new Daldaren.Shared.DesignedDialogs.DlgControl_RadioValues();
            this.dlgControl_RadioValues_LeftBottom = new Daldaren.Shared.DesignedDialogs.DlgControl_RadioValues();
            this.dlgControl_UITypeEditor_Control_LeftDisplay = new Daldaren.Shared.DesignedDialogs.DlgControl_UITypeEditor_Control();
            this.rightExtensionGroup = new System.Windows.Forms.GroupBox();
            this.rightBCExtension = new Daldaren.Shared.DesignedDialogs.DlgControl_EditValue();
            this.rightTCExtension = new Daldaren.Shared.DesignedDialogs.DlgControl_EditValue();
            this.dlgControl_CheckBox_UseSystemDefault = new Daldaren.Shared.DesignedDialogs.DlgControl_BoolValue();
            this.dlgControl_RadioValues_RightTop = new Daldaren.Shared.DesignedDialogs.DlgControl_RadioValues();
            this.dlgControl_RadioValues_RightBottom = new Daldaren.Shared.DesignedDialogs.DlgControl_RadioValues();
            this.dlgControl_UITypeEditor_Control_RightDisplay = new Daldaren.Shared.DesignedDialogs.DlgControl_UITypeEditor_Control();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.leftExtensionGroup.SuspendLayout();
            this.rightExtensionGroup.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBox_AutoDisplayDialog
            // 
            this.checkBox_AutoDisplayDialog.Location = new System.Drawing.Point(8, 320);
            this.checkBox_AutoDisplayDialog.Name = "checkBox_AutoDisplayDialog";
            this.checkBox_AutoDisplayDialog.TabIndex = 4;
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(235, 321);
            this.okButton.Name = "okButton";
            this.okButton.TabIndex = 7;
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(329, 321);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabIndex = 8;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.leftExtensionGroup);
            this.groupBox1.Controls.Add(this.dlgControl_RadioValues_LeftTop);
            this.groupBox1.Controls.Add(this.dlgControl_RadioValues_LeftBottom);
            this.groupBox1.Controls.Add(this.dlgControl_UITypeEditor_Control_LeftDisplay);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(8, 40);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(410, 128);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Left/First End";
            // 
            // dlgControl_CheckBox_EditBottomSeperately
            // 
            this.dlgControl_CheckBox_EditBottomSeperately.AutoSize = true;
            this.dlgControl_CheckBox_EditBottomSeperately.Location = new System.Drawing.Point(8, 10);
            this.dlgControl_CheckBox_EditBottomSeperately.Name = "editBottomSeperately_CheckBox";
            this.dlgControl_CheckBox_EditBottomSeperately.Size = new System.Drawing.Size(126, 17);
            this.dlgControl_CheckBox_EditBottomSeperately.TabIndex = 10;
            this.dlgControl_CheckBox_EditBottomSeperately.Text = "Edit Bottom Cut";
            // 
            // dlgControl_CheckBox_AdjustBothEnds
            // 
            this.dlgControl_CheckBox_AdjustBothEnds.AutoSize = true;
            this.dlgControl_CheckBox_AdjustBothEnds.Location = new System.Drawing.Point(294, 10);
            this.dlgControl_CheckBox_AdjustBothEnds.Name = "editRightEnd_CheckBox";
            this.dlgControl_CheckBox_AdjustBothEnds.Size = new System.Drawing.Size(124, 17);
            this.dlgControl_CheckBox_AdjustBothEnds.TabIndex = 10;
            this.dlgControl_CheckBox_AdjustBothEnds.Text = "Edit Right/Last End";
            // 
            // leftExtensionGroup
            // 
            this.leftExtensionGroup.Controls.Add(this.leftBCExtension);
            this.leftExtensionGroup.Controls.Add(this.leftTCExtension);
            this.leftExtensionGroup.Location = new System.Drawing.Point(205, 16);
            this.leftExtensionGroup.Name = "leftExtensionGroup";
            this.leftExtensionGroup.Size = new System.Drawing.Size(205 - dlgControl_UITypeEditor_Control_LeftDisplay.Margin.Left, 80);
            this.leftExtensionGroup.TabIndex = 4;
            this.leftExtensionGroup.TabStop = false;
            this.leftExtensionGroup.Text = "Additional Extension";
            // 
            // leftBCExtension
            // 
            this.leftBCExtension.HasDropDownTabStop = false;
            this.leftBCExtension.HasLabel = true;
            this.leftBCExtension.LabelHasEndingColon = false;
            this.leftBCExtension.LabelLeftJustified = false;
            this.leftBCExtension.Location = new System.Drawing.Point(3, 51);
            this.leftBCExtension.Name = "leftBCExtension";
            this.leftBCExtension.Size = new System.Drawing.Size(202 - dlgControl_UITypeEditor_Control_LeftDisplay.Margin.Left * 2, 20);
            this.leftBCExtension.TabIndex = 4;
            // 
            // leftTCExtension
            // 
            this.leftTCExtension.HasDropDownTabStop = false;
            this.leftTCExtension.HasLabel = true;
            this.leftTCExtension.LabelHasEndingColon = false;
            this.leftTCExtension.LabelLeftJustified = false;
            this.leftTCExtension.Location = new System.Drawing.Point(3, 22);
            this.leftTCExtension.Name = "leftTCExtension";
            this.leftTCExtension.Size = new System.Drawing.Size(202 - dlgControl_UITypeEditor_Control_LeftDisplay.Margin.Left * 2, 20);
            this.leftTCExtension.TabIndex = 3;
            // 
            // dlgControl_RadioValues_LeftBottom
            // 
            this.dlgControl_RadioValues_LeftBottom.AutoScroll = true;
            this.dlgControl_RadioValues_LeftBottom.HasLabel = true;
            this.dlgControl_RadioValues_LeftBottom.HorizontalWidths = null;
            this.dlgControl_RadioValues_LeftBottom.Location = new System.Drawing.Point(78, 16);
            this.dlgControl_RadioValues_LeftBottom.Name = "dlgControl_RadioValues_LeftBottom";
            this.dlgControl_RadioValues_LeftBottom.Size = new System.Drawing.Size(DefaultFont.Height, 104);
            this.dlgControl_RadioValues_LeftBottom.TabIndex = 0;
            this.dlgControl_RadioValues_LeftBottom.Vertical = true;
            this.dlgControl_RadioValues_LeftBottom.DisplayButtonNames = false;
            // 
            // dlgControl_RadioValues_LeftTop
            // 
            this.dlgControl_RadioValues_LeftTop.AutoScroll = true;
            this.dlgControl_RadioValues_LeftTop.HasLabel = true;
            this.dlgControl_RadioValues_LeftTop.HorizontalWidths = null;
            this.dlgControl_RadioValues_LeftTop.Location = new System.Drawing.Point(78 + DefaultFont.Height + dlgControl_UITypeEditor_Control_LeftDisplay.Margin.Left, 16);
            this.dlgControl_RadioValues_LeftTop.Name = "dlgControl_RadioValues_LeftTop";
            this.dlgControl_RadioValues_LeftTop.Size = new System.Drawing.Size(112, 104);
            this.dlgControl_RadioValues_LeftTop.TabIndex = 0;
            this.dlgControl_RadioValues_LeftTop.Vertical = true;
            this.dlgControl_RadioValues_LeftTop.DisplayButtonNames = true;
            // 
            // dlgControl_UITypeEditor_Control_LeftDisplay
            // 
            this.dlgControl_UITypeEditor_Control_LeftDisplay.HasLabel = true;
            this.dlgControl_UITypeEditor_Control_LeftDisplay.Location = new System.Drawing.Point(10, 16);
            this.dlgControl_UITypeEditor_Control_LeftDisplay.Name = "dlgControl_UITypeEditor_Control_LeftDisplay";
            this.dlgControl_UITypeEditor_Control_LeftDisplay.Size = new System.Drawing.Size(64, 104);
            this.dlgControl_UITypeEditor_Control_LeftDisplay.TabIndex = 0;
            this.dlgControl_UITypeEditor_Control_LeftDisplay.TabStop = false;
            // 
            // dlgControl_CheckBox_UseSystemDefault
            // 
            this.dlgControl_CheckBox_UseSystemDefault.AutoSize = true;
            this.dlgControl_CheckBox_UseSystemDefault.Checked = false;
            this.dlgControl_CheckBox_UseSystemDefault.HasLabel = true;
            this.dlgControl_CheckBox_UseSystemDefault.Location = new System.Drawing.Point(146, 10);
            this.dlgControl_CheckBox_UseSystemDefault.Name = "dlgControl_CheckBox_UseSystemDefault";
            this.dlgControl_CheckBox_UseSystemDefault.PropertyComponent = null;
            this.dlgControl_CheckBox_UseSystemDefault.Size = new System.Drawing.Size(148, 17);
            this.dlgControl_CheckBox_UseSystemDefault.TabIndex = 10;
            // 
            // rightExtensionGroup
            // 
            this.rightExtensionGroup.Controls.Add(this.rightBCExtension);
            this.rightExtensionGroup.Controls.Add(this.rightTCExtension);
            this.rightExtensionGroup.Location = new System.Drawing.Point(205, 16);
            this.rightExtensionGroup.Name = "rightExtensionGroup";
            this.rightExtensionGroup.Size = new System.Drawing.Size(205 - dlgControl_UITypeEditor_Control_LeftDisplay.Margin.Left, 80);
            this.rightExtensionGroup.TabIndex = 5;
            this.rightExtensionGroup.TabStop = false;
            this.rightExtensionGroup.Text = "Additional Extension";
            // 
            // rightBCExtension
            // 
            this.rightBCExtension.HasDropDownTabStop = false;
            this.rightBCExtension.HasLabel = true;
            this.rightBCExtension.LabelHasEndingColon = false;
            this.rightBCExtension.LabelLeftJustified = false;
            this.rightBCExtension.Location = new System.Drawing.Point(3, 51);
            this.rightBCExtension.Name = "rightBCExtension";
            this.rightBCExtension.Size = new System.Drawing.Size(202 - dlgControl_UITypeEditor_Control_LeftDisplay.Margin.Left * 2, 20);
            this.rightBCExtension.TabIndex = 6;
            // 
            // rightTCExtension
            // 
            this.rightTCExtension.HasDropDownTabStop = false;
            this.rightTCExtension.HasLabel = true;
            this.rightTCExtension.LabelHasEndingColon = false;
            this.rightTCExtension.LabelLeftJustified = false;
            this.rightTCExtension.Location = new System.Drawing.Point(3, 22);
            this.rightTCExtension.Name = "rightTCExtension";
            this.rightTCExtension.Size = new System.Drawing.Size(202 - dlgControl_UITypeEditor_Control_LeftDisplay.Margin.Left * 2, 20);
            this.rightTCExtension.TabIndex = 5;
            // 
            // dlgControl_RadioValues_RightBottom
            // 
            this.dlgControl_RadioValues_RightBottom.AutoScroll = true;
            this.dlgControl_RadioValues_RightBottom.HasLabel = true;
            this.dlgControl_RadioValues_RightBottom.HorizontalWidths = null;
            this.dlgControl_RadioValues_RightBottom.Location = new System.Drawing.Point(78, 16);
            this.dlgControl_RadioValues_RightBottom.Name = "dlgControl_RadioValues_RightBottom";
            this.dlgControl_RadioValues_RightBottom.Size = new System.Drawing.Size(DefaultFont.Height, 104);
            this.dlgControl_RadioValues_RightBottom.TabIndex = 1;
            this.dlgControl_RadioValues_RightBottom.Vertical = true;
            this.dlgControl_RadioValues_RightBottom.DisplayButtonNames = false;
            // 
            // dlgControl_RadioValues_RightTop
            // 
            this.dlgControl_RadioValues_RightTop.AutoScroll = true;
            this.dlgControl_RadioValues_RightTop.HasLabel = true;
            this.dlgControl_RadioValues_RightTop.HorizontalWidths = null;
            this.dlgControl_RadioValues_RightTop.Location = new System.Drawing.Point(78 + DefaultFont.Height + dlgControl_UITypeEditor_Control_LeftDisplay.Margin.Left, 16);
            this.dlgControl_RadioValues_RightTop.Name = "dlgControl_RadioValues_RightTop";
            this.dlgControl_RadioValues_RightTop.Size = new System.Drawing.Size(112, 104);
            this.dlgControl_RadioValues_RightTop.TabIndex = 1;
            this.dlgControl_RadioValues_RightTop.Vertical = true;
            this.dlgControl_RadioValues_RightTop.DisplayButtonNames = true;
            // 
            // dlgControl_UITypeEditor_Control_RightDisplay
            // 
            this.dlgControl_UITypeEditor_Control_RightDisplay.HasLabel = true;
            this.dlgControl_UITypeEditor_Control_RightDisplay.Location = new System.Drawing.Point(10, 16);
            this.dlgControl_UITypeEditor_Control_RightDisplay.Name = "dlgControl_UITypeEditor_Control_RightDisplay";
            this.dlgControl_UITypeEditor_Control_RightDisplay.Size = new System.Drawing.Size(64, 104);
            this.dlgControl_UITypeEditor_Control_RightDisplay.TabIndex = 1;
            this.dlgControl_UITypeEditor_Control_RightDisplay.TabStop = false;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rightExtensionGroup);
            this.groupBox2.Controls.Add(this.dlgControl_RadioValues_RightTop);
            this.groupBox2.Controls.Add(this.dlgControl_RadioValues_RightBottom);
            this.groupBox2.Controls.Add(this.dlgControl_UITypeEditor_Control_RightDisplay);
            this.groupBox2.Location = new System.Drawing.Point(8, 183);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(410, 128);
            this.groupBox2.TabIndex = 9;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Right/Last End";
            // 
            // AdjustEndsDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoDisplayCheckBoxVisibility = true;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(427, 352);
            this.Controls.Add(this.dlgControl_CheckBox_EditBottomSeperately);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.dlgControl_CheckBox_AdjustBothEnds);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.dlgControl_CheckBox_UseSystemDefault);
            this.Name = "AdjustEndsDialog";
            this.Load += new System.EventHandler(this.AdjustEndsDialog_Load);
            this.Controls.SetChildIndex(this.checkBox_AutoDisplayDialog, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.okButton, 0);
            this.Controls.SetChildIndex(this.cancelButton, 0);
            this.Controls.SetChildIndex(this.dlgControl_CheckBox_AdjustBothEnds, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.dlgControl_CheckBox_EditBottomSeperately, 0);
            this.groupBox1.ResumeLayout(false);
            this.leftExtensionGroup.ResumeLayout(false);
            this.rightExtensionGroup.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		#region Default Control Event Handlers/Helpers

		private DisplayTrussProperties ContainedProperties
		{
			// Yields null when the attached properties are absent or are not
			// DisplayTrussProperties, so any caller must check before use.
			get { return AttachedDisplayProperties as DisplayTrussProperties; }
		}
		#endregion

		#region ISupportDesignedDialogs Members Overrides

		/// <summary>
		/// Attach contained controls to properties of interest.
		/// </summary>
		public override void AttachControlsToProperties()
		{	
            // Property names are plain strings, so a renamed property will not be caught at
            // compile time.
            dlgControl_CheckBox_EditBottomSeperately.AttachedPropertyName = "DisplayEditBottomSeperately";
            dlgControl_CheckBox_AdjustBothEnds.AttachedPropertyName = "DisplayAdjustBothEnds";

            // Each picture control uses the same property as its group's top-cut radio list, so
            // both reflect one top-cut value.
            dlgControl_UITypeEditor_Control_LeftDisplay.AttachedPropertyName = "DisplayLeftEndCutTop";
            dlgControl_UITypeEditor_Control_RightDisplay.AttachedPropertyName = "DisplayRightEndCutTop";

            dlgControl_RadioValues_LeftTop.AttachedPropertyName = "DisplayLeftEndCutTop";
            dlgControl_RadioValues_LeftBottom.AttachedPropertyName = "DisplayLeftEndCutBottom";

            dlgControl_RadioValues_RightTop.AttachedPropertyName = "DisplayRightEndCutTop";
            dlgControl_RadioValues_RightBottom.AttachedPropertyName = "DisplayRightEndCutBottom";

            // Within each extension group, the TC field sits on the upper row (y 22) and the BC
            // field on the lower row (y 51).
            leftBCExtension.AttachedPropertyName = "DisplayLBCExt";
            leftTCExtension.AttachedPropertyName = "DisplayLTCExt";
            rightBCExtension.AttachedPropertyName = "DisplayRBCExt";
            rightTCExtension.AttachedPropertyName = "DisplayRTCExt";

            dlgControl_CheckBox_UseSystemDefault.AttachedPropertyName = "DisplayUseSystemDefault";
		}
		#endregion

		#region Local Even Handlers

		private void AdjustEndsDialog_Load(object sender, System.EventArgs e)
		{
			// Starts with focus on OK, which is also the AcceptButton, rather than on the first
			// tab stop.
			okButton.Focus();
		}
		#endregion
	}
}
