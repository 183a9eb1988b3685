/*
 * Lays out the form around one docked truss library control and frees its component container on
 * dispose.
 */
using System.Windows.Forms;
using LormeNix.Libraries.BusinessLogic;
using LormeNix.Libraries.Utilities;
using LormeNix.Foundation.UI;

namespace LormeNix.Libraries.UI
{
	partial class LibrariesForm : Form
	{
		#region Constructors
		#endregion

		#region Overriden Methods
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Dock Fill makes the control follow the form's 1024 by 640 client area, overriding its
		/// listed 866 by 477 size.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LibrariesForm));
			this.trussLibraryControl = new LormeNix.Libraries.UI.TrussLibraryControl();
			this.SuspendLayout();
			// 
			// trussLibraryControl
			// 
			this.trussLibraryControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.trussLibraryControl.Location = new System.Drawing.Point(0, 0);
			this.trussLibraryControl.Name = "trussLibraryControl";
			this.trussLibraryControl.Size = new System.Drawing.Size(866, 477);
			this.trussLibraryControl.TabIndex = 2;
			// 
			// LibrariesForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1024, 640);
			this.Controls.Add(this.trussLibraryControl);
			this.Cursor = System.Windows.Forms.Cursors.Default;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "LibrariesForm";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Form";
			this.WindowState = System.Windows.Forms.FormWindowState.Normal;
			this.ResumeLayout(false);

		}

		#endregion

		#region "Properties"
    #endregion

    #region Fields
    private System.ComponentModel.IContainer components;
    private TrussLibraryControl trussLibraryControl;
    #endregion
  }
}
