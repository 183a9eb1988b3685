namespace LormeNix.Foundation.Utilities
{
	public static partial class StringHelper
	{
		/// <summary>
		/// A value as it is stored in a field of the given length: without leading and trailing
		/// white space, and cut to that length. Null stays null.
		/// </summary>
		public static string StandardizeString(this string value, int maxLength)
		{
			if (value == null)
			{
				return null;
			}

			var trimmed = value.Trim();
			return trimmed.Length > maxLength ? trimmed.Substring(0, maxLength) : trimmed;
		}
	}
}
