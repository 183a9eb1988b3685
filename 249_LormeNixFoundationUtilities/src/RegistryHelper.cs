using Microsoft.Win32;

namespace LormeNix.Foundation.Utilities
{
	/// <summary>Contains helper functions for using the system's registry.</summary>
	public static class RegistryHelper
	{
		#region GetShellExtensionName

		/// <summary>Gets the name of a shell extension.</summary>
		/// <param name="fileExtension">The file extension.</param>
		/// <returns>The shell extension name.</returns>
		public static string GetShellExtensionName(string fileExtension)
		{
			// The extension's default value names a ProgID, whose own default value is the display
			// name.
			var value = GetClassRootDefaultKeyValue(fileExtension);
			if (value != null)
			{
				value = GetClassRootDefaultKeyValue(value.ToString());
				if (value != null)
					return value.ToString();
			}
			// Fallback display name: ".txt" becomes "TXT File"; every dot is removed, not just the
			// leading one.
			return string.Format("{0} File", fileExtension.Replace(".", "").ToUpper());
		}

		/// <summary>
		/// Registry keys opened here are disposed after reading.
		/// </summary>
		private static object GetClassRootDefaultKeyValue(string keyName)
		{
			// First get the member key
			using (var key = Registry.ClassesRoot.OpenSubKey(keyName, RegistryKeyPermissionCheck.ReadSubTree))
			{
				// Second get the actual value from the key
				return key != null ? key.GetValue(string.Empty) : null;
			}
		}

		#endregion
	}
}
