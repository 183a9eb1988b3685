namespace LormeNix.Foundation.Utilities
{
	/// <summary>Helpers for strings typed in by users.</summary>
	public static partial class StringHelper
	{
		/// <summary>Gives "0" for a null or empty string, so that it parses as zero; any other string as it is.</summary>
		public static string ZeroIfEmpty(string value)
		{
			return string.IsNullOrEmpty(value) ? "0" : value;
		}
	}
}
