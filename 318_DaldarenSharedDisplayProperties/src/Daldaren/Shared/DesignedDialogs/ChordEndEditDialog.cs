/*
 * Builds a small dialog for one chord end. It has a horizontal radio list for the chord type, plus
 * a picture control and a vertical radio list for the end cut type. After the controls are
 * created, AttachControlsToProperties binds each one by property name to the display properties
 * held by the base form. The chord type list receives focus on load.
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
	/// Summary description for ChordEndEditDialog.
	/// </summary>
	[Serializable]
	public class ChordEndEditDialog : DialogFormBase
	{
		private GroupBox groupBox1;
		private DlgControl_RadioValues dlgControl_RadioValues_ChordType;
		private DlgControl_UITypeEditor_Control dlgControl_UITypeEditor_Control_Display;
		private DlgControl_RadioValues dlgControl_RadioValues_CutType;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Construction/Destruction

		public ChordEndEditDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public ChordEndEditDialog(DisplayPropertiesBase dispProps)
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
				// InitializeComponent never assigns components, so the null check prevents a
				// dereference of null.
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
			this.dlgControl_RadioValues_ChordType = new Daldaren.Shared.DesignedDialogs.DlgControl_RadioValues();
			this.dlgControl_UITypeEditor_Control_Display = new Daldaren.Shared.DesignedDialogs.DlgControl_UITypeEditor_Control();
			this.dlgControl_RadioValues_CutType = new Daldaren.Shared.DesignedDialogs.DlgControl_RadioValues();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// checkBox_AutoDisplayDialog
			// 
			this.checkBox_AutoDisplayDialog.Location = new System.Drawing.Point(8, 184);
			this.checkBox_AutoDisplayDialog.Name = "checkBox_AutoDisplayDialog";
			this.checkBox_AutoDisplayDialog.TabIndex = 4;
			this.checkBox_AutoDisplayDialog.TabStop = false;
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(26, 185);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 2;
			// 
			// cancelButton
			// 
			this.cancelButton.Location = new System.Drawing.Point(120, 185);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 3;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.dlgControl_RadioValues_ChordType);
			this.groupBox1.Cursor = System.Windows.Forms.Cursors.Default;
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(200, 48);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Chord Type";
			// 
			// dlgControl_RadioValues_ChordType
			// 
			this.dlgControl_RadioValues_ChordType.AutoScroll = true;
			this.dlgControl_RadioValues_ChordType.HorizontalWidths = null;
			this.dlgControl_RadioValues_ChordType.Location = new System.Drawing.Point(8, 16);
			this.dlgControl_RadioValues_ChordType.Name = "dlgControl_RadioValues_ChordType";
			this.dlgControl_RadioValues_ChordType.Size = new System.Drawing.Size(184, 24);
			this.dlgControl_RadioValues_ChordType.TabIndex = 0;
			this.dlgControl_RadioValues_ChordType.Vertical = false;
			// 
			// dlgControl_UITypeEditor_Control_Display
			// 
			this.dlgControl_UITypeEditor_Control_Display.Location = new System.Drawing.Point(8, 64);
			this.dlgControl_UITypeEditor_Control_Display.Name = "dlgControl_UITypeEditor_Control_Display";
			this.dlgControl_UITypeEditor_Control_Display.Size = new System.Drawing.Size(80, 112);
			this.dlgControl_UITypeEditor_Control_Display.TabIndex = 3;
			this.dlgControl_UITypeEditor_Control_Display.TabStop = false;
			// 
			// dlgControl_RadioValues_CutType
			// 
			this.dlgControl_RadioValues_CutType.AutoScroll = true;
			this.dlgControl_RadioValues_CutType.HorizontalWidths = null;
			this.dlgControl_RadioValues_CutType.Location = new System.Drawing.Point(96, 64);
			this.dlgControl_RadioValues_CutType.Name = "dlgControl_RadioValues_CutType";
			this.dlgControl_RadioValues_CutType.Size = new System.Drawing.Size(112, 112);
			this.dlgControl_RadioValues_CutType.TabIndex = 1;
			this.dlgControl_RadioValues_CutType.Vertical = true;
			// 
			// ChordEndEditDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoDisplayCheckBoxVisibility = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(218, 216);
			this.Controls.Add(this.dlgControl_RadioValues_CutType);
			this.Controls.Add(this.dlgControl_UITypeEditor_Control_Display);
			this.Controls.Add(this.groupBox1);
			this.Name = "ChordEndEditDialog";
			this.Load += new System.EventHandler(this.ChordEndEditDialog_Load);
			this.Controls.SetChildIndex(this.checkBox_AutoDisplayDialog, 0);
			this.Controls.SetChildIndex(this.okButton, 0);
			this.Controls.SetChildIndex(this.cancelButton, 0);
			this.Controls.SetChildIndex(this.groupBox1, 0);
			this.Controls.SetChildIndex(this.dlgControl_UITypeEditor_Control_Display, 0);
			this.Controls.SetChildIndex(this.dlgControl_RadioValues_CutType, 0);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Default Control Event Handlers/Helpers

		private DisplayTrussProperties ContainedProperties
		{
			// Null when the attached properties are absent or of another type.
			get { return AttachedDisplayProperties as DisplayTrussProperties; }
		}
		#endregion

		#region ISupportDesignedDialogs Members Overrides

		/// <summary>
		/// Attach contained controls to properties of interest.
		/// </summary>
		public override void AttachControlsToProperties()
		{	
			dlgControl_RadioValues_ChordType.AttachedPropertyName = "DisplayType";

			// The picture control and the cut type radio list are both bound to DisplayEndCutType,
			// so both show one cut value.
			dlgControl_UITypeEditor_Control_Display.AttachedPropertyName = "DisplayEndCutType";

			dlgControl_RadioValues_CutType.AttachedPropertyName = "DisplayEndCutType";
		}
		#endregion

		#region Local Even Handlers

		private void ChordEndEditDialog_Load(object sender, System.EventArgs e)
		{
			// Focus starts on the chord type list, the top group of the form.
			dlgControl_RadioValues_ChordType.Focus();
		}
		#endregion
	}
}
