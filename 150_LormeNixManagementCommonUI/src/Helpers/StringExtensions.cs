namespace LormeNix.Management.Common.UI.Helpers
{
	/// <summary>
	/// Checks of a text that may be null, written as calls on the text itself.
	/// </summary>
	public static class StringExtensions
	{
		public static bool IsNullOrEmpty(this string value)
		{
			return string.IsNullOrEmpty(value);
		}

		public static bool IsNotNullOrEmpty(this string value)
		{
			return !string.IsNullOrEmpty(value);
		}

		public static bool IsNullOrEmptyOrWhiteSpace(this string value)
		{
			return string.IsNullOrWhiteSpace(value);
		}

		public static bool IsNotNullOrEmptyOrWhiteSpace(this string value)
		{
			return !string.IsNullOrWhiteSpace(value);
		}
	}
}
