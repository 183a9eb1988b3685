using System.Windows.Forms;

namespace LormeNix.Libraries.UI
{
	/// <summary>
	/// Asks for the new name of a truss library; the library edit dialog that opens it is its
	/// owner. The new name is in NewLibraryName after OK.
	/// </summary>
	internal class RenameTrussLibraryNameDialog : Form
	{
		private readonly TextBox textBoxNewName = new TextBox { Dock = DockStyle.Top };

		public RenameTrussLibraryNameDialog(LibraryEditDialog owner)
		{
			Owner = owner;
			Text = LormeNix.Libraries.Utilities.Resource.RenameButtonText;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(300, 60);
			var buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Left };
			var buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
			Controls.Add(buttonOK);
			Controls.Add(buttonCancel);
			Controls.Add(textBoxNewName);
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
		}

		public string NewLibraryName => textBoxNewName.Text.Trim();
	}
}
