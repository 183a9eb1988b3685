using LormeNix.Management.Reporting.Entities.Properties;

using System.Diagnostics;

namespace LormeNix.Management.Reporting.Entities
{
	/// <summary>
	/// This class resource helper provides a central common place to resolve resource strings.
	/// </summary>
	public static class ResourceHelper
	{
		/// <summary>
		/// Gets the resource string.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns></returns>
		public static string GetResourceString(string key)
		{
			// A key that is missing, or whose value is empty, falls back to the key itself.
			// Callers always get printable text and never null from a non-null key.
			string resource = Resources.ResourceManager.GetString(key);
			if (string.IsNullOrEmpty(resource))
			{
				// The trace line records the missing key so it can be found without the report
				// failing.
				Trace.WriteLine(false, "Missing string resource: " + key);
				resource = key;
			}
			return resource;
		}

		/// <summary>
		/// Removes the key characters.
		/// </summary>
		/// <param name="content">The content.</param>
		/// <param name="characters">The characters.</param>
		/// <returns></returns>
		public static string RemoveCharacters(string content, string characters)
		{
			// A null or empty content, or an empty characters string, comes back unchanged and
			// untrimmed.
			string result = content;
			if (!string.IsNullOrEmpty(result) && !string.IsNullOrEmpty(characters))
			{
				// Characters is removed as one whole substring, not as a set of single characters.
				// For example, "a-b" with "-" gives "ab", but with "-x" it stays "a-b". Trim runs
				// only when removal is attempted.
				result = result.Replace(characters, string.Empty).Trim();
			}
			return result;
		}

		// The texts the list windows of the management report provider (part 044) bind to with
		// x:Static: each reads its key as GetResourceString does.

		public static string GF_Button_Cancel => GetResourceString(nameof(GF_Button_Cancel));

		public static string GF_Button_DeselectAll => GetResourceString(nameof(GF_Button_DeselectAll));

		public static string GF_Button_Ok => GetResourceString(nameof(GF_Button_Ok));

		public static string GF_Button_SelectAll => GetResourceString(nameof(GF_Button_SelectAll));

		public static string GF_Column_FileName => GetResourceString(nameof(GF_Column_FileName));

		public static string GF_Column_Name => GetResourceString(nameof(GF_Column_Name));

		public static string GF_Label_DataFields => GetResourceString(nameof(GF_Label_DataFields));

		public static string GF_ToolTip_DeselectAll => GetResourceString(nameof(GF_ToolTip_DeselectAll));

		public static string GF_ToolTip_SelectAll => GetResourceString(nameof(GF_ToolTip_SelectAll));

		public static string Generic_Title_PrimaryCallDownLines => GetResourceString(nameof(Generic_Title_PrimaryCallDownLines));

		public static string RGL_Columns_Name => GetResourceString(nameof(RGL_Columns_Name));

		public static string RGL_Title => GetResourceString(nameof(RGL_Title));
	}
}
