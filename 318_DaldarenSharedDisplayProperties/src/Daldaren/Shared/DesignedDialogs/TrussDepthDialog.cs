/*
 * Provides a small dialog for editing one depth value. It lays out a single value-edit control
 * above the inherited OK and Cancel buttons and the auto-display checkbox, and binds that control
 * to the "Dist" property of the attached display properties. It moves focus to the control when
 * the form loads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;
using LormeNix.Geometry;

namespace Daldaren.Shared.DesignedDialogs
{
	[Serializable]
	public class TrussDepthDialog : DialogFormBase
	{
		private DlgControl_EditValue dlgControl_EditValue_Depth;
		private System.ComponentModel.Container components = null;

		public TrussDepthDialog()
		{
			// This call is required by the Windows Designer.
			InitializeComponent();
		
		}

		/// <summary>
		/// Hands the display properties to the base form before the controls are built.
		/// </summary>
		public TrussDepthDialog( DisplayPropertiesBase dispProps )
			: base( dispProps )
		{
            // This call is required by the Windows Designer.
            InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if( disposing )
            {
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.dlgControl_EditValue_Depth = new DlgControl_EditValue();
			this.SuspendLayout();
			// 
			// checkBox_AutoDisplayDialog
			// 
			this.checkBox_AutoDisplayDialog.Location = new System.Drawing.Point(8, 40);
			this.checkBox_AutoDisplayDialog.Name = "checkBox_AutoDisplayDialog";
			this.checkBox_AutoDisplayDialog.TabIndex = 3;
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(10, 41);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 1;
			// 
			// cancelButton
			// 
			this.cancelButton.Location = new System.Drawing.Point(104, 41);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 2;
			// 
			// dlgControl_EditValue_Depth
			// 
			this.dlgControl_EditValue_Depth.LabelLeftJustified = false;
			this.dlgControl_EditValue_Depth.LabelWidth = 88;
			this.dlgControl_EditValue_Depth.Location = new System.Drawing.Point(8, 8);
			this.dlgControl_EditValue_Depth.Name = "dlgControl_EditValue_Depth";
			this.dlgControl_EditValue_Depth.Size = new System.Drawing.Size(184, 20);
			this.dlgControl_EditValue_Depth.TabIndex = 0;
			// 
			// TrussDepthDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoDisplayCheckBoxVisibility = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(202, 72);
			this.Controls.Add(this.dlgControl_EditValue_Depth);
			this.Name = "TrussDepthDialog";
			this.Load += new System.EventHandler(this.TrussDepthDialog_Load);
			this.Controls.SetChildIndex(this.checkBox_AutoDisplayDialog, 0);
			this.Controls.SetChildIndex(this.okButton, 0);
			this.Controls.SetChildIndex(this.cancelButton, 0);
			this.Controls.SetChildIndex(this.dlgControl_EditValue_Depth, 0);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Returns null when the attached properties are not a DistanceProperties, because of the
		/// as cast.
		/// </summary>
		private DistanceProperties ContainedProperties
		{
			get { return AttachedDisplayProperties as DistanceProperties; }
		}

		public override void AttachControlsToProperties()
		{
			// The binding is a plain string, so the compiler does not check it against any
			// property name.
			dlgControl_EditValue_Depth.AttachedPropertyName = "Dist";
        }

		private void TrussDepthDialog_Load(object sender, System.EventArgs e)
		{
			// Focusing on Load lets the user type the depth straight away without clicking the
			// field.
			dlgControl_EditValue_Depth.Focus();
		}
	}
}
