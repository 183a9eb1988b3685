using System;
using System.Windows.Forms;
using LormeNix.Infrastructure.Resources;

namespace LormeNix.Infrastructure.LogonComponent.Mi2000Password
{
	/// <summary>
	/// Asks for the legacy (Mi2000) user-table password: a masked box with OK and Cancel. OK closes
	/// the dialog only for a password that <see cref="UserTablePassword"/> authenticates. A
	/// password accepted once is kept for the rest of the process, so that ReadPassword finds it
	/// and the dialog is not shown again.
	/// </summary>
	internal sealed class Mi2000PasswordDialog : Form
	{
		private static string _acceptedPassword;

		private readonly TextBox _passwordBox = new TextBox { UseSystemPasswordChar = true, Dock = DockStyle.Top };
		private string _password;

		public Mi2000PasswordDialog()
		{
			var okButton = new Button { Text = "OK", Dock = DockStyle.Right };
			var cancelButton = new Button { Text = "Cancel", Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
			var buttons = new Panel { Dock = DockStyle.Bottom, Height = okButton.Height };
			buttons.Controls.Add(okButton);
			buttons.Controls.Add(cancelButton);

			Text = "Password";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new System.Drawing.Size(260, _passwordBox.Height + okButton.Height + 8);
			Controls.Add(_passwordBox);
			Controls.Add(buttons);
			AcceptButton = okButton;
			CancelButton = cancelButton;

			okButton.Click += OnOk;
		}

		/// <summary>
		/// Takes the password accepted earlier in this process, if any.
		/// </summary>
		public void ReadPassword()
		{
			_password = _acceptedPassword;
		}

		/// <summary>
		/// Whether the password at hand passes the user-table check; one that passes is kept.
		/// </summary>
		public bool ValidatePassword()
		{
			if (!UserTablePassword.AuthenticateUser(_password))
			{
				return false;
			}

			_acceptedPassword = _password;
			return true;
		}

		private void OnOk(object sender, EventArgs e)
		{
			_password = _passwordBox.Text;
			if (ValidatePassword())
			{
				DialogResult = DialogResult.OK;
				return;
			}

			MessageBox.Show(this, Resource.Security_Password_IncorrectCurrentPasswordProvided, Text);
			_passwordBox.SelectAll();
			_passwordBox.Focus();
		}
	}
}
