using System;

namespace LormeNix.Foundation.Utilities
{
	/// <summary>
	/// Text forms of byte arrays.
	/// </summary>
	public static class ByteArrayExtensions
	{
		/// <summary>
		/// Two upper-case hexadecimal digits a byte, in order, with no separator: { 0xBA, 0x78 }
		/// gives "BA78".
		/// </summary>
		public static string ConvertToUppercaseHexadecimal(this byte[] bytes)
		{
			return BitConverter.ToString(bytes).Replace("-", string.Empty);
		}
	}
}
