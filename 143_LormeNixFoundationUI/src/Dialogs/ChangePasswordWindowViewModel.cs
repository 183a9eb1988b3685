/*
 * A view model for a change-password window: the constructor makes it the window's DataContext and
 * builds the OK and Cancel commands. Cancel closes the window with a false result. OK closes it
 * with true only when the new password and its confirmation are equal. Otherwise it shows an error
 * box owned by the same window and leaves the dialog open, so the user can correct the entries.
 */
using System;
using System.Security;
using System.Windows;
using System.Windows.Input;
using Prism.Commands;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Properties;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Foundation.UI.Dialogs
{
	public class ChangePasswordWindowViewModel : ObservableObject
	{
		private string _oldPassword = null;
		private bool _showOldPassword = false;
        private string _newPassword = string.Empty;

		private SecureString _newPasswordSecure = Utilities.Security.SecureStringHelper.MakeSecureString(string.Empty);
		private string _confirmNewPassword = string.Empty;

		private Window _window;
		private ICommand _okCommand;
		private ICommand _cancelCommand;

		public ChangePasswordWindowViewModel(Window window)
		{
			if (window == null)
			{
				throw new ArgumentNullException("window");
			}

			_window = window;
			// Because of this assignment, callers only need to construct the view model, and the
			// window's bindings find the password properties and commands on this instance.
			window.DataContext = this;

			_okCommand = new DelegateCommand(OnOK);
			_cancelCommand = new DelegateCommand(OnCancel);
		}

		public bool ShowOldPassword
		{
			get { return _showOldPassword; }
			set { Set(ref _showOldPassword, value); }
		}

		public string OldPassword
		{
			get { return _oldPassword; }
			set { Set(ref _oldPassword, value); }
		}

		public string NewPassword
		{
			get { return _newPassword; }
			// Null is turned into an empty string so the equality check in OnOK always compares
			// two strings. For example, clearing both fields gives "" == "", and the dialog closes
			// with true.
			set { Set(ref _newPassword, value ?? string.Empty); }
		}

		public SecureString NewPasswordSecure
		{
			get { return _newPasswordSecure; }
			set { Set(ref _newPasswordSecure, value ?? Utilities.Security.SecureStringHelper.MakeSecureString(string.Empty)); }
		}

		public string ConfirmNewPassword
		{
			get { return _confirmNewPassword; }
			set { Set(ref _confirmNewPassword, value ?? string.Empty); }
		}

		public ICommand OKCommand
		{
			get { return _okCommand; }
		}

		public ICommand CancelCommand
		{
			get { return _cancelCommand; }
		}

		private void OnOK()
		{
			// This is a plain string comparison of the two text fields; OldPassword and
			// NewPasswordSecure are not consulted.
			if (_newPassword == _confirmNewPassword)
			{
				CloseDialog(true);
			}
			else
			{
				MessageBoxEx dlg = new MessageBoxEx(Resources.Security_Password_ConfirmPasswordIncorrect,
					Resources.MessageBox_Title, null, null, MessageBoxEx.MessageBoxExButton.OK,
					System.Drawing.SystemIcons.Error, null, null, _window, null);
				dlg.ShowDialog();
			}
		}

		private void OnCancel()
		{
			CloseDialog(false);
		}

		private void CloseDialog(bool result)
		{
			// WPF throws when DialogResult is set on a window that was not opened with ShowDialog,
			// so this path assumes a modal window.
			_window.DialogResult = result;
			_window.Close();
		}
	}
}
