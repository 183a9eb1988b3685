/*
 * Calls ReadPassword on a new Mi2000PasswordDialog and returns true if ValidatePassword passes.
 * Otherwise it shows the dialog modally and returns whether it closed with OK. Any exception is
 * shown in a message box and then rethrown.
 */
using System;
using System.Windows.Forms;

namespace LormeNix.Infrastructure.LogonComponent.Mi2000Password
{
	internal static class Mi2000PasswordCheck
	{
		internal static bool CheckPassword()
		{
			try
			{
				using (Mi2000PasswordDialog mi2000 = new Mi2000PasswordDialog())
				{
					mi2000.ReadPassword();

					if (mi2000.ValidatePassword())
					{
						return true;
					}

					return (mi2000.ShowDialog() == DialogResult.OK);
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
				throw;
			}
		}
	}
}
